/*
 * Holds the current player's and account's field data in static fields that any code can read,
 * plus a small set of per-function enable flags. load() points the data at a channel, clears every
 * cached field, then loops: each pass queues one HTTP request per field that is still null, sends
 * them all in one call, and fills the fields from the replies. A failed pass is retried, and only
 * fields still null are requested again; after five failed passes it gives up. A separate TCP path
 * refreshes part of the data: the request methods store pending requests in static fields,
 * checkRequestingAllItemDataAndMoney() reports whether money or item bag data is still pending,
 * and mergeAfterFortBattleRequests() copies the replies that have arrived into the same data
 * fields.
 */
using System;

using com.garnorex.ellicia;
using com.garnorex.ellicia.master.world;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.network.protocol.request.ec;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.friend;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.macro;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.blacklist;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.guild;

using com.garnorex.ellicia.character;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.delay;
using com.garnorex.ellicia.party;

namespace com.garnorex.ellicia.data.field
{
	public abstract class FieldData
	{
		/// <summary>
		/// Shared Delay instance. It is reset on every load(), so state left by a previous field
		/// session does not carry over.
		/// </summary>
		public static Delay DELAY		= new Delay();
		/// <summary>
		/// Shared function enable flags. load() resets every flag to true.
		/// </summary>
		public static FieldFunction FUNCTION	= new FieldFunction();

		/// <summary>
		/// Set by load() from its arguments. CHANNEL.httpURL is the address load() connects to.
		/// </summary>
		public static MasterChannel			CHANNEL				= null;
		public static AccountPlayer			ACCOUNT_PLAYER		= null;
		public static PlayerPosition		PLAYER_POSITION		= null;

		/// <summary>
		/// Set from the equipment and avatar replies, cast straight to String[]. load() fills them,
		/// and mergeAfterFortBattleRequests() replaces them when equipmentReq or avatarReq is
		/// pending.
		/// </summary>
		public static String[]				PLAYER_EQUIPMENT_IDS = null;
		public static String[]				PLAYER_AVATAR_IDS	= null;

		public static Money					PLAYER_MONEY		= null;
		public static BaseLevel				PLAYER_BASELEVEL	= null;
		public static JobLevel				PLAYER_JOBLEVEL		= null;
		public static Status				PLAYER_STATUS		= null;
		public static BaseStatus			PLAYER_BASE_STATUS	= null;
		public static SkillInventory		PLAYER_SKILL_INVENTORY	= null;
		public static ItemBag				PLAYER_ITEMBAG		= null;
		public static ECItemBag				ACCOUNT_EC_ITEMBAG	= null;

		public static PlayerSavePoint		PLAYER_SAVE_POINT	= null;

		public static Party					PARTY				= null;
		public static Guild					GUILD				= null;
		public static FriendList			FRIEND				= null;
		public static BlackList				BLACKLIST			= null;
		/// <summary>
		/// Indexed by quest id minus one. Slots for ids that were not returned stay null.
		/// </summary>
		public static Quest[]				QUESTS				= null;
		/// <summary>
		/// Macro grid indexed as [page][macro], sized by FieldMacroBox.MACRO_PAGE_NUM by
		/// MACRO_LIST_NUM.
		/// </summary>
		public static FieldMacro[][]		MACRO_DATAS			= null;
		public static RecipeList			RECIPE				= null;
		public static FieldWorkConfig		FIELD_WORK			= null;
		public static FieldChat				CHAT				= null;

		/// <summary>
		/// Cleared to false and null on each load().
		/// </summary>
		public static bool					isViewGMMessage		= false;
		public static MessageLog			GM_MESSAGE			= null;

		// 各データ要求
		public static MoneyRequest			moneyReq		= null;
		/// <summary>
		/// Pending TCP requests used by the fort battle methods. A non-null field means its reply
		/// has not been merged yet. load() uses same-named locals, so it never touches these
		/// fields.
		/// </summary>
		public static ItemBagRequest		itemBagReq		= null;
		public static SkillInventoryRequest	skillInventoryReq = null;
		public static EquipmentRequest		equipmentReq	= null;
		public static AvatarRequest			avatarReq		= null;
		public static BaseLevelRequest		baseLevelReq	= null;
		public static JobLevelRequest		jobLevelReq		= null;
		public static StatusRequest			statusReq		= null;
		public static BaseStatusRequest		baseStatusReq	= null;
		public static SavePointRequest		savePointReq	= null;
		public static RecipeRequest			recipeReq		= null;

		/// <summary>
		/// データ取得
		/// </summary>
		public static bool load(MasterChannel channel, AccountPlayer ac, PlayerPosition pos)
		{
			// The assignments and nulling below must come before the loop. The loop decides what
			// to fetch by testing each field for null, so any field left set from an earlier
			// session would not be fetched again.
			Tools.trace("FieldData:load() start");
			// 値設定
			CHANNEL				= channel;
			ACCOUNT_PLAYER		= ac;
			PLAYER_POSITION		= pos;

			PLAYER_MONEY = null;
			PLAYER_ITEMBAG = null;
			ACCOUNT_EC_ITEMBAG = null;
			PLAYER_SKILL_INVENTORY = null;
			PLAYER_EQUIPMENT_IDS = null;
			PLAYER_AVATAR_IDS = null;
			PLAYER_BASELEVEL = null;
			PLAYER_JOBLEVEL = null;
			PLAYER_STATUS = null;
			PLAYER_BASE_STATUS = null;
			MACRO_DATAS	= null;
			GUILD = null;
			PLAYER_SAVE_POINT = null;
			QUESTS = null;
			FRIEND = null;
			BLACKLIST = null;
			RECIPE = null;
			FIELD_WORK = null;
			PARTY = null;
			CHAT = null;
			isViewGMMessage = false;
			GM_MESSAGE		= null;

			// Clears delay and function state along with the data, so the new session starts from
			// defaults.
			DELAY.reset();
			FUNCTION.reset();

			// 通信開始
			GameServerHttpConnector conn = new GameServerHttpConnector(channel.httpURL);

			// Number of failed passes. The check after the catch ends the method once this reaches
			// 5.
			int count = 0;
			while (true)
			{
				try
				{
					// 取得要求
					MoneyRequest moneyReq = null;
					if (PLAYER_MONEY == null)
					{
						moneyReq = new MoneyRequest(false);
						conn.add(moneyReq);
					}
					ItemBagRequest itemBagReq = null;
					if (PLAYER_ITEMBAG == null)
					{
						itemBagReq = new ItemBagRequest(false);
						conn.add(itemBagReq);
					}
					ECItemBagRequest ecItemBagReq = null;
					if (ACCOUNT_EC_ITEMBAG == null)
					{
						ecItemBagReq = new ECItemBagRequest();
						conn.add(ecItemBagReq);
					}
					SkillInventoryRequest skillInventoryReq = null;
					if (PLAYER_SKILL_INVENTORY == null)
					{
						skillInventoryReq = new SkillInventoryRequest();
						conn.add(skillInventoryReq);
					}
					EquipmentRequest equipmentReq = null;
					if (PLAYER_EQUIPMENT_IDS == null)
					{
						equipmentReq = new EquipmentRequest();
						conn.add(equipmentReq);
					}
					AvatarRequest avatarReq = null;
					if (PLAYER_AVATAR_IDS == null)
					{
						avatarReq = new AvatarRequest();
						conn.add(avatarReq);
					}
					BaseLevelRequest baseLevelReq = null;
					if (PLAYER_BASELEVEL == null)
					{
						baseLevelReq = new BaseLevelRequest();
						conn.add(baseLevelReq);
					}
					JobLevelRequest jobLevelReq = null;
					if (PLAYER_JOBLEVEL == null)
					{
						jobLevelReq = new JobLevelRequest();
						conn.add(jobLevelReq);
					}
					StatusRequest statusReq = null;
					if (PLAYER_STATUS == null)
					{
						statusReq = new StatusRequest();
						conn.add(statusReq);
					}
					BaseStatusRequest baseStatusReq = null;
					if (PLAYER_BASE_STATUS == null)
					{
						baseStatusReq = new BaseStatusRequest();
						conn.add(baseStatusReq);
					}
					MacroRequest macroReq = null;
					if (MACRO_DATAS == null)
					{
						macroReq = new MacroRequest();
						conn.add(macroReq);
					}
					GuildDataRequest guildReq = null;
					GuildSocietyInfoRequest guildSocietyReq = null;
					GuildSubSocietyInfoRequest guildSubSocietyReq = null;
					// The guild data request and both guild society requests depend on GUILD
					// alone. The society replies are applied only once GUILD has been set in the
					// same pass.
					if (GUILD == null)
					{
						guildReq			= new GuildDataRequest();
						conn.add(guildReq);
						guildSocietyReq		= new GuildSocietyInfoRequest();
						conn.add(guildSocietyReq);
						guildSubSocietyReq	= new GuildSubSocietyInfoRequest();
						conn.add(guildSubSocietyReq);
					}
					SavePointRequest savePointReq = null;
					if (PLAYER_SAVE_POINT == null)
					{
						savePointReq	= new SavePointRequest();
						conn.add(savePointReq);
					}
					QuestRequest questReq = null;
					if (QUESTS == null)
					{
						questReq	= new QuestRequest();
						conn.add(questReq);
					}
					FriendListRequest friendListReq = null;
					if (FRIEND == null)
					{
						friendListReq	= new FriendListRequest();
						conn.add(friendListReq);
					}
					BlackListRequest blackListReq = null;
					if (BLACKLIST == null)
					{
						blackListReq = new BlackListRequest();
						conn.add(blackListReq);
					}
					RecipeRequest recipeReq = null;
					if (RECIPE == null)
					{
						recipeReq = new RecipeRequest();
						conn.add(recipeReq);
					}
					FieldWorkConfigRequest fieldWorkConfigReq = null;
					if (FIELD_WORK == null)
					{
						fieldWorkConfigReq = new FieldWorkConfigRequest();
						conn.add(fieldWorkConfigReq);
					}

					// Added on every pass, whatever else is still missing. Its reply is not read
					// in this method.
					ETCGameServerTimeRequest gameTimeReq = new ETCGameServerTimeRequest();
					conn.add(gameTimeReq);

					// Sends every queued request in one call. Any exception here, or while
					// applying the replies, skips to the catch, and fields already assigned in
					// this pass are kept.
					conn.request(false);

					if (moneyReq != null)
					{
						Tools.trace("before set money");
						Money[] tmpMoney = (Money[])moneyReq.datas;
						// Only the first element of the reply array is used. The same applies to
						// the level, status and single-object replies below.
						PLAYER_MONEY = tmpMoney[0];
						moneyReq.dispose();
						moneyReq = null;

						// A garbage collection is forced after each reply is applied and its
						// request disposed.
						Tools_common.SystemGCCollect();
					}
					if (itemBagReq != null)
					{
						Tools.trace("before set itembag");
						// The bag is built and merged in a local first and published only at the
						// end. If merge throws, PLAYER_ITEMBAG stays null and the bag is requested
						// again on the next pass.
						ItemBag tmpItemBag = new ItemBag(itemBagReq.slot, itemBagReq.slotBonus);
						Tools.trace("set itembag 100");
						tmpItemBag.merge(null, (Item[])itemBagReq.datas);
						Tools.trace("set itembag 200");
						itemBagReq.dispose();
						Tools.trace("set itembag 300");
						itemBagReq = null;
						Tools.trace("set itembag 400");
						PLAYER_ITEMBAG = tmpItemBag;
						Tools.trace("set itembag 500");

						Tools_common.SystemGCCollect();
					}
					if (ecItemBagReq != null)
					{
						Tools.trace("before set ecitembag");
						ECItemBag tmpECItemBag = new ECItemBag();
						tmpECItemBag.merge((ECItem[])ecItemBagReq.datas);
						ecItemBagReq.dispose();
						ecItemBagReq = null;
						ACCOUNT_EC_ITEMBAG = tmpECItemBag;

						Tools_common.SystemGCCollect();
					}
					if (skillInventoryReq != null)
					{
						Tools.trace("before set skillinventory");
						PLAYER_SKILL_INVENTORY = (SkillInventory)skillInventoryReq.datas[0];
						skillInventoryReq.dispose();
						skillInventoryReq = null;

						Tools_common.SystemGCCollect();
					}
					if (equipmentReq != null)
					{
						Tools.trace("before set equipment");
						PLAYER_EQUIPMENT_IDS = (String[])equipmentReq.datas;
						equipmentReq.dispose();
						equipmentReq = null;

						Tools_common.SystemGCCollect();
					}
					if (avatarReq != null)
					{
						Tools.trace("before set avatar");
						PLAYER_AVATAR_IDS = (String[])avatarReq.datas;
						avatarReq.dispose();
						avatarReq = null;

						Tools_common.SystemGCCollect();
					}
					if (baseLevelReq != null)
					{
						Tools.trace("before set baselevel");
						BaseLevel[] tmpBaseLevel = (BaseLevel[])baseLevelReq.datas;
						PLAYER_BASELEVEL = tmpBaseLevel[0];
						baseLevelReq.dispose();
						baseLevelReq = null;

						Tools_common.SystemGCCollect();
					}
					if (jobLevelReq != null)
					{
						Tools.trace("before set joblevel");
						JobLevel[] tmpJobLevel = (JobLevel[])jobLevelReq.datas;
						PLAYER_JOBLEVEL = tmpJobLevel[0];
						jobLevelReq.dispose();
						jobLevelReq = null;

						Tools_common.SystemGCCollect();
					}
					if (statusReq != null)
					{
						Tools.trace("before set status");
						Status[] tmpStatus = (Status[])statusReq.datas;
						PLAYER_STATUS = tmpStatus[0];
						statusReq.dispose();
						statusReq = null;

						Tools_common.SystemGCCollect();
					}
					if (baseStatusReq != null)
					{
						Tools.trace("before set basestatus");
						BaseStatus[] tmpBaseStatus = (BaseStatus[])baseStatusReq.datas;
						PLAYER_BASE_STATUS = tmpBaseStatus[0];
						baseStatusReq.dispose();
						baseStatusReq = null;

						Tools_common.SystemGCCollect();
					}
					if (macroReq != null)
					{
						Tools.trace("before set macro");
						// Every cell is pre-filled with an empty FieldMacro, so the name and
						// command loops can write straight into any cell.
						FieldMacro[][] tmpMacroDatas = new FieldMacro[FieldMacroBox.MACRO_PAGE_NUM][];
						for (int i=0; i<tmpMacroDatas.Length; i++)
						{
							tmpMacroDatas[i] = new FieldMacro[FieldMacroBox.MACRO_LIST_NUM];
							for (int i2=0; i2<tmpMacroDatas[i].Length; i2++)
							{
								tmpMacroDatas[i][i2] = new FieldMacro();
							}
						}
						MacroData tmpMacroData = (MacroData)macroReq.datas[0];
						for (int i=0; i<tmpMacroData.names.Length; i++)
						{
							MacroName macroName = tmpMacroData.names[i];
							// pageNum and macroNum come from the reply and index the grid
							// directly. A value outside the grid throws, and the pass is retried.
							tmpMacroDatas[macroName.pageNum][macroName.macroNum].name = macroName.name;
						}
						for (int i=0; i<tmpMacroData.commands.Length; i++)
						{
							MacroCommand macroCom = tmpMacroData.commands[i];
							// commandNum indexes the comList of the macro at that page and slot.
							tmpMacroDatas[macroCom.pageNum][macroCom.macroNum].comList[macroCom.commandNum].command = macroCom.command;
						}
						// Assigned only after the whole grid is built, so a failure partway leaves
						// MACRO_DATAS null and it is fetched again.
						MACRO_DATAS = tmpMacroDatas;
						macroReq.dispose();
						macroReq = null;

						Tools_common.SystemGCCollect();
					}
					if (guildReq != null)
					{
						Tools.trace("before set guild");
						Guild tmpGuild = new Guild();
						GuildData[] tmpGuildDatas = (GuildData[])guildReq.datas;
						tmpGuild.merge(tmpGuildDatas[0]);
						GUILD = tmpGuild;
						guildReq.dispose();
						guildReq = null;

						Tools_common.SystemGCCollect();
					}
					// products and materials stay null unless their request was sent this pass and
					// GUILD is now set. The society merge needs both.
					GuildSociety[] products = null;
					if (guildSocietyReq != null)
					{
						Tools.trace("before set guild society");
						if (GUILD != null)
						{
							products = (GuildSociety[])guildSocietyReq.datas;
							guildSocietyReq.dispose();
							guildSocietyReq = null;
						}
					}
					GuildSociety[] materials = null;
					if (guildSubSocietyReq != null)
					{
						Tools.trace("before set guild society");
						if (GUILD != null)
						{
							materials = (GuildSociety[])guildSubSocietyReq.datas;
							guildSubSocietyReq.dispose();
							guildSubSocietyReq = null;
						}
					}
					if (products != null && materials != null)
					{
						// Called with products and materials from the same pass. If only one of
						// them arrived, no society data is merged.
						GUILD.mergeSociety(null, products, materials);
					}
					if (savePointReq != null)
					{
						Tools.trace("before set savepoint");
						PLAYER_SAVE_POINT = (PlayerSavePoint)savePointReq.datas[0];
						savePointReq.dispose();
						savePointReq = null;

						Tools_common.SystemGCCollect();
					}
					if (questReq != null)
					{
						Tools.trace("before set quest");
						Quest[] tmpQuests = (Quest[])questReq.datas;
						// The array length is the largest id. For example, ids 1, 3 and 4 give
						// maxID 4 and a four-slot array with slot 1 left null. An id of 0 or less
						// would index below zero and throw, and the pass would be retried.
						int maxID = 0;
						for (int i=0; i<tmpQuests.Length; i++)
						{
							if (tmpQuests[i].id > maxID)
							{
								maxID = tmpQuests[i].id;
							}
						}
						QUESTS = new Quest[maxID];
						for (int i=0; i<tmpQuests.Length; i++)
						{
							// Each quest is stored at id minus one, so a quest's id is its
							// position plus one.
							QUESTS[tmpQuests[i].id - 1] = tmpQuests[i];
						}
						questReq.dispose();
						questReq = null;

						Tools_common.SystemGCCollect();
					}
					if (friendListReq != null)
					{
						Tools.trace("before set friendlist");
						// FRIEND is assigned before the merge. If the merge throws, the list stays
						// non-null and is not requested again on the next pass. The same applies
						// to BLACKLIST.
						FRIEND = new FriendList();
						Friend[] friends =  (Friend[])friendListReq.datas;
						FRIEND.merge(friends);
						friendListReq.dispose();
						friendListReq = null;

						Tools_common.SystemGCCollect();
					}
					if (blackListReq != null)
					{
						Tools.trace("before set blacklist");
						BLACKLIST = new BlackList();
						BlackPlayer[] blackPlayers = (BlackPlayer[])blackListReq.datas;
						BLACKLIST.merge(blackPlayers);
						blackListReq.dispose();
						blackListReq = null;

						Tools_common.SystemGCCollect();
					}
					if (recipeReq != null)
					{
						Tools.trace("before set recipe");
						RECIPE = (RecipeList)recipeReq.datas[0];
						recipeReq.dispose();
						recipeReq = null;

						Tools_common.SystemGCCollect();
					}
					if (fieldWorkConfigReq != null)
					{
						Tools.trace("before set fieldworkconfig");
						FIELD_WORK = (FieldWorkConfig)fieldWorkConfigReq.datas[0];
						fieldWorkConfigReq.dispose();
						fieldWorkConfigReq = null;

						Tools_common.SystemGCCollect();
					}

					// Reached only when the whole pass ran without an exception, so every field
					// requested in this pass has been applied.
					Tools.trace("no exception. count=" + count);
					break;
				}
				catch (System.Exception e)
				{
					Tools.trace("FieldData:load() exception!");
					ExMethod.printStackTrace(e);
					// Counts only failed passes. The fields that did get filled are skipped on the
					// next pass.
					count++;
				}

				// Worked through: the fifth failure raises count to 5 and the method returns
				// false. The static fields keep whatever was filled before that.
				if (count >= 5)
				{
					return false;
				}
			}

			// Reached only through the break after a pass with no exception.
			return true;
		}

		/// <summary>
		/// フォートバトル用の所持品＆貯金額の取得
		/// </summary>
		public static void requestAllItemDataAndMoney()
		{
			// The request objects are kept in the static fields so mergeAfterFortBattleRequests()
			// can find them. The constructor argument is true here and false in
			// requestPlayerDataForFortbattle().
			moneyReq = new MoneyRequest(true);
			// Calling this again before the merge replaces the pending requests. The older
			// requests can then no longer be reached through these fields.
			NetworkThread.gameServerTCPConnector.add(moneyReq);
			itemBagReq = new ItemBagRequest(true);
			NetworkThread.gameServerTCPConnector.add(itemBagReq);
		}

		/// <summary>
		/// フォートバトル用の所持品＆貯金額の取得中かどうか
		/// </summary>
		public static bool checkRequestingAllItemDataAndMoney()
		{
			// Only money and item bag are checked. Each stays pending until
			// mergeAfterFortBattleRequests() sees its datas and clears the field.
			if (moneyReq != null)
			{
				return true;
			}
			if (itemBagReq != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// フォートバトル用のプレイヤーデータの取得
		/// </summary>
		public static void requestPlayerDataForFortbattle()
		{
			// Equipment and avatar are not requested here. The merge handles them only when
			// equipmentReq or avatarReq were set by other code.
			moneyReq = new MoneyRequest(false);
			NetworkThread.gameServerTCPConnector.add(moneyReq);
			itemBagReq = new ItemBagRequest(false);
			NetworkThread.gameServerTCPConnector.add(itemBagReq);
			skillInventoryReq = new SkillInventoryRequest();
			NetworkThread.gameServerTCPConnector.add(skillInventoryReq);
			baseLevelReq = new BaseLevelRequest();
			NetworkThread.gameServerTCPConnector.add(baseLevelReq);
			jobLevelReq = new JobLevelRequest();
			NetworkThread.gameServerTCPConnector.add(jobLevelReq);
			statusReq = new StatusRequest();
			NetworkThread.gameServerTCPConnector.add(statusReq);
			baseStatusReq = new BaseStatusRequest();
			NetworkThread.gameServerTCPConnector.add(baseStatusReq);
			savePointReq = new SavePointRequest();
			NetworkThread.gameServerTCPConnector.add(savePointReq);
			recipeReq = new RecipeRequest();
			NetworkThread.gameServerTCPConnector.add(recipeReq);
		}

		/// <summary>
		/// フォートバトル用のプレイヤーデータの取得終了と同時に、マージする
		/// </summary>
		public static void mergeAfterFortBattleRequests(FieldScene fs)
		{
			// Each pending request is handled on its own. A request whose datas is still null is
			// left in place, so calling this again later completes only the ones still
			// outstanding.
			if (moneyReq != null)
			{
				if (moneyReq.datas != null)
				{
					Tools.trace("before set money");

					Money[] tmpMoney = (Money[])moneyReq.datas;
					if (moneyReq.showGetLogFlag)
					{
						// The comparison runs before PLAYER_MONEY is overwritten, because it
						// compares against the old value.
						tmpMoney[0].compareAndShowAddLog(fs, PLAYER_MONEY);
					}
					PLAYER_MONEY = tmpMoney[0];
					moneyReq.dispose();
					moneyReq = null;
				}
				else
				{
					Tools.trace("moneyReq.datas==null");
				}
			}
			if (itemBagReq != null)
			{
				if (itemBagReq.datas != null)
				{
					Tools.trace("before set itembag");
					// As in load(), the new bag is built before PLAYER_ITEMBAG is replaced. This
					// lets the comparison below read the old bag.
					ItemBag tmpItemBag = new ItemBag(itemBagReq.slot, itemBagReq.slotBonus);
					tmpItemBag.merge(null, (Item[])itemBagReq.datas);
					if (itemBagReq.showGetLogFlag)
					{
						// Compares the new bag with the bag still in PLAYER_ITEMBAG, which is
						// replaced only after this call.
						tmpItemBag.compareAndShowAddLog(fs, PLAYER_ITEMBAG);
					}
					itemBagReq.dispose();
					itemBagReq = null;
					PLAYER_ITEMBAG = tmpItemBag;
				}
				else
				{
					Tools.trace("itemBagReq.datas==null");
				}
			}
			if (skillInventoryReq != null)
			{
				if (skillInventoryReq.datas != null)
				{
					Tools.trace("before set skillinventory");
					PLAYER_SKILL_INVENTORY = (SkillInventory)skillInventoryReq.datas[0];
					skillInventoryReq.dispose();
					skillInventoryReq = null;
				}
				else
				{
					Tools.trace("skillInventoryReq.datas==null");
				}
			}
			// Unlike the other branches, this one and the avatar branch do not test datas for
			// null. They assign whatever datas holds and then clear the request.
			if (equipmentReq != null)
			{
				Tools.trace("before set equipment");
				PLAYER_EQUIPMENT_IDS = (String[])equipmentReq.datas;
				equipmentReq.dispose();
				equipmentReq = null;
			}
			if (avatarReq != null)
			{
				Tools.trace("before set avatar");
				PLAYER_AVATAR_IDS = (String[])avatarReq.datas;
				avatarReq.dispose();
				avatarReq = null;
			}
			// The remaining blocks follow the same rule: apply the first element and clear the
			// request only when datas has arrived. Otherwise they trace and keep waiting.
			if (baseLevelReq != null)
			{
				if (baseLevelReq.datas != null)
				{
					Tools.trace("before set baselevel");
					BaseLevel[] tmpBaseLevel = (BaseLevel[])baseLevelReq.datas;
					PLAYER_BASELEVEL = tmpBaseLevel[0];
					baseLevelReq.dispose();
					baseLevelReq = null;
				}
				else
				{
					Tools.trace("baseLevelReq.datas==null");
				}
			}
			if (jobLevelReq != null)
			{
				if (jobLevelReq.datas != null)
				{
					Tools.trace("before set joblevel");
					JobLevel[] tmpJobLevel = (JobLevel[])jobLevelReq.datas;
					PLAYER_JOBLEVEL = tmpJobLevel[0];
					jobLevelReq.dispose();
					jobLevelReq = null;
				}
				else
				{
					Tools.trace("jobLevelReq.datas==null");
				}
			}
			if (statusReq != null)
			{
				if (statusReq.datas != null)
				{
					Tools.trace("before set status");
					Status[] tmpStatus = (Status[])statusReq.datas;
					PLAYER_STATUS = tmpStatus[0];
					statusReq.dispose();
					statusReq = null;
				}
				else
				{
					Tools.trace("statusReq.datas==null");
				}
			}
			if (baseStatusReq != null)
			{
				if (baseStatusReq.datas != null)
				{
					Tools.trace("before set basestatus");
					BaseStatus[] tmpBaseStatus = (BaseStatus[])baseStatusReq.datas;
					PLAYER_BASE_STATUS = tmpBaseStatus[0];
					baseStatusReq.dispose();
					baseStatusReq = null;
				}
				else
				{
					Tools.trace("baseStatusReq.datas==null");
				}
			}
			if (savePointReq != null)
			{
				if (savePointReq.datas != null)
				{
					Tools.trace("before set savepoint");
					PLAYER_SAVE_POINT = (PlayerSavePoint)savePointReq.datas[0];
					savePointReq.dispose();
					savePointReq = null;
				}
				else
				{
					Tools.trace("savePointReq.datas==null");
				}
			}
			if (recipeReq != null)
			{
				if (recipeReq.datas != null)
				{
					Tools.trace("before set recipe");
					RECIPE = (RecipeList)recipeReq.datas[0];
					recipeReq.dispose();
					recipeReq = null;
				}
				else
				{
					Tools.trace("receipeReq.datas==null");
				}
			}
		}
	}

	// 機能制限
	public class FieldFunction
	{
		/// <summary>
		/// Function ids start at 1, and set() and get() subtract one to index the flag array. NUM
		/// sets the array length, so each new id needs NUM raised to match.
		/// </summary>
		public static int	ATTACK	= 1;
		private static int	NUM		= 1;
		private bool[] isFunction;

		public FieldFunction()
		{
			// Every flag starts as true, set through reset().
			isFunction = new bool[NUM];
			reset();
		}

		/// <summary>
		/// Turns every function back on. load() calls this through FieldData.FUNCTION.
		/// </summary>
		public void reset()
		{
			for (int i=0; i<isFunction.Length; i++)
			{
				isFunction[i] = true;
			}
		}
		public void set(int type, bool flg)
		{
			// A type of 0 gives index -1, and a type above NUM goes past the end. Both throw
			// IndexOutOfRangeException.
			isFunction[type-1] = flg;
		}
		public bool get(int type)
		{
			// Uses the same 1-based mapping as set(). For example, get(ATTACK) reads
			// isFunction[0].
			return isFunction[type-1];
		}
	}
}
