/*
 * Keeps the client's settings in one static table of ConfigurationParameter entries, where id n is
 * stored at index n - 1, along with the menu tree and preset bundles that edit it. Every write
 * goes through set(int, int, bool), which clamps or wraps the value for its id before storing it;
 * this holds for menu arrow presses, presets and saved streams alike. getParam turns a stored
 * value into its display label, read and write move the table to and from a stream, and
 * setFieldScene applies the few settings that need an immediate effect on a FieldScene. Static
 * field initializers run in text order, so the static constructor patches defaults that read
 * constants declared below the table.
 */
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;

namespace com.garnorex.ellicia.configuration
{
	public class Configuration
	{
		// Height of the 240x320 screen the menus are laid out on.
		public const int SCREEN_HEIGHT = 320;

		// ローカルにセッティングを管理するクラス。（メニュー情報）
		public static ConfigurationMenu getMenu()
		{
			// Builds a new tree on each call: a root with no label or parent, five submenus under
			// it, seven display submenus under the first, and four preset entries. The leaves are
			// the shared PARAMETERS objects themselves, so a change made through the tree changes
			// the global setting. Five ids have no branch here: SD auto save, soft key labels,
			// party name display, guild name display and the battle menu. They change only through
			// set, read or a preset.
			ConfigurationMenu root = new ConfigurationMenu(null, null);
			ConfigurationMenu uiSettingMenu = new ConfigurationMenu("表示設定", root);
			ConfigurationMenu cameraSettingMenu = new ConfigurationMenu("ｶﾒﾗ設定", root);
			ConfigurationMenu controllerSettingMenu = new ConfigurationMenu("操作設定", root);
			ConfigurationMenu soundSettingMenu = new ConfigurationMenu("ｻｳﾝﾄﾞ設定", root);
			ConfigurationMenu rejectSettingMenu = new ConfigurationMenu("拒否設定", root);
			ConfigurationMenu uiDrawMenu = new ConfigurationMenu("UI表示設定", uiSettingMenu);
			ConfigurationMenu characterDrawMenu = new ConfigurationMenu("ｷｬﾗｸﾀｰ表示設定", uiSettingMenu);
			ConfigurationMenu characterName = new ConfigurationMenu("ｷｬﾗｸﾀｰ名表示設定", uiSettingMenu);
			ConfigurationMenu chatWindow = new ConfigurationMenu("ﾁｬｯﾄｳｨﾝﾄﾞｳ設定", uiSettingMenu);
			ConfigurationMenu chatFilter = new ConfigurationMenu("ﾁｬｯﾄﾌｨﾙﾀ設定", uiSettingMenu);
			ConfigurationMenu effectDraw = new ConfigurationMenu("ｴﾌｪｸﾄ表示設定", uiSettingMenu);
			ConfigurationMenu clearQuestDraw = new ConfigurationMenu("ｸｴｽﾄｼﾞｬｰﾅﾙ表示設定", uiSettingMenu);

			// The first five entries open submenus. The last four pair a label with a parameter
			// array from getTypeA to getTypeD, running from the least restrictive limits to the
			// most.
			root.menus = new ConfigurationData[] {
				uiSettingMenu,
				cameraSettingMenu,
				controllerSettingMenu,
				soundSettingMenu,
				rejectSettingMenu,

				new ConfigurationSet("お勧め設定（最高・負荷最大）", getTypeA()),
				new ConfigurationSet("お勧め設定（高・負荷大）", getTypeB()),
				new ConfigurationSet("お勧め設定（中・負荷普通）", getTypeC()),
				new ConfigurationSet("お勧め設定（低・負荷低）", getTypeD()),
			};
			uiSettingMenu.menus = new ConfigurationData[] {
				uiDrawMenu,
				characterDrawMenu,
				characterName,
				chatWindow,
				chatFilter,
				effectDraw,
				clearQuestDraw,
			};
			// Each leaf is looked up as PARAMETERS[id - 1]. No id 42 exists, so that slot is null
			// and no menu refers to it.
			cameraSettingMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_CAMERA_MODE - 1],
				PARAMETERS[ID_CAMERA_ROTATE_SPEED - 1],
				PARAMETERS[ID_CAMERA_ROTATE_SPEED_SWIPE - 1],
				PARAMETERS[ID_CAMERA_SMOOTH - 1],
				PARAMETERS[ID_CAMERA_HEIGHT_ADJUSTMENT - 1],
			};
			controllerSettingMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_SELF_TARGET - 1],
				PARAMETERS[ID_ATTACK_PURSUIT - 1],
				PARAMETERS[ID_TARGET_AUTO - 1],
				PARAMETERS[ID_TARGET_FRONT - 1],
				PARAMETERS[ID_AREA - 1],
				PARAMETERS[ID_SIMPLE_LOADING - 1],
				PARAMETERS[ID_SELECT_WINDOW_ANIMETION - 1],
				PARAMETERS[ID_NAVIGATION_RUN - 1],
			};
			soundSettingMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_VOLUME_BGM - 1],
				PARAMETERS[ID_VOLUME_SE - 1],
				PARAMETERS[ID_MUTE - 1],
			};
			// ID_LOGIN sits among the reject entries, but getParam labels it from LOGIN_ONOFF,
			// whose order is the reverse of REJECT_ONOFF.
			rejectSettingMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_REJECT_PARTY - 1],
				PARAMETERS[ID_REJECT_GUILD - 1],
				PARAMETERS[ID_REJECT_TRADE - 1],
				PARAMETERS[ID_REJECT_FRIEND - 1],
				PARAMETERS[ID_LOGIN - 1],
				PARAMETERS[ID_REJECT_WISPER - 1],
			};
			uiDrawMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_UI_NODRAW - 1],
				PARAMETERS[ID_UI_CHATFIELD - 1],
				PARAMETERS[ID_UI_HPSP - 1],
				PARAMETERS[ID_UI_HPSP_NUM - 1],
				PARAMETERS[ID_UI_DELAYBAR - 1],
				PARAMETERS[ID_UI_MINIMAP - 1],
				PARAMETERS[ID_MINIMAP_RANGE - 1],
				PARAMETERS[ID_MINIMAP_PARTY - 1],
				PARAMETERS[ID_MINIMAP_GUILD - 1],
				PARAMETERS[ID_UI_MACRO_MENU - 1],
				PARAMETERS[ID_UI_PARTY - 1],
				PARAMETERS[ID_SHOW_GUIDE_ARROW - 1],
			};
			characterDrawMenu.menus = new ConfigurationData[] {
				PARAMETERS[ID_VIEW_LIMIT - 1],
				PARAMETERS[ID_LOD - 1],
				PARAMETERS[ID_PERSONS_LIMIT - 1],
				PARAMETERS[ID_PERSONS_DRAW_LIMIT - 1],
				PARAMETERS[ID_MONSTER_LIMIT - 1],
				PARAMETERS[ID_EQUIP_VIEW_OTHER_PC - 1],
				PARAMETERS[ID_SHOW_OTHER_MINION - 1],
			};
			characterName.menus = new ConfigurationData[] {
				PARAMETERS[ID_NAME_VIEW_ALL_OFF - 1],
				PARAMETERS[ID_NAME_VIEW_PC - 1],
				PARAMETERS[ID_NAME_VIEW_OTHER_PC - 1],
			};
			chatWindow.menus = new ConfigurationData[] {
				PARAMETERS[ID_CHATFIELD_SIZE - 1],
				PARAMETERS[ID_CHATFIELD_COLOR_RED - 1],
				PARAMETERS[ID_CHATFIELD_COLOR_GREEN - 1],
				PARAMETERS[ID_CHATFIELD_COLOR_BLUE - 1],
				PARAMETERS[ID_CHATFIELD_ALPHA - 1],
				PARAMETERS[ID_POPUP_CHAT - 1],
				PARAMETERS[ID_POPUP_CHAT_SHOWING_TIME - 1],
			};
			chatFilter.menus = new ConfigurationData[] {
				PARAMETERS[ID_CHAT_DRAW_PC_BATTLE - 1],
				PARAMETERS[ID_CHAT_DRAW_PARTY_BATTLE - 1],
				PARAMETERS[ID_CHAT_DRAW_BATTLE - 1],
				PARAMETERS[ID_CHAT_DRAW_SYSTEM - 1],
				PARAMETERS[ID_CHAT_DRAW_MACRO - 1],
				PARAMETERS[ID_CHAT_DRAW_SAY - 1],
				PARAMETERS[ID_CHAT_DRAW_SHOUT - 1],
				PARAMETERS[ID_CHAT_DRAW_WISPER - 1],
				PARAMETERS[ID_CHAT_DRAW_PARTY - 1],
				PARAMETERS[ID_CHAT_DRAW_GUILD - 1],
				PARAMETERS[ID_CHAT_DRAW_TRADE - 1],
			};
			effectDraw.menus = new ConfigurationData[] {
				PARAMETERS[ID_FIELDEFFECT - 1],
				PARAMETERS[ID_SHADOW_PC - 1],
				PARAMETERS[ID_SHADOW_OPC - 1],
				PARAMETERS[ID_SHADOW_NPC - 1],
				PARAMETERS[ID_SHADOW_MOB - 1],
				PARAMETERS[ID_EFFECT_SHOW_DAMAGE - 1],
				PARAMETERS[ID_EFFECT_SHOW_EXP - 1],
				PARAMETERS[ID_EFFECT_SHAKE_DAMAGE - 1],
			};
			clearQuestDraw.menus = new ConfigurationData[] {
				PARAMETERS[ID_CLEAR_QUEST_NODRAW - 1],
			};
			return root;
		}

		// パラメータをまとめて取得
		private static ConfigurationParameter[] getTypeA()
		{
			// Preset A picks index 0 of each limit table, which isTypeReverse treats as the
			// largest level, and turns LOD, field effects and all four shadows on. The arrays are
			// built only when getMenu runs, after static initialization, so VIEW_LIMIT_MAX and the
			// others hold their declared values here. set(ConfigurationParameter[]) reads only the
			// id and value of each entry, so the name slot is null.
			return new ConfigurationParameter[] {
				new ConfigurationParameter(null, ID_VIEW_LIMIT, VIEW_LIMIT_MAX),
				new ConfigurationParameter(null, ID_LOD, ON),
				new ConfigurationParameter(null, ID_PERSONS_LIMIT, PERSONS_LIMIT_MAX),
				new ConfigurationParameter(null, ID_MONSTER_LIMIT, MONSTER_LIMIT_MAX),
				new ConfigurationParameter(null, ID_FIELDEFFECT, ON),
				new ConfigurationParameter(null, ID_SHADOW_PC, ON),
				new ConfigurationParameter(null, ID_SHADOW_OPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_NPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_MOB, ON),
			};
		}

		private static ConfigurationParameter[] getTypeB()
		{
			// Preset B differs from A only in using index 1 for the view, persons and monster
			// limits.
			return new ConfigurationParameter[] {
				new ConfigurationParameter(null, ID_VIEW_LIMIT, VIEW_LIMIT_LARGE),
				new ConfigurationParameter(null, ID_LOD, ON),
				new ConfigurationParameter(null, ID_PERSONS_LIMIT, PERSONS_LIMIT_LARGE),
				new ConfigurationParameter(null, ID_MONSTER_LIMIT, MONSTER_LIMIT_LARGE),
				new ConfigurationParameter(null, ID_FIELDEFFECT, ON),
				new ConfigurationParameter(null, ID_SHADOW_PC, ON),
				new ConfigurationParameter(null, ID_SHADOW_OPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_NPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_MOB, ON),
			};
		}

		private static ConfigurationParameter[] getTypeC()
		{
			// Preset C uses index 2 for the three limits, the same levels as the table defaults,
			// and turns monster shadows off.
			return new ConfigurationParameter[] {
				new ConfigurationParameter(null, ID_VIEW_LIMIT, VIEW_LIMIT_NORMAL),
				new ConfigurationParameter(null, ID_LOD, ON),
				new ConfigurationParameter(null, ID_PERSONS_LIMIT, PERSONS_LIMIT_NORMAL),
				new ConfigurationParameter(null, ID_MONSTER_LIMIT, MONSTER_LIMIT_NORMAL),
				new ConfigurationParameter(null, ID_FIELDEFFECT, ON),
				new ConfigurationParameter(null, ID_SHADOW_PC, ON),
				new ConfigurationParameter(null, ID_SHADOW_OPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_NPC, ON),
				new ConfigurationParameter(null, ID_SHADOW_MOB, OFF),
			};
		}

		private static ConfigurationParameter[] getTypeD()
		{
			// Preset D uses index 3 for all three limits and switches off LOD, field effects and
			// every shadow. Index 4 of each limit is reached by no preset.
			return new ConfigurationParameter[] {
				new ConfigurationParameter(null, ID_VIEW_LIMIT, VIEW_LIMIT_LITTLE),
				new ConfigurationParameter(null, ID_LOD, OFF),
				new ConfigurationParameter(null, ID_PERSONS_LIMIT, PERSONS_LIMIT_LITTLE),
				new ConfigurationParameter(null, ID_MONSTER_LIMIT, MONSTER_LIMIT_LITTLE),
				new ConfigurationParameter(null, ID_FIELDEFFECT, OFF),
				new ConfigurationParameter(null, ID_SHADOW_PC, OFF),
				new ConfigurationParameter(null, ID_SHADOW_OPC, OFF),
				new ConfigurationParameter(null, ID_SHADOW_NPC, OFF),
				new ConfigurationParameter(null, ID_SHADOW_MOB, OFF),
			};
		}

		// オンオフのパラメータ
		private static bool isTypeOnOff(int id)
		{
			// Lists the ids whose value is a 0/1 flag; set wraps or clamps these to OFF..ON. The
			// list includes the reject ids and ID_LOGIN, so getParam must test those first to give
			// them their own labels. Ids not listed fall to the per-id branches in set.
			if (ID_CAMERA_SMOOTH == id
			 || ID_LOD == id
			 || ID_CHAT_DRAW_PC_BATTLE == id
			 || ID_CHAT_DRAW_PARTY_BATTLE == id
			 || ID_CHAT_DRAW_BATTLE == id
			 || ID_CHAT_DRAW_SYSTEM == id
			 || ID_CHAT_DRAW_SAY == id
			 || ID_CHAT_DRAW_SHOUT == id
			 || ID_CHAT_DRAW_PARTY == id
			 || ID_CHAT_DRAW_GUILD == id
			 || ID_FIELDEFFECT == id
			 || ID_SHADOW_PC == id
			 || ID_SHADOW_OPC == id
			 || ID_SHADOW_NPC == id
			 || ID_SHADOW_MOB == id
			 || ID_UI_NODRAW == id
			 || ID_UI_CHATFIELD == id
			 || ID_UI_MINIMAP == id
			 || ID_UI_HPSP == id
			 || ID_MUTE == id
			 || ID_CHAT_DRAW_TRADE == id
			 || ID_SD_AUTO_SAVE == id
			 || ID_TARGET_FRONT == id
			 || ID_UI_SOFT_KEY_LABEL == id
			 || ID_CHAT_DRAW_MACRO == id
			 || ID_UI_PARTY == id
			 || ID_NAME_VIEW_ALL_OFF == id
			 || ID_NAME_VIEW_PC == id
			 || ID_NAME_VIEW_PARTY == id
			 || ID_NAME_VIEW_GUILD == id
			 || ID_NAME_VIEW_OTHER_PC == id
			 || ID_MINIMAP_PARTY == id
			 || ID_MINIMAP_GUILD == id
			 || ID_CHAT_DRAW_WISPER == id
			 || ID_EQUIP_VIEW_OTHER_PC == id
			 || ID_CLEAR_QUEST_NODRAW == id
			 || ID_BATTLE_MENU == id
			 || ID_ATTACK_PURSUIT == id
			 || ID_SELF_TARGET == id
			 || ID_UI_HPSP_NUM == id
			 || ID_UI_MACRO_MENU == id
			 || ID_REJECT_PARTY == id
			 || ID_REJECT_GUILD == id
			 || ID_REJECT_TRADE == id
			 || ID_REJECT_FRIEND == id
			 || ID_REJECT_WISPER == id
			 || ID_LOGIN == id
			 || ID_TARGET_AUTO == id
			 || ID_UI_DELAYBAR == id
			 || ID_SIMPLE_LOADING == id
			 || ID_EFFECT_SHOW_DAMAGE == id
			 || ID_EFFECT_SHOW_EXP == id
			 || ID_EFFECT_SHAKE_DAMAGE == id
			 || ID_SHOW_GUIDE_ARROW == id
			 || ID_SELECT_WINDOW_ANIMETION == id
			 || ID_POPUP_CHAT == id
			 || ID_SHOW_OTHER_MINION == id
			 || ID_NAVIGATION_RUN == id) {

				return true;
			}
			return false;
		}

		// 許可・拒否
		private static bool isTypeReject(int id)
		{
			// Picks the subset of on/off ids labeled from REJECT_ONOFF. ID_LOGIN is left out
			// because its label array runs the other way.
			if (ID_REJECT_PARTY == id
			 || ID_REJECT_GUILD == id
			 || ID_REJECT_TRADE == id
			 || ID_REJECT_FRIEND == id
			 || ID_REJECT_WISPER == id)
			{
				return true;
			}
			return false;
		}

		// 回数・数値指定
		private static bool isTypeNumber(int id)
		{
			// Ids shown as plain numbers: getParam formats them with SystemTool.valueOf instead of
			// indexing a label array.
			if (ID_CHATFIELD_SIZE == id
			 || ID_CHATFIELD_COLOR_RED == id
			 || ID_CHATFIELD_COLOR_GREEN == id
			 || ID_CHATFIELD_COLOR_BLUE == id
			 || ID_CHATFIELD_ALPHA == id
			 || ID_VOLUME_BGM == id
			 || ID_VOLUME_SE == id
			 || ID_CAMERA_HEIGHT_ADJUSTMENT == id
			)
			{
					return true;
			}
			return false;
		}

		private static bool isTypeReverse(int id)
		{
			// For these ids index 0 is the largest level, so set(param, key) subtracts the key.
			// Pressing right (+1) on view limit 2 gives 1, one step toward the 最大 end, so right
			// moves toward more for these as it does for plain numbers.
			if (ID_VIEW_LIMIT == id
			 || ID_PERSONS_LIMIT == id
			 || ID_MONSTER_LIMIT == id
			) {
				return true;
			}
			return false;

		}

		// パラメータに値を設定する（範囲外の値はループまたは補正）
		public static void set(int id, int value, bool isLoop)
		{
			// Ids outside 1..PARAMETERS.Length and the null slot for id 42 return without storing
			// anything. This guard is what lets read drop unknown ids from a stream.
			if (id <= 0 || PARAMETERS.Length < id) return;
			ConfigurationParameter param = PARAMETERS[id - 1];
			if (null == param) return;

			// Flags are checked first, so they never reach the per-id branches below. With isLoop,
			// -1 becomes ON and 2 becomes OFF, so stepping past either end flips the flag. Without
			// isLoop the value is clamped instead.
			if (isTypeOnOff(id))
			{
				// ON　OFF
				if (OFF > value)
				{
					if (isLoop)
						value = ON;
					else
						value = OFF;
				}
				else if (ON < value)
				{
					if (isLoop)
						value = OFF;
					else
						value = ON;
				}

			}
			else if (ID_CAMERA_MODE == id)
			{
				// Camera mode wraps over the three CAMERA_MODE_NAMES when isLoop is set: -1
				// becomes 2 and 3 becomes 0. Without isLoop it clamps to 0..2.
				if (value < 0)
				{
					if (isLoop) value = CAMERA_MODE_NAMES.Length - 1;
					else value = 0;
				}
				else if (CAMERA_MODE_NAMES.Length <= value)
				{
					if (isLoop) value = 0;
					else value = CAMERA_MODE_NAMES.Length - 1;
				}
			}
			else if (ID_VIEW_LIMIT == id)
			{
				// The view, persons and monster limits only clamp, even with isLoop, so arrow
				// presses stop at the ends. VIEW_LIMIT_NUM is 5, giving 0..4, one slot per
				// VIEW_LIMIT_NAMES entry.
				if (value < 0)
				{
					value = 0;
				}
				else if (VIEW_LIMIT_NUM <= value)
				{
					value = VIEW_LIMIT_NUM - 1;
				}
			}
			else if (ID_PERSONS_LIMIT == id)
			{
				if (value < 0)
				{
					value = 0;
				}
				else if (PERSONS_LIMIT_NUM <= value)
				{
					value = PERSONS_LIMIT_NUM - 1;
				}
			}
			else if (ID_PERSONS_DRAW_LIMIT == id)
			{
				// PERSONS_DRAW_LIMIT_NUM is 4, so values clamp to 0..3, one per
				// PERSONS_DRAW_LIMIT_NAMES entry.
				if (value < 0)
				{
					value = 0;
				}
				else if (PERSONS_DRAW_LIMIT_NUM <= value)
				{
					value = PERSONS_DRAW_LIMIT_NUM - 1;
				}
			}
			else if (ID_MONSTER_LIMIT == id)
			{
				if (value < 0)
				{
					value = 0;
				}
				else if (MONSTER_LIMIT_NUM <= value)
				{
					value = MONSTER_LIMIT_NUM - 1;
				}
			}
			else if (ID_CHATFIELD_SIZE == id)
			{
				// The chat line count clamps to 1..16, since CHATFIELD_SIZE_MAX is 0x10: 0 becomes
				// 1 and 20 becomes 16.
				if (value < CHATFIELD_SIZE_MIN)
				{
					value = CHATFIELD_SIZE_MIN;
				}
				else if (value > CHATFIELD_SIZE_MAX)
				{
					value = CHATFIELD_SIZE_MAX;
				}
			}
			else if (ID_CHATFIELD_COLOR_RED == id || ID_CHATFIELD_COLOR_GREEN == id || ID_CHATFIELD_COLOR_BLUE == id)
			{
				// The three colour channels share one range, 0..10; for example -3 becomes 0.
				if (value < CHATFIELD_COLOR_MIN)
				{
					value = CHATFIELD_COLOR_MIN;
				}
				else if (value > CHATFIELD_COLOR_MAX)
				{
					value = CHATFIELD_COLOR_MAX;
				}
			}
			else if (ID_CHATFIELD_ALPHA == id)
			{
				// Background density clamps to 0..10, the same range as the colour channels.
				if (value < CHATFIELD_ALPHA_MIN)
				{
					value = CHATFIELD_ALPHA_MIN;
				}
				else if (value > CHATFIELD_ALPHA_MAX)
				{
					value = CHATFIELD_ALPHA_MAX;
				}
			}
			else if (ID_MINIMAP_RANGE == id)
			{
				// Minimap range wraps over the two MAPSIZE_NAMES entries when looping, so an arrow
				// press past either end toggles between 0 and 1.
				if (value < 0)
				{
					if (isLoop) value = MAPSIZE_NAMES.Length - 1;
					else value = 0;
				}
				else if (MAPSIZE_NAMES.Length <= value)
				{
					if (isLoop) value = 0;
					else value = MAPSIZE_NAMES.Length - 1;
				}
			}
			else if (ID_VOLUME_BGM == id || ID_VOLUME_SE == id)
			{
				// Both volumes clamp to 0..10. setFieldScene later multiplies the BGM value by 10
				// when it applies it.
				if (value < VOLUME_MIN)
				{
					value = VOLUME_MIN;
				}
				else if (value > VOLUME_MAX)
				{
					value = VOLUME_MAX;
				}
			}
			else if (ID_CAMERA_ROTATE_SPEED == id
			      || ID_CAMERA_ROTATE_SPEED_SWIPE == id)
			{
				// The upper bound is the length of CameraConfig.ROTATE_SPEEDS minus one, so the
				// range follows that table. It clamps and never wraps, whatever isLoop says.
				if (value < 0) {
					value = 0;
				} else if (CameraConfig.ROTATE_SPEEDS.Length <= value) {
					value = CameraConfig.ROTATE_SPEEDS.Length - 1;
				}
			}
			else if (ID_AREA == id)
			{
				// Area wraps over the four AREA_NAMES entries when looping: -1 becomes 3 and 4
				// becomes 0.
				if (value < 0)
				{
					if (isLoop) value = AREA_NAMES.Length - 1;
					else value = 0;
				}
				else if (AREA_NAMES.Length <= value)
				{
					if (isLoop) value = 0;
					else value = AREA_NAMES.Length - 1;
				}
			}
			else if (ID_CAMERA_HEIGHT_ADJUSTMENT == id)
			{
				// Camera height clamps to 0..8 (CAMERA_HEIGHT_MAX) and never wraps.
				if (value < 0)
				{
					value = 0;
				}
				else if (value > CAMERA_HEIGHT_MAX)
				{
					value = CAMERA_HEIGHT_MAX;
				}
			}
			else if (ID_POPUP_CHAT_SHOWING_TIME == id)
			{
				// Popup time clamps to 0..4, one per CHAT_POPUP_SHOWING_TIME_NAMES entry, and
				// never wraps.
				if (value < 0) {
					value = 0;
				} else if (CHAT_POPUP_SHOWING_TIME_NAMES.Length <= value) {
					value = CHAT_POPUP_SHOWING_TIME_NAMES.Length - 1;
				}
			}
			// A value whose id matched none of the branches above is stored without a range check.
			param.value = value;
		}

		// 一括で設定値を書き換える
		public static void set(ConfigurationParameter[] parameters)
		{
			// Applies each entry through the single-value set with isLoop false, so bulk and
			// preset values are clamped, never wrapped. Entries are applied in array order, so a
			// later duplicate id overwrites an earlier one. The array and each entry must be
			// non-null.
			for (int i = 0; i < parameters.Length; i++)
			{
				set(parameters[i].id, parameters[i].value, false);
			}
		}

		// パラメータを左右に変化させる処理 -1と1で動作が変わる
		public static void set(ConfigurationParameter param, sbyte key)
		{
			// Only KEY_LEFT (-1) and KEY_RIGHT (1) are accepted; any other key leaves the value
			// alone. The step always passes isLoop true, so flags, camera mode, minimap range and
			// area wrap, while the clamped ids stop at their ends.
			if (key != KEY_LEFT && key != KEY_RIGHT) {
				return;
			}
			// For example, a flag at ON plus KEY_RIGHT gives 2, which set wraps to OFF. A view
			// limit at 0 minus KEY_RIGHT gives -1, which set clamps back to 0.
			if (isTypeReverse(param.id))
			{
				set(param.id, param.value - key, true);
			}
			else
			{
				set(param.id, param.value + key, true);
			}
		}

		// 設定値を取得
		public static int getValue(int id)
		{
			// The id must lie in 1..PARAMETERS.Length and must not be 42, because unlike set this
			// lookup has no range or null check.
			return PARAMETERS[id - 1].value;
		}

		// 表示文字列作成（設定内容を取得）
		public static string getParam(ConfigurationParameter param)
		{
			// The order of tests matters: ID_LOGIN and the reject ids are also on/off ids, so they
			// must match before the ONOFF lookup. A reject id at 1 reads 拒否 from REJECT_ONOFF,
			// while ID_LOGIN at 1 reads 許可 from LOGIN_ONOFF.
			if (ID_LOGIN == param.id)			return LOGIN_ONOFF[param.value];
			if (isTypeReject(param.id))			return REJECT_ONOFF[param.value];
			if (ID_CAMERA_MODE == param.id)		return CAMERA_MODE_NAMES[param.value];
			if (ID_VIEW_LIMIT == param.id)		return VIEW_LIMIT_NAMES[param.value];
			if (ID_PERSONS_LIMIT == param.id)	return PERSONS_LIMIT_NAMES[param.value];
			if (ID_PERSONS_DRAW_LIMIT == param.id) return PERSONS_DRAW_LIMIT_NAMES[param.value];
			if (ID_MONSTER_LIMIT == param.id)	return MONSTER_LIMIT_NAMES[param.value];
			if (ID_MINIMAP_RANGE == param.id)	return MAPSIZE_NAMES[param.value];
			// The label comes from ROTATE_SPEED_NAMES, but set clamps the value against
			// ROTATE_SPEEDS. ROTATE_SPEED_NAMES therefore needs at least as many entries as
			// ROTATE_SPEEDS.
			if (ID_CAMERA_ROTATE_SPEED == param.id
			 || ID_CAMERA_ROTATE_SPEED_SWIPE == param.id) return CameraConfig.ROTATE_SPEED_NAMES[param.value];
			if (ID_AREA == param.id)			return AREA_NAMES[param.value];
			if (ID_POPUP_CHAT_SHOWING_TIME == param.id) return CHAT_POPUP_SHOWING_TIME_NAMES[param.value];

			// Generic labels come last. A flag reads OFF or ON by its 0/1 value, and a numeric id
			// is formatted as its number.
			if (isTypeOnOff(param.id))			return ONOFF[param.value];
			if (isTypeNumber(param.id))			return SystemTool.valueOf(param.value);

			// Returns null for an id that none of the tests above matches.
			return null;
		}

		// メニューデータを読み込む
		public static void read(java.io.DataInputStream dis)
		{
			// Reads the count as an int, then each record as an int id and one signed byte value.
			// Every value goes through set with isLoop false, so out-of-range saved values are
			// clamped and unknown ids are dropped by set's guard.
			int size = dis.readInt();
			for (int i = 0; i < size; i++) {
				int id = dis.readInt();
				sbyte value = dis.readByte();
				set(id, value, false);
			}
			// Marks the table as loaded from a stream once all records have been applied.
			isDefault = false;
		}

		// メニューデータを書き込む
		public static void write(java.io.DataOutputStream dos)
		{
			// Counts the non-null slots first so the count can be written ahead of the records.
			// With the table as declared that is 76: every id from 1 to 77 except 42.
			int size = 0;
			for (int i = 0; i < PARAMETERS.Length; i++) {
				if (PARAMETERS[i] != null) size++;
			}

			dos.writeByte(size);
			// Writes the records in table order, which is ascending id, as one int id and one byte
			// value each, skipping the null slot.
			for (int i = 0; i < PARAMETERS.Length; i++) {
				if (PARAMETERS[i] != null) {
					dos.writeInt(PARAMETERS[i].id);
					dos.writeByte(PARAMETERS[i].value);
				}
			}
		}

		public static void write(java.io.DataOutputStream dos, int[] ids)
		{
			// Writes only the listed ids, in the order given, as a count followed by id/value
			// pairs. Each id must name a non-null slot. The id written comes from the entry
			// itself, which equals ids[i] as long as entry n sits at index n - 1.
			dos.writeByte(ids.Length);
			for (int i = 0; i < ids.Length; i++) {
				dos.writeInt(PARAMETERS[ids[i] - 1].id);
				dos.writeByte(PARAMETERS[ids[i] - 1].value);
			}
		}

		// ハードに直接影響する物のみ
		public static void setFieldScene(FieldScene fs, ConfigurationParameter param)
		{
			// Only settings with an immediate effect are handled; every other id falls through
			// with no action. Changing the line count rebuilds the chat frame.
			if (ID_CHATFIELD_SIZE == param.id) {
				NewChatWindow.createFrame();
			} else if (ID_CHATFIELD_COLOR_RED == param.id || ID_CHATFIELD_COLOR_GREEN == param.id || ID_CHATFIELD_COLOR_BLUE == param.id || ID_CHATFIELD_ALPHA == param.id) {
			} else if (ID_MINIMAP_RANGE == param.id) {
				// Changing the minimap range makes the field UI's minimap rescale.
				fs.fieldUI.miniMap.scaleChange();
			} else if (ID_REJECT_PARTY == param.id) {
				// Each reject setting logs a system line only when it is switched to ON and
				// Chat.isFilter(ChatLog.TYPE_SYSTEM) returns true. Switching back to OFF logs
				// nothing.
				if (ON == param.value && Chat.isFilter(ChatLog.TYPE_SYSTEM))
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰ勧誘を自動的に拒否します。", ChatLog.TYPE_SYSTEM));
			} else if (ID_REJECT_GUILD == param.id) {
				if (ON == param.value && Chat.isFilter(ChatLog.TYPE_SYSTEM))
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ｷﾞﾙﾄﾞ勧誘を自動的に拒否します。", ChatLog.TYPE_SYSTEM));
			} else if (ID_REJECT_TRADE == param.id) {
				if (ON == param.value && Chat.isFilter(ChatLog.TYPE_SYSTEM))
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ﾄﾚｰﾄﾞ要請を自動的に拒否します。", ChatLog.TYPE_SYSTEM));
			} else if (ID_REJECT_FRIEND == param.id) {
				if (ON == param.value && Chat.isFilter(ChatLog.TYPE_SYSTEM))
					FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "ﾌﾚﾝﾄﾞ登録を自動的に拒否します。", ChatLog.TYPE_SYSTEM));
			} else if (ID_VOLUME_BGM == param.id) {
				// Reads the BGM volume back from PARAMETERS and scales it by 10, so a stored 7
				// becomes 70.
				fs.bgm.setVolume(PARAMETERS[ID_VOLUME_BGM - 1].value * 10);
			} else if (ID_MUTE == param.id) {
				// Mute ON stops the BGM; setting mute back to OFF takes no action here.
				if (ON == param.value)
					fs.bgm.off();
			}
		}

		// 設定値(一般)
		public static bool isDefault = true;					// 初期値かどうか

		// 設定項目の番号（固定数字）
		public static int ID_CAMERA_MODE = 1;					// 各種カメラ
		public static int ID_CAMERA_SMOOTH = 2;					// 各種カメラ
		public static int ID_VIEW_LIMIT = 3;					// 視界制限
		public static int ID_LOD = 4;							// 各種LOD
		public static int ID_PERSONS_LIMIT = 5;					// 表示人数調整
		public static int ID_MONSTER_LIMIT = 6;					// 表示MOB調整
		public static int ID_CHATFIELD_SIZE = 7;				// チャットウィンドウ 表示行数
		public static int ID_CHATFIELD_COLOR_RED = 8;			// チャットウィンドウ 背景色
		public static int ID_CHATFIELD_COLOR_GREEN = 9;			// チャットウィンドウ 背景色
		public static int ID_CHATFIELD_COLOR_BLUE = 10;			// チャットウィンドウ 背景色
		public static int ID_CHATFIELD_ALPHA = 11;				// チャットウィンドウ 背景濃度
		public static int ID_CHAT_DRAW_PC_BATTLE = 12;			// 自分のバトルメッセージ
		public static int ID_CHAT_DRAW_PARTY_BATTLE = 13;		// パーティを組んでいるメンバーのバトルメッセージ
		public static int ID_CHAT_DRAW_BATTLE = 14;				// 他人のバトルメッセージ
		public static int ID_CHAT_DRAW_SYSTEM = 15;				// システムメッセージ
		public static int ID_CHAT_DRAW_SAY = 16;				// 近くのメッセージ
		public static int ID_CHAT_DRAW_SHOUT = 17;				// 広範囲のメッセージ
		public static int ID_CHAT_DRAW_PARTY = 18;				// パーティメッセージ
		public static int ID_CHAT_DRAW_GUILD = 19;				// ギルドメッセージ
		public static int ID_FIELDEFFECT = 20;					// フィールドエフェクト(ライン等)
		public static int ID_MINIMAP_RANGE = 21;				// マップサイズ
		public static int ID_SHADOW_PC = 22;					// 影 自分
		public static int ID_SHADOW_OPC = 23;					// 影 他人
		public static int ID_SHADOW_NPC = 24;					// 影 NPC
		public static int ID_SHADOW_MOB = 25;					// 影 モンスター
		public static int ID_UI_NODRAW = 26;					// 全UI非描画
		public static int ID_UI_CHATFIELD = 27;					// チャットウィンドウ描画
		public static int ID_UI_MINIMAP = 28;					// ミニマップ描画
		public static int ID_UI_HPSP = 29;						// HPSPウィンドウ描画
		public static int ID_VOLUME_BGM = 30;					// bgmボリューム
		public static int ID_VOLUME_SE = 31;					// seボリューム
		public static int ID_MUTE = 32;							// ミュート
		public static int ID_CHAT_DRAW_TRADE = 33;				// トレードメッセージ
		public static int ID_SD_AUTO_SAVE = 34;					// SD自動保存
		public static int ID_TARGET_FRONT = 35;					// タゲを前方のみにする
		public static int ID_UI_SOFT_KEY_LABEL = 36;			// ソフトキーラベル表示
		public static int ID_REJECT_PARTY = 37;					// パーティ拒否		！
		public static int ID_REJECT_GUILD = 38;					// ギルド拒否		！
		public static int ID_REJECT_TRADE = 39;					// トレード拒否		！
		public static int ID_CHAT_DRAW_MACRO = 40;				// マクロ時のログ表示
		public static int ID_UI_PARTY = 41;						// パーティ状態
		/// <summary>
		/// No id 42 exists. PARAMETERS keeps a null at index 41 so that id 43 still lands at index
		/// 42, and every id later in the list keeps the n - 1 rule.
		/// </summary>
		public static int ID_NAME_VIEW_ALL_OFF = 43;			// 名前非表示
		public static int ID_NAME_VIEW_PC = 44;					// 自分
		public static int ID_NAME_VIEW_PARTY = 45;				// パーティ
		public static int ID_NAME_VIEW_GUILD = 46;				// ギルド
		public static int ID_NAME_VIEW_OTHER_PC = 47;			// その他
		public static int ID_REJECT_FRIEND = 48;				// フレンド拒否		！
		public static int ID_LOGIN = 49;						// ログイン
		public static int ID_MINIMAP_PARTY = 50;				// ミニマップPARTY
		public static int ID_MINIMAP_GUILD = 51;				// ミニマップGUILD
		public static int ID_PERSONS_DRAW_LIMIT = 52;			// 表示人数調整２
		public static int ID_CHAT_DRAW_WISPER = 53;				// 囁き表示
		public static int ID_EQUIP_VIEW_OTHER_PC = 54;			// 他人の服を表示するか？
		public static int ID_CLEAR_QUEST_NODRAW = 55;			// クリアクエストを表示しない
		public static int ID_REJECT_WISPER = 56;				// フレンド以外の囁きを拒否
		public static int ID_BATTLE_MENU = 57;					// 簡易戦闘メニュー
		public static int ID_ATTACK_PURSUIT = 58;				// 攻撃時追尾
		public static int ID_SELF_TARGET = 59;					// 簡易自分ターゲット
		public static int ID_UI_HPSP_NUM = 60;					// HPSP数値表示
		public static int ID_UI_MACRO_MENU = 61;				// 簡易マクロメニュー
		public static int ID_CAMERA_ROTATE_SPEED = 62;			// カメラ回転速度(左右矢印キー)
		public static int ID_TARGET_AUTO = 63;					// 自動ターゲット
		public static int ID_AREA = 64;							// 移動優先条件
		public static int ID_UI_DELAYBAR = 65;					// 詠唱バー常時表示
		public static int ID_SIMPLE_LOADING = 66;				// 簡易ローディング
		public static int ID_EFFECT_SHOW_DAMAGE = 67;			// ダメージ表示
		public static int ID_EFFECT_SHOW_EXP = 68;				// 取得経験値表示
		public static int ID_EFFECT_SHAKE_DAMAGE = 69;			// 被ダメージ時画面揺れ
		public static int ID_SHOW_GUIDE_ARROW = 70;				// ガイドアロー表示
		public static int ID_CAMERA_HEIGHT_ADJUSTMENT = 71;		// カメラ高さ調整
		public static int ID_SELECT_WINDOW_ANIMETION = 72;		// 選択肢ウィンドウ表示アニメーション
		public static int ID_POPUP_CHAT = 73;					// 頭上ポップアップチャット表示
		public static int ID_CAMERA_ROTATE_SPEED_SWIPE = 74;	// カメラ回転速度(スワイプ)
		public static int ID_POPUP_CHAT_SHOWING_TIME = 75;		// 頭上ポップアップチャットタイム
		public static int ID_SHOW_OTHER_MINION = 76;			// 他プレイヤーのミニオン表示するか？
		public static int ID_NAVIGATION_RUN = 77;				// オートナビゲーション起動

		// 値の定義
		public static sbyte OFF = 0x00;
		/// <summary>
		/// OFF and ON double as indices into ONOFF, REJECT_ONOFF and LOGIN_ONOFF, so flag values
		/// must stay 0 or 1. Both are declared before PARAMETERS, so the flag defaults there hold
		/// their intended values.
		/// </summary>
		public static sbyte ON = 0x01;


		// 設定
		public static ConfigurationParameter[] PARAMETERS = new ConfigurationParameter[] {
			new ConfigurationParameter("ｶﾒﾗﾓｰﾄﾞ", ID_CAMERA_MODE, CAMERA_MODE_FOLLOW),
			new ConfigurationParameter("ｽﾑｰｽﾞ", ID_CAMERA_SMOOTH, ON),
			new ConfigurationParameter("視界範囲", ID_VIEW_LIMIT, VIEW_LIMIT_NORMAL),
			new ConfigurationParameter("LOD表示", ID_LOD, ON),
			new ConfigurationParameter("表示人数調整", ID_PERSONS_LIMIT, PERSONS_LIMIT_NORMAL),
			new ConfigurationParameter("表示MOB数調整", ID_MONSTER_LIMIT, MONSTER_LIMIT_NORMAL),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ表示行数", ID_CHATFIELD_SIZE, 3),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ背景色R", ID_CHATFIELD_COLOR_RED, 0),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ背景色G", ID_CHATFIELD_COLOR_GREEN, 0),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ背景色B", ID_CHATFIELD_COLOR_BLUE, 0),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ背景濃度", ID_CHATFIELD_ALPHA, 10),
			new ConfigurationParameter("ﾊﾞﾄﾙﾒｯｾｰｼﾞ:自分", ID_CHAT_DRAW_PC_BATTLE, ON),
			new ConfigurationParameter("ﾊﾞﾄﾙﾒｯｾｰｼﾞ:ﾊﾟｰﾃｨｰ", ID_CHAT_DRAW_PARTY_BATTLE, ON),
			new ConfigurationParameter("ﾊﾞﾄﾙﾒｯｾｰｼﾞ:他人", ID_CHAT_DRAW_BATTLE, OFF),
			new ConfigurationParameter("ｼｽﾃﾑﾒｯｾｰｼﾞ", ID_CHAT_DRAW_SYSTEM, ON),
			new ConfigurationParameter("SAY表示", ID_CHAT_DRAW_SAY, ON),
			new ConfigurationParameter("SHOUT表示", ID_CHAT_DRAW_SHOUT, ON),
			new ConfigurationParameter("PARTY表示", ID_CHAT_DRAW_PARTY, ON),
			new ConfigurationParameter("GUILD表示", ID_CHAT_DRAW_GUILD, ON),
			new ConfigurationParameter("ﾌｨｰﾙﾄﾞｴﾌｪｸﾄ", ID_FIELDEFFECT, ON),
			new ConfigurationParameter("ﾐﾆﾏｯﾌﾟ表示範囲", ID_MINIMAP_RANGE, MAPSIZE_FAR),
			new ConfigurationParameter("影表示:自分", ID_SHADOW_PC, ON),
			new ConfigurationParameter("影表示:他人", ID_SHADOW_OPC, ON),
			new ConfigurationParameter("影表示:NPC", ID_SHADOW_NPC, ON),
			new ConfigurationParameter("影表示:MOB", ID_SHADOW_MOB, ON),
			new ConfigurationParameter("UI全非表示", ID_UI_NODRAW, OFF),
			new ConfigurationParameter("ﾁｬｯﾄﾛｸﾞ表示", ID_UI_CHATFIELD, ON),
			new ConfigurationParameter("ﾐﾆﾏｯﾌﾟ表示", ID_UI_MINIMAP, ON),
			new ConfigurationParameter("HP/SPﾊﾞｰ表示", ID_UI_HPSP, ON),
			new ConfigurationParameter("BGMﾎﾞﾘｭｰﾑ", ID_VOLUME_BGM, 7),
			new ConfigurationParameter("SEﾎﾞﾘｭｰﾑ", ID_VOLUME_SE, 7),
			new ConfigurationParameter("ﾐｭｰﾄ", ID_MUTE, OFF),
			new ConfigurationParameter("TRADE表示", ID_CHAT_DRAW_TRADE, ON),
			new ConfigurationParameter("SD自動保存", ID_SD_AUTO_SAVE, ON),
			new ConfigurationParameter("前方のみﾀｰｹﾞｯﾄ", ID_TARGET_FRONT, OFF),
			new ConfigurationParameter("ｿﾌﾄｷｰﾗﾍﾞﾙ表示", ID_UI_SOFT_KEY_LABEL, ON),
			new ConfigurationParameter("ﾊﾟｰﾃｨｰ勧誘", ID_REJECT_PARTY, OFF),
			new ConfigurationParameter("ｷﾞﾙﾄﾞ勧誘", ID_REJECT_GUILD, OFF),
			new ConfigurationParameter("ﾄﾚｰﾄﾞ要請", ID_REJECT_TRADE, OFF),
			new ConfigurationParameter("ｼｮｰﾄｶｯﾄ起動ﾛｸﾞ", ID_CHAT_DRAW_MACRO, ON),
			new ConfigurationParameter("ﾊﾟｰﾃｨｰ表示", ID_UI_PARTY, ON),
			null,
			new ConfigurationParameter("名前全非表示", ID_NAME_VIEW_ALL_OFF, ON),
			new ConfigurationParameter("自分の名前表示", ID_NAME_VIEW_PC, ON),
			new ConfigurationParameter("ﾊﾟｰﾃｨﾒﾝﾊﾞｰの名前表示", ID_NAME_VIEW_PARTY, ON),
			new ConfigurationParameter("ｷﾞﾙﾄﾞﾒﾝﾊﾞｰの名前表示", ID_NAME_VIEW_GUILD, ON),
			new ConfigurationParameter("他人の名前表示", ID_NAME_VIEW_OTHER_PC, ON),
			new ConfigurationParameter("ﾌﾚﾝﾄﾞ登録", ID_REJECT_FRIEND, OFF),
			new ConfigurationParameter("ﾛｸﾞｲﾝ通知", ID_LOGIN, ON),
			new ConfigurationParameter("ﾐﾆﾏｯﾌﾟPTM表示", ID_MINIMAP_PARTY, OFF),
			new ConfigurationParameter("ﾐﾆﾏｯﾌﾟGM表示", ID_MINIMAP_GUILD, OFF),
			new ConfigurationParameter("表示制限", ID_PERSONS_DRAW_LIMIT, PERSONS_DRAW_LIMIT_NON),
			new ConfigurationParameter("WHISPER表示", ID_CHAT_DRAW_WISPER, ON),
			new ConfigurationParameter("他人の装備表示", ID_EQUIP_VIEW_OTHER_PC, ON),
			new ConfigurationParameter("完了ｸｴｽﾄ非表示", ID_CLEAR_QUEST_NODRAW, OFF),
			new ConfigurationParameter("ﾌﾚﾝﾄﾞ以外WHISPER", ID_REJECT_WISPER, OFF),
			new ConfigurationParameter("簡易戦闘ﾒﾆｭｰ", ID_BATTLE_MENU, ON),
			new ConfigurationParameter("攻撃時追従", ID_ATTACK_PURSUIT, ON),
			new ConfigurationParameter("簡易自分ﾀｰｹﾞｯﾄ", ID_SELF_TARGET, ON),
			new ConfigurationParameter("HP/SP数値表示", ID_UI_HPSP_NUM, OFF),
			new ConfigurationParameter("ｼｮｰﾄｶｯﾄﾒﾆｭｰ表示", ID_UI_MACRO_MENU, ON),
			new ConfigurationParameter("回転速度(方向ｷｰ)", ID_CAMERA_ROTATE_SPEED, 1),
			new ConfigurationParameter("自動ﾀｰｹﾞｯﾄ", ID_TARGET_AUTO, ON),
			new ConfigurationParameter("ｴﾘｱ移動優先条件", ID_AREA, 1),
			new ConfigurationParameter("詠唱/ﾃﾞｨﾚｲﾊﾞｰ表示", ID_UI_DELAYBAR, ON),
			new ConfigurationParameter("簡易ﾛｰﾃﾞｨﾝｸﾞ", ID_SIMPLE_LOADING, ON),
			new ConfigurationParameter("ﾀﾞﾒｰｼﾞ数値表示", ID_EFFECT_SHOW_DAMAGE, ON),
			new ConfigurationParameter("取得経験値表示", ID_EFFECT_SHOW_EXP, ON),
			new ConfigurationParameter("被ﾀﾞﾒｰｼﾞ時画面揺れ", ID_EFFECT_SHAKE_DAMAGE, ON),
			new ConfigurationParameter("ｶﾞｲﾄﾞｱﾛｰ表示", ID_SHOW_GUIDE_ARROW, ON),
			new ConfigurationParameter("ｶﾒﾗ高さ調整", ID_CAMERA_HEIGHT_ADJUSTMENT, 0),
			new ConfigurationParameter("選択肢表示ｱﾆﾒｰｼｮﾝ", ID_SELECT_WINDOW_ANIMETION, OFF),
			new ConfigurationParameter("頭上ﾎﾟｯﾌﾟｱｯﾌﾟ表示", ID_POPUP_CHAT, ON),
			new ConfigurationParameter("ｶﾒﾗ回転速度(ｽﾜｲﾌﾟ)", ID_CAMERA_ROTATE_SPEED_SWIPE, 1),
			new ConfigurationParameter("頭上ﾎﾟｯﾌﾟｱｯﾌﾟ時間", ID_POPUP_CHAT_SHOWING_TIME, 2),
			new ConfigurationParameter("他人のﾐﾆｵﾝ表示", ID_SHOW_OTHER_MINION, ON),
			new ConfigurationParameter("ｵｰﾄﾅﾋﾞｹﾞｰｼｮﾝ", ID_NAVIGATION_RUN, ON),
		};

		// 初期値の定数は後方で宣言されるため、全フィールド初期化後に初期値を設定する
		static Configuration()
		{
			// When the PARAMETERS initializer ran, these four constants still read 0. Without
			// these lines the view, persons and monster limits would default to index 0 and the
			// minimap range to MAPSIZE_NEAR. Here they become 2, 2, 2 and 1. CAMERA_MODE_FOLLOW
			// and PERSONS_DRAW_LIMIT_NON are also read early, but both are 0, so their defaults
			// come out the same.
			PARAMETERS[ID_VIEW_LIMIT - 1].value = VIEW_LIMIT_NORMAL;
			PARAMETERS[ID_PERSONS_LIMIT - 1].value = PERSONS_LIMIT_NORMAL;
			PARAMETERS[ID_MONSTER_LIMIT - 1].value = MONSTER_LIMIT_NORMAL;
			PARAMETERS[ID_MINIMAP_RANGE - 1].value = MAPSIZE_FAR;
		}

		/// <summary>
		/// KEY_LEFT and KEY_RIGHT are the only steps set(param, key) accepts. They are declared
		/// after PARAMETERS but read only at run time, so the order does not matter.
		/// </summary>
		public static sbyte KEY_LEFT = -1;
		public static sbyte KEY_RIGHT = 1;

		// ON/OFFが入っている配列に対応するメッセージ
		private static string[] ONOFF = new string[] { "OFF", "ON" };
		/// <summary>
		/// REJECT_ONOFF puts 許可 at index 0; LOGIN_ONOFF reverses that, so the login setting at ON
		/// (1) shows 許可.
		/// </summary>
		private static string[] REJECT_ONOFF = new string[] { "許可", "拒否" };
		private static string[] LOGIN_ONOFF = new string[] { "拒否", "許可" };

		// カメラモード
		public static sbyte CAMERA_MODE_FOLLOW = 0x00;		// キャラ近くで追従
		public static sbyte CAMERA_MODE_FIXED = 0x01;		// 固定カメラ
		public static sbyte CAMERA_MODE_ROTATE = 0x02;		// 回転カメラ
		/// <summary>
		/// The length of this array, 3, bounds camera mode in set, so a new mode needs a name here.
		/// </summary>
		private static string[] CAMERA_MODE_NAMES = new string[] {
			"追従", "固定", "回転"
		};

		// 視界制限定義
		private static sbyte VIEW_LIMIT_MAX = 0x00;		// 視界制限を解除
		private static sbyte VIEW_LIMIT_LARGE = 0x01;	// 視界制限を大きく
		private static sbyte VIEW_LIMIT_NORMAL = 0x02;	// 視界制限を普通
		private static sbyte VIEW_LIMIT_LITTLE = 0x03;	// 視界制限を小さく
		/// <summary>
		/// VIEW_LIMIT_NUM is 5 although only indices 0..3 have constants. Index 4 is reached by
		/// clamping or arrow presses and is labeled by the fifth name.
		/// </summary>
		private static sbyte VIEW_LIMIT_NUM = 0x05;
		private static string[] VIEW_LIMIT_NAMES = new string[] {
			"最大", "広い", "通常", "狭い", "最小"
		};

		// 表示人数調整値
		public static sbyte PERSONS_LIMIT_MAX = 0x00;		// 最大表示人数
		public static sbyte PERSONS_LIMIT_LARGE = 0x01;		// 表示人数多い
		public static sbyte PERSONS_LIMIT_NORMAL = 0x02;	// 表示人数通常
		public static sbyte PERSONS_LIMIT_LITTLE = 0x03;	// 表示人数少なめ
		public static sbyte PERSONS_LIMIT_MIN = 0x04;		// 最小表示人数
		/// <summary>
		/// PERSONS_LIMIT_NUM is 5, so set keeps the value in 0..4, one per PERSONS_LIMIT_NAMES
		/// entry.
		/// </summary>
		public static sbyte PERSONS_LIMIT_NUM = 0x05;
		private static string[] PERSONS_LIMIT_NAMES = new string[] {
			"最多", "多い", "通常" ,"少なめ", "最少"
		};

		// 表示制限（PT・ギルド）
		public static sbyte PERSONS_DRAW_LIMIT_NON = 0x00;
		public static sbyte PERSONS_DRAW_LIMIT_PT = 0x01;
		public static sbyte PERSONS_DRAW_LIMIT_GUILD = 0x02;
		public static sbyte PERSONS_DRAW_LIMIT_PT_AND_GUILD = 0x03;
		/// <summary>
		/// PERSONS_DRAW_LIMIT_NUM is 4, one past the PT_AND_GUILD index of 3.
		/// </summary>
		public static sbyte PERSONS_DRAW_LIMIT_NUM = 0x04;
		private static string[] PERSONS_DRAW_LIMIT_NAMES = new string[] {
			"なし", "PTMのみ", "GMのみ", "PTM+GM"
		};

		// 表示MOB数調整値
		public static sbyte MONSTER_LIMIT_MAX = 0x00;		// 最大MOB表示数
		private static sbyte MONSTER_LIMIT_LARGE = 0x01;	// MOB表示数多い
		private static sbyte MONSTER_LIMIT_NORMAL = 0x02;	// MOB表示数通常
		private static sbyte MONSTER_LIMIT_LITTLE = 0x03;	// MOB表示数少なめ
		/// <summary>
		/// MONSTER_LIMIT_NUM is 5, as with the view limit, so index 4 exists without a named
		/// constant.
		/// </summary>
		private static sbyte MONSTER_LIMIT_NUM = 0x05;
		private static string[] MONSTER_LIMIT_NAMES = new string[] {
			"最多", "多い", "通常" ,"少なめ", "最少"
		};

		// チャットフィールド
		public static sbyte CHATFIELD_SIZE_MIN = 0x01;
		/// <summary>
		/// 0x10 is 16 lines; 0x0a below is 10.
		/// </summary>
		public static sbyte CHATFIELD_SIZE_MAX = 0x10;
		public static sbyte CHATFIELD_COLOR_MIN = 0x00;
		public static sbyte CHATFIELD_COLOR_MAX = 0x0a;
		public static sbyte CHATFIELD_ALPHA_MIN = 0x00;
		public static sbyte CHATFIELD_ALPHA_MAX = 0x0a;

		// チャットポップアップ
		private static string[] CHAT_POPUP_SHOWING_TIME_NAMES = new string[] {
			"最短", "短い", "普通", "長い", "最長"
		};

		// カメラ高さ調整
		public static sbyte CAMERA_HEIGHT_MAX = 0x08;

		// ミニマップ
		public static sbyte MAPSIZE_NEAR = 0x00;
		/// <summary>
		/// MAPSIZE_FAR (1) is the default and the upper wrap index for the two names.
		/// </summary>
		public static sbyte MAPSIZE_FAR = 0x01;
		public static string[] MAPSIZE_NAMES = new string[] {
			"周辺", "全体"
		};

		// ボリューム
		public static sbyte VOLUME_MIN = 0x00;
		/// <summary>
		/// 0x0a gives volumes a range of 0..10.
		/// </summary>
		public static sbyte VOLUME_MAX = 0x0a;

		// 簡易設定で使用している配列
		public static int [] NORMAL_MODEL_PLAYER_NUM = { 50, 35, 20, 10, 5 };
		/// <summary>
		/// Each array holds five descending values, the same count as PERSONS_LIMIT_NUM and
		/// MONSTER_LIMIT_NUM.
		/// </summary>
		public static int [] NORMAL_MODEL_MONSTER_NUM = { 30, 25, 20, 10, 5 };

		/// <summary>
		/// Holds five descending distances, the same count as VIEW_LIMIT_NUM.
		/// </summary>
		public static float [] CHARACTER_VIEW_LIMIT = { 100.0f, 70.0f, 40.0f, 20.0f, 10.0f };

		// エリア優先条件
		private static string[] AREA_NAMES = new string[] {
			"ｴﾘｱ1", "PTM優先", "人数少", "ﾗﾝﾀﾞﾑ"
		};

		public static int KEY_CHAT_MODE = 2;			// チャットモードキー
		public static int KEY_TARGET_MODE = 3;			// ターゲットモードキー

		/// <summary>
		/// ON is declared above this line, so GM_PC_DRAW initializes to 1. The PARAMETERS defaults
		/// that read constants declared later do not get their declared values this way.
		/// </summary>
		public static sbyte GM_PC_DRAW = ON;		// PCを描画するかどうか
	}
}
