/*
 * Loads a key/value configuration file into one shared Configure instance and turns some of its
 * entries into process-wide settings. Flags in Global and Global_each_platform change only when
 * their key is present, numeric limits are parsed into static fields, and NetworkConfig gets the
 * whole Configure object. loadConfigFile must run before any other method here, since every reader
 * goes through cnf and checkExist reads it outside any try block. A boolean entry is true only for
 * the exact text "on". Missing or unparsable numbers become 0, while the getter methods supply
 * their own defaults when a key is absent.
 */
using com.garnorex.ellicia.config;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
    internal abstract class ImmediateEffectConfig
    {
        public const string KEY_GUIDE_ARROW = "enable_guide_arrow";
        public const string KEY_NEW_AUTH = "enable_new_auth";
        public const string KEY_LIGHT_GRAPHICS = "enable_light_graphics";
        public const string KEY_WEBVIEWWINDOW_CLEARCACHE = "enable_webviewwindow_clearcache";

        public const string KEY_MINION_MAX_FREE_COURSE = "minion_max_free_course";
        public const string KEY_MINION_MAX_MONTHLY_COURSE = "minion_max_monthly_course";
        public const string KEY_MINION_TAKE_DAMAGE_PERCENT_MAX = "minion_take_damage_percent_max";

        public const string KEY_SSL_URL = "enable_ssl_url";
        public const string KEY_USER_AGENT = "enable_user_agent";
        private const string PREVENT_RETURN_TITLE_AT_GOOGLE_PURCHASE_DIALOG = "prevent_return_title_at_google_purchase_dialog";
        public static bool EnableGarnorexAuthSDK = true;

        public const string KEY_ENABLE_MESSAGEBOARD0 = "enable_messageboard0";
        public const string KEY_ENABLE_MESSAGEBOARD1 = "enable_messageboard1";
        public const string KEY_ENABLE_MESSAGEBOARD2 = "enable_messageboard2";
        public const string KEY_ENABLE_MESSAGEBOARD3 = "enable_messageboard3";
        public const string KEY_ENABLE_MESSAGEBOARD4 = "enable_messageboard4";
        public const string KEY_LEVEL_CAP = "level_cap";
        public const string KEY_LOGOUT_TIME = "time_to_logout";
        private const string KEY_SUSPEND_TIME_TO_DELETE_MASTERDATA = "suspend_time_to_delete_masterdata";
        private const string KEY_SUSPEND_TIME_TO_CLOSE_APPLICATION_ABSOLUTELY = "suspend_time_to_close_application_absolutely";
        public const string KEY_DECODE_GARNOREXPAYMENT_URL = "decode_garnorexpayment_url";

        public static bool EnableDecodeGarnorexpaymentUrl = true;

        public static int valMinionMaxFreeCourse;
        public static int valMinionMaxMonthlyCourse;
        public static int minionTakeDamagePercentMax;

        public static int levelCap;
        /// <summary>
        /// Created on the first load and kept afterwards; each later loadConfigFile call runs
        /// create with the new file name on this same object.
        /// </summary>
        private static Configure cnf;

        public static void loadConfigFile(string fileName)
        {
            if (null == cnf)
            {
                cnf = new Configure();
            }
            cnf.create(fileName, true);
            if (null != cnf)
            {
                NetworkConfig.setParametersFromConfigure(cnf);
            }

            // The entry can only switch this flag off: if the flag is already false it stays
            // false, and an absent key or "on" leaves it as it was.
            if (Global_each_platform.ENABLE_NEW_AUTH)
            {
                if (checkExist(ImmediateEffectConfig.KEY_NEW_AUTH))
                {
                    if (!checkBool(ImmediateEffectConfig.KEY_NEW_AUTH)) // default: onになっている場合onで足りる
                    {
                        Global_each_platform.ENABLE_NEW_AUTH = false;
                    }
                }
            }

            // A present key overwrites the flag either way, with anything but "on" meaning false;
            // an absent key keeps the existing value. The SSL, user-agent and payment-URL entries
            // below follow the same rule.
            if (checkExist(KEY_LIGHT_GRAPHICS))
            {
                Global.ENABLE_LIGHT_GRAPHICS = checkBool(ImmediateEffectConfig.KEY_LIGHT_GRAPHICS);
            }

            // Absent or non-numeric values arrive here as 0 through checkInt.
            valMinionMaxFreeCourse = checkInt(KEY_MINION_MAX_FREE_COURSE);
            valMinionMaxMonthlyCourse = checkInt(KEY_MINION_MAX_MONTHLY_COURSE);
            // Keeps the monthly limit at least as high as the free one; for example, free 5 and
            // monthly 3 leave both at 5.
            if (valMinionMaxMonthlyCourse < valMinionMaxFreeCourse)
            {
                valMinionMaxMonthlyCourse = valMinionMaxFreeCourse;
            }
            minionTakeDamagePercentMax = checkInt(KEY_MINION_TAKE_DAMAGE_PERCENT_MAX);

            if (checkExist(KEY_SSL_URL))
            {
                Global.ENABLE_SSL_URL = checkBool(ImmediateEffectConfig.KEY_SSL_URL);
            }
            if (checkExist(KEY_USER_AGENT))
            {
                Global.ENABLE_ADD_USERAGENT = checkBool(ImmediateEffectConfig.KEY_USER_AGENT);
            }

            // Unlike the getters below, an absent level cap gives 0 rather than a default.
            levelCap = checkInt(KEY_LEVEL_CAP);
            if (checkExist(KEY_DECODE_GARNOREXPAYMENT_URL))
            {
                ImmediateEffectConfig.EnableDecodeGarnorexpaymentUrl = checkBool(ImmediateEffectConfig.KEY_DECODE_GARNOREXPAYMENT_URL);
            }
        }

        /// <summary>
        /// Read from cnf at call time rather than cached by loadConfigFile, so it follows the most
        /// recently loaded file.
        /// </summary>
        public static bool checkEnableGuideArrow()
        {
            try
            {
                string v = cnf.getValue(ImmediateEffectConfig.KEY_GUIDE_ARROW);
                if (v.Equals("on"))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                Tools.trace("exception");
            }
            return false;
        }

        /// <summary>
        /// Tests only whether the value is non-null, not what it contains. Called before
        /// loadConfigFile, cnf is null and this throws.
        /// </summary>
        public static bool checkExist(string keyStr)
        {
            string v = cnf.getValue(keyStr);
            if (v != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null value makes Equals throw, and the catch traces it and falls through to false. So
        /// absent, null and any text other than "on" all read as false.
        /// </summary>
        public static bool checkBool(string keyStr)
        {
            try
            {
                string v = cnf.getValue(keyStr);
                if (v.Equals("on"))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                Tools.trace("exception");
            }
            return false;
        }

        /// <summary>
        /// Any exception from the lookup or the parse is traced and turned into 0, so callers
        /// cannot tell a stored 0 from a missing or malformed entry.
        /// </summary>
        public static int checkInt(string keyStr)
        {
            try
            {
                string v = cnf.getValue(keyStr);
                int i = Integer.parseInt(v);
                return i;
            }
            catch (System.Exception)
            {
                Tools.trace("exception");
            }
            return 0;
        }

        /// <summary>
        /// The presence check lets an absent key give 10 instead of checkInt's 0. A present but
        /// unparsable value still returns 0.
        /// </summary>
        public static int getLogoutTime()
        {
            if (checkExist(KEY_LOGOUT_TIME))
            {
                return checkInt(KEY_LOGOUT_TIME);
            }
            return 10;
        }

        public static int getSuspendTimeToDeleteMasterData()
        {

            if (checkExist(KEY_SUSPEND_TIME_TO_DELETE_MASTERDATA))
            {
                return checkInt(KEY_SUSPEND_TIME_TO_DELETE_MASTERDATA);
            }
            return 5; // デフォルトは5分にするじぇい

        }

        /// <summary>
        /// An absent key gives -1; a present value is returned as parsed, or 0 if it does not
        /// parse.
        /// </summary>
        public static int getSuspendTimeToCloseApplicationAbsolutely()
        {
            if (checkExist(KEY_SUSPEND_TIME_TO_CLOSE_APPLICATION_ABSOLUTELY))
            {
                return checkInt(KEY_SUSPEND_TIME_TO_CLOSE_APPLICATION_ABSOLUTELY);
            }
            return -1; // デフォルトは無制限にするじぇい

        }

        /// <summary>
        /// Googleプレイ課金ダイアログ対策用の条件切り替えじぇい
        /// </summary>
        public static bool preventReturnTitleAtGooglePurchaseDialog()
        {
            // An absent key means true; a present key is true only when it reads "on".
            if (checkExist(ImmediateEffectConfig.PREVENT_RETURN_TITLE_AT_GOOGLE_PURCHASE_DIALOG))
            {
                return checkBool(ImmediateEffectConfig.PREVENT_RETURN_TITLE_AT_GOOGLE_PURCHASE_DIALOG);
            }
            return true; // デフォルトはbest effort
        }

    }
}
