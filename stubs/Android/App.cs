// Stands in for Mono.Android's Android.App: Activity and its life cycle, the UI thread, Application, dialogs (shown on standard output, answered on standard input), KeyguardManager.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>The main thread is the UI thread; what other threads hand it runs between frames.</summary>
	internal static class UiThread
	{
		static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();
		static Thread thread;

		public static void Attach()
		{
			thread = Thread.CurrentThread;
		}

		public static bool IsCurrent
		{
			get { return thread == Thread.CurrentThread; }
		}

		public static void Post(Action action)
		{
			queue.Enqueue(action);
		}

		/// <summary>Runs what was queued before this call (what those queue runs next time).</summary>
		public static void RunPending()
		{
			int count = queue.Count;
			Action action;
			while (count-- > 0 && queue.TryDequeue(out action))
			{
				action();
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }

		public ScreenOrientation ScreenOrientation { get; set; }

		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1,
	}

	public static class Application
	{
		internal static Context context;

		public static Context Context
		{
			get { return context; }
		}
	}

	public class Activity : Context
	{
		readonly Window window = new Window();
		readonly List<View> contentViews = new List<View>();
		internal volatile bool finishing;
		bool resumed;

		static Activity()
		{
			// The device's runtime (Mono for Android) carries the Shift_JIS code page the game reads CSVs and names in; .NET keeps it in a provider.
			System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
		}

		public Intent Intent { get; set; }

		public Window Window
		{
			get { return window; }
		}

		public Android.Media.Stream VolumeControlStream { get; set; }

		internal IList<View> ContentViews
		{
			get { return contentViews; }
		}

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		internal void PerformCreate(Bundle b) { OnCreate(b); }
		internal void PerformStart() { OnStart(); }

		/// <summary>OnResume, unless the activity is already in front.</summary>
		internal void PerformResume()
		{
			if (!resumed)
			{
				resumed = true;
				Console.WriteLine("[activity] OnResume");
				OnResume();
			}
		}

		/// <summary>OnPause, unless the activity is already paused.</summary>
		internal void PerformPause()
		{
			if (resumed)
			{
				resumed = false;
				Console.WriteLine("[activity] OnPause");
				OnPause();
			}
		}

		internal void PerformStop() { OnStop(); }
		internal void PerformDestroy() { OnDestroy(); }

		/// <summary>
		/// Another app (or the home screen) comes in front: OnPause now. When the person presses Enter
		/// ("back" to the app), comingBack runs, then OnResume.
		/// </summary>
		internal void LeaveAndComeBack(string prompt, Action comingBack)
		{
			PerformPause();
			ConsoleUi.Ask(() =>
			{
				Console.Write(prompt);
				Console.Out.Flush();
			}, line =>
			{
				UiThread.Post(() =>
				{
					if (comingBack != null)
					{
						comingBack();
					}
					PerformResume();
				});
				return true;
			}, () => !finishing);
		}

		public virtual void OnConfigurationChanged(Configuration newConfig)
		{
		}

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
		}

		/// <summary>Marks the activity finishing; the launcher then pauses, stops and destroys it.</summary>
		public virtual void Finish()
		{
			finishing = true;
		}

		public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			return false;
		}

		public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e)
		{
			return false;
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			return false;
		}

		/// <summary>Hands the key to OnKeyDown or OnKeyUp, as the default dispatch does.</summary>
		public virtual bool DispatchKeyEvent(KeyEvent e)
		{
			return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		}

		/// <summary>On the UI thread the action runs now; from any other thread it is queued for it.</summary>
		public void RunOnUiThread(Action action)
		{
			if (UiThread.IsCurrent)
			{
				action();
			}
			else
			{
				UiThread.Post(action);
			}
		}

		public void SetContentView(View view)
		{
			lock (contentViews)
			{
				contentViews.Clear();
				contentViews.Add(view);
			}
		}

		public void AddContentView(View view, ViewGroup.LayoutParams p)
		{
			view.LayoutParameters = p;
			lock (contentViews)
			{
				contentViews.Add(view);
			}
		}

		public bool RequestWindowFeature(WindowFeatures featureId)
		{
			return true;
		}

		/// <summary>
		/// The other app is printed and comes in front once the caller's turn on the UI thread is over
		/// (OnPause); the person presses Enter when "back" from it, and the result (cancelled, no data)
		/// comes back to OnActivityResult before OnResume.
		/// </summary>
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			StartActivity(intent);
			UiThread.Post(() => LeaveAndComeBack("[activity] press Enter to come back from it: ",
				() => OnActivityResult(requestCode, Result.Canceled, null)));
		}

		public void UnregisterForContextMenu(View view)
		{
		}
	}

	public class KeyguardManager : Java.Lang.Object
	{
		/// <summary>The screen is never locked here.</summary>
		public bool InKeyguardRestrictedInputMode()
		{
			return false;
		}
	}

	/// <summary>
	/// The terminal is the device's screen for dialogs: one prompt is printed at a time and answered
	/// by a line of standard input; prompts that close before their turn are skipped. A standing
	/// prompt (a page waiting for a tap or a link) gives way to the others, as a dialog covers a page:
	/// while it waits for its line, a new prompt is printed at once and takes the line.
	/// </summary>
	internal static class ConsoleUi
	{
		sealed class Prompt
		{
			public Action print;
			public Func<string, bool> answer;
			public Func<bool> open;
			public bool standing;
		}

		static readonly List<Prompt> prompts = new List<Prompt>();
		static Thread reader;
		/// <summary>The prompt printed last, which the next line answers.</summary>
		static Prompt shown;

		/// <summary>
		/// Queues a prompt: print shows it, answer takes the line (false = ask again), open says
		/// whether it is still showing.
		/// </summary>
		public static void Ask(Action print, Func<string, bool> answer, Func<bool> open, bool standing = false)
		{
			Prompt p = new Prompt { print = print, answer = answer, open = open, standing = standing };
			lock (prompts)
			{
				if (reader == null)
				{
					reader = new Thread(Read) { IsBackground = true, Name = "stdin" };
					reader.Start();
				}
				prompts.Add(p);
				if (shown != null && (!shown.open() || (shown.standing && !standing)))
				{
					Show(p);
				}
				Monitor.PulseAll(prompts);
			}
		}

		static void Show(Prompt p)
		{
			shown = p;
			p.print();
		}

		static void Read()
		{
			while (true)
			{
				lock (prompts)
				{
					while (shown == null)
					{
						prompts.RemoveAll(p => !p.open());
						Prompt next = prompts.Find(p => !p.standing) ?? prompts.FindLast(p => p.standing);
						if (next != null)
						{
							Show(next);
						}
						else
						{
							Monitor.Wait(prompts);
						}
					}
				}
				string line = Console.ReadLine();
				lock (prompts)
				{
					Prompt p = shown;
					shown = null;
					if (line == null)
					{
						Console.WriteLine("[dialog] standard input is closed: no answer");
						return;
					}
					if (!p.open())
					{
						Console.WriteLine("[dialog] already closed");
					}
					else if (p.answer(line.Trim()))
					{
						prompts.Remove(p);
					}
				}
			}
		}
	}

	public class Dialog : Java.Lang.Object
	{
		protected readonly Context context;
		protected string title;
		protected string message;
		protected bool cancelable = true;
		volatile bool showing;

		public Dialog(Context context)
		{
			this.context = context;
		}

		public event EventHandler CancelEvent;

		public void SetCancelable(bool flag)
		{
			cancelable = flag;
		}

		public void SetTitle(string title)
		{
			this.title = title;
		}

		internal bool IsShowing
		{
			get { return showing; }
		}

		/// <summary>Prints the dialog and waits (off the UI thread) for the person's answer.</summary>
		public void Show()
		{
			if (showing)
			{
				return;
			}
			showing = true;
			OnShow();
		}

		internal virtual void OnShow()
		{
			Print();
		}

		internal virtual void Print()
		{
			Console.WriteLine("[dialog] " + title);
			if (!string.IsNullOrEmpty(message))
			{
				Console.WriteLine("  " + message.Replace("\n", "\n  "));
			}
		}

		public void Dismiss()
		{
			showing = false;
		}

		internal void Cancel()
		{
			showing = false;
			EventHandler h = CancelEvent;
			if (h != null)
			{
				h(this, EventArgs.Empty);
			}
		}
	}

	public class AlertDialog : Dialog
	{
		/// <summary>Buttons in the order they are listed: positive (-1), negative (-2), neutral (-3).</summary>
		readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> buttons
			= new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>(Comparer<int>.Create((a, b) => b.CompareTo(a)));
		internal string[] items;
		internal EventHandler<DialogClickEventArgs> itemsHandler;

		protected AlertDialog(Context context) : base(context)
		{
		}

		internal static AlertDialog Make(Context context)
		{
			return new AlertDialog(context);
		}

		public void SetMessage(string message)
		{
			this.message = message;
		}

		public void SetIcon(int iconId)
		{
		}

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
		{
			buttons[-1] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
		}

		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
		{
			buttons[-2] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
		}

		public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler)
		{
			buttons[-3] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
		}

		internal override void OnShow()
		{
			List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>> choices
				= new List<KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>>();
			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					choices.Add(new KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>(i,
						new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(items[i], itemsHandler)));
				}
			}
			foreach (KeyValuePair<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> b in buttons)
			{
				choices.Add(b);
			}
			if (choices.Count == 0 && !cancelable)
			{
				Print();
				return;
			}
			ConsoleUi.Ask(() =>
			{
				Print();
				for (int i = 0; i < choices.Count; i++)
				{
					Console.WriteLine("  " + (i + 1) + ") " + choices[i].Value.Key);
				}
				if (cancelable)
				{
					Console.WriteLine("  0) (back)");
				}
				Console.Write("choose a number: ");
				Console.Out.Flush();
			}, line =>
			{
				int n;
				if (!int.TryParse(line, out n) || n < (cancelable ? 0 : 1) || n > choices.Count)
				{
					return false;
				}
				UiThread.Post(() =>
				{
					if (!IsShowing)
					{
						return;
					}
					if (n == 0)
					{
						Cancel();
						return;
					}
					Dismiss();
					EventHandler<DialogClickEventArgs> h = choices[n - 1].Value.Value;
					if (h != null)
					{
						h(this, new DialogClickEventArgs(choices[n - 1].Key));
					}
				});
				return true;
			}, () => IsShowing);
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;

			public Builder(Context context)
			{
				dialog = AlertDialog.Make(context);
			}

			public Builder SetTitle(string title)
			{
				dialog.SetTitle(title);
				return this;
			}

			public Builder SetMessage(string message)
			{
				dialog.SetMessage(message);
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				dialog.SetCancelable(cancelable);
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.SetButton(text, handler);
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.SetButton2(text, handler);
				return this;
			}

			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
			{
				dialog.items = items;
				dialog.itemsHandler = handler;
				return this;
			}

			public AlertDialog Create()
			{
				return dialog;
			}

			public AlertDialog Show()
			{
				dialog.Show();
				return dialog;
			}
		}
	}

	public enum ProgressDialogStyle
	{
		Spinner = 0,
		Horizontal = 1,
	}

	/// <summary>Prints its message, and the progress when it moves by a tenth or more.</summary>
	public class ProgressDialog : AlertDialog
	{
		int max = 100;
		int progress;
		int printed = -1;

		public ProgressDialog(Context context) : base(context)
		{
		}

		public void SetProgressStyle(ProgressDialogStyle style)
		{
		}

		public int Max
		{
			get { return max; }
			set { max = value; }
		}

		public int Progress
		{
			get { return progress; }
			set
			{
				progress = value;
				int tenth = max > 0 ? (int)(10L * value / max) : 0;
				if (IsShowing && tenth != printed)
				{
					printed = tenth;
					Console.WriteLine("[progress] " + value + "/" + max);
				}
			}
		}
	}
}
