/*
 * Runs as a field-scene job that keeps the client in step with the game server. The constructor
 * builds the outgoing set and request objects and registers most of them with the game server TCP
 * connector's periodic list. Each onExecute call first checks how long it has been since the
 * connector's connectedTime against a timeout. It then calls merge, which drains results left in
 * static protocol fields and request objects into field data, the character list, the chat log and
 * dialogs, clearing each one so it is applied once. Every 31st call it also queues server time,
 * guild, friend, blacklist, event place and signal requests, while requestMonsterMasterData runs a
 * single pending monster master download that onExecute stores when it arrives.
 */
using System;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.guild;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network.protocol.push.field;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.network.protocol.request.ec;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.ec;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.set.player.summon;
using com.garnorex.ellicia.network.protocol.set.trade;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.framework.job.field
{
	public class PeriodicConnect : Job
	{
		/// <summary>
		/// Compared in onExecute against a difference of millisecond timestamps, so 300000 means
		/// 300 seconds, five minutes, since connectedTime.
		/// </summary>
		private static float CONNECTION_ERROR_TIMEOUT_TIME = 300000f;

		/// <summary>
		/// onExecute counts its calls and runs its request block once count exceeds this value,
		/// then resets count to 0; with 30 the block runs on the 31st call, then the 62nd, and so
		/// on.
		/// </summary>
		private static int DETA_SET_INTERVAL = 30;

		/// <summary>
		/// Scene given to the constructor; merge reads its player, dialogs and character list
		/// through it, and onExecute reads its master field id for the event place request.
		/// </summary>
		private FieldScene fieldScene;

		public PlayerSavePosition playerSavePosition;

		public PlayerConditionSet playerConditionSet;

		public PlayerMountSet playerMountSet;

		public PlayerActionLogSet playerAttackLogSet;

		public PlayerEmotionLogSet playerEmotionLogSet;

		public PlayerChatLogSet playerChatLogSet;

		public PlayerEquipSet playerEquipSet;

		public PlayerAvatarSet playerAvatarSet;

		public PlayerSkillCurrentSet playerSkillCurrentSet;

		public PlayerSkillPreserveSet playerSkillPreserveSet;

		public PlayerSkillGuildSet playerSkillGuildSet;

		public PlayerStatusSet playerStatusSet;

		public PlayerBaseStatusSet playerBaseStatusSet;

		public PlayerBuffSet playerBuffSet;

		public PlayerDead playerDead;

		public PlayerMoneyUse playerMoneyUse;

		public PlayerItemUse playerItemUse;

		public PlayerItemDiscard playerItemDiscard;

		public PartyInviteSet partyInviteSet;

		public GuildDataRequest guildDataRequest;

		public GuildSocietyInfoRequest guildSocietyDataRequest;

		public GuildSubSocietyInfoRequest guildSubSocietyDataRequest;

		public GuildInviteSet guildInviteSet;

		public FriendInviteSet friendInviteSet;

		public FriendListRequest friendListRequest;

		public BlackListRequest blackListRequest;

		public BlackListAddSet blackListAddSet;

		public BlackListDeleteSet blackListDeleteSet;

		public PlayerMacroSet playerMacroSet;

		public PlayerMacroNameSet playerMacroNameSet;

		/// <summary>
		/// Not put on the periodic list; onExecute adds it to the connector directly on every
		/// interval. It is built with the account player's id.
		/// </summary>
		private PlayerSignal playerSignal;

		public AccountConfigSet accountConfigSet;

		public TradeInviteSet tradeInviteSet;

		public PlayerQuestFlag playerQuestFlag;

		public PlayerQuestClear playerQuestClear;

		public SavePointRequest playerSavePointReq;

		public MasterEventPlaceRequest eventPlaceReq;

		public PlayerSummonPositionSet playerSummonPositionSet;

		/// <summary>
		/// Set true by merge once requested event place data has been applied; nothing in this
		/// class sets it back to false.
		/// </summary>
		public bool isEventPlaceUpdated;

		public ECItemBagRequest ecItemBagReq;

		public ECItemToPlayerBag ecItemToPlayerBag;

		public ETCGameServerTimeRequest serverTimeRequest;

		/// <summary>
		/// Null while no monster master download is pending. requestMonsterMasterData creates it
		/// and onExecute nulls it after storing the results, so at most one such request exists at
		/// a time.
		/// </summary>
		public MasterMonsterRequest mstMonsterReq;

		public PeriodicDummyProtocol periodicDummyProtocol;

		/// <summary>
		/// Number of onExecute calls since the last interval block; compared with DETA_SET_INTERVAL
		/// and reset to 0 there.
		/// </summary>
		private long count;

		public bool connectionConditionUnstableFlag;

		/// <summary>
		/// Fixed label naming this job.
		/// </summary>
		public string errorName()
		{
			return "PeriodicConnect";
		}

		/// <summary>
		/// FieldData.ACCOUNT_PLAYER must already be set, since its id is read for the signal, and
		/// NetworkThread.gameServerTCPConnector must exist, since setPeriodicConnect runs at the
		/// end and registers objects with it.
		/// </summary>
		public PeriodicConnect(FieldScene fs)
			: base()
		{
			fieldScene = fs;
			playerSavePosition = new PlayerSavePosition();
			playerConditionSet = new PlayerConditionSet();
			playerMountSet = new PlayerMountSet();
			playerAttackLogSet = new PlayerActionLogSet();
			playerEmotionLogSet = new PlayerEmotionLogSet();
			playerChatLogSet = new PlayerChatLogSet();
			playerSignal = new PlayerSignal(FieldData.ACCOUNT_PLAYER.id);
			playerEquipSet = new PlayerEquipSet();
			playerAvatarSet = new PlayerAvatarSet();
			playerSkillCurrentSet = new PlayerSkillCurrentSet();
			playerSkillPreserveSet = new PlayerSkillPreserveSet();
			playerSkillGuildSet = new PlayerSkillGuildSet();
			playerStatusSet = new PlayerStatusSet();
			playerBaseStatusSet = new PlayerBaseStatusSet();
			playerBuffSet = new PlayerBuffSet();
			playerDead = new PlayerDead();
			playerMoneyUse = new PlayerMoneyUse();
			playerItemUse = new PlayerItemUse();
			playerItemDiscard = new PlayerItemDiscard();
			playerMacroSet = new PlayerMacroSet();
			playerMacroNameSet = new PlayerMacroNameSet();
			partyInviteSet = new PartyInviteSet();
			guildDataRequest = new GuildDataRequest();
			guildSocietyDataRequest = new GuildSocietyInfoRequest();
			guildSubSocietyDataRequest = new GuildSubSocietyInfoRequest();
			guildInviteSet = new GuildInviteSet();
			friendInviteSet = new FriendInviteSet();
			friendListRequest = new FriendListRequest();
			blackListRequest = new BlackListRequest();
			blackListAddSet = new BlackListAddSet();
			blackListDeleteSet = new BlackListDeleteSet();
			accountConfigSet = new AccountConfigSet();
			tradeInviteSet = new TradeInviteSet();
			playerQuestFlag = new PlayerQuestFlag();
			playerQuestClear = new PlayerQuestClear();
			playerSavePointReq = new SavePointRequest();
			eventPlaceReq = new MasterEventPlaceRequest();
			ecItemBagReq = new ECItemBagRequest();
			ecItemToPlayerBag = new ECItemToPlayerBag();
			serverTimeRequest = new ETCGameServerTimeRequest();
			// The summon position set is the only object here that is given the scene.
			playerSummonPositionSet = new PlayerSummonPositionSet(fs);
			periodicDummyProtocol = new PeriodicDummyProtocol();
			isEventPlaceUpdated = false;
			setPeriodicConnect();
		}

		/// <summary>
		/// Hands the set objects to the connector's periodic list. The guild, friend list,
		/// blacklist, event place, save point, EC, server time and signal objects are not
		/// registered here; onExecute adds some of them on demand with add.
		/// </summary>
		public void setPeriodicConnect()
		{
			NetworkThread.gameServerTCPConnector.addPeriodic(playerConditionSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerMountSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerAttackLogSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerEmotionLogSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerChatLogSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerEquipSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerAvatarSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerSkillCurrentSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerSkillPreserveSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerSkillGuildSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerStatusSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerBaseStatusSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerBuffSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerDead);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerSavePosition);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerMoneyUse);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerItemUse);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerItemDiscard);
			NetworkThread.gameServerTCPConnector.addPeriodic(partyInviteSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(guildInviteSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(friendInviteSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(blackListAddSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(blackListDeleteSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerMacroSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerMacroNameSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(accountConfigSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(tradeInviteSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerQuestFlag);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerQuestClear);
			NetworkThread.gameServerTCPConnector.addPeriodic(playerSummonPositionSet);
			NetworkThread.gameServerTCPConnector.addPeriodic(periodicDummyProtocol);
		}

		/// <summary>
		/// Each block follows the same pattern: when a static protocol field or a request's datas
		/// is non-null, apply it to the scene or field data and then set it to null (or clear its
		/// isUpdate flag), so a result is consumed once even though merge runs on every onExecute
		/// call.
		/// </summary>
		public void merge()
		{
			// Runs unconditionally on every pass, before any of the guarded blocks.
			FieldData.mergeAfterFortBattleRequests(fieldScene);
			if (FieldPickupBaseExperienceProtocol.pickupExperiences != null)
			{
				FieldData.PLAYER_BASELEVEL.merge(fieldScene, FieldPickupBaseExperienceProtocol.pickupExperiences);
				FieldPickupBaseExperienceProtocol.pickupExperiences = null;
			}
			if (FieldPickupJobExperienceProtocol.pickupJobExperiences != null)
			{
				FieldData.PLAYER_JOBLEVEL.mergeExperience(fieldScene, FieldPickupJobExperienceProtocol.pickupJobExperiences);
				FieldPickupJobExperienceProtocol.pickupJobExperiences = null;
			}
			if (FieldPlayerBuffStatus.buffs != null)
			{
				fieldScene.pc.setBuff(fieldScene, FieldPlayerBuffStatus.buffs);
				FieldPlayerBuffStatus.buffs = null;
			}
			if (FieldPartyInvitedProtocol.playerName != null)
			{
				FieldPartyAnswerDialog dialog = new FieldPartyAnswerDialog(fieldScene);
				dialog.create(FieldPartyInvitedProtocol.playerName);
				fieldScene.dialog.add(dialog);
				FieldPartyInvitedProtocol.playerName = null;
			}
			if (FieldPartyMemberProtocol.partyMembers != null)
			{
				FieldData.PARTY.merge(fieldScene, FieldPartyMemberProtocol.partyMembers);
				FieldPartyMemberProtocol.partyMembers = null;
			}
			// The list is taken and the static field cleared before mergeOPC runs, and isUpdate is
			// cleared only after the merge.
			if (FieldPlayerProtocol.isUpdate)
			{
				FieldPlayer next = FieldPlayerProtocol.fieldPlayerList;
				FieldPlayerProtocol.fieldPlayerList = null;
				fieldScene.allCharacterList.mergeOPC(fieldScene, next);
				FieldPlayerProtocol.isUpdate = false;
			}
			if (FieldMonsterProtocol.isUpdate)
			{
				FieldCharacter fieldCharacter = FieldMonsterProtocol.fieldMonsterList;
				FieldMonsterProtocol.fieldMonsterList = null;
				fieldScene.allCharacterList.mergeMonster(fieldCharacter);
				// After the live monsters are merged, the linked list of monsters no longer
				// present is walked to apply and log the damage their action logs dealt to the
				// player.
				fieldCharacter = FieldMonsterProtocol.notExistMonsterList;
				FieldMonsterProtocol.notExistMonsterList = null;
				while (fieldCharacter != null)
				{
					// A monster without master data is skipped entirely, so its damage logs
					// neither change hp nor reach the chat log.
					MasterMonster masterMonster = MasterData.masterMonster(fieldCharacter.masterId);
					if (masterMonster != null)
					{
						string text = masterMonster.name;
						string text2 = fieldScene.pc.name;
						ActionLog actionLog = fieldCharacter.actionLog;
						while (actionLog != null)
						{
							DamageLog damageLog = actionLog.damageLog;
							while (damageLog != null)
							{
								// Only damage entries whose target is the player are used; others
								// are passed over by moving to the next entry.
								if (!fieldScene.pc.id.Equals(damageLog.targetId))
								{
									damageLog = damageLog.next;
									continue;
								}
								// Damage is signed: -15 lowers hp by 15 and, if logged, is shown
								// as 15 by negating it; +20 raises hp by 20 and, for attack or
								// recovery skills, is logged as recovery.
								fieldScene.pc.statusNow.hp += damageLog.damage;
								// When Chat.isFilter returns false for battle logs, the loop stops
								// before building any text; the hp change above has already been
								// applied.
								if (!Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
								{
									break;
								}
								string str = null;
								// Skill id 0 is treated as a plain attack, logging either a hit
								// with the negated damage or a miss.
								if (actionLog.skillId == 0)
								{
									if (damageLog.isHit)
									{
										str = text + "は" + text2 + "に" + (-1 * damageLog.damage).ToString() + "の攻撃";
									}
									else
									{
										str = text + "は" + text2 + "への攻撃ﾐｽ";
									}
								}
								else
								{
									// Skill ids are 1-based against the MASTER_SKILLS array:
									// skillId 5 reads index 4.
									MasterSkill masterSkill = MasterData.MASTER_SKILLS[actionLog.skillId - 1];
									FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, text + "は" + masterSkill.name + "発動", ChatLog.TYPE_BATTLE_PC));
									// For other skill types str stays null, so only the activation
									// line is logged.
									if (MasterSkill.TYPE_ATTACK == masterSkill.type || MasterSkill.TYPE_RECOVERY == masterSkill.type)
									{
										if (damageLog.isHit)
										{
											if (0 < damageLog.damage)
											{
												str = text2 + "は" + damageLog.damage.ToString() + "の回復";
											}
											else
											{
												str = text2 + "は" + (-1 * damageLog.damage).ToString() + "のﾀﾞﾒｰｼﾞ";
											}
										}
										else
										{
											str = text + "は" + text2 + "への攻撃ﾐｽ";
										}
									}
								}
								if (str != null)
								{
									FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, str, ChatLog.TYPE_BATTLE_PC));
								}
								// Stops after the first damage entry aimed at the player, so each
								// action log contributes at most one hp change and one result
								// line.
								break;
							}
							actionLog = actionLog.next;
						}
					}
					fieldCharacter = fieldCharacter.next;
				}
				FieldMonsterProtocol.isUpdate = false;
			}
			if (FieldNPCProtocol.isUpdate)
			{
				FieldCharacter next2 = FieldNPCProtocol.fieldNPCList;
				FieldNPCProtocol.fieldNPCList = null;
				fieldScene.allCharacterList.mergeNPC(next2);
				FieldNPCProtocol.isUpdate = false;
			}
			if (FieldChatLogRequest.messageLogs != null)
			{
				FieldData.CHAT.addLog(fieldScene, FieldChatLogRequest.messageLogs);
				FieldChatLogRequest.messageLogs = null;
			}
			// A GM message is shown in a dialog only while isViewGMMessage is false, and only if
			// its text is non-empty; the message is discarded in both cases, so an empty one opens
			// nothing.
			if (FieldData.GM_MESSAGE != null && !FieldData.isViewGMMessage)
			{
				if (!"".Equals(FieldData.GM_MESSAGE.message))
				{
					FieldGMMessageAnswerDialog dialog2 = new FieldGMMessageAnswerDialog(fieldScene);
					dialog2.create(FieldData.GM_MESSAGE);
					fieldScene.dialog.add(dialog2);
					FieldData.isViewGMMessage = true;
				}
				FieldData.GM_MESSAGE = null;
			}
			if (FieldPickupJobSkillSlotProtocol.pickupDatas != null)
			{
				FieldData.PLAYER_JOBLEVEL.mergeSkillSlot(FieldPickupJobSkillSlotProtocol.pickupDatas);
				FieldPickupJobSkillSlotProtocol.pickupDatas = null;
			}
			if (FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies != null)
			{
				FieldData.PLAYER_SKILL_INVENTORY.merge(fieldScene, FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies);
				FieldPickupSkillProficiencyProtocol.pickupSkillProficiencies = null;
			}
			if (FieldPickupItemProtocol.pickupItems != null)
			{
				FieldData.PLAYER_ITEMBAG.merge(fieldScene, FieldPickupItemProtocol.pickupItems);
				FieldPickupItemProtocol.pickupItems = null;
			}
			if (FieldPickupMoneyProtocol.pickupMoney != null)
			{
				FieldData.PLAYER_MONEY.merge(fieldScene, FieldPickupMoneyProtocol.pickupMoney);
				FieldPickupMoneyProtocol.pickupMoney = null;
			}
			// Only the first GuildData in the response is merged.
			if (guildDataRequest.datas != null)
			{
				GuildData[] guildDatas = (GuildData[])(object)guildDataRequest.datas;
				FieldData.GUILD.merge(guildDatas[0]);
				guildDataRequest.datas = null;
			}
			// Both the society and sub-society responses must have arrived before either is
			// merged.
			if (guildSocietyDataRequest.datas != null && guildSubSocietyDataRequest.datas != null)
			{
				// Both the society and the sub-society datas are cleared here, so each pair of
				// responses is merged once.
				FieldData.GUILD.mergeSociety(fieldScene, (GuildSociety[])(object)guildSocietyDataRequest.datas, (GuildSociety[])(object)guildSubSocietyDataRequest.datas);
				guildSocietyDataRequest.datas = null;
				guildSubSocietyDataRequest.datas = null;
			}
			if (FieldGuildInvitedProtocol.playerName != null)
			{
				FieldGuildAnswerDialog dialog3 = new FieldGuildAnswerDialog(fieldScene);
				dialog3.create(FieldGuildInvitedProtocol.playerName, FieldGuildInvitedProtocol.guildName);
				fieldScene.dialog.add(dialog3);
				FieldGuildInvitedProtocol.playerName = null;
				FieldGuildInvitedProtocol.guildName = null;
			}
			if (FieldGuildMasterShiftProtocol.playerName != null)
			{
				FieldGuildMasterShiftAnswerDialog dialog4 = new FieldGuildMasterShiftAnswerDialog(fieldScene);
				dialog4.create(FieldGuildMasterShiftProtocol.playerName, FieldGuildMasterShiftProtocol.guildName);
				fieldScene.dialog.add(dialog4);
				FieldGuildMasterShiftProtocol.playerName = null;
				FieldGuildMasterShiftProtocol.guildName = null;
			}
			if (FieldFriendInvitedProtocol.playerName != null)
			{
				FieldFriendAnswerDialog dialog5 = new FieldFriendAnswerDialog();
				dialog5.create(FieldFriendInvitedProtocol.playerName);
				fieldScene.dialog.add(dialog5);
				FieldFriendInvitedProtocol.playerName = null;
			}
			if (FieldTradeInvitedProtocol.playerName != null)
			{
				FieldTradeAnswerDialog dialog6 = new FieldTradeAnswerDialog(fieldScene);
				dialog6.create(FieldTradeInvitedProtocol.playerName);
				fieldScene.dialog.add(dialog6);
				FieldTradeInvitedProtocol.playerName = null;
			}
			// While a trade dialog is open, a non-empty trade box is left in place and opens its
			// dialog on a later pass once isTrade is false; only its first entry is used.
			if (FieldTradeBox.tradeBoxData != null && (0 != FieldTradeBox.tradeBoxData.Length && !FieldTradeDialog.isTrade))
			{
				FieldTradeDialog dialog7 = new FieldTradeDialog(fieldScene);
				dialog7.create(FieldTradeBox.tradeBoxData[0]);
				fieldScene.dialog.add(dialog7);
				FieldTradeBox.tradeBoxData = null;
			}
			if (eventPlaceReq.datas != null)
			{
				// Event place data that arrives while isRequested is false is dropped without
				// being applied.
				if (eventPlaceReq.isRequested)
				{
					MasterEventPlace[] eventPlaces = (MasterEventPlace[])(object)eventPlaceReq.datas;
					fieldScene.fieldEvent.eventPlaces = eventPlaces;
					fieldScene.fieldUI.miniMap.setEventPlace(eventPlaces);
					for (int i = 0; i < eventPlaces.Length; i++)
					{
						// Places of type 1 are cast to MasterScriptPlace and their script file is
						// queued for loading at script priority.
						if (1 == eventPlaces[i].type)
						{
							RefBaseContainer.script.push(((MasterScriptPlace)(object)eventPlaces[i]).fileName, RefBase.PRIORITY_SCRIPT);
						}
					}
					isEventPlaceUpdated = true;
				}
				eventPlaceReq.datas = null;
			}
			// Error values 2 and 3 each show their own message dialog; for every error value the
			// returned items are passed back to the account EC item bag.
			if (ecItemToPlayerBag.returnECItems != null)
			{
				Tools.trace("error=" + ecItemToPlayerBag.error.ToString());
				if (2 == ecItemToPlayerBag.error || 3 == ecItemToPlayerBag.error)
				{
					DialogInfo dialog8 = new DialogInfo();
					string message;
					if (2 == ecItemToPlayerBag.error)
					{
						message = "ﾊﾞｯｸﾞに空きが無いため、受け取れませんでした。";
					}
					else
					{
						message = "このｱｲﾃﾑの所持限界を超えるため、受け取れませんでした。";
					}
					dialog8.create(message);
					fieldScene.dialog.add(dialog8);
				}
				FieldData.ACCOUNT_EC_ITEMBAG.returnItem(ecItemToPlayerBag.returnECItems);
				ecItemToPlayerBag.returnECItems = null;
			}
			if (ecItemBagReq.datas != null)
			{
				FieldData.ACCOUNT_EC_ITEMBAG.merge((ECItem[])(object)ecItemBagReq.datas);
				ecItemBagReq.datas = null;
			}
		}

		/// <summary>
		/// Returns true on every call.
		/// </summary>
		public bool onExecute(GameThread gt)
		{
			count++;
			// Elapsed milliseconds since the connector's connectedTime; once above five minutes an
			// error is shown and the application is told to terminate.
			long num = SystemTool.currentTimeMillis() - NetworkThread.gameServerTCPConnector.connectedTime;
			if (num > CONNECTION_ERROR_TIMEOUT_TIME)
			{
				DialogUtil.showError("Error", "ｹﾞｰﾑｻｰﾊﾞとの接続でﾀｲﾑｱｳﾄが発生しました。");
				com.tordetra.StarApplication.getThisStarApplication().terminate();
			}
			// Pending results are merged on every call, not only on interval calls.
			merge();
			if (mstMonsterReq != null && mstMonsterReq.datas != null)
			{
				// Each downloaded monster is stored in MASTER_MONSTERS under its id and traced,
				// then mstMonsterReq is nulled so requestMonsterMasterData can start another
				// download.
				MasterMonster[] array = (MasterMonster[])(object)mstMonsterReq.datas;
				if (array != null)
				{
					for (int i = 0; i < array.Length; i++)
					{
						MasterData.MASTER_MONSTERS.put(new Integer(array[i].id), array[i]);
						Tools.trace("downloaded monster master data .id=" + array[i].id.ToString());
					}
					mstMonsterReq = null;
				}
			}
			if (DETA_SET_INTERVAL < count)
			{
				// The isExists checks keep a request that is still queued from being added a
				// second time.
				if (!NetworkThread.gameServerTCPConnector.isExists(serverTimeRequest))
				{
					NetworkThread.gameServerTCPConnector.add(serverTimeRequest);
				}
				long num2 = 0L;
				num2 = SystemTool.currentTimeMillis() - guildDataRequest.lastUpdateTime;
				// Guild data refreshes when the update count reaches UPDATE_COUNT_MAX or 600000
				// ms, ten minutes, have passed since the last refresh; with a count below the
				// maximum and nine minutes elapsed, nothing is queued.
				if (GuildDataRequest.UPDATE_COUNT_MAX <= guildDataRequest.updateCount || 600000 <= num2)
				{
					if (!NetworkThread.gameServerTCPConnector.isExists(guildDataRequest))
					{
						NetworkThread.gameServerTCPConnector.add(guildDataRequest);
						// Only the guild data request resets the count and timestamp; the society
						// and sub-society requests are queued alongside, since merge needs both of
						// their responses.
						guildDataRequest.updateCount = 0;
						guildDataRequest.lastUpdateTime = SystemTool.currentTimeMillis();
					}
					if (!NetworkThread.gameServerTCPConnector.isExists(guildSocietyDataRequest))
					{
						NetworkThread.gameServerTCPConnector.add(guildSocietyDataRequest);
					}
					if (!NetworkThread.gameServerTCPConnector.isExists(guildSubSocietyDataRequest))
					{
						NetworkThread.gameServerTCPConnector.add(guildSubSocietyDataRequest);
					}
				}
				// Friend and blacklist requests are sent only when flagged, and the flag is
				// cleared once the request is queued, so each flag triggers one send.
				if (friendListRequest.isUpdate && !NetworkThread.gameServerTCPConnector.isExists(friendListRequest))
				{
					NetworkThread.gameServerTCPConnector.add(friendListRequest);
					friendListRequest.isUpdate = false;
				}
				if (blackListRequest.isUpdate && !NetworkThread.gameServerTCPConnector.isExists(blackListRequest))
				{
					NetworkThread.gameServerTCPConnector.add(blackListRequest);
					blackListRequest.isUpdate = false;
				}
				// isRequested is set before the request is queued and not cleared in this class,
				// so event places are requested at most once while it stays true.
				if (!eventPlaceReq.isRequested && !NetworkThread.gameServerTCPConnector.isExists(eventPlaceReq))
				{
					eventPlaceReq.isRequested = true;
					// Requests the event places for the scene's current master field id only.
					eventPlaceReq.requestByIds(new int[1] { fieldScene.masterField.id });
					NetworkThread.gameServerTCPConnector.add(eventPlaceReq);
				}
				// The signal is added on every interval with no isExists check.
				playerSignal.continueTimeOut(900);
				NetworkThread.gameServerTCPConnector.add(playerSignal);
				// Restarts the call count so the next interval block runs after 31 more calls.
				count = 0L;
			}
			return true;
		}

		/// <summary>
		/// Starts a monster master download only when none is pending; a call made while one is
		/// pending is dropped with a trace, so the caller must request again after onExecute has
		/// stored the earlier results.
		/// </summary>
		public void requestMonsterMasterData(int monsterId)
		{
			if (mstMonsterReq == null)
			{
				Tools.trace("request monster master data .id=" + monsterId.ToString());
				int[] ids = new int[1] { monsterId };
				mstMonsterReq = new MasterMonsterRequest();
				mstMonsterReq.requestByIds(ids);
				NetworkThread.gameServerTCPConnector.add(mstMonsterReq);
			}
			else
			{
				Tools.trace("can't request masterMonster data. maybe it's already requesting");
			}
		}
	}
}
