// Stands in for Mono.Android's Android.Content (+ .PM, .Res): Context, Intent, broadcasts, SharedPreferences, package and asset access.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string WindowService = "window";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string ClipboardService = "clipboard";
		public const string KeyguardService = "keyguard";

		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
		static readonly Dictionary<BroadcastReceiver, IntentFilter> receivers = new Dictionary<BroadcastReceiver, IntentFilter>();
		static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();

		readonly AssetManager assets = new AssetManager();
		readonly Resources resources = new Resources();
		readonly PackageManager packageManager = new PackageManager();

		public AssetManager Assets
		{
			get { return assets; }
		}

		public Resources Resources
		{
			get { return resources; }
		}

		public Java.IO.File CacheDir
		{
			get { return new Java.IO.File(HostSettings.Folder("cache")); }
		}

		public Java.IO.File FilesDir
		{
			get { return new Java.IO.File(HostSettings.Folder("files")); }
		}

		public string PackageName
		{
			get { return HostSettings.PackageName; }
		}

		public PackageManager PackageManager
		{
			get { return packageManager; }
		}

		/// <summary>Path of the app's package file (its APK).</summary>
		public string PackageCodePath
		{
			get { return HostSettings.PackageFile; }
		}

		public ApplicationInfo ApplicationInfo
		{
			get { return new ApplicationInfo(); }
		}

		public Java.Lang.Object GetSystemService(string name)
		{
			lock (services)
			{
				Java.Lang.Object service;
				if (!services.TryGetValue(name, out service))
				{
					switch (name)
					{
						case WindowService: service = new Android.Views.WindowManager(); break;
						case ConnectivityService: service = new Android.Net.ConnectivityManager(); break;
						case InputMethodService: service = new Android.Views.InputMethods.InputMethodManager(); break;
						case ClipboardService: service = new ClipboardManager(); break;
						case KeyguardService: service = new KeyguardManager(); break;
						default: return null;
					}
					services[name] = service;
				}
				return service;
			}
		}

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			lock (preferences)
			{
				SharedPreferences p;
				if (!preferences.TryGetValue(name, out p))
				{
					p = new SharedPreferences(Path.Combine(HostSettings.Folder("shared_prefs"), name + ".json"));
					preferences[name] = p;
				}
				return p;
			}
		}

		/// <summary>
		/// The battery (sticky) and user-present broadcasts are delivered once, on the UI thread, right
		/// after registration: the battery is full and on charge, the screen is unlocked.
		/// </summary>
		public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
		{
			lock (receivers)
			{
				// A null receiver throws here, because it becomes a dictionary key, unlike
				// Android, which accepts a null receiver and just returns the current sticky
				// intent.
				receivers[receiver] = filter;
			}
			Intent sticky = null;
			foreach (string action in filter.actions)
			{
				Intent intent = null;
				if (action == Intent.ActionBatteryChanged)
				{
					intent = new Intent(action);
					intent.extras["level"] = 100;
					intent.extras["scale"] = 100;
					intent.extras["status"] = Android.OS.BatteryManager.BatteryStatusCharging;
					sticky = intent;
				}
				else if (action == Intent.ActionUserPresent)
				{
					intent = new Intent(action);
				}
				if (intent != null)
				{
					Context context = this;
					UiThread.Post(() =>
					{
						bool registered;
						lock (receivers)
						{
							registered = receivers.ContainsKey(receiver);
						}
						if (registered)
						{
							receiver.OnReceive(context, intent);
						}
					});
				}
			}
			return sticky;
		}

		public void UnregisterReceiver(BroadcastReceiver receiver)
		{
			lock (receivers)
			{
				if (!receivers.Remove(receiver))
				{
					throw new ArgumentException("Receiver not registered: " + receiver);
				}
			}
		}

		/// <summary>Another app (browser, store, settings) would open; here the intent is printed.</summary>
		public void StartActivity(Intent intent)
		{
			Console.WriteLine("[activity] start " + intent);
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionUserPresent = "android.intent.action.USER_PRESENT";
		public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";

		internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		string type;
		string className;
		ActivityFlags flags;

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; set; }

		public Android.Net.Uri Data { get; set; }

		public int GetIntExtra(string name, int defaultValue)
		{
			object value;
			return extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
		}

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		public Intent SetData(Android.Net.Uri data)
		{
			Data = data;
			type = null;
			return this;
		}

		public Intent SetDataAndType(Android.Net.Uri data, string type)
		{
			Data = data;
			this.type = type;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			this.flags |= flags;
			return this;
		}

		public Intent SetClassName(string packageName, string className)
		{
			this.className = packageName + "/" + className;
			return this;
		}

		public override string ToString()
		{
			return "Intent { act=" + Action + (Data != null ? " dat=" + Data : "") + (type != null ? " typ=" + type : "")
				+ (className != null ? " cmp=" + className : "") + (flags != 0 ? " flg=" + flags : "") + " }";
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		internal readonly List<string> actions = new List<string>();

		public IntentFilter()
		{
		}

		public void AddAction(string action)
		{
			actions.Add(action);
		}
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public BroadcastReceiver()
		{
		}

		public abstract void OnReceive(Context context, Intent intent);
	}

	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor Edit();

		string GetString(string key, string defValue);

		int GetInt(string key, int defValue);

		bool GetBoolean(string key, bool defValue);
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);

		ISharedPreferencesEditor PutInt(string key, int value);

		ISharedPreferencesEditor PutBoolean(string key, bool value);

		bool Commit();
	}

	/// <summary>Preferences kept in a JSON file (one per name) under the data folder.</summary>
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly string file;
		readonly Dictionary<string, JsonElement> values;

		public SharedPreferences(string file)
		{
			this.file = file;
			values = System.IO.File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(file))
				: new Dictionary<string, JsonElement>();
		}

		public ISharedPreferencesEditor Edit()
		{
			return new Editor(this);
		}

		JsonElement? Find(string key, JsonValueKind kind)
		{
			lock (values)
			{
				JsonElement e;
				// A stored value of another kind makes the getters answer the default here, unlike
				// Android, which throws ClassCastException when a preference exists with the wrong
				// type.
				if (values.TryGetValue(key, out e) && (e.ValueKind == kind || (kind == JsonValueKind.True && e.ValueKind == JsonValueKind.False)))
				{
					return e;
				}
				return null;
			}
		}

		public string GetString(string key, string defValue)
		{
			JsonElement? e = Find(key, JsonValueKind.String);
			return e.HasValue ? e.Value.GetString() : defValue;
		}

		public int GetInt(string key, int defValue)
		{
			JsonElement? e = Find(key, JsonValueKind.Number);
			return e.HasValue ? e.Value.GetInt32() : defValue;
		}

		public bool GetBoolean(string key, bool defValue)
		{
			JsonElement? e = Find(key, JsonValueKind.True);
			return e.HasValue ? e.Value.GetBoolean() : defValue;
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences owner;
			readonly Dictionary<string, JsonElement> changes = new Dictionary<string, JsonElement>();

			public Editor(SharedPreferences owner)
			{
				this.owner = owner;
			}

			public ISharedPreferencesEditor PutString(string key, string value)
			{
				changes[key] = JsonSerializer.SerializeToElement(value);
				return this;
			}

			public ISharedPreferencesEditor PutInt(string key, int value)
			{
				changes[key] = JsonSerializer.SerializeToElement(value);
				return this;
			}

			public ISharedPreferencesEditor PutBoolean(string key, bool value)
			{
				changes[key] = JsonSerializer.SerializeToElement(value);
				return this;
			}

			public bool Commit()
			{
				lock (owner.values)
				{
					foreach (KeyValuePair<string, JsonElement> c in changes)
					{
						owner.values[c.Key] = c.Value;
					}
					string tmp = owner.file + ".tmp";
					System.IO.File.WriteAllText(tmp, JsonSerializer.Serialize(owner.values));
					System.IO.File.Move(tmp, owner.file, true);
				}
				// Commit answers true every time here, and a failed write or move throws instead
				// of making Commit answer false as Android does.
				return true;
			}
		}
	}

	public class ClipboardManager : Java.Lang.Object
	{
		string text;

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				Console.WriteLine("[clipboard] " + value);
			}
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; private set; }
	}

	public enum FileCreationMode
	{
		Private = 0,
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
	}
}

namespace Android.Content.PM
{
	/// <summary>Knows only this app as installed.</summary>
	public class PackageManager : Java.Lang.Object
	{
		public class NameNotFoundException : Android.Util.AndroidException
		{
			public NameNotFoundException(string name) : base(name)
			{
			}
		}

		public ApplicationInfo GetApplicationInfo(string packageName, int flags)
		{
			if (packageName != HostSettings.PackageName)
			{
				throw new NameNotFoundException(packageName);
			}
			return new ApplicationInfo();
		}

		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			if (packageName != HostSettings.PackageName)
			{
				throw new NameNotFoundException(packageName);
			}
			return new PackageInfo();
		}
	}

	public class PackageInfo : Java.Lang.Object
	{
		/// <summary>The version name of the package, from its manifest.</summary>
		public string VersionName
		{
			get { return HostSettings.VersionName; }
		}
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		/// <summary>Path of the app's package file.</summary>
		public string SourceDir
		{
			get { return HostSettings.PackageFile; }
		}
	}

	public enum Permission
	{
		Denied = -1,
		Granted = 0,
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		KeyboardHidden = 0x20,
		ScreenSize = 0x400,
	}

	public enum ScreenOrientation
	{
		Landscape = 0,
	}
}

namespace Android.Content.Res
{
	public class Configuration : Java.Lang.Object
	{
	}

	/// <summary>No drawable resources are packed here: every lookup answers 0 (not found).</summary>
	public class Resources : Java.Lang.Object
	{
		public int GetIdentifier(string name, string defType, string defPackage)
		{
			return 0;
		}
	}

	/// <summary>Opens the files packed under assets/ in the app's package file.</summary>
	public class AssetManager : Java.Lang.Object
	{
		public Stream Open(string fileName)
		{
			using (ZipArchive zip = ZipFile.OpenRead(HostSettings.PackageFile))
			{
				// A name missing under assets/ is also looked up at the root of the package file,
				// which Android's AssetManager does not do, since it opens only files under
				// assets/.
				ZipArchiveEntry entry = zip.GetEntry("assets/" + fileName) ?? zip.GetEntry(fileName);
				if (entry == null)
				{
					throw new Java.IO.IOException(fileName);
				}
				MemoryStream copy = new MemoryStream();
				using (Stream s = entry.Open())
				{
					s.CopyTo(copy);
				}
				copy.Position = 0;
				return copy;
			}
		}
	}
}
