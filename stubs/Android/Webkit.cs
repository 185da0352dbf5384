// Stands in for Mono.Android's Android.Webkit: a browser that records and prints each URL it loads and calls the client back as a page would; the person may follow a link by typing it.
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

		/// <summary>The page is shown: the person may type a link to follow, or just Enter to stay.</summary>
		void AskForLink(int thisPage)
		{
			ConsoleUi.Ask(() =>
			{
				Console.Write("[webview] type a link to follow, or Enter to stay: ");
				Console.Out.Flush();
			}, line =>
			{
				if (line.Length > 0)
				{
					UiThread.Post(() =>
					{
						if (destroyed || thisPage != page)
						{
							return;
						}
						lastHit = Android.Webkit.HitTestResult.SrcAnchorType;
						if (client == null || !client.ShouldOverrideUrlLoading(this, line))
						{
							Open(line, true);
						}
					});
				}
				return true;
			}, () => !destroyed && thisPage == page);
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
			destroyed = true;
			page++;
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
