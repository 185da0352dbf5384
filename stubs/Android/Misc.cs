// Stands in for Mono.Android's small namespaces: Android.Manifest, Android.Resource, Android.Provider.Settings, Android.Support.V4 (ActivityCompat, ContextCompat), and namespaces the code only imports.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}

	public static class Resource
	{
		public static class Drawable
		{
			public const int IcDialogAlert = 17301543;
			public const int IcDialogInfo = 17301659;
		}
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
	}
}

namespace Android.Support.V4.App
{
	public static class ActivityCompat
	{
		/// <summary>The person grants each permission the manifest asks for; the answer comes back on the UI thread.</summary>
		public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
		{
			Permission[] results = new Permission[permissions.Length];
			for (int i = 0; i < permissions.Length; i++)
			{
				results[i] = Android.Support.V4.Content.ContextCompat.CheckSelfPermission(activity, permissions[i]);
			}
			UiThread.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
		}
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		/// <summary>Granted when the app's manifest asks for the permission.</summary>
		public static Permission CheckSelfPermission(Context context, string permission)
		{
			return System.Array.IndexOf(HostSettings.Permissions, permission) >= 0 ? Permission.Granted : Permission.Denied;
		}
	}
}

namespace Android.Telephony
{
	internal static class Namespace
	{
	}
}

namespace Java.Util.Zip
{
	internal static class Namespace
	{
	}
}

namespace Java.Security
{
	internal static class Namespace
	{
	}
}
