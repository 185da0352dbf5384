/*
 * Holds server and web endpoint settings as static strings and fills them from "network.txt". load
 * reads the file through Configure and hands it to setParametersFromConfigure, which copies each
 * key that is present over its field. After that, load disposes the Configure and calls
 * Tools_common.SystemGCCollect. A field whose key is absent keeps its current value: null for most
 * fields, the built-in defaults for GAME_API_URL and PUBLISHER_API_URL.
 */
using System;

namespace com.garnorex.ellicia.config
{


	public abstract class NetworkConfig
	{
		public static string RESOURCE_SERVER;
		public static string GAME_SERVER;
		public static string TCP_GAME_SERVER;
		public static string DB_SERVER;
		public static string DB_COMMAND;
		public static string OFFICIAL_SITE;
		public static string ELLICIA_SHOP;
		public static string AUTH_CHECK_URL;
		public static string AUTH_LOGIN_URL;
		public static string AUTH_CREATE_URL;
		public static string AUTH_GETASOID_URL;
		public static string NEW_AUTH_HELP_URL;
		public static string WEBVIEW_NOTICE;
		public static string LANDING_PAGE_URL;
		public static string DOMAIN_URL;
		public static string GAME_API_URL = "http://sp.game.example";
		public static string PUBLISHER_API_URL = "http://api.publisher.example";

		/// <summary>
		/// The finally block runs dispose and the collection call even when reading the file
		/// throws.
		/// </summary>
		public static void load()
		{
			Configure configure = null;
			try
			{
				configure = new Configure();
				configure.create("network.txt", false);
				setParametersFromConfigure(configure);
			}
			finally
			{
				configure.dispose();
				configure = null;
				Tools_common.SystemGCCollect();
			}
		}

		/// <summary>
		/// DOMAIN_URL is resolved first because the default LANDING_PAGE_URL is built from it, so a
		/// DOMAIN_URL in the file also changes that default. GAME_SERVER is read from the key
		/// "GAME_SERVER_A". An exception is traced and swallowed, leaving fields set before the
		/// failure updated and the later ones unchanged.
		/// </summary>
		public static void setParametersFromConfigure(Configure cnf)
		{
			try
			{
				string str;
				str = "";
				DOMAIN_URL = "http://sp.game-portal.example";
				nullCheckAndOverWriteParameter(ref DOMAIN_URL, cnf.getValue(str + "DOMAIN_URL"));

				LANDING_PAGE_URL = DOMAIN_URL + "/shop.php?act=landing&l=";
				nullCheckAndOverWriteParameter(ref LANDING_PAGE_URL, cnf.getValue(str + "LANDING_PAGE_URL"));


				nullCheckAndOverWriteParameter(ref RESOURCE_SERVER, cnf.getValue("RESOURCE_SERVER"));

				nullCheckAndOverWriteParameter(ref GAME_SERVER, cnf.getValue("GAME_SERVER_A"));
				nullCheckAndOverWriteParameter(ref DB_COMMAND, cnf.getValue("DB_COMMAND"));
				nullCheckAndOverWriteParameter(ref TCP_GAME_SERVER, cnf.getValue("TCP_GAME_SERVER"));

				nullCheckAndOverWriteParameter(ref DB_SERVER, cnf.getValue("DB_SERVER"));
				nullCheckAndOverWriteParameter(ref OFFICIAL_SITE, cnf.getValue("OFFICIAL_SITE"));
				nullCheckAndOverWriteParameter(ref ELLICIA_SHOP, cnf.getValue("ELLICIA_SHOP"));
				nullCheckAndOverWriteParameter(ref AUTH_CHECK_URL, cnf.getValue("AUTH_CHECK_URL"));
				nullCheckAndOverWriteParameter(ref AUTH_LOGIN_URL, cnf.getValue("AUTH_LOGIN_URL"));
				nullCheckAndOverWriteParameter(ref AUTH_CREATE_URL, cnf.getValue("AUTH_CREATE_URL"));
				nullCheckAndOverWriteParameter(ref AUTH_GETASOID_URL, cnf.getValue("AUTH_GETASOID_URL"));
				nullCheckAndOverWriteParameter(ref NEW_AUTH_HELP_URL, cnf.getValue("NEW_AUTH_HELP_URL"));
				nullCheckAndOverWriteParameter(ref WEBVIEW_NOTICE, cnf.getValue("WEBVIEW_NOTICE"));
				nullCheckAndOverWriteParameter(ref GAME_API_URL, cnf.getValue("GAME_API_URL"));
				nullCheckAndOverWriteParameter(ref PUBLISHER_API_URL, cnf.getValue("PUBLISHER_API_URL"));

			}
			catch (Exception)
			{
				Tools.trace("exception in setParametersFromConfigure()");
			}
		}

		/// <summary>
		/// Only a non-null value replaces the field.
		/// </summary>
		private static void nullCheckAndOverWriteParameter(ref string pStr, string value)
		{

			if (value != null)
			{
				pStr = value;
			}
		}

	}

}
