// Stands in for Xamarin's OpenTK.Platform.Android (AndroidGameView, AndroidGraphicsMode) on the real OpenTK 2.0.0 GameWindow with an OpenGL ES 1.1 context from Mesa's EGL under X.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.App;
using Android.Content;
using Android.Views;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Input;

namespace OpenTK.Platform.Android
{
	public class AndroidGraphicsMode : GraphicsMode
	{
		public AndroidGraphicsMode(ColorFormat color, int depth, int stencil, int samples, int buffers, bool stereo)
			: base(color, depth, stencil, samples, ColorFormat.Empty, buffers, stereo)
		{
		}
	}

	/// <summary>
	/// The GL view: its surface is a window of the display's size holding an ES 1.1 context, current
	/// on the main thread. The launcher creates it (CreateFrameBuffer, then OnLoad); after Run, each
	/// turn of the main loop renders one frame. Mouse buttons and moves in the window are touches
	/// for the activity, keys are its key events; the window's focus and minimizing pause and
	/// resume it.
	/// </summary>
	public class AndroidGameView : View
	{
		static bool toolkitReady;

		GameWindow window;
		bool running;
		bool closed;
		bool touching;
		readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
		double lastFrame;

		public AndroidGameView(Context context) : base(context)
		{
		}

		public GraphicsMode GraphicsMode { get; set; }

		/// <summary>Makes the window and its ES 1.1 context with GraphicsMode, and makes it current.</summary>
		protected virtual void CreateFrameBuffer()
		{
			InitToolkit();
			DestroyWindow();
			GameWindow w = new GameWindow(HostSettings.ScreenWidth, HostSettings.ScreenHeight, GraphicsMode ?? GraphicsMode.Default,
				HostSettings.PackageName, GameWindowFlags.FixedWindow, DisplayDevice.Default, 1, 1, GraphicsContextFlags.Embedded);
			try
			{
				w.MakeCurrent();
				w.Visible = true;
			}
			catch
			{
				w.Dispose();
				throw;
			}
			window = w;
			closed = false;
			window.Closed += (s, e) => closed = true;
			window.MouseDown += (s, e) => { if (e.Button == MouseButton.Left) { touching = true; Touch(MotionEventActions.Down, e.X, e.Y); } };
			window.MouseMove += (s, e) => { if (touching) Touch(MotionEventActions.Move, e.X, e.Y); };
			window.MouseUp += (s, e) => { if (e.Button == MouseButton.Left && touching) { touching = false; Touch(MotionEventActions.Up, e.X, e.Y); } };
			window.KeyDown += (s, e) => Key(KeyEventActions.Down, e.Key);
			window.KeyUp += (s, e) => Key(KeyEventActions.Up, e.Key);
			window.FocusedChanged += (s, e) => InFront(window.Focused);
			window.WindowStateChanged += (s, e) => InFront(window.WindowState != WindowState.Minimized);
			window.VisibleChanged += (s, e) => InFront(window.Visible);
		}

		protected virtual void OnLoad(EventArgs e)
		{
		}

		protected virtual void OnRenderFrame(FrameEventArgs e)
		{
		}

		/// <summary>Starts the render loop: from now on each turn of the main loop draws a frame.</summary>
		public void Run()
		{
			running = true;
			clock.Restart();
			lastFrame = 0;
		}

		public void SwapBuffers()
		{
			if (window == null)
			{
				throw new InvalidOperationException("no surface");
			}
			window.SwapBuffers();
		}

		public void Resume()
		{
		}

		internal bool IsRunning
		{
			get { return running && window != null && !closed; }
		}

		/// <summary>The surface appears: the frame buffer is made, then OnLoad runs.</summary>
		internal void SurfaceCreated()
		{
			CreateFrameBuffer();
			OnLoad(EventArgs.Empty);
		}

		/// <summary>Handles the window's events; false once the window has been closed.</summary>
		internal bool ProcessEvents()
		{
			if (window == null)
			{
				return true;
			}
			if (!closed && window.Exists)
			{
				window.ProcessEvents();
			}
			return !closed && window.Exists;
		}

		internal void RenderFrame()
		{
			double now = clock.Elapsed.TotalSeconds;
			double elapsed = now - lastFrame;
			lastFrame = now;
			OnRenderFrame(new FrameEventArgs(elapsed));
		}

		internal void SurfaceDestroyed()
		{
			running = false;
			DestroyWindow();
		}

		void DestroyWindow()
		{
			if (window != null)
			{
				GameWindow w = window;
				window = null;
				w.Dispose();
			}
		}

		Activity Owner
		{
			get { return Context as Activity; }
		}

		/// <summary>
		/// The window losing the focus, or minimized (hidden), is the app leaving the screen: the
		/// activity is paused; getting it back resumes it.
		/// </summary>
		void InFront(bool front)
		{
			Activity a = Owner;
			if (a == null)
			{
				return;
			}
			if (front)
			{
				a.PerformResume();
			}
			else
			{
				a.PerformPause();
			}
		}

		void Touch(MotionEventActions action, int x, int y)
		{
			Activity a = Owner;
			if (a != null)
			{
				a.OnTouchEvent(new MotionEvent(action, x, y));
			}
		}

		void Key(KeyEventActions action, Key key)
		{
			Keycode code;
			Activity a = Owner;
			if (a != null && keys.TryGetValue(key, out code))
			{
				a.DispatchKeyEvent(new KeyEvent(action, code));
			}
		}

		static readonly Dictionary<Key, Keycode> keys = new Dictionary<Key, Keycode>
		{
			{ OpenTK.Input.Key.Escape, Keycode.Back }, { OpenTK.Input.Key.BackSpace, Keycode.Del }, { OpenTK.Input.Key.Enter, Keycode.Enter },
			{ OpenTK.Input.Key.KeypadEnter, Keycode.Enter }, { OpenTK.Input.Key.Space, Keycode.Space }, { OpenTK.Input.Key.Menu, Keycode.Menu },
			{ OpenTK.Input.Key.F1, Keycode.Menu }, { OpenTK.Input.Key.Left, Keycode.DpadLeft }, { OpenTK.Input.Key.Right, Keycode.DpadRight },
			{ OpenTK.Input.Key.Up, Keycode.DpadUp }, { OpenTK.Input.Key.Down, Keycode.DpadDown }, { OpenTK.Input.Key.Home, Keycode.DpadCenter },
			{ OpenTK.Input.Key.A, Keycode.A }, { OpenTK.Input.Key.S, Keycode.S }, { OpenTK.Input.Key.D, Keycode.D }, { OpenTK.Input.Key.F, Keycode.F },
			{ OpenTK.Input.Key.Number0, Keycode.Num0 }, { OpenTK.Input.Key.Number1, Keycode.Num1 }, { OpenTK.Input.Key.Number2, Keycode.Num2 },
			{ OpenTK.Input.Key.Number3, Keycode.Num3 }, { OpenTK.Input.Key.Number4, Keycode.Num4 }, { OpenTK.Input.Key.Number5, Keycode.Num5 },
			{ OpenTK.Input.Key.Number6, Keycode.Num6 }, { OpenTK.Input.Key.Number7, Keycode.Num7 }, { OpenTK.Input.Key.Number8, Keycode.Num8 },
			{ OpenTK.Input.Key.Number9, Keycode.Num9 }, { OpenTK.Input.Key.Keypad0, Keycode.Num0 }, { OpenTK.Input.Key.Keypad1, Keycode.Num1 },
			{ OpenTK.Input.Key.Keypad2, Keycode.Num2 }, { OpenTK.Input.Key.Keypad3, Keycode.Num3 }, { OpenTK.Input.Key.Keypad4, Keycode.Num4 },
			{ OpenTK.Input.Key.Keypad5, Keycode.Num5 }, { OpenTK.Input.Key.Keypad6, Keycode.Num6 }, { OpenTK.Input.Key.Keypad7, Keycode.Num7 },
			{ OpenTK.Input.Key.Keypad8, Keycode.Num8 }, { OpenTK.Input.Key.Keypad9, Keycode.Num9 },
		};

		/// <summary>
		/// OpenTK 2.0 asks for Windows library names (mapped here to the Linux sonames) and, on X11,
		/// silently makes desktop GLX contexts for Embedded requests: its Embedded factory is set to
		/// EGL on X11 so the context really is OpenGL ES.
		/// </summary>
		static void InitToolkit()
		{
			lock (typeof(GameWindow))
			{
				if (!toolkitReady)
				{
					InitToolkitOnce();
					toolkitReady = true;
				}
			}
		}

		static void InitToolkitOnce()
		{
			Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
			{
				{ "libEGL.dll", "libEGL.so.1" }, { "libGLES.dll", "libGLESv1_CM.so.1" }, { "opengl32.dll", "libGL.so.1" },
				{ "libGL.so.1", "libGL.so.1" }, { "libX11", "libX11.so.6" }, { "libXi", "libXi.so.6" }, { "libXinerama", "libXinerama.so.1" },
				{ "libXxf86vm", "libXxf86vm.so.1" }, { "libXcursor.so.1", "libXcursor.so.1" }, { "libXrandr.so.2", "libXrandr.so.2" },
				{ "dl", "libdl.so.2" }, { "libc", "libc.so.6" },
			};
			Assembly tk = typeof(GameWindow).Assembly;
			NativeLibrary.SetDllImportResolver(tk, (name, asm, path) =>
			{
				string target;
				IntPtr h;
				return map.TryGetValue(name, out target) && NativeLibrary.TryLoad(target, out h) ? h : IntPtr.Zero;
			});
			Toolkit.Init(new ToolkitOptions { Backend = PlatformBackend.PreferX11 });
			// Each view's context stands alone, as on a device (OpenTK would share it with the first one made).
			OpenTK.Graphics.GraphicsContext.ShareContexts = false;
			object egl = Activator.CreateInstance(tk.GetType("OpenTK.Platform.Egl.EglX11PlatformFactory", true), true);
			tk.GetType("OpenTK.Platform.Factory", true)
				.GetProperty("Embedded", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.GetSetMethod(true).Invoke(null, new[] { egl });
		}
	}
}
