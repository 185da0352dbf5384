// Stands in for the Android system's part in starting an app: it launches the activity, runs its life cycle and the main (UI) thread's loop.
using System;
using System.Diagnostics;
using Android.Content;
using Android.Views;
using OpenTK.Platform.Android;

namespace Android.App
{
	public static class Launcher
	{
		/// <summary>
		/// Starts the activity as the launcher icon (or a link, given as launchLink, e.g.
		/// "ellicia://open?l=index") would: Intent, OnCreate, OnStart, OnResume; the GL view's surface
		/// is then made (CreateFrameBuffer, OnLoad). The calling thread becomes the UI thread: it
		/// handles the window's input, runs what was queued for the UI thread, and draws a frame
		/// while the view runs; the window losing the focus or being minimized pauses the activity
		/// until it is back (AndroidGameView). When the window is closed or Finish is called, the
		/// activity is paused, stopped and destroyed, and this returns. Settings: see HostSettings
		/// (Settings.cs).
		/// </summary>
		public static void Run(Activity activity, string launchLink)
		{
			UiThread.Attach();
			Application.context = activity;
			activity.Intent = new Intent("android.intent.action.MAIN", launchLink != null ? Android.Net.Uri.Parse(launchLink) : null);
			activity.PerformCreate(null);
			activity.PerformStart();
			activity.PerformResume();
			UiThread.RunPending();
			AndroidGameView view = null;
			lock (activity.ContentViews)
			{
				foreach (View v in activity.ContentViews)
				{
					view = view ?? Find(v);
				}
			}
			if (view != null && !activity.finishing)
			{
				view.SurfaceCreated();
			}
			Stopwatch turn = new Stopwatch();
			while (!activity.finishing)
			{
				turn.Restart();
				if (view != null && !view.ProcessEvents())
				{
					break;
				}
				UiThread.RunPending();
				if (activity.finishing)
				{
					break;
				}
				if (view != null && view.IsRunning)
				{
					view.RenderFrame();
				}
				// A display refreshes about 60 times a second; the loop goes no faster.
				int rest = 16 - (int)turn.ElapsedMilliseconds;
				if (rest > 0)
				{
					System.Threading.Thread.Sleep(rest);
				}
			}
			activity.PerformPause();
			UiThread.RunPending();
			activity.PerformStop();
			activity.PerformDestroy();
			if (view != null)
			{
				view.SurfaceDestroyed();
			}
		}

		static AndroidGameView Find(View v)
		{
			AndroidGameView g = v as AndroidGameView;
			if (g != null)
			{
				return g;
			}
			ViewGroup group = v as ViewGroup;
			if (group != null)
			{
				foreach (View child in group.Children)
				{
					g = Find(child);
					if (g != null)
					{
						return g;
					}
				}
			}
			return null;
		}
	}
}
