// Stands in for Mono.Android's Android.Widget: layouts and widgets that keep their children and properties, Toast printed on standard output.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;

namespace Android.Widget
{
	/// <summary>
	/// Widgets keep their state but draw nothing. TextView acts only on length filters, cutting
	/// text in SetText, and Describe supplies the text the terminal shows in its list of taps.
	/// </summary>
	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context)
		{
		}
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height)
			{
			}
		}
	}

	public enum LayoutRules
	{
		AlignLeft = 5,
		Below = 3,
		RightOf = 1,
		CenterInParent = 13,
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context)
		{
		}

		public new class LayoutParams : ViewGroup.MarginLayoutParams
		{
			readonly int[] rules = new int[22];

			public LayoutParams(int width, int height) : base(width, height)
			{
			}

			public void AddRule(LayoutRules verb, int subject)
			{
				rules[(int)verb] = subject;
			}

			public void AddRule(LayoutRules verb)
			{
				rules[(int)verb] = -1;
			}
		}
	}

	public class TextView : View
	{
		string text = "";
		int maxLength = int.MaxValue;
		Color textColor;
		int selection;

		public TextView(Context context) : base(context)
		{
		}

		public sealed class BufferType : Java.Lang.Object
		{
			public static readonly BufferType Normal = new BufferType();

			BufferType()
			{
			}
		}

		/// <summary>The text as typed, cut to the length filter's maximum.</summary>
		public void SetText(string text, BufferType type)
		{
			text = text ?? "";
			this.text = text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		internal override string Describe()
		{
			return text.Length > 0 ? GetType().Name + " \"" + text + "\"" : base.Describe();
		}

		public void SetTextColor(Color color)
		{
			textColor = color;
		}

		public int Length()
		{
			return text.Length;
		}

		public void SetSelection(int index)
		{
			// Any index is stored. Android's EditText throws IndexOutOfBoundsException for an
			// index past the end of the text.
			selection = index;
		}

		public void SetFilters(IInputFilter[] filters)
		{
			maxLength = int.MaxValue;
			foreach (IInputFilter f in filters)
			{
				InputFilterLengthFilter length = f as InputFilterLengthFilter;
				if (length != null && length.max < maxLength)
				{
					maxLength = length.max;
				}
			}
		}

		public IEditable EditableText
		{
			// Each call returns a new copy of the text, not the live buffer that Android returns.
			get { return new Editable(text); }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context)
		{
		}
	}

	public class ImageView : View
	{
		ScaleType scaleType;
		int resource;

		public ImageView(Context context) : base(context)
		{
		}

		public sealed class ScaleType : Java.Lang.Object
		{
			public static readonly ScaleType CenterCrop = new ScaleType();

			ScaleType()
			{
			}
		}

		public void SetImageResource(int resId)
		{
			resource = resId;
		}

		public void SetScaleType(ScaleType scaleType)
		{
			this.scaleType = scaleType;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context)
		{
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context)
		{
		}
	}

	public enum ToastLength
	{
		Short = 0,
		Long = 1,
	}

	public class Toast : Java.Lang.Object
	{
		readonly string text;

		Toast(string text)
		{
			this.text = text;
		}

		public static Toast MakeText(Context context, string text, ToastLength duration)
		{
			return new Toast(text);
		}

		public void Show()
		{
			Console.WriteLine("[toast] " + text);
		}
	}
}
