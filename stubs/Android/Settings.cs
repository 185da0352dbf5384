// Stands in for the device's own configuration: the stand-in's settings, read from environment variables.
//
//   ELLICIA_DATA_DIR  the app's data folder; files/, cache/, shared_prefs/ and external/ (external storage) are made under it.
//                     Default: ~/.ellicia
//   ELLICIA_PACKAGE   the app's package file (the zip the build packs Assets/ into). Default: <program folder>/Ellicia.apk
//   ELLICIA_ACCOUNTS  the device's Google accounts (type com.google), comma-separated. Default: player@example.com
//   ELLICIA_SCREEN    the display (and window) size, WIDTHxHEIGHT. Default: 480x320, a 320-high screen, the height of the game's GL viewport (GLView1.InitGL)
//   ELLICIA_FONT      the font family drawn for text (must hold Japanese). Default: IPAGothic
//   ELLICIA_SDK_INT   the Android API level reported by Build.VERSION.SdkInt. Default: 33
using System;
using System.IO;

namespace Android.App
{
	internal static class HostSettings
	{
		/// <summary>The app's manifest (AndroidManifest.xml beside the program): its package name, version and permissions.</summary>
		static readonly System.Xml.Linq.XElement Manifest = System.Xml.Linq.XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

		static readonly System.Xml.Linq.XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		public static readonly string PackageName = (string)Manifest.Attribute("package");

		public static readonly string VersionName = (string)Manifest.Attribute(AndroidNs + "versionName");

		/// <summary>The permissions the manifest asks for; the stand-in grants these and no others.</summary>
		public static readonly string[] Permissions = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Manifest.Elements("uses-permission"), e => (string)e.Attribute(AndroidNs + "name")));

		static string Get(string name, string fallback)
		{
			string value = System.Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static readonly string DataDir = Get("ELLICIA_DATA_DIR",
			Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".ellicia"));

		public static readonly string PackageFile = Path.GetFullPath(Get("ELLICIA_PACKAGE", Path.Combine(AppContext.BaseDirectory, "Ellicia.apk")));

		public static readonly string[] Accounts = Get("ELLICIA_ACCOUNTS", "player@example.com").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

		public static readonly int ScreenWidth;

		public static readonly int ScreenHeight;

		public static readonly string FontFamily = Get("ELLICIA_FONT", "IPAGothic");

		public static readonly int SdkInt = int.Parse(Get("ELLICIA_SDK_INT", "33"));

		static HostSettings()
		{
			string[] size = Get("ELLICIA_SCREEN", "480x320").ToLowerInvariant().Split('x');
			ScreenWidth = int.Parse(size[0]);
			ScreenHeight = int.Parse(size[1]);
		}

		/// <summary>A folder under the data folder, created on first use.</summary>
		public static string Folder(string name)
		{
			string path = Path.Combine(DataDir, name);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
