// Stands in for Mono.Android's Android.Text (input filters, editable text) and Android.Text.Format.Time.
using System;

namespace Android.Text
{
	/// <summary>
	/// These are plain value holders. Time reads the host clock, and its constructor throws for a
	/// time zone id that .NET does not know.
	/// </summary>
	public interface IInputFilter : Android.Runtime.IJavaObject
	{
	}

	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		internal readonly int max;

		public InputFilterLengthFilter(int max)
		{
			this.max = max;
		}
	}

	public interface IEditable : Android.Runtime.IJavaObject
	{
	}

	internal sealed class Editable : Java.Lang.Object, IEditable
	{
		readonly string text;

		public Editable(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}
}

namespace Android.Text.Format
{
	/// <summary>A wall-clock time in a named time zone.</summary>
	public class Time : Java.Lang.Object
	{
		readonly TimeZoneInfo zone;

		public Time(string timezone)
		{
			zone = TimeZoneInfo.FindSystemTimeZoneById(timezone);
		}

		public int Hour { get; set; }

		public int Minute { get; set; }

		public void SetToNow()
		{
			DateTime now = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone);
			Hour = now.Hour;
			Minute = now.Minute;
		}
	}
}
