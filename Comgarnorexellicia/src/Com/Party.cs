/*
 * Holds the client's view of the player's party and reconciles it with member lists from the
 * server. merge finds the account player's entry and keeps it in data.myData, then updates,
 * removes or adds the other members in the fixed-size data.members array. When a FieldScene is
 * given and system messages pass the chat filter, it logs chat lines for a join, a leader change,
 * a change in synchronized state and removed equipment. isInvite and isSynchronize read the merged
 * state, and setCharacterData links an on-screen character to its member entry. data is null while
 * there is no party.
 */
using System;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.data.field;
using com.tordetra.io;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.party;
namespace com
{
	namespace garnorex
	{
		namespace ellicia
		{
			namespace party
			{
				using OtherPlayerCharacter = com.garnorex.ellicia.character.OtherPlayerCharacter;
				using PCModel = com.garnorex.ellicia.character.model.PCModel;
				using ChangeStatus = com.garnorex.ellicia.character.status.ChangeStatus;
				using ChatLog = com.garnorex.ellicia.chat.ChatLog;
				using FieldData = com.garnorex.ellicia.data.field.FieldData;
				using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
				using MasterJob = com.garnorex.ellicia.job.MasterJob;
				using MasterData = com.garnorex.ellicia.master.MasterData;
				public class Party
				{
					public static int MAX_PARTY_MEMBER = 5;

					public PartyData data;

					public Party()
					{
						this.data = null;
					}

					public virtual void merge(com.garnorex.ellicia.framework.scene.FieldScene fs, com.garnorex.ellicia.party.PartyMember[] partyMembers)
					{
						// An empty list clears the party: the real level goes back to the base
						// level and data becomes null.
						if (0 == partyMembers.Length)
						{
							com.garnorex.ellicia.data.field.FieldData.PLAYER_BASELEVEL.realLevel = com.garnorex.ellicia.data.field.FieldData.PLAYER_BASELEVEL.level;
							data = null;
							return;
						}
						bool isJoined = false;
						// Captured before any change so the synchronized state can be compared
						// after merging.
						bool wasSynchronize = isSynchronize();
						bool isEquipmentRemoved = false;
						string leaderName = null;
						if (null == data)
						{
							isJoined = true;
							data = new com.garnorex.ellicia.party.PartyData();
						}
						for (int i = 0; i < partyMembers.Length; i++)
						{
							// Only the entry whose id matches the account player is handled here.
							// It is nulled afterward so the member passes below skip it.
							if (!com.garnorex.ellicia.data.field.FieldData.ACCOUNT_PLAYER.id.Equals(partyMembers[i].id))
							{
								continue;
							}
							com.garnorex.ellicia.data.field.FieldData.PLAYER_BASELEVEL.realLevel = partyMembers[i].level;
							// Equipment is checked only when the player is level-synchronized, a
							// FieldScene exists, and the level is new or lower than the stored
							// one, such as a drop from 40 to 25.
							if (com.garnorex.ellicia.party.PartyMember.LEVEL_TYPE_SYNCHRONIZE == partyMembers[i].levelType && (null == data.myData || partyMembers[i].level < data.myData.level) && null != fs)
							{
								com.garnorex.ellicia.character.model.PCModel pcModel = (com.garnorex.ellicia.character.model.PCModel)(object)fs.pc.model;
								bool removed = pcModel.checkUsableEquipments(fs);
								if (removed)
								{
									isEquipmentRemoved = true;
								}
							}
							if (null == data.myData)
							{
								data.myData = partyMembers[i];
							}
							else
							{
								// A leader change is reported only when the stored type was not
								// leader and the new one is; losing leadership logs nothing.
								if (com.garnorex.ellicia.party.PartyMember.TYPE_LEADER != data.myData.type && com.garnorex.ellicia.party.PartyMember.TYPE_LEADER == partyMembers[i].type)
								{
									leaderName = partyMembers[i].name;
								}
								data.myData.set(partyMembers[i]);
							}
							partyMembers[i] = null;
							break;
						}
						// A list of one holds only the player, so no other members are kept.
						if (1 == partyMembers.Length)
						{
							if (null != data.members)
							{
								data.members = null;
							}
						}
						else
						{
							if (null == data.members)
							{
								data.members = new com.garnorex.ellicia.party.PartyMember[com.garnorex.ellicia.party.Party.MAX_PARTY_MEMBER];
							}
							// First pass: each stored member that appears in the new list is
							// updated and the matching entry is consumed. A stored member that no
							// longer appears is disposed and cleared.
							for (int j = 0; j < data.members.Length; j++)
							{
								if (null != data.members[j])
								{
									int k;
									for (k = 0; k < partyMembers.Length; k++)
									{
										if (null != partyMembers[k] && data.members[j].id.Equals(partyMembers[k].id))
										{
											if (com.garnorex.ellicia.party.PartyMember.TYPE_LEADER != data.members[j].type && com.garnorex.ellicia.party.PartyMember.TYPE_LEADER == partyMembers[k].type)
											{
												leaderName = partyMembers[k].name;
											}
											data.members[j].set(partyMembers[k]);
											partyMembers[k] = null;
											break;
										}
									}
									// k reaches the list length only when the inner loop found no
									// match.
									if (k >= partyMembers.Length)
									{
										data.members[j].dispose();
										data.members[j] = null;
									}
								}
							}
							// Second pass: each entry left unconsumed is a new member and goes
							// into the first free slot. If no slot is free, the entry is dropped.
							for (int l = 0; l < partyMembers.Length; l++)
							{
								if (null == partyMembers[l])
								{
									continue;
								}
								for (int m = 0; m < data.members.Length; m++)
								{
									if (null == data.members[m])
									{
										data.members[m] = new com.garnorex.ellicia.party.PartyMember();
										// The ChangeStatus is created before set so that set can
										// apply the buff group to it.
										data.members[m].changeStatus = new com.garnorex.ellicia.character.status.ChangeStatus();
										data.members[m].set(partyMembers[l]);
										break;
									}
								}
							}
						}
						// Without a FieldScene the data is still updated, but no chat messages are
						// written.
						if (null == fs)
						{
							return;
						}
						if (!com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM))
						{
							return;
						}
						if (isJoined)
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰに参加しました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
						if (null != leaderName)
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰﾘｰﾀﾞｰが" + leaderName + "さんに変更されました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
						// The message differs by direction: turning synchronization off logs one
						// line, and turning it on includes the corrected level when the player's
						// own level type is synchronize.
						if (wasSynchronize != isSynchronize())
						{
							if (wasSynchronize)
							{
								com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰのｼﾝｸﾛ状態が解除されました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
							}
							else if (com.garnorex.ellicia.party.PartyMember.LEVEL_TYPE_SYNCHRONIZE == com.garnorex.ellicia.data.field.FieldData.PARTY.data.myData.levelType)
							{
								com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰがｼﾝｸﾛ状態となり、Lvが" + com.garnorex.ellicia.data.field.FieldData.PARTY.data.myData.level.ToString() + "に補正されました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
							}
							else
							{
								com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "ﾊﾟｰﾃｨｰがｼﾝｸﾛ状態となりました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
							}
						}
						if (isEquipmentRemoved)
						{
							com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(fs, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "補正後のLvで装備出来ない装備が外れました。", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
						}
					}

					/// <summary>
					/// Returns false during an active fort battle and true when there is no party.
					/// Otherwise only a leader can invite: always when no other members are stored,
					/// else only when a slot is empty and no stored member already has that name.
					/// </summary>
					public virtual bool isInvite(com.garnorex.ellicia.framework.scene.FieldScene fs, string name)
					{
						if (fs.fieldFortBattle.isActive)
						{
							return false;
						}
						if (null == data)
						{
							return true;
						}
						if (com.garnorex.ellicia.party.PartyMember.TYPE_LEADER == data.myData.type)
						{
							if (null == data.members)
							{
								return true;
							}
							bool hasEmptySlot = false;
							for (int i = 0; i < data.members.Length; i++)
							{
								if (null == data.members[i])
								{
									hasEmptySlot = true;
								}
								else if (data.members[i].name.Equals(name))
								{
									return false;
								}
							}
							if (hasEmptySlot)
							{
								return true;
							}
						}
						return false;
					}

					/// <summary>
					/// True when the player or any stored member is flagged as synchronized.
					/// Assumes data.myData is set whenever data exists.
					/// </summary>
					public virtual bool isSynchronize()
					{
						if (null == data)
						{
							return false;
						}
						if (data.myData.isSynchronize)
						{
							return true;
						}
						if (null != data.members)
						{
							for (int i = 0; i < data.members.Length; i++)
							{
								if (null != data.members[i] && data.members[i].isSynchronize)
								{
									return true;
								}
							}
						}
						return false;
					}

					public virtual void setCharacterData(com.garnorex.ellicia.character.OtherPlayerCharacter opc)
					{
						if (null == data || null == data.members)
						{
							return;
						}
						for (int i = 0; i < data.members.Length; i++)
						{
							// Matches by id and stops at the first hit; with no stored members
							// nothing is linked.
							if (null != data.members[i] && opc.id.Equals(data.members[i].id))
							{
								data.members[i].character = opc;
								break;
							}
						}
					}
				}
			}
		}
	}
}
