// Stands in for Mono.Android's Android.Views (+ .Animations, .InputMethods): the view tree, window, display, key and touch events, the soft keyboard (standard input).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace Android.Views
{
	/// <summary>
	/// Views keep their properties and a parent/child tree, but nothing here lays them out, draws
	/// them or animates them. ViewGroup walks that tree for FindViewById, FindClickable and Detach.
	/// InputMethodManager hands a line from standard input to the UI thread, which sets it as the
	/// field's text and then dispatches Enter down and up through DispatchKey.
	/// </summary>
	public class View : Java.Lang.Object
	{
		sealed class WindowToken : Java.Lang.Object, IBinder
		{
		}

		static readonly IBinder windowToken = new WindowToken();

		readonly Context context;
		internal ViewGroup parent;
		internal Color backgroundColor;
		internal int[] padding = new int[4];
		internal Android.Views.Animations.Animation animation;

		public View(Context context)
		{
			this.context = context;
		}

		public Context Context
		{
			get { return context; }
		}

		/// <summary>
		/// The id starts at 0, not Android's NO_ID (-1). So FindViewById(0) here finds the first
		/// view whose id was never set, where Android finds none.
		/// </summary>
		public int Id { get; set; }

		public ViewStates Visibility { get; set; }

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		public View RootView
		{
			get
			{
				View v = this;
				while (v.parent != null)
				{
					v = v.parent;
				}
				return v;
			}
		}

		/// <summary>
		/// Every view gets the same token, whether attached or not; Android gives null while a view
		/// is not attached to a window.
		/// </summary>
		public IBinder ApplicationWindowToken
		{
			get { return windowToken; }
		}

		public event EventHandler Click;

		public event EventHandler<KeyEventArgs> KeyPress;

		public void SetBackgroundColor(Color color)
		{
			backgroundColor = color;
		}

		public void SetPadding(int left, int top, int right, int bottom)
		{
			padding = new[] { left, top, right, bottom };
		}

		/// <summary>
		/// Always returns true; Android returns false when the view cannot take focus, and nothing
		/// here moves focus.
		/// </summary>
		public bool RequestFocus()
		{
			return true;
		}

		public void StartAnimation(Android.Views.Animations.Animation animation)
		{
			// The animation is only stored and never runs, so neither its alpha nor its FillAfter
			// end state reaches anything.
			this.animation = animation;
		}

		public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e)
		{
			return false;
		}

		/// <summary>A tap on the view: its click handlers run; false if it has none.</summary>
		public bool PerformClick()
		{
			EventHandler h = Click;
			if (h == null)
			{
				return false;
			}
			h(this, EventArgs.Empty);
			return true;
		}

		/// <summary>This view, or the first one under it, with the id.</summary>
		public virtual View FindViewById(int id)
		{
			return Id == id ? this : null;
		}

		/// <summary>The shown views in this tree that take a tap (have a click handler), in drawing order.</summary>
		internal virtual void FindClickable(List<View> found)
		{
			if (Visibility == ViewStates.Visible && Click != null)
			{
				found.Add(this);
			}
		}

		/// <summary>The view leaves the window, taken from its parent: a web view in it is closed.</summary>
		internal virtual void Detach()
		{
		}

		/// <summary>How the terminal names the view: its kind and its text, or its id.</summary>
		internal virtual string Describe()
		{
			return GetType().Name + " id " + Id;
		}

		/// <summary>A key reaching this view: the KeyPress handlers see it first.</summary>
		internal bool DispatchKey(KeyEvent e)
		{
			EventHandler<KeyEventArgs> h = KeyPress;
			if (h == null)
			{
				return false;
			}
			KeyEventArgs args = new KeyEventArgs(true, e.KeyCode, e);
			h(this, args);
			return args.Handled;
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e)
			{
				Handled = handled;
				KeyCode = keyCode;
				Event = e;
			}

			public bool Handled { get; set; }

			public Keycode KeyCode { get; private set; }

			public KeyEvent Event { get; private set; }
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context)
		{
		}

		internal IList<View> Children
		{
			get
			{
				lock (children)
				{
					return children.ToArray();
				}
			}
		}

		public void AddView(View child)
		{
			lock (children)
			{
				if (child.parent != null)
				{
					throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
				}
				child.parent = this;
				children.Add(child);
			}
		}

		public void AddView(View child, LayoutParams p)
		{
			AddView(child);
			child.LayoutParameters = p;
		}

		public void AddView(View child, int width, int height)
		{
			AddView(child, new LayoutParams(width, height));
		}

		public override View FindViewById(int id)
		{
			View found = base.FindViewById(id);
			foreach (View child in Children)
			{
				found = found ?? child.FindViewById(id);
			}
			return found;
		}

		internal override void FindClickable(List<View> found)
		{
			if (Visibility != ViewStates.Visible)
			{
				return;
			}
			base.FindClickable(found);
			foreach (View child in Children)
			{
				child.FindClickable(found);
			}
		}

		public void RemoveView(View view)
		{
			lock (children)
			{
				if (children.Remove(view))
				{
					view.parent = null;
					view.Detach();
				}
			}
		}

		internal override void Detach()
		{
			foreach (View child in Children)
			{
				child.Detach();
			}
		}

		public class LayoutParams : Java.Lang.Object
		{
			public LayoutParams(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }

			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height)
			{
			}

			public int LeftMargin { get; set; }

			public int TopMargin { get; set; }
		}
	}

	public class Window : Java.Lang.Object
	{
		WindowManagerFlags flags;

		public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
		{
			this.flags = (this.flags & ~mask) | (flags & mask);
		}

		public void AddFlags(WindowManagerFlags flags)
		{
			this.flags |= flags;
		}
	}

	[Flags]
	public enum WindowManagerFlags
	{
		KeepScreenOn = 0x80,
		Fullscreen = 0x400,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	public interface IWindowManager : Android.Runtime.IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		readonly Display display = new Display();

		public Display DefaultDisplay
		{
			get { return display; }
		}
	}

	/// <summary>The display is the window, of the size set by ELLICIA_SCREEN.</summary>
	public class Display : Java.Lang.Object
	{
		internal Display()
		{
		}

		public int Width
		{
			get { return HostSettings.ScreenWidth; }
		}

		public int Height
		{
			get { return HostSettings.ScreenHeight; }
		}
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	public enum Keycode
	{
		Back = 4,
		Num0 = 7, Num1 = 8, Num2 = 9, Num3 = 10, Num4 = 11, Num5 = 12, Num6 = 13, Num7 = 14, Num8 = 15, Num9 = 16,
		DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23,
		A = 29, D = 32, F = 34, S = 47,
		Space = 62, Enter = 66, Del = 67, Menu = 82,
	}

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code)
		{
			Action = action;
			KeyCode = code;
		}

		public KeyEventActions Action { get; private set; }

		public Keycode KeyCode { get; private set; }
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		PointerDown = 5,
		PointerUp = 6,
	}

	/// <summary>A one-finger touch (the mouse), pointer id 0, in the view's coordinates.</summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float x;
		readonly float y;

		internal MotionEvent(MotionEventActions action, float x, float y)
		{
			ActionMasked = action;
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// The down time, the event time and the meta state are dropped; the event keeps only its
		/// action and its position.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
		{
			return new MotionEvent(action, x, y);
		}

		public MotionEventActions ActionMasked { get; private set; }

		public int ActionIndex
		{
			get { return 0; }
		}

		public int PointerCount
		{
			get { return 1; }
		}

		public int GetPointerId(int pointerIndex)
		{
			Check(pointerIndex);
			return 0;
		}

		public float GetX(int pointerIndex)
		{
			Check(pointerIndex);
			return x;
		}

		public float GetY(int pointerIndex)
		{
			Check(pointerIndex);
			return y;
		}

		static void Check(int pointerIndex)
		{
			if (pointerIndex != 0)
			{
				throw new ArgumentOutOfRangeException("pointerIndex", "pointerIndex out of range");
			}
		}
	}

	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}
}

namespace Android.Views.Animations
{
	public interface IInterpolator : Android.Runtime.IJavaObject
	{
	}

	public class CycleInterpolator : Java.Lang.Object, IInterpolator
	{
		readonly float cycles;

		public CycleInterpolator(float cycles)
		{
			this.cycles = cycles;
		}
	}

	public abstract class Animation : Java.Lang.Object
	{
		public IInterpolator Interpolator { get; set; }

		public long Duration { get; set; }

		public bool FillAfter { get; set; }
	}

	public class AlphaAnimation : Animation
	{
		readonly float fromAlpha;
		readonly float toAlpha;

		public AlphaAnimation(float fromAlpha, float toAlpha)
		{
			this.fromAlpha = fromAlpha;
			this.toAlpha = toAlpha;
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ShowFlags
	{
		Implicit = 1,
	}

	/// <summary>
	/// The soft keyboard is the terminal: while it is shown for a text field, a line typed on standard
	/// input becomes the field's text and is sent with Enter.
	/// </summary>
	public class InputMethodManager : Java.Lang.Object
	{
		volatile View target;

		public bool ShowSoftInput(View view, ShowFlags flags)
		{
			Android.Widget.TextView field = view as Android.Widget.TextView;
			if (field == null)
			{
				return false;
			}
			if (target == view)
			{
				return true;
			}
			target = view;
			ConsoleUi.Ask(() =>
			{
				Console.Write("[keyboard] type the text and press Enter: ");
				Console.Out.Flush();
			}, line =>
			{
				UiThread.Post(() =>
				{
					if (target != field)
					{
						return;
					}
					field.SetText(line, Android.Widget.TextView.BufferType.Normal);
					field.DispatchKey(new KeyEvent(KeyEventActions.Down, Keycode.Enter));
					field.DispatchKey(new KeyEvent(KeyEventActions.Up, Keycode.Enter));
				});
				return true;
			}, () => target == field);
			return true;
		}

		public bool HideSoftInputFromWindow(IBinder windowToken, int flags)
		{
			bool shown = target != null;
			target = null;
			return shown;
		}
	}
}
