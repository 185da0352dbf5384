/*
 * Holds login and game settings as static fields, loaded from the private shared preferences file
 * "Ellicia" the first time the class is used and written back as a whole by save.
 */
using Android.App;
using Android.Content;


namespace com.garnorex.ellicia{
	public class Setting
	{
		public static string garnorexToken;

		public static string googleAccount;

		public static string garnorexID;

		public static bool TokenMode;
		public static bool SDBrokenFlag;

		public static int characterNum;
		
		/// <summary>
		/// Global_each_platform.mActivity must already be set before first use; missing keys, or
		/// null preferences, leave the defaults set above.
		/// </summary>
		static Setting()
		{
			garnorexToken = "";
			googleAccount = "";
			garnorexID = "";
			TokenMode = false;
			SDBrokenFlag = false;
			characterNum = 0;

			Android.Content.ISharedPreferences share = Global_each_platform.mActivity.GetSharedPreferences("Ellicia", Android.Content.FileCreationMode.Private);
			if(share != null)
			{
				garnorexToken = share.GetString("garnorexToken","");
				// garnorexID is stored under the key "AsoID"; the key and field names must stay
				// paired in save.
				garnorexID = share.GetString("AsoID","");
				googleAccount = share.GetString("googleAccount","");
				characterNum = share.GetInt("characterNum",0);
				SDBrokenFlag = share.GetBoolean("filesInSDBrokenFlag",false);
			}
			else
			{
				Tools.trace("Setting:Setting() share == null");
			}
		}
		
		/// <summary>
		/// Writes all five stored fields in one Commit; TokenMode is never stored, and nothing is
		/// written when the preferences are null.
		/// </summary>
		public static void save()
		{
			Android.Content.ISharedPreferences share = Global_each_platform.mActivity.GetSharedPreferences("Ellicia", Android.Content.FileCreationMode.Private);
			if(share != null)
			{
				Android.Content.ISharedPreferencesEditor editor = share.Edit();
				editor.PutString("garnorexToken",garnorexToken);
				editor.PutString("AsoID",garnorexID);
				editor.PutString("googleAccount",googleAccount);
				editor.PutInt("characterNum",characterNum);
				editor.PutBoolean("filesInSDBrokenFlag",SDBrokenFlag);
				editor.Commit();
			}
		}
		
		public static void checkAndSaveFileBrokenFlag(bool newFlag)
		{
			// Saves only on a change, so no write happens when the flag already matches.
			if (SDBrokenFlag != newFlag)
			{
				SDBrokenFlag = newFlag;
				save();
			}
		}
	}
}
