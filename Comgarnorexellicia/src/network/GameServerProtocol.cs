/*
 * Base type for every request the connector batches. Each subclass carries a category and command
 * pair and reads and writes its own part of the HTTP body. The constants are the numeric codes for
 * those pairs, grouped by category. A command code only has meaning together with a category, so
 * the same number recurs across groups. The connector calls setParameter while building a request
 * and getParameter in the same order when the reply arrives. It calls dispose through reset() for
 * entries that report isAutoDispose().
 */
using java.io;

namespace com.garnorex.ellicia.network
{
    public abstract class GameServerProtocol {
        /// <summary>
        /// These four are static fields rather than const, so they are read at runtime, can be
        /// reassigned, and cannot be used as case labels. The rest of the codes are compile-time
        /// constants.
        /// </summary>
        public static short CATEGORY_PLAYER_SUMMON = 19;
        public static short COM_MST_MONSTER_OLD = 11;
        public static short COM_MST_MONSTER = 48;
        public static short COM_PLAYER_SUMMON_CALL = 1;
        public static short COM_PLAYER_SUMMON_SAVE_POSITION = 2;
        /// <summary>
        /// Pair identifying the request. The connector compares both fields to find duplicates in
        /// its queues and periodic list, and setRequestHeader writes them as the first four bytes.
        /// </summary>
        public short category;
        public short command;
        /// <summary>
        /// Category codes. The connector's push dispatcher checks the literals 5, 6, 8 and 11,
        /// which are the player, field, party and trade values below.
        /// </summary>
        public const short CATEGORY_ETC = 1;
        public const short CATEGORY_MST = 2;
        public const short CATEGORY_ACCOUNT = 4;
        public const short CATEGORY_PLAYER = 5;
        public const short CATEGORY_FIELD = 6;
        public const short CATEGORY_MONSTER = 7;
        public const short CATEGORY_PARTY = 8;
        public const short CATEGORY_GUILD = 9;
        public const short CATEGORY_FRIEND = 12;
        public const short CATEGORY_BLACKLIST = 14;
        public const short CATEGORY_EC = 13;
        public const short CATEGORY_TRADE = 11;
        public const short CATEGORY_AUCTION = 15;
        public const short CATEGORY_MESSAGEBOARD = 16;
        public const short CATEGORY_ARENA = 17;
        /// <summary>
        /// Command codes follow, each group named after its category. A value selects a command
        /// only together with the category: 3 is COM_ACCOUNT_CERTIFICATION under category 4 but
        /// COM_PLAYER_LOGIN under category 5.
        /// </summary>
        public const short COM_ETC_SERVERTIME = 1;
        public const short COM_ETC_DUMMY = 2;
        public const short COM_ETC_ERROR_LOG = 3;
        public const short COM_MST_BGM = 2;
        public const short COM_MST_COUNTRY = 3;
        public const short COM_MST_ITEM = 4;
        public const short COM_MST_ITEM_CATEGORY = 30;
        public const short COM_MST_ITEM_UPGRADE = 32;
        public const short COM_MST_ITEM_UPGRADE_ODDS = 33;
        public const short COM_MST_ITEM_RECIPE = 34;
        public const short COM_MST_ITEM_PRODUCTION = 35;
        public const short COM_MST_SAVE_POINT = 36;
        public const short COM_MST_FIELD = 5;
        public const short COM_MST_MOUNT = 6;
        public const short COM_MST_REGION = 31;
        public const short COM_MST_WORLD = 17;
        public const short COM_MST_WEAPON = 7;
        public const short COM_MST_NPC = 8;
        public const short COM_MST_BONUS_STATUS = 9;
        public const short COM_MST_JOB = 10;
        public const short COM_MST_LEVEL = 12;
        public const short COM_MST_BASE_TRANSMIGRATION = 40;
        public const short COM_MST_JOBLEVEL = 21;
        public const short COM_MST_SKILL = 14;
        public const short COM_MST_MULTI_HIT = 13;
        public const short COM_MST_BUFF = 27;
        public const short COM_MST_SPECIAL_BUFF = 37;
        public const short COM_MST_BUFF_CATEGORY = 20;
        public const short COM_MST_MBAC_EFFECT = 18;
        public const short COM_MST_D4D_EFFECT = 19;
        public const short COM_MST_HAIR_TYPE = 22;
        public const short COM_MST_HAIR_COLOR_TYPE = 23;
        public const short COM_MST_FACE_TYPE = 24;
        public const short COM_MST_SKILL_LEVEL = 26;
        public const short COM_MST_SAVE_FILE = 28;
        public const short COM_MST_COMMENT = 29;
        public const short COM_MST_EVENT_PLACE = 39;
        public const short COM_MST_SOCIETY = 43;
        public const short COM_MST_SOCIETY_LV = 42;
        public const short COM_MST_ARENA = 44;
        public const short COM_MST_WARP_AREA_BY_SCRIPT = 45;
        public const short COM_MST_FIELD_CONNECTION = 38;
        public const short COM_ACCOUNT_CERTIFICATION = 3;
        public const short COM_ACCOUNT_CERTIFICATION_GCM = 4;
        public const short COM_ACCOUNT_PLAYER = 5;
        public const short COM_ACCOUNT_LOGIN_PLAYER = 6;
        public const short COM_ACCOUNT_CONFIG = 7;
        public const short COM_ACCOUNT_CONFIG_SET = 8;
        public const short COM_ACCOUNT_WAREHOUSE_GET = 5;
        public const short COM_ACCOUNT_WAREHOUSE_ITEM_TO_PLAYERBAG = 10;
        public const short COM_ACCOUNT_PLAYER_ITEM_TO_WAREHOUSE = 11;
        public const short COM_ACCOUNT_CHANGETYPESOFMACHINE = 12;
        public const short COM_PLAYER_CREATE = 1;
        public const short COM_PLAYER_DELETE = 2;
        public const short COM_PLAYER_LOGIN = 3;
        public const short COM_PLAYER_LOGOUT = 4;
        public const short COM_PLAYER_CONTINUE_TIMEOUT = 5;
        public const short COM_PLAYER_CONDITION_SET = 28;
        public const short COM_PLAYER_EQUIP_GET = 45;
        public const short COM_PLAYER_EQUIP_SET = 46;
        public const short COM_PLAYER_AVATAR_GET = 9;
        public const short COM_PLAYER_AVATAR_SET = 10;
        public const short COM_PLAYER_HAIR_SET = 31;
        public const short COM_PLAYER_DEAD = 47;
        public const short COM_PLAYER_MOUNT = 61;
        public const short COM_PLAYER_BASE = 7;
        public const short COM_PLAYER_BASELEVEL = 11;
        public const short COM_PLAYER_JOB = 12;
        public const short COM_PLAYER_JOB_CHANGE = 22;
        public const short COM_PLAYER_STATUS = 13;
        public const short COM_PLAYER_BASE_STATUS = 14;
        public const short COM_PLAYER_MONEY = 15;
        public const short COM_PLAYER_SAVE_POSITION = 16;
        public const short COM_PLAYER_MONSTER_TARGET = 17;
        public const short COM_PLAYER_ATTACK_LOG_SET = 43;
        public const short COM_PLAYER_EMOTION_LOG_SET = 26;
        public const short COM_PLAYER_SAVE_POINT_SET = 50;
        public const short COM_PLAYER_SAVE_POINT = 51;
        public const short COM_PLAYER_CHAT_SET = 18;
        public const short COM_PLAYER_CHAT_GET = 19;
        public const short COM_PLAYER_STATUS_SET = 23;
        public const short COM_PLAYER_BASE_STATUS_SET = 24;
        public const short COM_PLAYER_ITEMBAG_GET = 27;
        public const short COM_PLAYER_ITEMBAG_LIMIT_SET = 29;
        public const short COM_PLAYER_ITEMBAG_ITEM_ADD = 30;
        public const short COM_PLAYER_ITEMBAG_ITEM_USE = 34;
        public const short COM_PLAYER_SKILL_INVENTORY = 62;
        public const short COM_PLAYER_SKILL_SET_CURRENT = 64;
        public const short COM_PLAYER_SKILL_SET_PRESERVE = 65;
        public const short COM_PLAYER_SKILL_SET_POINT = 66;
        public const short COM_PLAYER_INVITED_PARTY = 35;
        /// <summary>
        /// Under category 5, the values 36, 6, 30, 55, 37, 38 and 39 are push codes that callPurser
        /// matches after the per-request sections of a reply.
        /// </summary>
        public const short COM_PLAYER_PICKUP_BASEEXPERIENCE = 36;
        public const short COM_PLAYER_PICKUP_JOBEXPERIENCE = 6;
        public const short COM_PLAYER_PICKUP_JOB_SKILL_SLOT = 30;
        public const short COM_PLAYER_PICKUP_MONEY = 55;
        public const short COM_PLAYER_LOGIN_CHECK = 37;
        public const short COM_PLAYER_INVITED_GUILD = 38;
        public const short COM_PLAYER_PICKUP_ITEM = 39;
        public const short COM_PLAYER_MACRO = 40;
        public const short COM_PLAYER_MACRO_SET = 41;
        public const short COM_PLAYER_MACRO_NAME_SET = 69;
        public const short COM_PLAYER_MONEY_USE = 70;
        public const short COM_PLAYER_ITEMBAG_ITEM_DISCARD = 52;
        public const short COM_PLAYER_RENTAL_ITEM_DISCARD = 82;
        public const short COM_PLAYER_LOGIN_BONUS = 87;
        public const short COM_PLAYER_SKILL_SET_GUILD = 88;
        public const short COM_PLAYER_MASET_SHIFT_GUILD = 92;
        public const short COM_PLAYER_ITEM_LOCK = 8;
        public const short COM_PLAYER_ITEM_BUY = 53;
        public const short COM_PLAYER_ITEM_SELL = 54;
        public const short COM_PLAYER_ITEM_UPGRADE = 44;
        public const short COM_PLAYER_ITEM_COMPOSE = 48;
        public const short COM_PLAYER_ITEM_OPEN = 80;
        public const short COM_PLAYER_INVITED_TRADE = 56;
        public const short COM_PLAYER_QUEST_ORDER = 57;
        public const short COM_PLAYER_QUEST_CLEAR = 58;
        public const short COM_PLAYER_QUEST_GET = 59;
        public const short COM_PLAYER_QUEST_SET = 60;
        public const short COM_PLAYER_QUEST_TITLE = 72;
        public const short COM_PLAYER_QUEST_INFO = 73;
        public const short COM_PLAYER_PICKUP_SKILL_PROFICIENCY = 63;
        public const short COM_PLAYER_BUFF_STATUS = 67;
        public const short COM_PLAYER_BUFF_SET = 68;
        public const short COM_PLAYER_INVITED_FRIEND = 32;
        public const short COM_PLAYER_CHECK_FIELD = 71;
        public const short COM_PLAYER_RECIPE = 74;
        public const short COM_PLAYER_RECIPE_DELETE = 75;
        public const short COM_PLAYER_RECIPE_LIMIT_SET = 42;
        public const short COM_PLAYER_PRODUCTION = 77;
        public const short COM_PLAYER_FIELD_WORK = 76;
        public const short COM_PLAYER_FIELD_WORK_CONFIG = 78;
        public const short COM_PLAYER_FIELD_WORK_CONFIG_SET = 79;
        public const short COM_PLAYER_SPHERE_SET = 20;
        public const short COM_PLAYER_SPHERE_REMOVE = 21;
        public const short COM_PLAYER_SPHERE_SLOT_RELEASE = 25;
        public const short COM_PLAYER_BASE_TRANSMIGRATION = 83;
        public const short COM_PLAYER_GUIDE_ARROW_SAVE = 84;
        public const short COM_PLAYER_GUIDE_ARROW_REQUEST = 85;
        /// <summary>
        /// Under category 6, field commands 3, 8, 9 and 12 arrive as pushed messages; 8 and 12 go
        /// to the same player parser with a different flag.
        /// </summary>
        public const short COM_FIELD_AREA = 1;
        public const short COM_FIELD_CHECK = 2;
        public const short COM_FIELD_NPCS = 3;
        public const short COM_AVATAR_ITEM_BONUS_TRANSPLANT = 91;
        public const short COM_FIELD_PLAYERS = 8;
        public const short COM_FIELD_MONSTERS = 9;
        public const short COM_FIELD_MONSTER_COUNT = 11;
        public const short COM_FIELD_PLAYERS2 = 12;
        public const short COM_MONSTER_CREATE = 1;
        public const short COM_MONSTER_CREATE2 = 3;
        /// <summary>
        /// COM_PARTY_MEMBER under category 8 is one of the two push codes outside the player and
        /// field categories; COM_TRADE_BOX under 11 is the other.
        /// </summary>
        public const short COM_PARTY_MEMBER = 3;
        public const short COM_PARTY_INVITE = 4;
        public const short COM_PARTY_ANSWER = 5;
        public const short COM_PARTY_LEAVE = 6;
        public const short COM_PARTY_EXPEL = 7;
        public const short COM_PARTY_LEADER_CHANGE = 8;
        public const short COM_PARTY_SYNCHRONIZE = 9;
        public const short COM_GUILD_CREATE = 1;
        public const short COM_GUILD_DELETE = 2;
        public const short COM_GUILD_MEMBER = 3;
        public const short COM_GUILD_INVITE = 4;
        public const short COM_GUILD_ANSWER = 5;
        public const short COM_GUILD_LEAVE = 6;
        public const short COM_GUILD_EXPEL = 7;
        public const short COM_GUILD_SUB_MASTER_ADD = 8;
        public const short COM_GUILD_SUB_MASTER_DELETE = 9;
        public const short COM_GUILD_SET_SOCIETY = 10;
        public const short COM_GUILD_SET_DEDICATION_EXP = 11;
        public const short COM_GUILD_SOCIETY_INFO = 12;
        public const short COM_GUILD_MASTER_SHIFT = 13;
        public const short COM_GUILD_MASTER_SHIFT_CHECK = 14;
        public const short COM_GUILD_MASTER_SHIFT_ANSWER = 15;
        public const short COM_GUILD_SET_SUB_SOCIETY = 16;
        public const short COM_GUILD_SUB_SOCIETY_INFO = 17;
        public const short COM_TRADE_INVITE = 1;
        public const short COM_TRADE_ANSWER = 2;
        public const short COM_TRADE_FIX_FIRST = 3;
        public const short COM_TRADE_FIX_SECOND = 4;
        public const short COM_TRADE_BOX = 5;
        public const short COM_TRADE_BOX_ITEM = 7;
        public const short COM_TRADE_BOX_MONEY = 8;
        public const short COM_TRADE_CANCEL = 9;
        public const short COM_FRIEND_INVITE = 1;
        public const short COM_FRIEND_ANSWER = 2;
        public const short COM_FRIEND_LIST = 3;
        public const short COM_FRIEND_EXPEL = 4;
        public const short COM_BLACKLIST = 1;
        public const short COM_BLACKLIST_ADD = 2;
        public const short COM_BLACKLIST_DELETE = 3;
        public const short COM_EC_ITEM_BAG_GET = 1;
        public const short COM_EC_ITEM_TO_PLAYER_BAG = 2;
        public const short COM_EC_ITEM_GET_MAX_PAGE = 4;
        public const short COM_AUCTION_ITEM = 1;
        public const short COM_AUCTION_EXHIBITION = 2;
        public const short COM_AUCTION_EXHIBITION_LIST = 3;
        public const short COM_AUCTION_BUY = 4;
        public const short COM_AUCTION_CANCEL = 5;
        public const short COM_AUCTION_REALIZATION = 6;
        public const short COM_MESSAGEBOARD_MESSAGE_GET = 1;
        public const short COM_MESSAGEBOARD_MESSAGE_ADD = 2;
        public const short COM_MESSAGEBOARD_MESSAGE_DELETE = 3;
        public const short COM_MESSAGEBOARD_FOOTPRINT_GET = 4;
        public const short COM_MESSAGEBOARD_FOOTPRINT_ADD = 5;
        /// <summary>
        /// Log kinds are sbyte, so each fits a single byte, unlike the short category and command
        /// codes.
        /// </summary>
        public const sbyte LOG_TYPE_FOOTSTEP = 1;
        public const sbyte LOG_TYPE_ACTION = 2;
        public const sbyte LOG_TYPE_EMOTION = 3;
        public const sbyte LOG_TYPE_ADD_HP = 4;
        /// <summary>
        /// Arena command codes start at 3; they are paired with CATEGORY_ARENA (17).
        /// </summary>
        public const short COM_ARENA_TEST = 3;
        public const short COM_ARENA_GET_ROOMLIST = 4;
        public const short COM_ARENA_SEND_GAMESTART = 6;
        public const short COM_ARENA_GET_WAITING_READY = 7;
        public const short COM_ARENA_GENERAL = 8;
        public const short COM_ARENA_QUIT = 9;
        public const short COM_ARENA_SEARCH_PREVIOUS_ROOM = 10;
        public const short COM_ARENA_REENTER = 11;
        /// <summary>
        /// Writes this request's body to the outgoing stream. Returning false makes the connector
        /// stop writing the protocols queued after it.
        /// </summary>
        public abstract bool setParameter(DataOutputStream dos);
        /// <summary>
        /// Reads this protocol's section of the reply, in the order requests were written.
        /// Returning false makes request() return early: the batch is still reset and the pushed
        /// messages after it are skipped.
        /// </summary>
        public abstract bool getParameter(DataInputStream dis);
        /// <summary>
        /// reset() calls this only for entries whose isAutoDispose() returns true; other entries
        /// are just removed from its array.
        /// </summary>
        public abstract void dispose();
        public abstract bool isAutoDispose();
        /// <summary>
        /// Default header: category then command as two shorts, the same four-byte layout
        /// callPurser reads at the start of each pushed message. Subclasses can override it.
        /// </summary>
        public virtual void setRequestHeader(DataOutputStream dos)
        {
            dos.writeShort(category);
            dos.writeShort(command);
        }
        /// <summary>
        /// Consumes the four-byte category and command header and discards both values, leaving the
        /// stream at the start of the body.
        /// </summary>
        public virtual void getResponseHeader(DataInputStream dis)
        {
            int num = dis.readShort();
            int num2 = dis.readShort();
        }
    }
}
