// Stands in for the sign-in SDK's Java side (com/garnorex/auth/*): a sign-in service that signs in one account, issues it an id and a token, answers the token and integration checks for that token, and calls the listeners back with the SDK's own result codes.
//
//   ELLICIA_SIGNIN_ACCOUNT  the account the sign-in service signs in. Default: player@example.com
//
// The id and token issued to each account are random, made once and kept in <ELLICIA_DATA_DIR>/garnorex_auth/accounts.txt
// (one line per account: account<TAB>id<TAB>token), so a restart gives the same account the same id and token; the game
// server stand-in may read the same file to accept them.
// The binding has no method that hands the SDK a listener, so the service calls back every live Java object implementing
// com/garnorex/auth/GarnorexAuthListener (the binding's GarnorexAuthListenerImplementor, or any managed IGarnorexAuthListener),
// through its [Register] connectors, as Java calls a listener.
// Callbacks come synchronously, before the login call returns. No mail is sent: mail requests are printed and answered SUCCESS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Android.App;

namespace Java.Interop
{
	internal static class GarnorexAuthSdk
	{
		const string Package = "com/garnorex/auth/";
		const string Listener = Package + "GarnorexAuthListener";
		const string S = "Ljava/lang/String;";

		static readonly string Account = Setting("ELLICIA_SIGNIN_ACCOUNT", "player@example.com");

		static string Setting(string name, string fallback)
		{
			string value = System.Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		/// <summary>The accounts file: account → (id, token).</summary>
		static Dictionary<string, string[]> LoadAccounts(string path)
		{
			var accounts = new Dictionary<string, string[]>();
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path))
				{
					string[] cols = line.Split('\t');
					if (cols.Length == 3)
					{
						accounts[cols[0]] = new[] { cols[1], cols[2] };
					}
				}
			}
			return accounts;
		}

		static string AccountsFile
		{
			get { return Path.Combine(HostSettings.Folder("garnorex_auth"), "accounts.txt"); }
		}

		/// <summary>The id and token of an account, issued on its first sign-in.</summary>
		static string[] Issue(string account)
		{
			lock (typeof(GarnorexAuthSdk))
			{
				string path = AccountsFile;
				Dictionary<string, string[]> accounts = LoadAccounts(path);
				if (!accounts.TryGetValue(account, out string[] issued))
				{
					string id = (1000000000L + RandomNumberGenerator.GetInt32(int.MaxValue)).ToString();
					string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
					issued = new[] { id, token };
					File.AppendAllText(path, account + "\t" + id + "\t" + token + "\n");
				}
				return issued;
			}
		}

		/// <summary>The id a token was issued with, or null.</summary>
		static string IdOfToken(string token)
		{
			lock (typeof(GarnorexAuthSdk))
			{
				return LoadAccounts(AccountsFile).Values.Where(v => v[1] == token).Select(v => v[0]).FirstOrDefault();
			}
		}

		static object Constant(string enumClass, string name)
		{
			return JavaClass.ForName(Package + enumClass).GetStatic(name);
		}

		static object AuthResult(string type, string masterToken, string platform, string platformToken)
		{
			var result = new JavaObject(JavaClass.ForName(Package + "IntegrationAuthResult"));
			result["resultType"] = Constant("IntegrationAuthResultType", type);
			result["masterToken"] = masterToken;
			result["platform"] = platform;
			result["platformToken"] = platformToken;
			return result;
		}

		/// <summary>An integration sign-in with (id, token): SUCCESS for the token issued to that id.</summary>
		static object IntegrationAuth(string id, string token, string platform)
		{
			string owner = IdOfToken(token);
			if (owner == null)
			{
				return AuthResult(id != null && LoadAccounts(AccountsFile).Values.Any(v => v[0] == id) ? "ERROR_NOTOKEN_TIME" : "ERROR_NOACCOUNT", null, platform, null);
			}
			return AuthResult(owner == id ? "SUCCESS" : "ERROR_CANNOT_OTHERLOGIN", owner == id ? token : null, platform, owner == id ? token : null);
		}

		/// <summary>Signs the set account in on this GarnorexAccountData, then tells the listeners.</summary>
		static object SignIn(JavaObject data, string authState)
		{
			string[] issued = Issue(Account);
			Console.WriteLine("[sign-in] " + Account + " signed in (" + authState + "), id " + issued[0]);
			data["authState"] = authState;
			data["authPlatform"] = "android";
			data["masterId"] = issued[0];
			data["masterToken"] = issued[1];
			if (authState == "Mobile")
			{
				data["mobileGarnorexId"] = issued[0];
				data["mobileGarnorexToken"] = issued[1];
			}
			JavaCalls.InvokeAll(Listener, "onAuthFinish.(L" + Package + "ResultCode;)V", Constant("ResultCode", "SUCCESS"));
			JavaCalls.InvokeAll(Listener, "onLoginFinish.()V");
			return null;
		}

		static object MailRequest(string what, object[] args, string enumClass)
		{
			Console.WriteLine("[sign-in] " + what + " (" + string.Join(", ", args) + "): no mail is sent here");
			return Constant(enumClass, "SUCCESS");
		}

		public static void Define()
		{
			JavaClass.Define(Listener, null);
			JavaClass.Define(Package + "AuthConst");
			JavaClass.Define(Package + "BuildConfig");

			JavaClass.DefineEnum(Package + "ResultCode", "ERROR_ACCOUNT_DELETED", "ERROR_GARNOREX_ID", "ERROR_GARNOREX_TOKEN", "ERROR_AUTH_UNKNOWN",
				"ERROR_CANT_FIND_GOOGLE_ACCOUNT", "ERROR_NETWORK", "ERROR_PERMISSION_CANCELLED", "INTENT_ACCESS_PERMISSION", "MAINTENANCE", "SUCCESS");
			JavaClass.DefineEnum(Package + "IntegrationAuthResultType", "ERROR_BAN", "ERROR_CANNOT_OTHERLOGIN", "ERROR_NETWORK", "ERROR_NOACCOUNT",
				"ERROR_NOTOKEN_TIME", "ERROR_OTHER", "SUCCESS");
			JavaClass.DefineEnum(Package + "LegacyAuthResultType", "ERROR_DEFAULT_10001", "ERROR_MASTERTOKEN_EXPIRATION_10003", "ERROR_NETWORK",
				"ERROR_NOPARAM_10002", "ERROR_NOUSER_20001", "ERROR_UNNECESSARY_20003", "ERROR_UPDATE_MISS_20002", "SUCCESS");
			JavaClass.DefineEnum(Package + "LoginResultType", "ERROR_BAN", "ERROR_CANNOT_OTHERLOGIN", "ERROR_MAILADRESS", "ERROR_NETWORK",
				"ERROR_NOACCOUNT", "ERROR_OTHER", "SUCCESS");
			JavaClass.DefineEnum(Package + "MailAccountReviseResultType", "ERROR_MAIL", "ERROR_NOACCOUNT_20001", "ERROR_NOEVRIVANID_40004", "ERROR_NOLOGIN",
				"ERROR_NOPARAM_10001", "ERROR_PASSWORD_40005", "ERROR_REGISTERED_40001", "ERROR_SAME_ID_40002", "ERROR_SENDMAIL4_40003",
				"ERROR_SENDMAIL_20002", "NETWORK_ERROR", "SUCCESS");
			JavaClass.DefineEnum(Package + "PasswordResetResultType", "ERROR_MAIL", "ERROR_MAILSERVERTIMEOUT_20001", "ERROR_MAIL_COUNT_40003",
				"ERROR_NOACCOUNT_20002", "NETWORK_ERROR", "SUCCESS");
			JavaClass.DefineEnum(Package + "RegisterResultType", "ERROR_CHECKMAILERROR", "ERROR_MAIL_40003", "ERROR_PARAM_10001", "ERROR_PASSWORD_CHARCOUNT",
				"ERROR_PASSWORD_CHARS", "ERROR_PASSWORD_NOSAME", "ERROR_REGISTERED_40001", "ERROR_SAME_ID_40002", "NETWORK_ERROR", "SUCCESS");

			JavaClass.Define(Package + "GarnorexAccountData")
				.Method("<init>.()V", (self, a) => { self["authState"] = "None"; self["authPlatform"] = "none"; return null; })
				.Method("getGarnorexId.()" + S, (self, a) => self["masterId"])
				.Method("getGarnorexToken.()" + S, (self, a) => self["masterToken"])
				.Method("isErrorGarnorexId.()Z", (self, a) => string.IsNullOrEmpty((string)self["masterId"]))
				.Method("isUseGetLegacyAuth.()Z", (self, a) => false)
				.Method("loginWithMobile.(" + S + S + ")V", (self, a) => SignIn(self, "Mobile"))
				.Method("loginWithEvrivanAccount.(" + S + S + S + S + ")V", (self, a) => SignIn(self, "GarnorexAccount"))
				.Method("logout.()V", (self, a) =>
				{
					foreach (string field in new[] { "masterId", "masterToken", "mobileGarnorexId", "mobileGarnorexToken", "facebookAppId", "facebookAccesstoken" })
					{
						self[field] = null;
					}
					self["authState"] = "None";
					self["authPlatform"] = "none";
					return null;
				})
				.Method("setFacebookLoginParam.(" + S + S + ")V", (self, a) => { self["facebookAppId"] = a[0]; self["facebookAccesstoken"] = a[1]; return null; });

			JavaClass.Define(Package + "IntegrationApi")
				.Method("checkIntegrationAuth.(" + S + ")Z", (self, a) => a[0] != null && IdOfToken((string)a[0]) != null)
				.Method("getIntegrationId.(" + S + ")" + S, (self, a) => a[0] == null ? null : IdOfToken((string)a[0]))
				.Method("getIntegrationAuth.(" + S + S + "Z)L" + Package + "IntegrationAuthResult;", (self, a) => IntegrationAuth((string)a[0], (string)a[1], "android"))
				.Method("getIntegrationAuthWithFacebook.(" + S + S + "ZZ)L" + Package + "IntegrationAuthResult;", (self, a) => IntegrationAuth((string)a[0], (string)a[1], "android"))
				.Method("getIntegrationAuthWithFacebookRegister.(" + S + S + S + S + "ZZ)L" + Package + "IntegrationAuthResult;", (self, a) => IntegrationAuth((string)a[0], (string)a[1], "android"))
				.Method("getlegacyAuth.(" + S + S + ")L" + Package + "LegacyAuthResultType;", (self, a) => Constant("LegacyAuthResultType", "ERROR_NOUSER_20001"))
				.Method("registrationPrepareMail.(" + S + S + S + S + S + ")L" + Package + "RegisterResultType;", (self, a) => MailRequest("registrationPrepareMail", a, "RegisterResultType"))
				.Method("requestMailAccountRevise.(" + S + S + S + S + S + S + S + ")L" + Package + "MailAccountReviseResultType;", (self, a) => MailRequest("requestMailAccountRevise", a, "MailAccountReviseResultType"))
				.Method("requestPasswordReset.(" + S + S + S + ")L" + Package + "PasswordResetResultType;", (self, a) => MailRequest("requestPasswordReset", a, "PasswordResetResultType"));

			string type = "L" + Package + "IntegrationAuthResultType;";
			JavaClass.Define(Package + "IntegrationAuthResult")
				.Method("<init>.(" + type + ")V", (self, a) => { self["resultType"] = a[0]; return null; })
				.Method("<init>.(" + type + S + S + S + ")V", (self, a) =>
				{
					self["resultType"] = a[0];
					self["masterToken"] = a[1];
					self["platform"] = a[2];
					self["platformToken"] = a[3];
					return null;
				})
				.Method("getMasterToken.()" + S, (self, a) => self["masterToken"])
				.Method("getPlatform.()" + S, (self, a) => self["platform"])
				.Method("getPlatformToken.()" + S, (self, a) => self["platformToken"])
				.Method("getResultType.()" + type, (self, a) => self["resultType"]);
		}
	}
}
