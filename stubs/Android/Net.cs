// Stands in for Mono.Android's Android.Net (Uri, ConnectivityManager: the network is always there).
using System;

namespace Android.Net
{
	/// <summary>
	/// Android.Net's Uri kept as its raw string, with query parameters found by splitting the part
	/// after '?' and before '#'; the connectivity manager reports only Wi-Fi, as connected.
	/// </summary>
	public abstract class Uri : Java.Lang.Object
	{
		public static Uri Parse(string uriString)
		{
			return new StringUri(uriString);
		}

		public static Uri FromFile(Java.IO.File file)
		{
			return new StringUri("file://" + file.AbsolutePath);
		}

		/// <summary>The first value of a query parameter, decoded; null when absent.</summary>
		public string GetQueryParameter(string key)
		{
			string s = ToString();
			int q = s.IndexOf('?');
			if (q < 0)
			{
				return null;
			}
			int hash = s.IndexOf('#', q);
			string query = hash < 0 ? s.Substring(q + 1) : s.Substring(q + 1, hash - q - 1);
			foreach (string pair in query.Split('&'))
			{
				int eq = pair.IndexOf('=');
				string name = System.Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
				if (name == key)
				{
					return eq < 0 ? "" : System.Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
				}
			}
			return null;
		}

		sealed class StringUri : Uri
		{
			readonly string value;

			public StringUri(string value)
			{
				this.value = value;
			}

			public override string ToString()
			{
				return value;
			}
		}
	}

	public enum ConnectivityType
	{
		Mobile = 0,
		Wifi = 1,
		Wimax = 6,
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		/// <summary>Wi-Fi is connected; there is no mobile or WiMAX radio.</summary>
		public NetworkInfo GetNetworkInfo(ConnectivityType networkType)
		{
			return networkType == ConnectivityType.Wifi ? new NetworkInfo(true) : null;
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		readonly bool connected;

		internal NetworkInfo(bool connected)
		{
			this.connected = connected;
		}

		public bool IsConnected
		{
			get { return connected; }
		}
	}
}
