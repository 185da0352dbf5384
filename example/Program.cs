// The start: what the Android host does when the app's icon (or a link to it) is tapped.
// Usage: dotnet run --project example [launch link, e.g. ellicia://open?l=index]
using Android.App;
using com.garnorex.android;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Launcher.Run(new Activity1(), args.Length > 0 ? args[0] : null);
		}
	}
}
