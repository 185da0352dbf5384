/*
 * Runs one instruction of a compiled script. read() loads a command code and a list of indices
 * into the script's parameter table. execute() turns those indices into ParameterData entries and
 * dispatches on the code to a helper or an inline block. All helpers act through the shared Script
 * object: they write results into returnData, change FieldData player state, queue protocols on
 * the game server TCP connector or on periodicConnect, or open dialogs. Helpers that must wait for
 * a dialog, a reply, an animation or input set script.state and isPause; setting isEnd stops the
 * running script. read must fill command and args before execute runs.
 */
using System;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.party;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.dialog.field;
using com.tordetra.ui;
using com.tordetra.ui.util3d;
namespace com.garnorex.ellicia.script
{
	
	/// <summary>
	/// Each instance holds one decoded instruction. Several helpers reuse the COM_ constants below
	/// as script.state values, so a constant's number also serves as a wait-state id for the script
	/// runner.
	/// </summary>
	public class ScriptCommandEllicia : com.garnorex.ellicia.script.ScriptCommand
	{
		/// <summary>
		/// The values 1 to 175 match the case labels in execute, but execute switches on literal
		/// numbers, so changing a constant here does not change which helper a code reaches.
		/// </summary>
		private const int COM_DIALOG_SET = 1;
		
		private const int COM_DIALOG_CLOSE = 2;
		
		private const int COM_SELECT = 3;
		
		private const int COM_SHOP_BUY = 4;
		
		private const int COM_SHOP_SELL = 5;
		
		private const int COM_ITEM_CHECK = 6;
		
		private const int COM_ITEM_DELETE = 7;
		
		private const int COM_FIELD_WARP = 8;
		
		private const int COM_QUEST_ORDER = 9;
		
		private const int COM_QUEST_CLEAR = 10;
		
		private const int COM_QUEST_SET_CLEAR_FLAG = 11;
		
		private const int COM_QUEST_SET_FLAG = 12;
		
		private const int COM_QUEST_GET_FLAG = 13;
		
		private const int COM_PLAYER_BASE_LEVEL = 14;
		
		private const int COM_PLAYER_SEX = 15;
		
		private const int COM_PLAYER_JOB = 16;
		
		private const int COM_PLAYER_NAME = 17;
		
		private const int COM_RANDOM_INT = 18;
		
		private const int COM_WAIT_CONNECT = 19;
		
		private const int COM_PLAYER_MONEY = 20;
		
		private const int COM_MONEY_USE = 21;
		
		private const int COM_WAREHOUSE_OPEN = 22;
		
		private const int COM_SERVERTIME = 23;
		
		private const int COM_INPUT_STRING = 24;
		
		private const int COM_INPUT_NUMBER = 25;
		
		private const int COM_CALL_SCRIPT = 26;
		
		private const int COM_RESET_STATUS = 27;
		
		private const int COM_CHECK_FIELD = 28;
		
		private const int COM_AUCTION_EXHIBITION_OPEN = 29;
		
		private const int COM_AUCTION_SEARCH_OPEN = 30;
		
		private const int COM_ERROR_TYPE = 31;
		
		private const int COM_COLOR = 32;
		
		private const int COM_CHATLOG_SET = 33;
		
		private const int COM_MINIMAP_ICON_SET = 34;
		
		private const int COM_MINIMAP_ICON_CLEAR = 35;
		
		private const int COM_ITEMBAG_LIMIT_GET = 36;
		
		private const int COM_ITEMBAG_LIMIT_ADD = 37;
		
		private const int COM_SAVE_POINT_SET = 38;
		
		private const int COM_DIALOG_COLOR_SET = 39;
		
		private const int COM_PLAY_SE = 40;
		
		private const int COM_HAIR_TYPE_GET = 41;
		
		private const int COM_HAIR_COLOR_GET = 42;
		
		private const int COM_HAIR_TYPE_SET = 43;
		
		private const int COM_HAIR_COLOR_SET = 44;
		
		private const int COM_HAIR_SAVE = 45;
		
		private const int COM_PLAYER_JOB_LEVEL = 46;
		
		private const int COM_JOB_CHANGE = 47;
		
		private const int COM_RESET_SKILL_PRESERVE = 48;
		
		private const int COM_PLAYER_REAL_LEVEL = 49;
		
		private const int COM_ITEM_UPGRADE = 50;
		
		private const int COM_ITEM_PRODUCTION = 51;
		
		private const int COM_SET_BUFF = 52;
		
		private const int COM_SKIP_MODE_SET = 53;
		
		private const int COM_WAIT_FRAME = 54;
		
		private const int COM_FADE_INOUT_SET = 55;
		
		private const int COM_FADE_INOUT_WAIT = 56;
		
		private const int COM_NPC_ID = 57;
		
		private const int COM_CHARACTER_MOTION_SET = 58;
		
		private const int COM_CHARACTER_MOTION_WAIT = 59;
		
		private const int COM_CHARACTER_MOTION_CLEAR = 60;
		
		private const int COM_CHARACTER_DEGREE_SET = 61;
		
		private const int COM_CHARACTER_DEGREE_CHANGE = 62;
		
		private const int COM_MINIMAP_TEXT_SET = 63;
		
		private const int COM_POSITION_WARP = 64;
		
		private const int COM_PLAYER_MAX_HP = 65;
		
		private const int COM_PLAYER_NOW_HP = 66;
		
		private const int COM_PLAYER_SET_HP = 67;
		
		private const int COM_PLAYER_MAX_SP = 68;
		
		private const int COM_PLAYER_NOW_SP = 69;
		
		private const int COM_PLAYER_SET_SP = 70;
		
		private const int COM_PLAYER_EQUIP = 71;
		
		private const int COM_CONFIGURATION_GET = 72;
		
		private const int COM_CHARACTER_SET_NPC = 73;
		
		private const int COM_CHARACTER_SET_MOB = 74;
		
		private const int COM_CHARACTER_SET_OPC = 75;
		
		private const int COM_CHARACTER_EQUIP_SET = 76;
		
		private const int COM_CHARACTER_EQUIP_CLEAR = 77;
		
		private const int COM_CHARACTER_CLEAR = 78;
		
		private const int COM_CHARACTER_POSITION_SET = 79;
		
		private const int COM_CHARACTER_MOVE_SET = 80;
		
		private const int COM_CHARACTER_MOVE_WAIT = 81;
		
		private const int COM_PLAYER_ID = 82;
		
		private const int COM_CAMERA_POSITION_SET = 83;
		
		private const int COM_CAMERA_MOVE_SET = 84;
		
		private const int COM_CAMERA_MOVE_DEFAULT = 85;
		
		private const int COM_CAMERA_MOVE_BEHIND = 86;
		
		private const int COM_CAMERA_MOVE_WAIT = 87;
		
		private const int COM_PLAYER_POSITION_X = 88;
		
		private const int COM_PLAYER_POSITION_Y = 89;
		
		private const int COM_PLAYER_POSITION_Z = 90;
		
		private const int COM_CHARACTER_VIEW_SET = 91;
		
		private const int COM_FIELD_ICON_SET = 92;
		
		private const int COM_FIELD_ICON_CLEAR = 93;
		
		private const int COM_SELECT2 = 94;
		
		private const int COM_WAIT_TIME = 95;
		
		private const int COM_CAMERA_MOVE_SET2 = 96;
		
		private const int COM_CAMERA_POSITION_X = 97;
		
		private const int COM_CAMERA_POSITION_Y = 98;
		
		private const int COM_CAMERA_POSITION_Z = 99;
		
		private const int COM_PLAYER_VIEW_SET = 100;
		
		private const int COM_CHARACTER_POSITION_Y_ADD = 101;
		
		private const int COM_CHARACTER_BILLBOARD_SET = 102;
		
		private const int COM_ITEM_UNLOCK = 103;
		
		private const int COM_FUNCTION_SET = 104;
		
		private const int COM_CHARACTER_SHADOW_VIEW_SET = 105;
		
		private const int COM_CHARACTER_LOAD_WAIT = 106;
		
		private const int COM_ITEM_SLOT_RELEASE = 107;
		
		private const int COM_RECIPELIST_LIMIT_GET = 108;
		
		private const int COM_RECIPELIST_LIMIT_ADD = 109;
		
		private const int COM_CONFIGURATION_SET = 110;
		
		private const int COM_SAVE_POINT_GET = 111;
		
		private const int COM_RETURN_SAVE_POINT = 112;
		
		private const int COM_WARP_SAVE_POINT = 113;
		
		private const int COM_MONSTER_POP = 114;
		
		private const int COM_MONSTER_COUNT = 115;
		
		private const int COM_PT_LEADER_CHECK = 116;
		
		private const int COM_PT_COUNT = 117;
		
		private const int COM_CHECK_CREATE_FIELD = 118;
		
		private const int COM_CHECK_USER_COURSE = 119;
		
		private const int COM_ITEM_COMPOSE_NORMAL = 120;
		
		private const int COM_CLIENT_TYPE = 121;
		
		private const int COM_BASE_TRANSMIGRATION_CHECK = 122;
		
		private const int COM_BASE_TRANSMIGRATION = 123;
		
		private const int COM_BASE_TRANSMIGRATION_COUNT = 124;
		
		private const int COM_CRATE_OBJ = 125;
		
		private const int COM_SET_OBJ_COLOR = 126;
		
		private const int COM_SET_OBJ_TYPE_FILL_RECT = 127;
		
		private const int COM_SET_OBJ_TYPE_TEXT = 128;
		
		private const int COM_SET_OBJ_TYPE_IMAGE = 129;
		
		private const int COM_SET_OBJ_POS_FROM_SCREEN_CENTER = 130;
		
		private const int COM_SET_OBJ_ANCHOR = 131;
		
		private const int COM_SET_OBJ_DRAW_FLAG = 132;
		
		private const int COM_DELETE_OBJ = 133;
		
		private const int COM_READ_IMAGE = 134;
		
		private const int COM_DELETE_IMAGE = 135;
		
		private const int COM_WAIT_SCREENTOUCH = 136;
		
		private const int COM_SET_OBJ_SIZE = 137;
		
		private const int COM_GET_LOGINBONUS_INFO = 138;
		
		private const int COM_GET_LOGINBONUS_ITEM_POINT = 139;
		
		private const int COM_GET_LOGINBONUS_ITEM_NAME = 140;
		
		private const int COM_GET_LOGINBONUS_ITEM_FILENAME = 141;
		
		private const int COM_GET_LOGINBONUS_ITEM_RANDOMFLAG = 142;
		
		private const int COM_SET_OBJ_OFFSET = 143;
		
		private const int COM_SET_OBJ_CUTOUT_AREA = 144;
		
		private const int COM_SET_OBJ_ANGLE = 145;
		
		private const int COM_WAIT_READIMAGE = 146;
		
		private const int COM_GET_LOGINBONUS_ITEM_COMMENT = 147;
		
		private const int COM_SET_DIALOG_POS_FROM_SCREEN_CENTER = 148;
		
		private const int COM_RESET_DIALOG_POS = 149;
		
		private const int COM_SELECT_SOCIETY = 150;
		
		private const int COM_LEAVE_SOCIETY = 151;
		
		private const int COM_CHECK_GUILD = 152;
		
		private const int COM_GET_POSITION_IN_GUILD = 153;
		
		private const int COM_GET_SOCIETY = 154;
		
		private const int COM_FORTBATTLE = 155;
		
		private const int COM_SET_OBJ_ACTION_APPEARANCE = 156;
		
		private const int COM_SET_OBJ_ACTION_DISAPPEARANCE = 157;
		
		private const int COM_SET_OBJ_ACTION_LIFE_TIME = 158;
		
		private const int COM_CREATE_STRING_IMAGE = 159;
		
		private const int COM_DELETE_OBJ_ACTION = 160;
		
		private const int COM_BAG_FREE_SPACE = 161;
		
		private const int COM_QUIT_FORTBATTLE = 162;
		
		private const int COM_GET_SERVER_NAME = 163;
		
		private const int COM_SELECT_SOCIETIES = 164;
		
		private const int COM_LEAVE_SOCIETIES = 165;
		
		private const int COM_SET_GUIDE_ARROW = 166;
		
		private const int COM_SET_VANISH_GUIDE_ARROW = 167;
		
		private const int COM_SET_HIDDEN_GUIDE_ARROW = 168;
		
		private const int COM_GET_ENABLE_GUIDE_ARROW = 169;
		
		private const int COM_CLEAR_GUIDE_ARROW = 170;
		
		private const int COM_SET_CAMERA_TO_TALKING_NPC = 171;
		
		private const int COM_MINIGAME_ROULETTE = 172;
		
		private const int COM_SUMMON = 173;
		
		private const int COM_GET_SUMMON_COUNT = 174;
		
		private const int COM_SET_ADJUSTABLE_CAMERA_TO_TALKING_NPC = 175;
		
		/// <summary>
		/// Command code read from the stream; it selects the case in execute.
		/// </summary>
		private int command;
		
		/// <summary>
		/// Each entry is an index into script.parameterDatas, not an argument value; execute
		/// resolves the indices before dispatch.
		/// </summary>
		private int[] args;
		
		/// <summary>
		/// The com value goes only to the base class; the command field that execute switches on is
		/// filled later by read.
		/// </summary>
		public ScriptCommandEllicia(com.garnorex.ellicia.script.Script s, int com):base(s, com)
		{
		}
		
		public override void  read(java.io.DataInputStream dis)
		{
			// Stream layout: a four-byte command code, one byte giving the argument count, then
			// that many four-byte parameter indices.
			this.command = dis.readInt();
			this.args = new int[dis.readByte()];
			for (int i = 0; i < this.args.Length; i++)
			{
				this.args[i] = dis.readInt();
			}
		}
		
		/// <summary>スクリプトコマンドの処理</summary>
		public override void  execute()
		{
			Tools.trace("ScriptCommand:" + this.command);
			// pd[i] is the parameter entry that args[i] points to; for example, args {4, 7} gives
			// pd[0] = parameterDatas[4] and pd[1] = parameterDatas[7]. Each case reads fixed
			// positions, so an args list shorter than a case expects throws
			// IndexOutOfRangeException.
			com.garnorex.ellicia.script.ParameterData[] pd = new com.garnorex.ellicia.script.ParameterData[this.args.Length];
			for (int i = 0; i < pd.Length; i++)
			{
				pd[i] = this.script.parameterDatas[this.args[i]];
			}
			// There is no default branch, so an unknown code does nothing and the script
			// continues.
			switch (this.command)
			{
				
				// _arrayInt here holds parameter indices, one per dialog line; setDialog resolves
				// them to strings.
				case 1:  setDialog(pd[0]._arrayInt); break;
				
				case 2:  closeDialog(); break;
				
				// Like case 3, case 94 lays out choices the same way, then overrides the position
				// with explicit coordinates.
				case 3:  select(pd[0]._arrayInt); break;
				
				// The array holds parameter indices; buyShop resolves each one to its int value
				// before building the shop list.
				case 4:  buyShop(pd[0]._arrayInt); break;
				
				case 5:  sellShop(); break;
				
				case 6:  checkItem(pd[0]._int, pd[1]._int); break;
				
				case 7:  deleteItem(pd[0]._int, pd[1]._int); break;
				
				// Arguments are field id, x, y, z and facing degree; the warp ends the running
				// script.
				case 8:  warpField(pd[0]._int, pd[1]._float, pd[2]._float, pd[3]._float, pd[4]._float); break;
				
				case 9:  orderQuest(pd[0]._int); break;
				
				case 10:  clearQuest(pd[0]._int, pd[1]._int); break;
				
				case 11:  setQuestClearFlag(pd[0]._int, pd[1]._int); break;
				
				case 12:  setQuestFlag(pd[0]._int, pd[1]._int, pd[2]._int); break;
				
				case 13:  getQuestFlag(pd[0]._int, pd[1]._int); break;
				
				case 14:  getPlayerBaseLevel(); break;
				
				case 15:  getPlayerSex(); break;
				
				case 16:  getPlayerJobId(); break;
				
				case 17:  getPlayerName(); break;
				
				case 18:  randomInt(pd[0]._int, pd[1]._int); break;
				
				case 19:  waitConnect(pd[0]._String); break;
				
				case 20:  getPlayerMoney(); break;
				
				case 21:  useMoney(pd[0]._int); break;
				
				case 22:  openWarehouse(); break;
				
				case 23:  getServerTime(pd[0]._int); break;
				
				case 24:  inputString(); break;
				
				case 25:  inputNumber(pd[0]._int, pd[1]._String); break;
				
				case 26:  callScript(pd[0]._String); break;
				
				case 27:  resetStatus(); break;
				
				case 28:  checkField(pd[0]._int); break;
				
				case 29:  openAuctionExhibition(); break;
				
				case 30:  openAuctionSearch(); break;
				
				case 31:  getErrorType(); break;
				
				case 32:  getColorOfRGB(pd[0]._int, pd[1]._int, pd[2]._int); break;
				
				case 33:  setChatLog(pd[0]._String, pd[1]._int); break;
				
				case 34:  setMiniMapIcon(pd[0]._int, pd[1]._int, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 35:  clearMiniMapIcon(pd[0]._int); break;
				
				case 36:  getItemBagLimit(); break;
				
				case 37:  addItemBagLimit(pd[0]._int); break;
				
				case 38:  setSavePoint(pd[0]._int); break;
				
				case 39:  setDialogColor(pd[0]._int, pd[1]._int); break;
				
				case 40:  playSE(pd[0]._int, pd[1]._int); break;
				
				case 41:  getHairType(); break;
				
				case 42:  getHairColor(); break;
				
				case 43:  setHairType(pd[0]._int); break;
				
				case 44:  setHairColor(pd[0]._int); break;
				
				case 45:  saveHair(); break;
				
				case 46:  getPlayerJobLevel(pd[0]._int); break;
				
				case 47:  changeJob(pd[0]._int); break;
				
				case 48:  resetPreserveSkill(); break;
				
				case 49:  getPlayerRealLevel(); break;
				
				case 50:  upgradeItem(); break;
				
				case 51:  productionItem(pd[0]._int); break;
				
				case 52:  setBuff(pd[0]._int, pd[1]._float); break;
				
				case 53:  setSkipMode(pd[0]._int); break;
				
				case 54:  waitFrame(pd[0]._int); break;
				
				case 55:  setFadeInOut(pd[0]._int, pd[1]._int, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 56:  waitFadeInOut(); break;
				
				case 57:  getNPCID(); break;
				
				// The character type is narrowed to sbyte for the character list lookup. Flags
				// passed as ints count as true only when they equal 1, so 2 or -1 count as false.
				case 58:  setCharacterMotion((sbyte)pd[0]._int, pd[1]._String, pd[2]._int, pd[3]._int, pd[4]._int == 1); break;
				
				case 59:  waitCharacterMotion((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 60:  clearCharacterMotion((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 61:  setCharacterDegree((sbyte)pd[0]._int, pd[1]._String, pd[2]._float, pd[3]._float, pd[4]._float); break;
				
				case 62:  changeCharacterDegree((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 63:  setMiniMapText(pd[0]._int, pd[1]._String, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 64:  warpPosition(pd[0]._float, pd[1]._float, pd[2]._float, pd[3]._float); break;
				
				case 65:  getPlayerMaxHP(); break;
				
				case 66:  getPlayerNowHP(); break;
				
				case 67:  setPlayerHP(pd[0]._int); break;
				
				case 68:  getPlayerMaxSP(); break;
				
				case 69:  getPlayerNowSP(); break;
				
				case 70:  setPlayerSP(pd[0]._int); break;
				
				case 71:  getPlayerEquip(pd[0]._int); break;
				
				case 72:  getConfiguration(pd[0]._int); break;
				
				case 73:  setCharacterNPC(pd[0]._String, pd[1]._int); break;
				
				case 74:  setCharacterMOB(pd[0]._String, pd[1]._int); break;
				
				case 75:  setCharacterOPC(pd[0]._String, pd[1]._int, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 76:  setCharacterEquip(pd[0]._String, pd[1]._int); break;
				
				case 77:  clearCharacterEquip(pd[0]._String); break;
				
				case 78:  clearCharacter((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 79:  setCharacterPosition((sbyte)pd[0]._int, pd[1]._String, pd[2]._float, pd[3]._float, pd[4]._float, pd[5]._float); break;
				
				// The last flag chooses between appending the move to the character's queue (1)
				// and replacing the queue (any other value).
				case 80:  setCharacterMove((sbyte)pd[0]._int, pd[1]._String, pd[2]._float, pd[3]._float, pd[4]._float, pd[5]._float, pd[6]._float, pd[7]._int == 1); break;
				
				case 81:  waitCharacterMove((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 82:  getPlayerID(); break;
				
				case 83:  setCameraPosition(pd[0]._int, pd[1]._float, pd[2]._float, pd[3]._float); break;
				
				// Queues a timed camera move to a fixed point; type 1 moves the camera position
				// and type 2 moves the look-at point.
				case 84:  setCameraMove(pd[0]._int, pd[1]._float, pd[2]._float, pd[3]._float, pd[4]._float, pd[5]._int == 1); break;
				
				case 85:  setCameraMoveDefault(pd[0]._float); break;
				
				case 86:  setCameraMoveBehind(pd[0]._float); break;
				
				case 87:  waitCameraMove(); break;
				
				case 88:  getPlayerPositionX(); break;
				
				case 89:  getPlayerPositionY(); break;
				
				case 90:  getPlayerPositionZ(); break;
				
				case 91:  setCharacterView(pd[0]._int, pd[1]._int == 1); break;
				
				case 92:  setFieldIcon(pd[0]._int, pd[1]._int, pd[2]._float, pd[3]._float, pd[4]._float); break;
				
				case 93:  clearFieldIcon(pd[0]._int); break;
				
				case 94:  select(pd[0]._int, pd[1]._int, pd[2]._arrayInt); break;
				
				case 95:  waitTime(pd[0]._float); break;
				
				// This variant takes a target point with distance, pitch and heading, and lets the
				// field camera work out where the camera should sit.
				case 96:  setCameraMove(pd[0]._int, pd[1]._float, pd[2]._float, pd[3]._float, pd[4]._float, pd[5]._float, pd[6]._float, pd[7]._float, pd[8]._int == 1); break;
				
				case 97:  getCameraPostionX(pd[0]._int); break;
				
				case 98:  getCameraPostionY(pd[0]._int); break;
				
				case 99:  getCameraPostionZ(pd[0]._int); break;
				
				case 100:  setPlayerView(pd[0]._int == 1); break;
				
				case 101:  setCharacterPositionAddY((sbyte)pd[0]._int, pd[1]._String, pd[2]._float); break;
				
				case 102:  setCharacterBillboard((sbyte)pd[0]._int, pd[1]._String, pd[2]._int == 1, pd[3]._int == 1); break;
				
				case 103:  unlockItem(pd[0]._int); break;
				
				case 104:  setFunction(pd[0]._int, pd[1]._int == 1); break;
				
				case 105:  setCharacterShadowView((sbyte)pd[0]._int, pd[1]._String, pd[2]._int == 1); break;
				
				case 106:  waitCharacterLoad((sbyte)pd[0]._int, pd[1]._String); break;
				
				case 107:  slotReleaseItem(); break;
				
				case 108:  getRecipeListLimit(); break;
				
				case 109:  addRecipeListLimit(pd[0]._int); break;
				
				case 110:  setConfiguration(pd[0]._int, pd[1]._int); break;
				
				case 111:  getSavePoint(); break;
				
				case 112:  returnSavePoint(); break;
				
				case 113:  warpSavePoint(pd[0]._int); break;
				
				case 114:  popMonster(pd[0]._int, pd[1]._float, pd[2]._float, pd[3]._int); break;
				
				case 115:  getMonsterCount(pd[0]._int); break;
				
				case 116:  checkPartyLeader(); break;
				
				case 117:  getPartyMemberCount(); break;
				
				case 118:  checkCreateField(pd[0]._int); break;
				
				case 119:  checkUserCourse(pd[0]._int); break;
				
				case 120:  composeItemNormal(); break;
				
				case 121:  clientType(); break;
				
				case 122:  checkBaseTransmigration(); break;
				
				case 123:  baseTransmigration(); break;
				
				case 124:  getBaseTransmigrationCount(); break;
				
				// The object returned by getObj is not kept here; any effect comes from getObj
				// itself.
				case 125:  this.script.scriptObjManager.getObj(pd[0]._int); break;
				
				// This case and the similar object cases below look up a script object by id and
				// call a setter on the result directly, so the object must exist or the call
				// fails.
				case 126:  com.garnorex.ellicia.ScriptObj objc = this.script.scriptObjManager.getObj(pd[0]._int); objc.setColor(pd[1]._int, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 127:  com.garnorex.ellicia.ScriptObj objft = this.script.scriptObjManager.getObj(pd[0]._int); objft.setFillRect(pd[1]._int, pd[2]._int); break;
				
				case 128:  com.garnorex.ellicia.ScriptObj objt = this.script.scriptObjManager.getObj(pd[0]._int); objt.setText(pd[1]._String); break;
				
				case 129:  com.garnorex.ellicia.ScriptObj obji = this.script.scriptObjManager.getObj(pd[0]._int); obji.setImageNumber(pd[1]._int); break;
				
				case 130:  com.garnorex.ellicia.ScriptObj objs = this.script.scriptObjManager.getObj(pd[0]._int); objs.setPosFromScreenCenter(pd[1]._int, pd[2]._int); break;
				
				case 131:  com.garnorex.ellicia.ScriptObj obja = this.script.scriptObjManager.getObj(pd[0]._int); obja.setAnchor(pd[1]._int); break;
				
				// Any non-zero int turns drawing on; 0 turns it off.
				case 132:  com.garnorex.ellicia.ScriptObj objd = this.script.scriptObjManager.getObj(pd[0]._int); objd.setDrawFlag(pd[1]._int != 0); break;
				
				// The id -1 is a wildcard that removes every script object instead of one.
				case 133:  if (pd[0]._int == - 1) this.script.scriptObjManager.deleteAllObj(); else this.script.scriptObjManager.deleteObj(pd[0]._int); break;
				
				case 134:  this.script.scriptObjManager.readImage(pd[0]._int, pd[1]._String, pd[2]._String); break;
				
				// As with objects, the id -1 removes every loaded image.
				case 135:  if (pd[0]._int == - 1) this.script.scriptObjManager.deleteAllImage(); else this.script.scriptObjManager.deleteImage(pd[0]._int); break;
				
				case 136:  waitScreenTouch(); break;
				
				case 137:  com.garnorex.ellicia.ScriptObj objsi = this.script.scriptObjManager.getObj(pd[0]._int); objsi.setSize(pd[1]._int, pd[2]._int); break;
				
				case 138:  
				{
					// Selectors outside 0 to 3 leave ret at 0, so the script gets 0.
					int ret = 0;
					switch (pd[0]._int)
					{
						
						case 0:  ret = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.lastGivenPoint; break;
						
						case 1:  ret = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.currentPoint; break;
						
						case 2:  ret = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.obtainedItemNumber; break;
						
						case 3:  ret = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.nextObtainedItemNumber; break;
						}
					this.script.returnData.set(ret);
					break;
				}
				
				// Cases 139 to 142 and 147 share one helper; the third argument selects the field
				// to return (0 bonus points, 1 name, 2 image file, 3 random flag, 4 comment).
				case 139:  getLoginBonusItemInfo(pd[0]._int, pd[1]._int, 0); break;
				
				case 140:  getLoginBonusItemInfo(pd[0]._int, pd[1]._int, 1); break;
				
				case 141:  getLoginBonusItemInfo(pd[0]._int, pd[1]._int, 2); break;
				
				case 142:  getLoginBonusItemInfo(pd[0]._int, pd[1]._int, 3); break;
				
				case 143:  this.script.scriptObjManager.setObjOffset(pd[0]._int, pd[1]._int); break;
				
				case 144:  com.garnorex.ellicia.ScriptObj objcut = this.script.scriptObjManager.getObj(pd[0]._int); objcut.setCutOutArea(pd[1]._int, pd[2]._int, pd[3]._int, pd[4]._int); break;
				
				case 145:  com.garnorex.ellicia.ScriptObj obja2 = this.script.scriptObjManager.getObj(pd[0]._int); obja2.setAngle(pd[1]._int); break;
				
				case 146:  waitReadImage(); break;
				
				case 147:  getLoginBonusItemInfo(pd[0]._int, pd[1]._int, 4); break;
				
				// Turns an offset from the screen centre into a dialog position. The UI half-width
				// and half-height are added first, the point is converted into the dialog's
				// coordinate system, and then 120 and 25 are subtracted. For example, offset (10,
				// -20) on a UI system 480 wide and 800 high gives (250, 380) before the
				// conversion.
				case 148:  this.script.dialogPosX = pd[0]._int; this.script.dialogPosY = pd[1]._int; this.script.dialogPosX += GLView1.coordinateSystemUi.mWidth / 2; this.script.dialogPosY += GLView1.coordinateSystemUi.mHeight / 2; this.script.dialogPosX = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemX(GLView1.coordinateSystemUi, this.script.dialogPosX); this.script.dialogPosY = GLView1.coordinateSystemDocomo.convertFromOtherCoordinateSystemY(GLView1.coordinateSystemUi, this.script.dialogPosY); this.script.dialogPosX -= 120; this.script.dialogPosY -= 25; break;
				
				// Returns the dialog to the fixed position used when no custom placement is set,
				// as opposed to the centre-relative one from case 148.
				case 149:  this.script.dialogPosX = 0; this.script.dialogPosY = 264; break;
				
				// Case 150 sends the chosen society id for main slot 0. Case 151 sends id 0 for
				// the same slot.
				case 150:  selectSociety(pd[0]._int, 0); break;
				
				case 151:  selectSociety(0, 0); break;
				
				// Returns 1 when guild data is loaded and 0 otherwise.
				case 152:  int ret152 = com.garnorex.ellicia.data.field.FieldData.GUILD.data == null?0:1; this.script.returnData.set(ret152); break;
				
				// Returns -1 with no guild, 1 for member type 2, 2 for type 3, and 0 for any other
				// type.
				case 153:  int ret153 = com.garnorex.ellicia.data.field.FieldData.GUILD.data == null?- 1:com.garnorex.ellicia.data.field.FieldData.GUILD.data.myData.type == 2?1:com.garnorex.ellicia.data.field.FieldData.GUILD.data.myData.type == 3?2:0; this.script.returnData.set(ret153); break;
				
				case 154:  
				{
					// Returns 0 when there is no guild, no society array, or the slot is at or
					// past the array's end; otherwise it returns the id of the society in that
					// slot.
					int ret1 = 0;
					int slot = pd[0]._int;
					if (com.garnorex.ellicia.data.field.FieldData.GUILD.data == null)
					{
						ret1 = 0;
					}
					else if (com.garnorex.ellicia.data.field.FieldData.GUILD.data.society == null)
					{
						ret1 = 0;
					}
					else if (slot >= com.garnorex.ellicia.data.field.FieldData.GUILD.data.society.Length)
					{
						ret1 = 0;
					}
					else
					{
						ret1 = com.garnorex.ellicia.data.field.FieldData.GUILD.data.society[slot].id;
					}
					this.script.returnData.set(ret1);
					break;
				}
				
				// Opens the fort battle room list in front of other dialogs and pauses the script;
				// no state is set here.
				case 155:  com.garnorex.ellicia.ui.dialog.field.FieldFortBattleRoomListDialog roomListDialog = new com.garnorex.ellicia.ui.dialog.field.FieldFortBattleRoomListDialog(); roomListDialog.create(this.script); this.script.fieldScene.dialog.addFront(roomListDialog); this.script.isPause = true; break;
				
				case 156:  com.garnorex.ellicia.ScriptObj objaa = this.script.scriptObjManager.getObj(pd[0]._int); objaa.getAndCreateAction().setAppearanceType(pd[1]._int); break;
				
				case 157:  com.garnorex.ellicia.ScriptObj objad = this.script.scriptObjManager.getObj(pd[0]._int); objad.getAndCreateAction().setDisappearanceType(pd[1]._int); break;
				
				case 158:  com.garnorex.ellicia.ScriptObj objal = this.script.scriptObjManager.getObj(pd[0]._int); objal.getAndCreateAction().setLifeTime(pd[1]._int); break;
				
				case 159:  
				{
					// pd[2] is a percentage of the default font size. The multiplication happens
					// before the integer division, so a size-12 font at 150 gives 12*150/100 = 18,
					// and at 33 gives 396/100 = 3.
					int fsize = com.tordetra.ui.Font.getDefaultFont().mSize * pd[2]._int / 100;
					// String images are always drawn in white.
					this.script.scriptObjManager.createStringImage(pd[0]._int, pd[1]._String, fsize, com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
					break;
				}
				
				case 160:  
				{
					com.garnorex.ellicia.ScriptObj objdel = this.script.scriptObjManager.getObj(pd[0]._int);
					objdel.deleteAction();
					break;
				}
				
				// Free space is total slots minus used slots; for example, 40 slots holding 33
				// items returns 7.
				case 161:  int bagfreespace = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.getSlotTotal() - com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.count; Tools.trace("bagfreespace=" + bagfreespace); this.script.returnData.set(bagfreespace); break;
				
				// Quitting is only requested while the fort battle is active; otherwise the
				// command does nothing.
				case 162:  if (this.script.fieldScene.fieldFortBattle.isActive)
					{
						this.script.fieldScene.fieldFortBattle.gameQuit();
					}
					break;
				
				case 163:  
				{
					// A missing channel name is returned as an empty string, so scripts always get
					// a string.
					string name = com.garnorex.ellicia.data.field.FieldData.CHANNEL.name;
					if (name == null)
					{
						name = "";
					}
					this.script.returnData.set(name);
					break;
				}
				
				// Case 164 takes both the society id and the slot index. Case 165 sends id 0 for
				// the given slot.
				case 164:  selectSociety(pd[0]._int, pd[1]._int); break;
				
				case 165:  selectSociety(0, pd[0]._int); break;
				
				case 166:  setGuideArrow(pd[0]._int, pd[1]._String, pd[2]._int); break;
				
				case 167:  setGuideArrowVanish(pd[0]._int, pd[1]._int, pd[2]._String, pd[3]._int, pd[4]._String); break;
				
				case 168:  setGuideArrowHidden(pd[0]._int, pd[1]._int, pd[2]._String, pd[3]._int, pd[4]._String); break;
				
				case 169:  getEnableGuideArrow(pd[0]._int); break;
				
				case 170:  clearGuideArrow(pd[0]._int); break;
				
				case 171:  setCameraToTalkingNpc(); break;
				
				// Stores the roulette parameters, starts the minigame, then pauses the script in
				// state 28, the value of COM_CHECK_FIELD.
				case 172:  com.garnorex.ellicia.MiniGame.CasinoMiniGame.SetPara(pd[0]._int, pd[1]._int); com.garnorex.ellicia.framework.job.field.MiniGame.StartRoulette(); this.script.state = COM_CHECK_FIELD; this.script.isPause = true; break;
				
				case 173:  
				{
					// If the summon is refused, the script gets false at once and keeps running.
					// If it is accepted, the script starts the summon wait and pauses in state 29,
					// the value of COM_AUCTION_EXHIBITION_OPEN, and returnData is not set here.
					bool ret173 = this.script.fieldScene.pc.summonMinion(this.script.fieldScene, pd[0]._int, pd[1]._int, pd[2]._int, true);
					if (ret173 == false)
					{
						this.script.returnData.set(false);
					}
					else
					{
						this.script.summonWaitStart();
						this.script.state = COM_AUCTION_EXHIBITION_OPEN;
						this.script.isPause = true;
					}
					break;
				}
				
				case 174:  
				{
					// The count includes minions already present and minions reserved but not yet
					// spawned. It uses script.pc, whereas case 173 uses fieldScene.pc.
					int count = this.script.pc.countMinion(this.script.fieldScene) + this.script.pc.countReservedMinion(this.script.fieldScene);
					this.script.returnData.set(count);
					break;
				}
				
				// Case 171 calls the same helper with every offset left at its default of 0.
				case 175:  setCameraToTalkingNpc(pd[0]._float, pd[1]._float, pd[2]._float, pd[3]._float, pd[4]._float, pd[5]._float); break;
				}
		}
		
		/// <summary>ログインボーナス情報をスクリプトに渡す</summary>
		/// <param name="itemNum">アイテムの配列番号(0~2)</param>
		/// <param name="infoKind">アイテム情報フラグ 0:neededBonusPoint, 1:name, 2:imageFileName, 3:randomFlag, 4:comment</param>
		private void  getLoginBonusItemInfo(int nowOrNext, int itemNum, int infoKind)
		{
			com.garnorex.ellicia.network.protocol.set.player.LoginBonusItem[] item;
			// nowOrNext 0 reads the items already obtained; any other value reads the next items.
			if (nowOrNext == 0)
			{
				item = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.obtainedItem;
			}
			else
			{
				item = this.script.fieldScene.playerLoginBonusJob.playerLoginBonus.nextObtainedItem;
			}
			com.garnorex.ellicia.network.protocol.set.player.LoginBonusItem itemInfo;
			// A missing array or an itemNum at or past its end gives the fallback values below
			// instead of an exception.
			if (item != null)
			{
				if (itemNum < item.Length)
				{
					itemInfo = item[itemNum];
				}
				else
				{
					itemInfo = null;
				}
			}
			else
			{
				itemInfo = null;
			}
			if (itemInfo != null)
			{
				// An infoKind outside 0 to 4 sets nothing, so returnData keeps its earlier value.
				switch (infoKind)
				{
					
					case 0:  this.script.returnData.set(itemInfo.neededBonusPoint); break;
					
					case 1:  this.script.returnData.set(itemInfo.name); break;
					
					case 2:  this.script.returnData.set(itemInfo.imageFileName); break;
					
					case 3:  this.script.returnData.set(itemInfo.randomFlag); break;
					
					case 4:  this.script.returnData.set(itemInfo.comment); break;
					}
			}
			else
			{
				// Fallbacks match each field's type: 0 for points, empty strings for text fields
				// and false for the random flag.
				switch (infoKind)
				{
					
					case 0:  this.script.returnData.set(0); break;
					
					case 1:  this.script.returnData.set(""); break;
					
					case 2:  this.script.returnData.set(""); break;
					
					case 3:  this.script.returnData.set(false); break;
					
					case 4:  this.script.returnData.set(""); break;
					}
			}
		}
		
		/// <summary>ダイアログセット</summary>
		/// <param name="arg1">蓄載番号</param>
		private void  setDialog(int[] arg1)
		{
			// ダイアログの数有る?
			this.script.dialogMessages = new string[arg1.Length];
			// The array holds parameter indices; each one is turned into its string, so line i of
			// the dialog is parameterDatas[arg1[i]]._String.
			for (int i = 0; i < arg1.Length; i++)
			{
				this.script.dialogMessages[i] = this.script.parameterDatas[arg1[i]]._String;
			}
			// The colour array only grows. Existing colours are kept and new lines become white.
			// For example, 2 stored colours and a 4-line dialog give [c0, c1, white, white]. A
			// longer stored array is left alone, so colours set for later lines carry over to the
			// next dialog.
			if (this.script.dialogMessageColors == null || arg1.Length > this.script.dialogMessageColors.Length)
			{
				int[] col = new int[arg1.Length];
				for (int i = 0; i < arg1.Length; i++)
				{
					if (this.script.dialogMessageColors == null || i >= this.script.dialogMessageColors.Length)
					{
						col[i] = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
					}
					else
					{
						col[i] = this.script.dialogMessageColors[i];
					}
				}
				this.script.dialogMessageColors = col;
			}
			// Only skip mode 1 pauses here, in state 1. Any other mode lets the script continue
			// with the dialog left in dialogMessages.
			if (1 == this.script.skipMode)
			{
				this.script.state = COM_DIALOG_SET;
				this.script.isPause = true;
			}
		}
		
		/// <summary>ダイアログを閉じる</summary>
		private void  closeDialog()
		{
			// Clearing the messages is all that closes the dialog; colours stay for the next
			// setDialog.
			this.script.dialogMessages = null;
		}
		
		/// <summary>選択肢の表示</summary>
		/// <param name="arg1">選択肢の蓄載番号</param>
		private void  select(int[] arg1)
		{
			// 選択肢の数だけ入っている
			this.script.selectW = 0;
			// Width is the widest choice text plus 10, and height is 14 per choice plus 8. For
			// example, 3 choices with a widest text of 80 give selectW 90 and selectH 50.
			this.script.selectMessages = new string[arg1.Length];
			for (int i = 0; i < arg1.Length; i++)
			{
				this.script.selectMessages[i] = this.script.parameterDatas[arg1[i]]._String;
				int w = com.garnorex.ellicia.Tools.getFixedTextWidth(this.script.selectMessages[i], GLView1.coordinateSystemDocomo.getFontSize());
				if (this.script.selectW < w)
				{
					this.script.selectW = w;
				}
			}
			this.script.selectW += 10;
			this.script.selectH = 14 * this.script.selectMessages.Length + 8;
			
			// The script pauses in state 2 until a choice is made.
			this.script.state = 2;
			this.script.isPause = true;
			// The box is centred on (120, 160). With the sizes above, selectX = 120 - 45 = 75 and
			// selectY = 160 - 25 = 135.
			this.script.selectX = 120 - this.script.selectW / 2;
			this.script.selectY = 160 - this.script.selectH / 2;
		}
		
		/// <summary>選択肢の表示</summary>
		/// <param name="arg1">選択肢の蓄載番号</param>
		private void  select(int x, int y, int[] arg1)
		{
			// The sizes and the centred position come from the one-argument overload; the given
			// coordinates then replace only the position.
			select(arg1);
			this.script.selectX = x;
			this.script.selectY = y;
		}
		
		/// <summary> ログインボーナス表示 </summary>
		private void  loginBonus()
		{
			com.garnorex.ellicia.ui.dialog.field.FieldLoginBonusDialog d = new com.garnorex.ellicia.ui.dialog.field.FieldLoginBonusDialog();
			d.create();
			this.script.fieldScene.dialog.addFront(d);
			// Pauses without changing script.state.
			this.script.isPause = true;
		}
		
		/// <summary> ショップ購入ダイアログ </summary>
		private void  buyShop(int[] arg1)
		{
			// Each index is resolved to its int value; these ints become the list handed to the
			// shop dialog.
			int[] items = new int[arg1.Length];
			// 番号を変換
			for (int i = 0; i < arg1.Length; i++)
			{
				items[i] = this.script.parameterDatas[arg1[i]]._int;
			}
			com.garnorex.ellicia.ui.dialog.field.FieldShopBuyDialog dialog = new com.garnorex.ellicia.ui.dialog.field.FieldShopBuyDialog(this.script.fieldScene);
			dialog.create(items);
			this.script.fieldScene.dialog.addFront(dialog);
			// Like the other dialog openers, this pauses without setting a state.
			this.script.isPause = true;
		}
		
		/// <summary> ショップ売却ダイアログ</summary>
		private void  sellShop()
		{
			com.garnorex.ellicia.ui.dialog.field.FieldShopSellDialog dialog = new com.garnorex.ellicia.ui.dialog.field.FieldShopSellDialog(this.script.fieldScene);
			dialog.create();
			this.script.fieldScene.dialog.addFront(dialog);
			this.script.isPause = true;
		}
		
		/// <summary>所持状態を確認する</summary>
		private void  checkItem(int mstId, int num)
		{
			com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.findMasterId(mstId);
			// True only when an item with that master id is found and its stack is at least num.
			// With a stack of 5, num 5 gives true and num 6 gives false. Only the single item that
			// findMasterId returns is counted.
			this.script.returnData.set(item != null && !(item.stack < num));
		}
		
		/// <summary>アイテムを削除する</summary>
		private void  deleteItem(int mstId, int num)
		{
			com.garnorex.ellicia.item.Item item = FieldData.PLAYER_ITEMBAG.findMasterId(mstId);
			// When the player has too few items, nothing is discarded and the whole script ends
			// instead.
			if (item == null || item.stack < num)
			{
				this.script.isEnd = true;
				return ;
			}
			FieldData.PLAYER_ITEMBAG.discard(this.script.fieldScene, item, num);
		}
		
		/// <summary>フィールドを移動する</summary>
		private void  warpField(int fldId, float x, float y, float z, float degree)
		{
			// 他フィールドへワープする
			this.script.fieldScene.reservedMasterFieldId = fldId;
			// 座標設定
			FieldData.PLAYER_POSITION.mstFieldId = fldId;
			// The player position is written before the Footstep is built, because the Footstep
			// copies its values from PLAYER_POSITION.
			FieldData.PLAYER_POSITION.x = x;
			FieldData.PLAYER_POSITION.y = y;
			FieldData.PLAYER_POSITION.z = z;
			FieldData.PLAYER_POSITION.degree = degree;
			Footstep newFs = new Footstep();
			newFs.x = FieldData.PLAYER_POSITION.x;
			newFs.y = FieldData.PLAYER_POSITION.y;
			newFs.z = FieldData.PLAYER_POSITION.z;
			newFs.degree = FieldData.PLAYER_POSITION.degree;
			// The same Footstep goes to both the save-position and summon-position senders as a
			// field change. isWarp is left at its default here, unlike returnSavePoint.
			this.script.fieldScene.periodicConnect.playerSavePosition.setFieldChange(newFs);
			this.script.fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(newFs);
			// Ending the script stops any later commands from running on the field being left.
			this.script.isEnd = true;
		}
		
		/// <summary>クエストオーダー</summary>
		private void  orderQuest(int questId)
		{
			com.garnorex.ellicia.network.protocol.set.player.PlayerQuestOrder protocol = new com.garnorex.ellicia.network.protocol.set.player.PlayerQuestOrder(questId);
			// The order is queued straight on the TCP connector, and the script does not wait for
			// a reply.
			NetworkThread.gameServerTCPConnector.add(protocol);
		}
		
		/// <summary>クエストクリア</summary>
		private void  clearQuest(int questId, int getNum)
		{
			// The QuestClear object is shared with setQuestClearFlag, so flags added by command 11
			// before this call go out with the clear.
			if (this.script.questClear == null)
			{
				this.script.questClear = new com.garnorex.ellicia.quest.QuestClear();
			}
			this.script.questClear.questId = questId;
			this.script.questClear.getNum = getNum;
			this.script.fieldScene.periodicConnect.playerQuestClear.set(this.script.questClear);
			// The script pauses in state 3 while the clear goes out through periodicConnect.
			this.script.state = 3;
			this.script.isPause = true;
		}
		
		
		/// <summary>クエストフラグをセットする(クリア時)</summary>
		private void  setQuestClearFlag(int flgId, int value)
		{
			if (this.script.questClear == null)
			{
				this.script.questClear = new com.garnorex.ellicia.quest.QuestClear();
			}
			// Flags added here are only collected on the shared QuestClear; nothing is sent until
			// clearQuest runs.
			QuestFlag flag = new QuestFlag();
			flag.number = flgId;
			flag.value = value;
			this.script.questClear.setFlag(flag);
		}
		
		/// <summary>クエストフラグをセットする</summary>
		private void  setQuestFlag(int questId, int flgId, int value)
		{
			// Quest and flag ids are 1-based: questId 1 and flgId 2 use QUESTS[0].flags[1]. The
			// local flag is updated, and a copy is queued for the server.
			com.garnorex.ellicia.quest.QuestFlag flag = FieldData.QUESTS[questId - 1].flags[flgId - 1];
			flag.value = value;
			this.script.fieldScene.periodicConnect.playerQuestFlag.set(flag.copy());
		}
		
		/// <summary>クエストフラグを取得する</summary>
		private void  getQuestFlag(int questId, int flgId)
		{
			Tools.trace("ScriptCommandEllicia.cs:getQuestFlag ()");
			Tools.trace("questId=" + questId);
			Tools.trace("flgId=" + flgId);
			try
			{
				// Uses the same 1-based indexing as setQuestFlag.
				this.script.returnData.set(FieldData.QUESTS[questId - 1].flags[flgId - 1].value);
			}
			catch (System.Exception e)
			{
				// On any failure, such as an id out of range, error reason 3 is recorded with both
				// ids before the exception is thrown again.
				ErrorCode.setReson(3, "questId=" + questId + " flagId=" + flgId);
				throw e;
			}
		}
		
		/// <summary>プレイヤーの基本レベルを取得する</summary>
		private void  getPlayerBaseLevel()
		{
			this.script.returnData.set(FieldData.PLAYER_BASELEVEL.level);
		}
		
		/// <summary>プレイヤーの性別を取得する</summary>
		private void  getPlayerSex()
		{
			this.script.returnData.set(FieldData.ACCOUNT_PLAYER.sex);
		}
		
		/// <summary>プレイヤーのジョブIDを取得する</summary>
		private void  getPlayerJobId()
		{
			// Returns the id of the job that is current now, not of a stored job slot.
			this.script.returnData.set(FieldData.PLAYER_JOBLEVEL.getCurrent().id);
		}
		
		/// <summary>プレイヤーの名前を取得する</summary>
		private void  getPlayerName()
		{
			this.script.returnData.set(FieldData.ACCOUNT_PLAYER.name);
		}
		
		/// <summary>ランダム取得</summary>
		private void  randomInt(int min, int max)
		{
			if (min <= max)
			{
				// Both ends are inclusive. min 3 and max 5 give 3 + nextInt(3), that is 3, 4 or 5.
				// If the arguments are reversed, the smaller one is used as the base.
				this.script.returnData.set(min + GameThread.random.nextInt(max - min + 1));
			}
			else
			{
				this.script.returnData.set(max + GameThread.random.nextInt(min - max + 1));
			}
		}
		
		/// <summary>通信まち</summary>
		private void  waitConnect(string text)
		{
			// A dummy periodic protocol is queued and the script pauses in state 4, with the text
			// shown while waiting.
			this.script.fieldScene.periodicConnect.periodicDummyProtocol.set();
			this.script.textWaitConnect = text;
			this.script.state = 4;
			this.script.isPause = true;
		}
		
		/// <summary>プレイヤーの所持金を取得する</summary>
		private void  getPlayerMoney()
		{
			this.script.returnData.set(FieldData.PLAYER_MONEY.money);
		}
		
		/// <summary>プレイヤーの所持金を使用する</summary>
		private void  useMoney(int money)
		{
			// The local balance is reduced at once, and the same amount is queued to the server.
			FieldData.PLAYER_MONEY.money -= money;
			this.script.fieldScene.periodicConnect.playerMoneyUse.set(money);
		}
		
		/// <summary>倉庫を開く</summary>
		private void  openWarehouse()
		{
			com.garnorex.ellicia.ui.dialog.field.FieldWarehouseDialog dialog = new com.garnorex.ellicia.ui.dialog.field.FieldWarehouseDialog(this.script.fieldScene, new com.garnorex.ellicia.item.WarehouseSearchCondition());
			dialog.create();
			this.script.fieldScene.dialog.addFront(dialog);
			this.script.isPause = true;
		}
		
		/// <summary>サーバ時刻を取得する</summary>
		private void  getServerTime(int type)
		{
			switch (type)
			{
				
				// The returned day of week is the calendar value plus 1; Sunday, 1 in
				// java.util.Calendar, gives 2.
				case 0:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.DAY_OF_WEEK) + 1); break;
				
				case 1:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.DAY_OF_YEAR)); break;
				
				// The day of month is made zero-based: the 1st gives 0.
				case 2:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.DAY_OF_MONTH) - 1); break;
				
				case 3:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.WEEK_OF_MONTH)); break;
				
				case 4:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.YEAR)); break;
				
				// Type values outside 0 to 5 set nothing.
				case 5:  this.script.returnData.set(com.garnorex.ellicia.Ellicia.calendar.get(java.util.Calendar.ERA)); break;
				}
		}
		
		/// <summary>文字入力</summary>
		private void  inputString()
		{
			this.script.state = 5;
			// The previous input is cleared so that the input state 5 starts from null.
			this.script.inputString = null;
			this.script.isPause = true;
		}
		
		/// <summary>数値入力</summary>
		private void  inputNumber(int max, string point)
		{
			this.script.state = 6;
			// The number input starts at 0, with the given upper limit and label, and waits in
			// state 6.
			this.script.inputNumber = 0;
			this.script.inputNumberMax = max;
			this.script.inputPoint = point;
			this.script.isPause = true;
		}
		
		/// <summary>スクリプト呼出</summary>
		private void  callScript(string scriptFileName)
		{
			// The next script's file name is stored and the current script ends; no further
			// commands of this script run.
			this.script.scriptFileName = scriptFileName;
			this.script.isEnd = true;
		}
		
		/// <summary>ステータスリセット</summary>
		private void  resetStatus()
		{
			// All six base stats go back to 1, and the whole status object is queued to the
			// server.
			FieldData.PLAYER_BASE_STATUS.str = 1;
			FieldData.PLAYER_BASE_STATUS.dex = 1;
			FieldData.PLAYER_BASE_STATUS.inte = 1;
			FieldData.PLAYER_BASE_STATUS.vit = 1;
			FieldData.PLAYER_BASE_STATUS.agi = 1;
			FieldData.PLAYER_BASE_STATUS.luk = 1;
			this.script.fieldScene.periodicConnect.playerBaseStatusSet.set(FieldData.PLAYER_BASE_STATUS);
		}
		
		/// <summary>フィールドチェック</summary>
		private void  checkField(int fieldId)
		{
			// The protocol is stored on the script so it can still be reached while the script
			// waits in state 7.
			this.script.playerCheckField = new com.garnorex.ellicia.network.protocol.set.player.PlayerCheckField(fieldId);
			NetworkThread.gameServerTCPConnector.add(this.script.playerCheckField);
			this.script.state = 7;
			this.script.isPause = true;
		}
		
		/// <summary>競売出品画面を開く</summary>
		private void  openAuctionExhibition()
		{
			com.garnorex.ellicia.ui.dialog.field.FieldAuctionExhibitDialog dialog = new com.garnorex.ellicia.ui.dialog.field.FieldAuctionExhibitDialog(this.script.fieldScene);
			dialog.create();
			this.script.fieldScene.dialog.addFront(dialog);
			this.script.isPause = true;
		}
		
		/// <summary>競売検索画面を開く</summary>
		private void  openAuctionSearch()
		{
			com.garnorex.ellicia.ui.dialog.field.FieldAuctionSearchDialog dialog = new com.garnorex.ellicia.ui.dialog.field.FieldAuctionSearchDialog(this.script.fieldScene);
			dialog.create();
			this.script.fieldScene.dialog.addFront(dialog);
			this.script.isPause = true;
		}
		
		/// <summary>エラー種別を参照する</summary>
		private void  getErrorType()
		{
			this.script.returnData.set(this.script.errorData._int);
		}
		
		/// <summary>RGB値をカラーコードに変換する</summary>
		private void  getColorOfRGB(int r, int g, int b)
		{
			this.script.returnData.set(com.tordetra.ui.Graphics.getColorOfRGB(r, g, b));
		}
		
		/// <summary>指定文字列をチャットログに追加する</summary>
		private void  setChatLog(string mes, int color)
		{
			// The entry is logged with the script log type and a null sender.
			FieldData.CHAT.addLog(this.script.fieldScene, new MessageLog(ChatLog.TYPE_SCRIPT, null, mes, color));
		}
		
		/// <summary>ミニマップアイコンセット</summary>
		private void  setMiniMapIcon(int id, int type, int x, int z, int color)
		{
			// Returns whether the minimap accepted the icon. setMiniMapText uses the same
			// setScriptIcon call with a text icon.
			this.script.returnData.set(this.script.fieldScene.fieldUI.miniMap.setScriptIcon(new com.garnorex.ellicia.ui.ScriptIcon(id, type, x, z, color)));
		}
		
		/// <summary>ミニマップ文字表示</summary>
		private void  setMiniMapText(int id, string text, int x, int z, int color)
		{
			bool result = this.script.fieldScene.fieldUI.miniMap.setScriptIcon(new com.garnorex.ellicia.ui.ScriptIcon(id, text, x, z, color));
			this.script.returnData.set(result);
		}
		
		/// <summary>ミニマップアイコンクリア</summary>
		private void  clearMiniMapIcon(int id)
		{
			this.script.fieldScene.fieldUI.miniMap.clearScriptIcon(id);
		}
		
		/// <summary>アイテム欄制限数を取得する</summary>
		private void  getItemBagLimit()
		{
			this.script.returnData.set(FieldData.PLAYER_ITEMBAG.slot);
		}
		
		/// <summary>アイテム欄制限数を追加する</summary>
		private void  addItemBagLimit(int addValue)
		{
			// The limit is raised locally first, and the new total, not the increment, is sent.
			// For example, 30 slots plus 5 sends 35.
			FieldData.PLAYER_ITEMBAG.slot += addValue;
			com.garnorex.ellicia.network.protocol.set.player.PlayerItemBagLimitSet protocol = new com.garnorex.ellicia.network.protocol.set.player.PlayerItemBagLimitSet(FieldData.PLAYER_ITEMBAG.slot);
			NetworkThread.gameServerTCPConnector.add(protocol);
		}
		
		/// <summary>セーブポイントを登録する</summary>
		private void  setSavePoint(int id)
		{
			com.garnorex.ellicia.network.protocol.set.player.PlayerSavePointSet set = new com.garnorex.ellicia.network.protocol.set.player.PlayerSavePointSet(id);
			// The set protocol is queued before the save point request, so the request follows the
			// change. The script then waits in state 19.
			NetworkThread.gameServerTCPConnector.add(set);
			NetworkThread.gameServerTCPConnector.add(this.script.fieldScene.periodicConnect.playerSavePointReq);
			this.script.state = COM_WAIT_CONNECT;
			this.script.isPause = true;
		}
		
		/// <summary>セーブポイントを取得する</summary>
		private void  getSavePoint()
		{
			this.script.returnData.set(FieldData.PLAYER_SAVE_POINT.fieldSavePointId);
		}
		
		/// <summary>セーブポイントへワープ移動する</summary>
		private void  returnSavePoint()
		{
			// The destination comes from the stored save point. The current facing degree is kept,
			// and the Footstep is marked as a warp.
			this.script.fieldScene.reservedMasterFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;
			// 座標設定
			FieldData.PLAYER_POSITION.mstFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;
			FieldData.PLAYER_POSITION.x = FieldData.PLAYER_SAVE_POINT.position.getX();
			FieldData.PLAYER_POSITION.y = FieldData.PLAYER_SAVE_POINT.position.getY();
			FieldData.PLAYER_POSITION.z = FieldData.PLAYER_SAVE_POINT.position.getZ();
			Footstep newFs = new Footstep();
			newFs.x = FieldData.PLAYER_POSITION.x;
			newFs.y = FieldData.PLAYER_POSITION.y;
			newFs.z = FieldData.PLAYER_POSITION.z;
			newFs.degree = FieldData.PLAYER_POSITION.degree;
			newFs.isWarp = true;
			this.script.fieldScene.periodicConnect.playerSavePosition.setFieldChange(newFs);
			this.script.fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(newFs);
			this.script.isEnd = true;
		}
		
		/// <summary>指定セーブポイントへワープ移動する</summary>
		private void  warpSavePoint(int id)
		{
			// Warping to the current save point is handled locally. Any other id first needs its
			// master data, so a request is sent and the script waits in state 20.
			if (id == FieldData.PLAYER_SAVE_POINT.fieldSavePointId)
			{
				returnSavePoint();
				return ;
			}
			this.script.mstSavePointReq = new com.garnorex.ellicia.network.protocol.request.master.MasterSavePointRequest(id);
			NetworkThread.gameServerTCPConnector.add(this.script.mstSavePointReq);
			this.script.state = 20;
			this.script.isPause = true;
		}
		
		/// <summary>ダイアログの文字色を設定する</summary>
		private void  setDialogColor(int line, int color)
		{
			if (this.script.dialogMessageColors == null || line > this.script.dialogMessageColors.Length)
			{
				int[] col = new int[line];
				for (int i = 0; i < line; i++)
				{
					if (this.script.dialogMessageColors == null || i >= this.script.dialogMessageColors.Length)
					{
						col[i] = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
					}
					else
					{
						col[i] = this.script.dialogMessageColors[i];
					}
				}
				this.script.dialogMessageColors = col;
			}
			this.script.dialogMessageColors[line - 1] = color;
		}
		
		/// <summary>SE再生(ドコモ仕様)</summary>
		private void  playSE(int id, int n_id)
		{
			// When Ellicia.isN is set, the second id is played; otherwise the first id is played.
			if (com.garnorex.ellicia.Ellicia.isN)
			{
				this.script.fieldScene.sePlayer.play(new Integer(n_id));
			}
			else
			{
				this.script.fieldScene.sePlayer.play(new Integer(id));
			}
		}
		
		/// <summary>髪タイプ取得</summary>
		private void  getHairType()
		{
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			this.script.returnData.set(model.hairTypeId);
		}
		
		/// <summary>髪色取得</summary>
		private void  getHairColor()
		{
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			this.script.returnData.set(model.hairColorId);
		}
		
		/// <summary>髪タイプ変更(セーブはかかりません)</summary>
		private void  setHairType(int id)
		{
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			// The model is rebuilt with the same sex, colour and face and only the hair type
			// replaced. The change stays local until saveHair.
			model.setModel(model.sex, id, model.hairColorId, model.faceTypeId);
		}
		
		/// <summary>髪色変更(セーブはかかりません)</summary>
		private void  setHairColor(int id)
		{
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			model.setModel(model.sex, model.hairTypeId, id, model.faceTypeId);
		}
		
		/// <summary>髪セーブ</summary>
		private void  saveHair()
		{
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			// The hair currently shown on the model, including any unsaved changes from commands
			// 43 and 44, is written to the account data and sent to the server.
			FieldData.ACCOUNT_PLAYER.hairId = model.hairTypeId;
			FieldData.ACCOUNT_PLAYER.hairColorId = model.hairColorId;
			com.garnorex.ellicia.network.protocol.set.player.PlayerHairSet set = new com.garnorex.ellicia.network.protocol.set.player.PlayerHairSet(model.hairTypeId, model.hairColorId);
			NetworkThread.gameServerTCPConnector.add(set);
		}
		
		/// <summary>ジョブレベル取得</summary>
		private void  getPlayerJobLevel(int jobId)
		{
			// jobId is 1-based. A job the player has never held has a null slot and gives level 0.
			com.garnorex.ellicia.character.status.JobLevelData jb = FieldData.PLAYER_JOBLEVEL.jobs[jobId - 1];
			if (jb == null)
			{
				this.script.returnData.set(0);
				return ;
			}
			this.script.returnData.set(jb.level);
		}
		
		/// <summary>ジョブ変更</summary>
		private void  changeJob(int jobId)
		{
			Tools.trace("ScriptCommandEllicia:changeJob(" + jobId + ")");
			Tools.trace("FieldData.PLAYER_JOBLEVEL.jobs.Length=" + FieldData.PLAYER_JOBLEVEL.jobs.Length);
			Tools.trace("---------------");
			// A job slot that does not exist yet is created and stored at index id - 1 before the
			// job is made current.
			com.garnorex.ellicia.character.status.JobLevelData jb = FieldData.PLAYER_JOBLEVEL.jobs[jobId - 1];
			if (jb == null)
			{
				jb = new com.garnorex.ellicia.character.status.JobLevelData(jobId);
				FieldData.PLAYER_JOBLEVEL.jobs[jb.id - 1] = jb;
			}
			FieldData.PLAYER_JOBLEVEL.setCurrentId(jobId);
			this.script.playerJobChange = new com.garnorex.ellicia.network.protocol.set.player.PlayerJobChange(jb);
			NetworkThread.gameServerTCPConnector.add(this.script.playerJobChange);
			
			// After the job change is queued, both current and preserved skill allocations are
			// reset, all equipment is removed, and the emptied equipment list is queued. The
			// script then waits in state 8.
			FieldData.PLAYER_SKILL_INVENTORY.resetSkill(this.script.fieldScene, com.garnorex.ellicia.skill.Skill.STATE_CURRENT);
			FieldData.PLAYER_SKILL_INVENTORY.resetSkill(this.script.fieldScene, com.garnorex.ellicia.skill.Skill.STATE_PRESERVE);
			
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			model.takeOffEquipment();
			this.script.fieldScene.periodicConnect.playerEquipSet.set(model.getEquipments());
			this.script.state = 8;
			this.script.isPause = true;
		}
		
		/// <summary>習得予約SP付スキルの全てへの振り*取得*を取り消す</summary>
		/// <remarks> 習得予定SP付スキルの全てへの振り*取得*を取り消す。</remarks>
		private void  resetPreserveSkill()
		{
			FieldData.PLAYER_SKILL_INVENTORY.resetSkill(this.script.fieldScene, com.garnorex.ellicia.skill.Skill.STATE_PRESERVE);
		}
		
		/// <summary>プレイヤー現在レベル取得</summary>
		private void  getPlayerRealLevel()
		{
			this.script.returnData.set(FieldData.PLAYER_BASELEVEL.realLevel);
		}
		
		/// <summary>アイテム再鑑定ダイアログ</summary>
		private void  upgradeItem()
		{
			// The dialog is kept on the script so the script can refer to it while waiting in
			// state 9. productionItem does the same for state 10.
			this.script.itemUpgradeDialog = new com.garnorex.ellicia.ui.dialog.field.FieldItemUpgradeDialog(this.script.fieldScene);
			this.script.itemUpgradeDialog.create();
			this.script.fieldScene.dialog.addFront(this.script.itemUpgradeDialog);
			this.script.state = 9;
			this.script.isPause = true;
		}
		
		/// <summary>アイテム作成ダイアログ</summary>
		private void  productionItem(int mstRecipeId)
		{
			this.script.itemProductionDialog = new com.garnorex.ellicia.ui.dialog.field.FieldItemProductionDialog(this.script.fieldScene, mstRecipeId, true);
			this.script.itemProductionDialog.create();
			this.script.fieldScene.dialog.addFront(this.script.itemProductionDialog);
			this.script.state = 10;
			this.script.isPause = true;
		}
		
		/// <summary>アイテム効果追加</summary>
		private void  setBuff(int mstBuffId, float scale)
		{
			com.garnorex.ellicia.buff.Buff buff = new com.garnorex.ellicia.buff.Buff();
			buff.id = mstBuffId;
			buff.scale = scale;
			// The buff is sent as an addition, not a removal.
			buff.isDelete = false;
			this.script.fieldScene.periodicConnect.playerBuffSet.set(buff);
		}
		
		/// <summary>スキップモードをセット</summary>
		private void  setSkipMode(int mode)
		{
			// Only the value 1 changes behaviour in setDialog, where it makes each dialog pause.
			this.script.skipMode = mode;
		}
		
		/// <summary>フレーム待ち</summary>
		private void  waitFrame(int frame)
		{
			// The script waits in state 11 for the given number of frames.
			this.script.waitFrame = frame;
			this.script.state = 11;
			this.script.isPause = true;
		}
		
		/// <summary>時間待ち</summary>
		private void  waitTime(float time)
		{
			this.script.waitTime = time;
			// Time waits use state 16, the value of COM_PLAYER_JOB.
			this.script.state = COM_PLAYER_JOB;
			this.script.isPause = true;
		}
		
		/// <summary>スクリーンタッチ待ち</summary>
		private void  waitScreenTouch()
		{
			// Waits for a touch in state 25, the value of COM_INPUT_NUMBER.
			this.script.state = COM_INPUT_NUMBER;
			this.script.isPause = true;
		}
		
		/// <summary>
		/// Waits in state 26, the value of COM_CALL_SCRIPT, after images were requested with
		/// command 134.
		/// </summary>
		private void  waitReadImage()
		{
			this.script.state = COM_CALL_SCRIPT;
			this.script.isPause = true;
		}
		
		/// <summary>フェードイン、アウトをセットする</summary>
		private void  setFadeInOut(int r, int g, int b, int a, int frame)
		{
			this.script.fieldScene.displayFadeInOut.set(r, g, b, a, frame);
		}
		
		/// <summary>フェードイン、アウト終了待ち</summary>
		private void  waitFadeInOut()
		{
			// The script only pauses, in state 12, while a fade is still running. If none is
			// running, the script continues at once.
			if (this.script.fieldScene.displayFadeInOut.isProcessing())
			{
				this.script.state = 12;
				this.script.isPause = true;
			}
		}
		
		/// <summary>NPC ID取得</summary>
		private void  getNPCID()
		{
			// Returns the id of the NPC the script was started with, or an empty string when there
			// is none.
			if (this.script.npc != null)
			{
				this.script.returnData.set(this.script.npc.id);
			}
			else
			{
				this.script.returnData.set("");
			}
		}
		
		/// <summary>キャラクタモーションセット</summary>
		private void  setCharacterMotion(sbyte chType, string id, int motionType, int playCount, bool isEndStop)
		{
			// Only characters that carry script data can take a motion; unknown ids are ignored.
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				co.scriptData.emotion = com.garnorex.ellicia.character.action.EmotionAction.createInstance(co, motionType);
				// 再生回数
				if (0 < playCount)
				{
					// A play count of 0 or less becomes -1, which is what the character receives
					// when no positive count is given.
					co.scriptData.emotion.playCount = playCount;
				}
				else
				{
					co.scriptData.emotion.playCount = - 1;
				}
				// 終了時の停止
				co.scriptData.emotion.isEndStop = isEndStop;
			}
		}
		
		/// <summary>キャラクタモーション終了待ち</summary>
		private void  waitCharacterMotion(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null)
			{
				// The character is stored so the runner can check it during state 13. An unknown
				// id means no wait.
				this.script.waitCharacter = co;
				this.script.state = 13;
				this.script.isPause = true;
			}
		}
		
		/// <summary>キャラクタモーションクリア</summary>
		private void  clearCharacterMotion(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				co.scriptData.emotion = null;
			}
		}
		
		/// <summary>キャラクタ向きセット</summary>
		private void  setCharacterDegree(sbyte chType, string id, float x, float y, float z)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.position != null)
			{
				// The character turns toward the point using only the horizontal angle from
				// get2DDegree.
				Vector3D p = new Vector3D(x, y, z);
				co.degree = com.garnorex.ellicia.util.VectorUtil.get2DDegree(co.position, p);
			}
		}
		
		/// <summary>キャラクタ向きをプレイヤーにあわせる命令を変更</summary>
		private void  changeCharacterDegree(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.position != null)
			{
				// Faces the character toward the script's player character.
				co.degree = com.garnorex.ellicia.util.VectorUtil.get2DDegree(co.position, this.script.pc.position);
			}
		}
		
		/// <summary>プレイヤーキャラクタワープ</summary>
		private void  warpPosition(float x, float y, float z, float degree)
		{
			// ワープ
			Footstep newFs = new Footstep();
			// The Footstep is built before the move and marked as a warp so the server-side copies
			// get the new spot.
			newFs.x = x;
			newFs.y = y;
			newFs.z = z;
			newFs.degree = degree;
			newFs.isWarp = true;
			// The player is moved at once, the camera snaps behind the player, and the position
			// goes out through the save-position and summon-position senders, with -1 for the two
			// extra summon arguments.
			this.script.fieldScene.pc.setPosition(x, y, z);
			this.script.fieldScene.pc.degree = degree;
			this.script.fieldScene.fieldCamera.setBehind(this.script.fieldScene.field.hmap, this.script.fieldScene.pc);
			this.script.fieldScene.periodicConnect.playerSavePosition.set(newFs);
			this.script.fieldScene.periodicConnect.playerSummonPositionSet.set(newFs, - 1, - 1);
		}
		
		/// <summary>プレイヤーMaxHP</summary>
		private void  getPlayerMaxHP()
		{
			this.script.returnData.set(this.script.fieldScene.pc.statusMax.hp);
		}
		
		/// <summary>プレイヤーNowHP</summary>
		private void  getPlayerNowHP()
		{
			this.script.returnData.set(this.script.fieldScene.pc.statusNow.hp);
		}
		
		/// <summary>プレイヤーHP設定</summary>
		private void  setPlayerHP(int hp)
		{
			// The value is clamped to the range 0 to max. With max 500, 620 becomes 500 and -3
			// becomes 0. setPlayerSP clamps the same way.
			if (hp < 0)
			{
				hp = 0;
			}
			else if (hp > this.script.fieldScene.pc.statusMax.hp)
			{
				hp = this.script.fieldScene.pc.statusMax.hp;
			}
			this.script.fieldScene.pc.statusNow.hp = hp;
		}
		
		/// <summary>プレイヤーMaxSP</summary>
		private void  getPlayerMaxSP()
		{
			this.script.returnData.set(this.script.fieldScene.pc.statusMax.sp);
		}
		
		/// <summary>プレイヤーNowSP</summary>
		private void  getPlayerNowSP()
		{
			this.script.returnData.set(this.script.fieldScene.pc.statusNow.sp);
		}
		
		/// <summary>プレイヤーSP設定</summary>
		private void  setPlayerSP(int sp)
		{
			if (sp < 0)
			{
				sp = 0;
			}
			else if (sp > this.script.fieldScene.pc.statusMax.sp)
			{
				sp = this.script.fieldScene.pc.statusMax.sp;
			}
			this.script.fieldScene.pc.statusNow.sp = sp;
		}
		
		/// <summary>プレイヤー装備アイテム取得</summary>
		private void  getPlayerEquip(int index)
		{
			int mstItemId = 0;
			// index is 1-based into the equipment array; an empty slot returns 0.
			com.garnorex.ellicia.item.Item item = ((com.garnorex.ellicia.character.model.PCModel) this.script.pc.model).getEquipments()[index - 1];
			if (item != null)
			{
				mstItemId = item.getMaster().id;
			}
			this.script.returnData.set(mstItemId);
		}
		
		/// <summary>指定コンフィグ値を取得する</summary>
		private void  getConfiguration(int id)
		{
			this.script.returnData.set(com.garnorex.ellicia.configuration.Configuration.getValue(id));
		}
		
		/// <summary>指定コンフィグ値を設定する</summary>
		private void  setConfiguration(int id, int value)
		{
			// Changing the chat field size also flips the chat window's offset flag before the
			// value is stored.
			if (id == com.garnorex.ellicia.configuration.Configuration.ID_CHATFIELD_SIZE)
			{
				Tools.trace("chatwindow size changes");
				NewChatWindow.changeNoOffsetFlag();
			}
			// Configuration ids are 1-based: id 1 is PARAMETERS[0]. The changed parameter is then
			// applied to the field scene.
			ConfigurationParameter para = com.garnorex.ellicia.configuration.Configuration.PARAMETERS[id - 1];
			para.value = value;
			com.garnorex.ellicia.configuration.Configuration.setFieldScene(this.script.fieldScene, para);
		}
		
		/// <summary>スクリプトキャラクタ設定(NPCキャラ)</summary>
		private void  setCharacterNPC(string id, int mstNPCId)
		{
			// Script NPCs are looked up as type 3. If one with the same id already exists, nothing
			// is created, so repeated calls do no harm.
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(3, id);
			if (co != null)
			{
				return ;
			}
			// The template comes from the NPC master table, while setCharacterMOB reads the
			// monster table. An unknown master id creates nothing.
			com.garnorex.ellicia.network.model.MasterMonster nc = com.garnorex.ellicia.master.MasterData.masterNPC(mstNPCId);
			if (nc != null)
			{
				// The character starts at the origin facing 0, takes HP and SP from the template,
				// and is marked as a script character before it joins the list.
				NonPlayerCharacter npc = new NonPlayerCharacter(nc, id, new Vector3D(), 0.0f);
				npc.create();
				npc.statusMax.hp = npc.statusNow.hp = nc.hp;
				npc.statusMax.sp = npc.statusNow.sp = nc.sp;
				npc.scriptData = new com.garnorex.ellicia.character.CharacterScript();
				npc.scriptData.isScriptCharacter = true;
				this.script.fieldScene.allCharacterList.add(npc);
			}
		}
		
		/// <summary>スクリプトキャラクタ設定(MOBキャラ)</summary>
		private void  setCharacterMOB(string id, int mstMOBId)
		{
			// Script monsters are checked against the same type 3 as NPCs, so an NPC and a monster
			// with the same id cannot both be created.
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(3, id);
			if (co != null)
			{
				return ;
			}
			com.garnorex.ellicia.network.model.MasterMonster nc = com.garnorex.ellicia.master.MasterData.masterMonster(mstMOBId);
			if (nc != null)
			{
				NonPlayerCharacter npc = new NonPlayerCharacter(nc, id, new Vector3D(), 0.0f);
				npc.create();
				npc.statusMax.hp = npc.statusNow.hp = nc.hp;
				npc.statusMax.sp = npc.statusNow.sp = nc.sp;
				npc.scriptData = new com.garnorex.ellicia.character.CharacterScript();
				npc.scriptData.isScriptCharacter = true;
				this.script.fieldScene.allCharacterList.add(npc);
			}
		}
		
		/// <summary>スクリプトキャラクタ設定(OPCキャラ)</summary>
		private void  setCharacterOPC(string id, int sex, int hairType, int hairColor, int faceType)
		{
			// Script player characters are type 1. sex picks the model scale as SCALES[sex - 1],
			// so sex must be 1-based.
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(1, id);
			if (co != null)
			{
				return ;
			}
			OtherPlayerCharacter opc = new OtherPlayerCharacter(id, id, (sbyte) sex, new Vector3D(), 0.0f, com.garnorex.ellicia.config.CharacterConfig.SCALES[sex - 1]);
			PCModel model = new PCModel(sex, hairType, hairColor, faceType);
			opc.setModel(model);
			// HP and SP are both fixed at 1.
			opc.statusMax.hp = opc.statusNow.hp = 1;
			opc.statusMax.sp = opc.statusNow.sp = 1;
			opc.scriptData = new com.garnorex.ellicia.character.CharacterScript();
			opc.scriptData.isScriptCharacter = true;
			this.script.fieldScene.allCharacterList.add(opc);
		}
		
		/// <summary>キャラクタ装備セット</summary>
		private void  setCharacterEquip(string id, int mstItemId)
		{
		}
		
		/// <summary>キャラクタ装備クリア</summary>
		private void  clearCharacterEquip(string id)
		{
			// Only type-1 characters are searched, and their model is treated as a PCModel.
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(1, id);
			if (co != null)
			{
				((com.garnorex.ellicia.character.model.PCModel) co.model).takeOffEquipment();
			}
		}
		
		/// <summary>スクリプトキャラクタクリア</summary>
		private void  clearCharacter(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null)
			{
				// The character is queued for deletion rather than removed from the list during
				// this call.
				this.script.fieldScene.allCharacterList.addDeleteList(co);
			}
		}
		
		/// <summary>キャラクタ座標をワープ設定</summary>
		private void  setCharacterPosition(sbyte chType, string id, float x, float y, float z, float degree)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.position != null)
			{
				// Moves the character at once with no interpolation, unlike setCharacterMove.
				co.position.set(x, y, z);
				co.degree = degree;
			}
		}
		
		/// <summary>キャラクタ移動セット</summary>
		private void  setCharacterMove(sbyte chType, string id, float x, float y, float z, float degree, float time, bool isReserve)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				Footstep fs = new Footstep();
				fs.x = x;
				fs.y = y;
				fs.z = z;
				fs.degree = degree;
				fs.time = time;
				// With isReserve the step is added to the end of the character's footstep chain;
				// without it, the chain is replaced. For example, with A→B queued, reserving C
				// gives A→B→C, and not reserving gives just C.
				if (isReserve)
				{
					// キャラ移動リストに入れていく
					if (co.scriptData.footstep == null)
					{
						co.scriptData.footstep = fs;
						return ;
					}
					// Walks to the last node, the one whose next is null, and links the new step
					// there.
					for (Footstep fob = co.scriptData.footstep; fob != null; fob = fob.next)
					{
						if (fob.next == null)
						{
							fob.next = fs;
							break;
						}
					}
				}
				else
				{
					co.scriptData.footstep = fs;
				}
			}
		}
		
		/// <summary>キャラクタ移動待ち</summary>
		private void  waitCharacterMove(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null)
			{
				// The character is stored for the state 14 check. An unknown id means no wait.
				this.script.waitCharacter = co;
				this.script.state = 14;
				this.script.isPause = true;
			}
		}
		
		/// <summary>プレイヤーID取得</summary>
		private void  getPlayerID()
		{
			this.script.returnData.set(FieldData.ACCOUNT_PLAYER.id);
		}
		
		/// <summary> カメラの位置をジャンプ設定する </summary>
		private void  setCameraMove(int type, com.garnorex.ellicia.character.log.Footstep newFs, bool isReserve)
		{
			// Type 1 edits the camera position chain and type 2 the look-at chain; other types
			// change nothing. Reserving appends to the end of the chain, and not reserving
			// replaces it.
			com.garnorex.ellicia.camera.CameraScript script = this.script.fieldScene.fieldCamera.script;
			if (isReserve)
			{
				switch (type)
				{
					
					case 1:  if (script.position == null)
							{
								script.position = newFs;
							}
							else
							{
								for (Footstep fob = script.position; fob != null; fob = fob.next)
								{
									if (fob.next == null)
									{
										fob.next = newFs;
										break;
									}
								}
							}
						 break;
					
					case 2:  if (script.lookAt == null)
							{
								script.lookAt = newFs;
							}
							else
							{
								for (Footstep fob = script.lookAt; fob != null; fob = fob.next)
								{
									if (fob.next == null)
									{
										fob.next = newFs;
										break;
									}
								}
							}
						 break;
					}
			}
			else
			{
				switch (type)
				{
					
					case 1:  script.position = newFs; break;
					
					case 2:  script.lookAt = newFs; break;
					}
			}
		}
		
		/// <summary>カメラの位置をジャンプ設定する</summary>
		private void  setCameraPosition(int type, float x, float y, float z)
		{
			Footstep newFs = new Footstep();
			newFs.x = x;
			newFs.y = y;
			newFs.z = z;
			// A zero-time step marked as a warp, which always replaces the current chain.
			newFs.time = 0.0f;
			newFs.isWarp = true;
			setCameraMove(type, newFs, false);
		}
		
		/// <summary> NPC会話時の視点移動 </summary>
		private void  setCameraToTalkingNpc(float cameraPX = 0, float cameraPY = 0, float cameraPZ = 0, float aimPX = 0, float aimPY = 0, float aimPZ = 0)
		{
			bool isReserve = false;
			if (this.script.npc != null)
			{
				// The camera offset (-0.2, 0, 2) plus the caller's offsets is given in the NPC's
				// own frame. It is rotated by the NPC's facing, moved to the NPC's position and
				// raised by 1.5.
				Vector3D IdealcameraPt = new Vector3D(-0.2f + cameraPX, 0f + cameraPY, 2f + cameraPZ);
				com.garnorex.ellicia.util.VectorUtil.rotate2D(IdealcameraPt, this.script.npc.degree);
				IdealcameraPt.add(this.script.npc.position);
				Footstep cameraFs = new Footstep();
				cameraFs.x = IdealcameraPt.getX();
				cameraFs.y = IdealcameraPt.getY() + 1.5f;
				cameraFs.z = IdealcameraPt.getZ();
				cameraFs.time = 0.0f;
				cameraFs.isWarp = false;
				// isReserve is false, so both chains are replaced and any queued camera moves are
				// dropped. With no NPC, nothing changes.
				setCameraMove(1, cameraFs, isReserve);
				
				// The look-at point uses offset (0.2, 0, 0), rotated and placed the same way as
				// the camera point.
				Vector3D IdealaimPt = new Vector3D(0.2f + aimPX, 0f + aimPY, 0f + aimPZ);
				com.garnorex.ellicia.util.VectorUtil.rotate2D(IdealaimPt, this.script.npc.degree);
				IdealaimPt.add(this.script.npc.position);
				Footstep aimFs = new Footstep();
				aimFs.x = IdealaimPt.getX();
				aimFs.y = IdealaimPt.getY() + 1.5f;
				aimFs.z = IdealaimPt.getZ();
				aimFs.time = 0.0f;
				aimFs.isWarp = false;
				setCameraMove(2, aimFs, isReserve);
			}
		}
		
		/// <summary>カメラの位置を補完アニメーション設定する</summary>
		private void  setCameraMove(int type, float x, float y, float z, float time, bool isReserve)
		{
			Footstep newFs = new Footstep();
			newFs.x = x;
			newFs.y = y;
			newFs.z = z;
			// Unlike setCameraPosition, this step has a duration and is not a warp, so the camera
			// is interpolated toward it.
			newFs.time = time;
			newFs.isWarp = false;
			setCameraMove(type, newFs, isReserve);
		}
		
		/// <summary>指定1点をカメラで見た時の1点を指定し、補完アニメーション設定する</summary>
		private void  setCameraMove(int type, float x, float y, float z, float distance, float pitch, float heading, float time, bool isReserve)
		{
			Vector3D lookAt = com.garnorex.ellicia.util.VectorUtil.vector3D;
			lookAt.set(x, y, z);
			Vector3D pos = com.garnorex.ellicia.util.VectorUtil.vector3D;
			// calcPosition works out the camera position for viewing the point at the given
			// distance, pitch and heading. Only that computed position becomes the Footstep,
			// whichever chain type selects.
			this.script.fieldScene.fieldCamera.calcPosition(lookAt, distance, pitch, heading, pos);
			Footstep newFs = new Footstep();
			newFs.x = pos.getX();
			newFs.y = pos.getY();
			newFs.z = pos.getZ();
			newFs.time = time;
			newFs.isWarp = false;
			setCameraMove(type, newFs, isReserve);
		}
		
		/// <summary>カメラ位置をプレイヤーのデフォルト位置に補完アニメーション設定する</summary>
		private void  setCameraMoveDefault(float time)
		{
			com.garnorex.ellicia.camera.FieldCamera camera = this.script.fieldScene.fieldCamera;
			com.garnorex.ellicia.character.MainPlayerCharacter pc = this.script.fieldScene.pc;
			// The live look-at and position are saved so they can be restored after the default
			// pose is computed.
			float lookAtX = camera.lookAt.getX();
			float lookAtY = camera.lookAt.getY();
			float lookAtZ = camera.lookAt.getZ();
			float posX = camera.position.getX();
			float posY = camera.position.getY();
			float posZ = camera.position.getZ();
			// Distance, collision distance and allowance are reset to their defaults. These
			// changes stay after the method returns; only look-at and position are restored.
			camera.distance = camera.distanceConfig;
			camera.distanceCollision = com.garnorex.ellicia.camera.FieldCamera.COLLISION_DISTANCE_DEFAULT_VALUE;
			camera.allowance = 0.0f;
			camera.lookAt.set(pc.position.getX(), pc.position.getY() + com.garnorex.ellicia.config.CameraConfig.getAdjustedLookAt(), pc.position.getZ());
			// The collision check works out where the camera would sit for the default look-at
			// above the player. That result is captured as the target.
			camera.checkCollision(this.script.fieldScene.field.hmap, pc.position);
			Footstep lookAtFs = new Footstep();
			lookAtFs.x = camera.lookAt.getX();
			lookAtFs.y = camera.lookAt.getY();
			lookAtFs.z = camera.lookAt.getZ();
			lookAtFs.time = time;
			lookAtFs.isWarp = false;
			Footstep posFs = new Footstep();
			posFs.x = camera.position.getX();
			posFs.y = camera.position.getY();
			posFs.z = camera.position.getZ();
			posFs.time = time;
			posFs.isWarp = false;
			// Restoring the live values means the camera does not jump. The two new single-step
			// chains then move it to the target over time.
			camera.lookAt.set(lookAtX, lookAtY, lookAtZ);
			camera.position.set(posX, posY, posZ);
			camera.script.lookAt = lookAtFs;
			camera.script.position = posFs;
		}
		
		/// <summary> カメラの現在位置を取得する </summary>
		private void  getCameraPostionX(int type)
		{
			// Type 1 reads the camera position and type 2 the look-at point; any other type leaves
			// returnData unchanged. The Y and Z versions work the same way.
			switch (type)
			{
				
				case 1:  this.script.returnData.set(this.script.fieldScene.fieldCamera.position.getX()); break;
				
				case 2:  this.script.returnData.set(this.script.fieldScene.fieldCamera.lookAt.getX()); break;
				}
		}
		
		/// <summary> カメラの現在位置を取得する </summary>
		private void  getCameraPostionY(int type)
		{
			switch (type)
			{
				
				case 1:  this.script.returnData.set(this.script.fieldScene.fieldCamera.position.getY()); break;
				
				case 2:  this.script.returnData.set(this.script.fieldScene.fieldCamera.lookAt.getY()); break;
				}
		}
		
		/// <summary> カメラの現在位置を取得する </summary>
		private void  getCameraPostionZ(int type)
		{
			switch (type)
			{
				
				case 1:  this.script.returnData.set(this.script.fieldScene.fieldCamera.position.getZ()); break;
				
				case 2:  this.script.returnData.set(this.script.fieldScene.fieldCamera.lookAt.getZ()); break;
				}
		}
		
		/// <summary> カメラ位置をプレイヤーの背後に補完アニメーション設定する </summary>
		private void  setCameraMoveBehind(float time)
		{
			com.garnorex.ellicia.camera.FieldCamera camera = this.script.fieldScene.fieldCamera;
			com.garnorex.ellicia.character.MainPlayerCharacter pc = this.script.fieldScene.pc;
			float lookAtX = camera.lookAt.getX();
			float lookAtY = camera.lookAt.getY();
			float lookAtZ = camera.lookAt.getZ();
			float posX = camera.position.getX();
			float posY = camera.position.getY();
			float posZ = camera.position.getZ();
			// Uses the same pattern as setCameraMoveDefault. setBehind produces the target pose,
			// which is captured, and the live camera is restored before the chains are replaced.
			camera.setBehind(this.script.fieldScene.field.hmap, pc);
			Footstep lookAtFs = new Footstep();
			lookAtFs.x = camera.lookAt.getX();
			lookAtFs.y = camera.lookAt.getY();
			lookAtFs.z = camera.lookAt.getZ();
			lookAtFs.time = time;
			lookAtFs.isWarp = false;
			Footstep posFs = new Footstep();
			posFs.x = camera.position.getX();
			posFs.y = camera.position.getY();
			posFs.z = camera.position.getZ();
			posFs.time = time;
			posFs.isWarp = false;
			camera.lookAt.set(lookAtX, lookAtY, lookAtZ);
			camera.position.set(posX, posY, posZ);
			camera.script.lookAt = lookAtFs;
			camera.script.position = posFs;
		}
		
		/// <summary>カメラ移動待ち</summary>
		private void  waitCameraMove()
		{
			// The script waits in state 15 while camera chains are pending.
			this.script.state = 15;
			this.script.isPause = true;
		}
		
		/// <summary>プレイヤー座標X値</summary>
		private void  getPlayerPositionX()
		{
			this.script.returnData.set(this.script.fieldScene.pc.position.getX());
		}
		
		/// <summary>プレイヤー座標Y値</summary>
		private void  getPlayerPositionY()
		{
			this.script.returnData.set(this.script.fieldScene.pc.position.getY());
		}
		
		/// <summary>プレイヤー座標Z値</summary>
		private void  getPlayerPositionZ()
		{
			this.script.returnData.set(this.script.fieldScene.pc.position.getZ());
		}
		
		/// <summary>キャラクタを表示する</summary>
		private void  setCharacterView(int type, bool flg)
		{
			// Visibility is set for every character of the given type, not for one id.
			this.script.fieldScene.allCharacterList.setView((sbyte) type, flg);
		}
		
		/// <summary>該当のフィールドアイコンを表示する</summary>
		private void  setFieldIcon(int id, int type, float x, float y, float z)
		{
			this.script.fieldScene.fieldIcon.set(id, type, x, y, z);
		}
		
		/// <summary>該当のフィールドアイコンを解除する</summary>
		private void  clearFieldIcon(int id)
		{
			this.script.fieldScene.fieldIcon.clear(id);
		}
		
		/// <summary>プレイヤー表示を設定する</summary>
		private void  setPlayerView(bool flg)
		{
			// Only takes effect when the player character has script data.
			if (this.script.fieldScene.pc.scriptData != null)
			{
				this.script.fieldScene.pc.scriptData.isView = flg;
			}
		}
		
		/// <summary>オブジェクトのY座標に加算値セットする</summary>
		private void  setCharacterPositionAddY(sbyte chType, string id, float add)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				// The value is stored as an extra height offset in the script data, separate from
				// the character's position.
				co.scriptData.addY = add;
			}
		}
		
		/// <summary>キャラクタのビルボードを設定する</summary>
		private void  setCharacterBillboard(sbyte chType, string id, bool isX, bool isY)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				// The two flags choose among the camera's XY, X-only and Y-only billboard
				// transforms. When both are false the transform is cleared.
				if (isX)
				{
					if (isY)
					{
						co.scriptData.billbordTransform = this.script.fieldScene.fieldCamera.billboardXY;
					}
					else
					{
						co.scriptData.billbordTransform = this.script.fieldScene.fieldCamera.billboardX;
					}
				}
				else
				{
					if (isY)
					{
						co.scriptData.billbordTransform = this.script.fieldScene.fieldCamera.billboardY;
					}
					else
					{
						co.scriptData.billbordTransform = null;
					}
				}
			}
		}
		
		/// <summary>キャラクタ影表示を設定する</summary>
		private void  setCharacterShadowView(sbyte chType, string id, bool flg)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null && co.scriptData != null)
			{
				co.scriptData.isShadowView = flg;
			}
		}
		
		/// <summary>アイテムのロック状態を解除する</summary>
		private void  unlockItem(int mstId)
		{
			// Only the first item with that master id is unlocked, and the new lock state is sent
			// to the server.
			com.garnorex.ellicia.item.Item yellows = FieldData.PLAYER_ITEMBAG.findMasterId(mstId);
			if (yellows != null)
			{
				yellows.isLock = false;
				NetworkThread.gameServerTCPConnector.add(new com.garnorex.ellicia.network.protocol.set.player.PlayerItemLock(yellows));
			}
		}
		
		/// <summary>機能を制限する</summary>
		private void  setFunction(int type, bool flg)
		{
			FieldData.FUNCTION.set(type, flg);
		}
		
		/// <summary>該当キャラクタの読み可待ちを行う</summary>
		private void  waitCharacterLoad(sbyte chType, string id)
		{
			CharacterBase co = this.script.fieldScene.allCharacterList.findId(chType, id);
			if (co != null)
			{
				// The script waits in state 17 only while the model or the motion data is not
				// created yet. If both are ready, or the id is unknown, it continues.
				if (false == co.model.isCreated() || false == co.motion.isCreatedAT())
				{
					this.script.waitCharacter = co;
					this.script.state = COM_PLAYER_NAME;
					this.script.isPause = true;
				}
			}
		}
		
		/// <summary>解放ダイアログを開く</summary>
		private void  slotReleaseItem()
		{
			this.script.itemSlotReleaseDialog = new com.garnorex.ellicia.ui.dialog.field.FieldItemSlotReleaseDialog(this.script.fieldScene);
			this.script.itemSlotReleaseDialog.create();
			this.script.fieldScene.dialog.addFront(this.script.itemSlotReleaseDialog);
			// The script waits in state 18, the value of COM_RANDOM_INT, while the dialog is open.
			this.script.state = COM_RANDOM_INT;
			this.script.isPause = true;
		}
		
		/// <summary>レシピ欄制限数を取得する</summary>
		private void  getRecipeListLimit()
		{
			this.script.returnData.set(FieldData.RECIPE.slotMax);
		}
		
		/// <summary>レシピ欄制限数を追加する</summary>
		private void  addRecipeListLimit(int addValue)
		{
			// As with the item bag, the new total, not the increment, is sent.
			FieldData.RECIPE.slotMax += addValue;
			com.garnorex.ellicia.network.protocol.set.player.PlayerRecipeListLimitSet protocol = new com.garnorex.ellicia.network.protocol.set.player.PlayerRecipeListLimitSet(FieldData.RECIPE.slotMax);
			NetworkThread.gameServerTCPConnector.add(protocol);
		}
		
		/// <summary>指定モンスターを指定座標に出現させる</summary>
		private void  popMonster(int mstId, float x, float z, int count)
		{
			// The spawn request is sent without waiting, with count giving the number of monsters.
			NetworkThread.gameServerTCPConnector.add(new com.garnorex.ellicia.network.protocol.set.MonsterCreate2Set(mstId, x, z, count));
		}
		
		private void  getMonsterCount(int mstId)
		{
			// The request is stored on the script so state 21 can read the result.
			this.script.fieldMobCountReq = new com.garnorex.ellicia.network.protocol.request.FieldMonsterCountRequest(mstId);
			NetworkThread.gameServerTCPConnector.add(this.script.fieldMobCountReq);
			this.script.state = 21;
			this.script.isPause = true;
		}
		
		private void  getPartyMemberCount()
		{
			if (FieldData.PARTY.data != null)
			{
				// The count starts at 1 for the player and adds each non-null member slot. Members
				// [A, null, B] give 3, and no party gives 0.
				int num = 1;
				// Party Member
				if (FieldData.PARTY.data.members != null)
				{
					for (int i = 0; i < FieldData.PARTY.data.members.Length; i++)
					{
						if (FieldData.PARTY.data.members[i] != null)
						{
							num++;
						}
					}
				}
				this.script.returnData.set(num);
			}
			else
			{
				this.script.returnData.set(0);
			}
		}
		
		private void  checkPartyLeader()
		{
			if (FieldData.PARTY.data != null)
			{
				// Returns 1 for the leader, 0 for other members and -1 outside a party.
				if (com.garnorex.ellicia.party.PartyMember.TYPE_LEADER == FieldData.PARTY.data.myData.type)
				{
					this.script.returnData.set(1);
				}
				else
				{
					this.script.returnData.set(0);
				}
			}
			else
			{
				this.script.returnData.set(- 1);
			}
		}
		
		private void  checkCreateField(int fieldId)
		{
			// The protocol is kept on the script while it waits in state 22, the value of
			// COM_WAREHOUSE_OPEN.
			this.script.fieldCheckSet = new com.garnorex.ellicia.network.protocol.set.FieldCheckSet(fieldId);
			NetworkThread.gameServerTCPConnector.add(this.script.fieldCheckSet);
			this.script.state = COM_WAREHOUSE_OPEN;
			this.script.isPause = true;
		}
		
		private void  checkUserCourse(int id)
		{
			// Returns 1 if the id appears anywhere in the user course list and 0 otherwise.
			for (int i = 0; i < com.garnorex.ellicia.master.MasterData.USER_COURSE.Length; i++)
			{
				if (id == com.garnorex.ellicia.master.MasterData.USER_COURSE[i])
				{
					this.script.returnData.set(1);
					return ;
				}
			}
			this.script.returnData.set(0);
		}
		
		private void  composeItemNormal()
		{
			this.script.itemComposeNormalDialog = new com.garnorex.ellicia.ui.dialog.field.FieldItemComposeNormalDialog(this.script.fieldScene);
			this.script.itemComposeNormalDialog.create();
			this.script.fieldScene.dialog.addFront(this.script.itemComposeNormalDialog);
			// The script waits in state 23, the value of COM_SERVERTIME, while the compose dialog
			// is open.
			this.script.state = COM_SERVERTIME;
			this.script.isPause = true;
		}
		
		private void  clientType()
		{
			this.script.returnData.set(com.garnorex.ellicia.Ellicia.getClientType());
		}
		
		private void  checkBaseTransmigration()
		{
			// Needs a next table entry and enough level for the current entry. With 3 entries and
			// count 1, 1 + 1 < 3 holds, and level is checked against entry [1]. With count 2, 3 <
			// 3 fails at any level.
			if (FieldData.PLAYER_BASELEVEL.transmigrationCount + 1 < com.garnorex.ellicia.master.MasterData.MASTER_BASE_TRANSMIGRATIONS.Length && FieldData.PLAYER_BASELEVEL.level >= com.garnorex.ellicia.master.MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].needLevel)
			{
				// 可能
				this.script.returnData.set(true);
			}
			else
			{
				// 不可
				this.script.returnData.set(false);
			}
		}
		
		private void  baseTransmigration()
		{
			// ユーザデータ更新(サーバ側)
			this.script.playerBaseTransmigrationSet = new com.garnorex.ellicia.network.protocol.set.player.PlayerBaseTransmigrationSet();
			// The protocol is kept on the script, all equipment is removed and sent, and the
			// script waits in state 24, the value of COM_INPUT_STRING.
			NetworkThread.gameServerTCPConnector.add(this.script.playerBaseTransmigrationSet);
			com.garnorex.ellicia.character.model.PCModel model = (com.garnorex.ellicia.character.model.PCModel) this.script.fieldScene.pc.model;
			model.takeOffEquipment();
			this.script.fieldScene.periodicConnect.playerEquipSet.set(model.getEquipments());
			this.script.state = COM_INPUT_STRING;
			this.script.isPause = true;
		}
		
		private void  getBaseTransmigrationCount()
		{
			this.script.returnData.set(FieldData.PLAYER_BASELEVEL.transmigrationCount);
		}
		
		// 氏族処理
		private void  selectSociety(int societyId, int societyIndex = 0)
		{
			// 選択処理
			switch (societyIndex)
			{
				
				// Slot index 0 sends a main society change and 1 sends a sub-society change. Any
				// other index sends nothing, but the update counter below is still set.
				case 0:  com.garnorex.ellicia.network.protocol.set.player.GuildSocietySet gss = new com.garnorex.ellicia.network.protocol.set.player.GuildSocietySet(this.script.fieldScene, societyId, FieldData.GUILD.data, societyIndex); NetworkThread.gameServerTCPConnector.add(gss); break;
				
				case 1:  com.garnorex.ellicia.network.protocol.set.player.GuildSubSocietySet gss2 = new com.garnorex.ellicia.network.protocol.set.player.GuildSubSocietySet(this.script.fieldScene, societyId, FieldData.GUILD.data, societyIndex); NetworkThread.gameServerTCPConnector.add(gss2); break;
				}
			
			// 再問い合わせ
			this.script.fieldScene.periodicConnect.guildDataRequest.updateCount = com.garnorex.ellicia.network.protocol.request.GuildDataRequest.UPDATE_COUNT_MAX;
		}
		
		private void  setGuideArrow(int ID, string str, int fieldID)
		{
			// The last argument marks the arrow kind: 0 here, 1 for the vanish variant and 2 for
			// the hidden variant. Adding does not save the arrows.
			com.garnorex.ellicia.character.GuideArrow.Add(new GuideArrowDataFromScript(ID, 0, str, fieldID, null, 0));
		}
		
		private void  clearGuideArrow(int ID)
		{
			// Deleting is followed by saving the arrow list, unlike adding.
			com.garnorex.ellicia.character.GuideArrow.Delete(ID);
			com.garnorex.ellicia.character.GuideArrow.SaveGuideArrow();
		}
		
		private void  setGuideArrowVanish(int ID, int type, string str, int fieldID, string condition)
		{
			com.garnorex.ellicia.character.GuideArrow.Add(new GuideArrowDataFromScript(ID, type, str, fieldID, condition, 1));
		}
		
		// 有効な矢印の有無のチェック
		private void  getEnableGuideArrow(int ID)
		{
			// Returns GuideArrow.GetEnabel for the id as the script result.
			this.script.returnData.set(GuideArrow.GetEnabel(ID));
		}
		
		private void  setGuideArrowHidden(int ID, int type, string str, int fieldID, string condition)
		{
			com.garnorex.ellicia.character.GuideArrow.Add(new GuideArrowDataFromScript(ID, type, str, fieldID, condition, 2));
		}
	}
}
