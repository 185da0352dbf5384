// Stands in for Mono.Android's Android.OS (Bundle, Build, Environment, Handler, StatFs, battery constants) and Android.Util.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;

namespace Android.OS
{
	/// <summary>
	/// Android.OS parts backed by the host: HostSettings gives the build version and storage
	/// folder, and StatFs reads the drive whose root is the longest prefix of the path.
	/// </summary>
	public sealed class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public Bundle()
		{
		}

		internal void PutString(string key, string value)
		{
			strings[key] = value;
		}

		public string GetString(string key)
		{
			string value;
			return strings.TryGetValue(key, out value) ? value : null;
		}
	}

	public enum BuildVersionCodes
	{
		R = 30,
	}

	public static class Build
	{
		public static string Model
		{
			get { return "Linux " + System.Runtime.InteropServices.RuntimeInformation.OSArchitecture; }
		}

		public static class VERSION
		{
			public static string Release
			{
				get { return (HostSettings.SdkInt >= 33 ? HostSettings.SdkInt - 20 : 11).ToString(); }
			}

			public static BuildVersionCodes SdkInt
			{
				get { return (BuildVersionCodes)HostSettings.SdkInt; }
			}
		}
	}

	public static class BatteryManager
	{
		public const int BatteryStatusCharging = 2;
	}

	/// <summary>External storage is the external/ folder under the data folder, always mounted.</summary>
	public static class Environment
	{
		public const string MediaMounted = "mounted";

		public static Java.IO.File ExternalStorageDirectory
		{
			get { return new Java.IO.File(HostSettings.Folder("external")); }
		}

		public static string ExternalStorageState
		{
			get { return MediaMounted; }
		}
	}

	/// <summary>Runs what it is given on the main (UI) thread's queue.</summary>
	public class Handler : Java.Lang.Object
	{
		public Handler()
		{
		}
	}

	public interface IBinder : Android.Runtime.IJavaObject
	{
	}

	/// <summary>Block counts of the real disk holding the path.</summary>
	public class StatFs : Java.Lang.Object
	{
		readonly DriveInfo drive;

		public StatFs(string path)
		{
			Directory.CreateDirectory(path);
			string full = Path.GetFullPath(path);
			DriveInfo best = null;
			foreach (DriveInfo d in DriveInfo.GetDrives())
			{
				string root = d.RootDirectory.FullName;
				if (full.StartsWith(root, StringComparison.Ordinal) && (best == null || root.Length > best.RootDirectory.FullName.Length))
				{
					best = d;
				}
			}
			drive = best ?? new DriveInfo(full);
		}

		public int BlockSize
		{
			// Fixed here, unlike Android, which reports the filesystem's own block size.
			get { return 4096; }
		}

		public int AvailableBlocks
		{
			get { return (int)Math.Min(int.MaxValue, drive.AvailableFreeSpace / BlockSize); }
		}
	}
}

namespace Android.Util
{
	public class AndroidException : Java.Lang.Exception
	{
		public AndroidException(string message) : base(message)
		{
		}
	}
}
