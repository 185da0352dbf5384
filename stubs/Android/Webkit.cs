// Stands in for Mono.Android's Android.Webkit: a browser that records and prints each URL it loads and calls the client back as a page would; the person may tap the views on the screen by number or follow a link by typing it.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Webkit
{
	public enum HitTestResult
	{
		UnknownType = 0,
		SrcAnchorType = 7,
	}

	public enum ClientError
	{
		Unknown = -1,
		HostLookup = -2,
		Connect = -6,
		Timeout = -8,
	}

	public class WebSettings : Java.Lang.Object
	{
		internal WebSettings()
		{
		}

		public bool JavaScriptEnabled { get; set; }

		public bool LoadWithOverviewMode { get; set; }

		public bool UseWideViewPort { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public WebViewClient()
		{
		}

		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}

		public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			return false;
		}

		public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
		{
		}
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public WebChromeClient()
		{
		}
	}

	public class WebView : ViewGroup
	{
		readonly WebSettings settings = new WebSettings();
		readonly List<string> history = new List<string>();
		readonly List<string> loaded = new List<string>();
		WebViewClient client;
		WebChromeClient chromeClient;
		Android.Webkit.HitTestResult lastHit = Android.Webkit.HitTestResult.UnknownType;
		int page;
		bool destroyed;

		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings
		{
			get { return settings; }
		}

		/// <summary>Every URL this view was asked to load, in order.</summary>
		internal IList<string> LoadedUrls
		{
			get { return loaded; }
		}

		public void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		public void SetWebChromeClient(WebChromeClient client)
		{
			chromeClient = client;
		}

		public void LoadUrl(string url)
		{
			lastHit = Android.Webkit.HitTestResult.UnknownType;
			Open(url, true);
		}

		public void LoadData(string data, string mimeType, string encoding)
		{
			Console.WriteLine("[webview] show " + (data == null ? 0 : data.Length) + " characters of " + (string.IsNullOrEmpty(mimeType) ? "text/html" : mimeType));
		}

		void Open(string url, bool record)
		{
			if (destroyed)
			{
				return;
			}
			loaded.Add(url);
			if (record)
			{
				history.Add(url);
			}
			int thisPage = ++page;
			Console.WriteLine("[webview] load " + url);
			UiThread.Post(() =>
			{
				if (destroyed || thisPage != page)
				{
					return;
				}
				if (client != null)
				{
					client.OnPageStarted(this, url, null);
					client.OnPageFinished(this, url);
				}
				AskForLink(thisPage);
			});
		}

		/// <summary>
		/// The page is shown: the terminal lists the views on the screen that take a tap, and the
		/// person chooses one by its number (its click handlers run, as a tap would), types a link to
		/// follow, "p" to leave the app for a while (OnPause, then OnResume on Enter), or just Enter to
		/// stay. It asks again after each, until the page or the view is gone.
		/// </summary>
		void AskForLink(int thisPage)
		{
			List<View> taps = new List<View>();
			ConsoleUi.Ask(() =>
			{
				taps.Clear();
				RootView.FindClickable(taps);
				for (int i = 0; i < taps.Count; i++)
				{
					Console.WriteLine("  " + (i + 1) + ") tap " + taps[i].Describe());
				}
				Console.WriteLine("  p) leave the app and come back (pause, resume)");
				Console.Write("[webview] choose, type a link to follow, or Enter to stay: ");
				Console.Out.Flush();
			}, line =>
			{
				int n;
				bool number = int.TryParse(line, out n);
				if (line.Length == 0 || (number && (n < 1 || n > taps.Count)))
				{
					return false;
				}
				View tap = number ? taps[n - 1] : null;
				UiThread.Post(() =>
				{
					if (destroyed || thisPage != page)
					{
						return;
					}
					if (tap != null)
					{
						tap.PerformClick();
					}
					else if (line == "p")
					{
						((Activity)Context).LeaveAndComeBack("[activity] the app is in the background: press Enter to come back: ", null);
					}
					else
					{
						lastHit = Android.Webkit.HitTestResult.SrcAnchorType;
						if (client == null || !client.ShouldOverrideUrlLoading(this, line))
						{
							Open(line, true);
						}
					}
					if (!destroyed && thisPage == page)
					{
						AskForLink(thisPage);
					}
				});
				return true;
			}, () => !destroyed && thisPage == page, true);
		}

		public void StopLoading()
		{
			page++;
		}

		public void ClearCache(bool includeDiskFiles)
		{
		}

		public void ClearView()
		{
		}

		public void Destroy()
		{
			if (!destroyed)
			{
				Console.WriteLine("[webview] closed");
			}
			destroyed = true;
			page++;
		}

		internal override void Detach()
		{
			Destroy();
		}

		public void GoBack()
		{
			if (history.Count > 1)
			{
				history.RemoveAt(history.Count - 1);
				lastHit = Android.Webkit.HitTestResult.UnknownType;
				Open(history[history.Count - 1], false);
			}
		}

		public void Reload()
		{
			if (history.Count > 0)
			{
				Open(history[history.Count - 1], false);
			}
		}

		public HitTestResult GetHitTestResult()
		{
			return new HitTestResult(lastHit);
		}

		public class HitTestResult : Java.Lang.Object
		{
			readonly Android.Webkit.HitTestResult type;

			internal HitTestResult(Android.Webkit.HitTestResult type)
			{
				this.type = type;
			}

			public Android.Webkit.HitTestResult Type
			{
				get { return type; }
			}
		}
	}
}
