/*
 * Runs the client side of a two-team fort battle as a mode state machine that advances on repeated
 * update() calls. start() builds the team rosters and queues mode 0. update() then moves the
 * player to the team start point, loads assets, waits on server round trips and runs a countdown
 * before the live battle. gameSet leads to a result screen and gameQuit to a quit request, and
 * both paths reach a teardown that restores equipment and clears isActive. teamInfo slots are
 * 0-based, while pcTeam and member team numbers are 1-based. Queued FortBattleEffectObj banners
 * play one at a time while nothing is animating.
 */
using System.Threading;

namespace com.garnorex.ellicia.fieldwork
{
	public class FieldFortBattle
	{
		public FieldFortBattle(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			this.fieldScene = fs;
		}

		public void create()
		{
		}

		/// <summary>
		/// Tears down by clearing all objects and images from the shared
		/// GameThread.mScriptObjManager.
		/// </summary>
		public void dispose()
		{
			GameThread.mScriptObjManager.deleteAllObj();
			GameThread.mScriptObjManager.deleteAllImage();
		}

		/// <summary>
		/// Resets per-battle flags and queued banners, registers this instance with
		/// FortBattleGeneralRequest, rebuilds both TeamInfo entries from roomData and queues mode
		/// 0. A non-null reenterRoom marks a rejoin, which seeds crystal counts and later skips the
		/// countdown. With roomData null (the debug start) teamInfo is left as it was.
		/// </summary>
		public void start(com.garnorex.ellicia.ui.dialog.field.FortBattleRoom roomData, com.garnorex.ellicia.ui.dialog.field.FortBattleReenterRoom reenterRoom)
		{
			this.isActive = true;
			this.gameSetPacketReceivedFlag = false;
			this.reenterFlag = false;
			if (reenterRoom != null)
			{
				this.reenterFlag = true;
			}
			this.deleteAllEffectObj();
			com.garnorex.ellicia.network.protocol.request.FortBattleGeneralRequest.setFieldFortBattle(this);
			this.mRoomData = roomData;
			// Clears team membership on every character in the scene's linked list before the
			// rosters are rebuilt.
			for (com.garnorex.ellicia.character.CharacterBase characterBase = this.fieldScene.allCharacterList.character; characterBase != null; characterBase = characterBase.next)
			{
				characterBase.resetFortBattleTeam();
			}
			if (roomData != null)
			{
				for (int i = 0; i < 2; i++)
				{
					this.teamInfo[i] = new TeamInfo(this.fieldScene, i);
					// A rejoin restores each team's destroyed-crystal count with effectFlag false,
					// so no banner or flash fires for crystals lost earlier.
					if (reenterRoom != null && reenterRoom.destroyedCrystal.Length > i)
					{
						this.teamInfo[i].setDestroyedCrystal(reenterRoom.destroyedCrystal[i], false);
					}
					for (int j = 0; j < roomData.memberList.Length; j++)
					{
						com.garnorex.ellicia.ui.dialog.field.FortBattleMember fortBattleMember = roomData.memberList[j];
						// Member team numbers are 1-based: team 1 goes to teamInfo[0] and team 2
						// to teamInfo[1]. Null entries and any other team value are skipped.
						if (fortBattleMember != null && i == fortBattleMember.team - 1)
						{
							Tools.trace("team[" + i.ToString() + "] name=" + fortBattleMember.name);
							this.teamInfo[i].addMember(fortBattleMember.name);
						}
					}
					Tools.trace("team[" + i.ToString() + "]. number of players=" + this.teamInfo[i].playerNum.ToString());
				}
			}
			else
			{
				Tools.trace("start fortBattle by debug command as debug mode");
			}
			// The switch to mode 0 takes effect on the next update(), because changeMode only
			// records nextMode.
			this.changeMode(0);
		}

		/// <summary>
		/// Assigns start positions by 0-based team index, so the array may hold at most two entries
		/// to fit teamInfo.
		/// </summary>
		public void setStartPositions(com.garnorex.ellicia.master.FortBattleStartPosition[] startPosition)
		{
			for (int i = 0; i < startPosition.Length; i++)
			{
				this.teamInfo[i].startPosition = startPosition[i];
			}
		}

		/// <summary>
		/// team is 1-based: mode 1 and warpToStartPoint read teamInfo[pcTeam - 1], and isEnemy
		/// treats 1 and 2 as the two sides.
		/// </summary>
		public void setPcTeam(int team)
		{
			this.pcTeam = team;
		}

		/// <summary>
		/// winTeam is later compared directly with pcTeam, so both must use the same team
		/// numbering. Movement and control are locked before mode 6 takes over.
		/// </summary>
		public void gameSet(int winTeam)
		{
			this.gameSetPacketReceivedFlag = true;
			this.winTeam = winTeam;
			this.fieldScene.fieldEvent.moveLock();
			this.fieldScene.setLockingControl(true);
			this.changeMode(6);
		}

		/// <summary>
		/// Locks control and queues mode 8, which sends the quit request for mRoomData's room, so
		/// start must have received room data.
		/// </summary>
		public void gameQuit()
		{
			this.fieldScene.setLockingControl(true);
			this.changeMode(8);
		}

		/// <summary>
		/// Each call does nothing once isActive is false, which mode 10 sets.
		/// </summary>
		public void update()
		{
			if (this.isActive)
			{
				// While a party is still recorded, every call tries to leave it. The connector's
				// isExists(8, 6) result decides whether another PartyLeaveSet is queued.
				if (com.garnorex.ellicia.data.field.FieldData.PARTY.data != null)
				{
					Tools.trace("player is a member of a party");
					Tools.trace("player leaves from the party absolutely");
					if (!NetworkThread.gameServerTCPConnector.isExists(8, 6))
					{
						Tools.trace("send packet of leaving party");
						com.garnorex.ellicia.network.protocol.set.PartyLeaveSet set = new com.garnorex.ellicia.network.protocol.set.PartyLeaveSet();
						NetworkThread.gameServerTCPConnector.add(set);
					}
				}
				// A mode queued by changeMode is applied here, at the start of the next call. This
				// resets modeStartTime and sets modeInitFlag, so the new case runs its setup block
				// once.
				if (this.nextMode != -1)
				{
					this.mode = this.nextMode;
					this.modeInitFlag = true;
					this.modeStartTime = SystemTool.currentTimeMillis();
					this.nextMode = -1;
				}
				// Banners are drained before the mode logic, in every mode.
				this.checkPlayEffectObj();
				switch (this.mode)
				{
					// Mode 0 keeps the dead dialog closed and locks control, then moves straight
					// to mode 1.
					case 0:
					if (!this.modeInitFlag)
					{
						break;
					}
					this.modeInitFlag = false;
					this.fieldScene.pc.closeDeadDialogAbsolutely = true;
					this.fieldScene.setLockingControl(true);
					this.changeMode(1);
					break;
					case 1:
					if (!this.modeInitFlag)
					{
						break;
					}
					this.modeInitFlag = false;
					// Needs setPcTeam and setStartPositions to have run: pcTeam 1 reads
					// teamInfo[0] and pcTeam 2 reads teamInfo[1].
					com.garnorex.ellicia.master.FortBattleStartPosition startPosition = this.teamInfo[this.pcTeam - 1].startPosition;
					this.fieldScene.reservedMasterFieldId = startPosition.fieldId;
					com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.mstFieldId = startPosition.fieldId;
					com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.x = startPosition.x;
					com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.y = startPosition.y;
					com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.z = startPosition.z;
					Tools.trace("in FieldFortBattle");
					Tools.trace("FieldData.player_position.x=" + com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.x.ToString());
					Tools.trace("FieldData.player_position.y=" + com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.y.ToString());
					Tools.trace("FieldData.player_position.z=" + com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.z.ToString());
					com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.degree = startPosition.direction;
					// The footstep copies the start position so it can be handed to both periodic
					// position senders as a field change, alongside the direct setPosition and
					// degree on the player character.
					com.garnorex.ellicia.character.log.Footstep footstep = new com.garnorex.ellicia.character.log.Footstep();
					footstep.x = com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.x;
					footstep.y = com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.y;
					footstep.z = com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.z;
					footstep.degree = com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.degree;
					this.fieldScene.pc.setPosition(footstep.x, footstep.y, footstep.z);
					this.fieldScene.pc.degree = footstep.degree;
					this.fieldScene.periodicConnect.playerSavePosition.setFieldChange(footstep);
					this.fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(footstep);
					this.changeMode(2);
					break;
					case 2:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.fieldScene.pc.absolutelyRecoverHpSpFlag = true;
							AudioManager.Init("res/sound/FortBattleSound.dat");
							// The loop bound 1 equals IMAGE_MAX, and only slot 0
							// (IMAGE_CRYSTAL_PERCENT_GAUGE) has a file.
							for (int num = 0; num < 1; num++)
							{
								string text = null;
								if (num == 0)
								{
									text = "crystalPercentGauge.png";
								}
								if (text != null)
								{
									this.image[num] = com.garnorex.ellicia.media.ImageManager.createImage("smartphone_fortbattle/" + text);
								}
							}
						}
						// Stays in mode 2 until every image has finished loading and no script
						// object is animating. The setup block above does not rerun while it
						// waits.
						if (!(GameThread.mScriptObjManager.checkAllReadImageFinished() && !GameThread.mScriptObjManager.checkAnyAnimatingObj()))
						{
							Tools.trace("waiting to finish to read all images");
							break;
						}
						this.changeMode(3);
						break;
					}
					case 3:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							// Setup switches the chat modes for the battle, backs up and strips
							// the player's gear, and snapshots the connection count to wait from.
							com.garnorex.ellicia.ui.field.ChatWindow.createChatModeList(true);
							this.initializeCharacterData();
							this.scriptObjRef = null;
							this.startWaitingPeriodicConnection();
						}
						// Leaves only after two more periodic connections, at least 4000 ms in
						// mode 3 and no running animation. For example, a snapshot of 10 needs
						// connectedCount 12.
						if (this.checkWaitingPeriodicConnection(0))
						{
							long num2 = SystemTool.currentTimeMillis() - this.modeStartTime;
							if (num2 >= 4000L)
							{
								if (this.scriptObjRef != null)
								{
									this.scriptObjRef.setDelete();
								}
								if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
								{
									this.changeMode(4);
								}
							}
						}
						break;
					}
					case 4:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.drawUiFlag = true;
							// Re-equips only the items the bag reports as equipped, after mode 3
							// removed all gear.
							this.searchAndEquipItems();
							this.countDownCount = 0;
							// A rejoining player skips the countdown and enters the live battle on
							// the next update.
							if (this.reenterFlag)
							{
								this.changeMode(5);
								return;
							}
						}
						long num3 = SystemTool.currentTimeMillis() - this.modeStartTime;
						// Countdown step length in ms: "3" shows on entry, "2" at 1600, "1" at
						// 3200, and mode 5 is queued at 4800. Each step plays the countdown sound
						// and passes 800 to drawImageMessage.
						int num4 = 1600;
						if (this.countDownCount == 0)
						{
							this.countDownCount = 1;
							Tools_common.drawImageMessage("smartphone_fortbattle", "count_3.png", -1, 800);
							this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.COUNTDOWN);
						}
						else
						{
							if (this.countDownCount == 1 && num3 >= num4)
							{
								this.countDownCount = 2;
								Tools_common.drawImageMessage("smartphone_fortbattle", "count_2.png", -1, 800);
								this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.COUNTDOWN);
							}
							else
							{
								if (this.countDownCount == 2 && num3 >= num4 * 2)
								{
									this.countDownCount = 3;
									Tools_common.drawImageMessage("smartphone_fortbattle", "count_1.png", -1, 800);
									this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.COUNTDOWN);
								}
								else
								{
									if (this.countDownCount == 3 && num3 >= num4 * 3)
									{
										this.countDownCount = 4;
										this.changeMode(5);
									}
									else
									{
										// Between countdown steps, the battle starts only once the
										// full countdown time has passed and no animation is
										// playing.
										if (num3 >= num4 * 3 && !GameThread.mScriptObjManager.checkAnyAnimatingObj())
										{
											this.changeMode(5);
										}
									}
								}
							}
						}
						break;
					}
					// Mode 5 is the live battle. Its setup shows the start banner, allows the dead
					// dialog again and unlocks control; afterwards it idles until gameSet or
					// gameQuit queues another mode.
					case 5:
					if (this.modeInitFlag)
					{
						this.modeInitFlag = false;
						this.fieldScene.pc.closeDeadDialogAbsolutely = false;
						Tools_common.drawImageMessage("smartphone_fortbattle", "battlestart.png", -1, 2000);
						this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.CRYSTALBATTLE_START);
						this.fieldScene.setLockingControl(false);
					}
					break;
					// Mode 6 ends any open dialog or running script, hides the target view and
					// closes the field menu, then waits for animations to finish.
					case 6:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.fieldScene.pc.closeDeadDialogAbsolutely = true;
							this.closeAllDialogAndEndScript();
							this.fieldScene.targetModeView.startHide();
							this.fieldScene.fieldMenu.close(this.fieldScene);
						}
						if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
						{
							this.changeMode(7);
						}
						break;
					}
					case 7:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.fieldScene.bgm.stop();
							// In either branch the emote comes from GameThread.random.nextInt(2):
							// zero picks the first emotion of the pair.
							if (this.pcTeam == this.winTeam)
							{
								Tools_common.drawImageMessage("smartphone_fortbattle", "youwin.png", -1, 5000);
								this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.JINGLE_WIN);
								if (GameThread.random.nextInt(2) == 0)
								{
									this.fieldScene.pc.playEmotion(com.garnorex.ellicia.character.log.EmotionLog.TYPE_GUTSPOSE);
								}
								else
								{
									this.fieldScene.pc.playEmotion(com.garnorex.ellicia.character.log.EmotionLog.TYPE_JUMP);
								}
							}
							else
							{
								Tools_common.drawImageMessage("smartphone_fortbattle", "youlose.png", -1, 5000);
								this.fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.JINGLE_LOSE);
								if (GameThread.random.nextInt(2) == 0)
								{
									this.fieldScene.pc.playEmotion(com.garnorex.ellicia.character.log.EmotionLog.TYPE_DISAPPONTED);
								}
								else
								{
									this.fieldScene.pc.playEmotion(com.garnorex.ellicia.character.log.EmotionLog.TYPE_KNEEDOWN);
								}
							}
						}
						// Waits until no script object animates, then unlocks the movement locked
						// in gameSet and goes to mode 9.
						bool flag30 = false;
						if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
						{
							flag30 = true;
						}
						if (!flag30)
						{
							break;
						}
						this.fieldScene.fieldEvent.moveUnlock();
						this.changeMode(9);
						break;
					}
					// Mode 8 hides the battle UI and sends a FortBattleQuitSet for the current
					// room, then polls its isEnd on each update before going to mode 9.
					case 8:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.drawUiFlag = false;
							this.closeAllDialogAndEndScript();
							this.fieldScene.pc.closeDeadDialogAbsolutely = true;
							string roomIdStr = this.mRoomData.roomIdStr;
							this.fortBattleQuitSet = new com.garnorex.ellicia.network.protocol.set.FortBattleQuitSet(roomIdStr);
							NetworkThread.gameServerTCPConnector.add(this.fortBattleQuitSet);
						}
						bool isEnd = this.fortBattleQuitSet.isEnd;
						if (isEnd)
						{
							this.changeMode(9);
							this.fortBattleQuitSet = null;
						}
						break;
					}
					// Mode 9 undoes the battle setup: it restores normal chat modes, re-requests
					// player data, clears team membership and disposes the gauge image. It then
					// waits for two more periodic connections, as mode 3 does.
					case 9:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							this.drawUiFlag = false;
							this.fieldScene.pc.closeDeadDialogAbsolutely = false;
							com.garnorex.ellicia.ui.field.ChatWindow.createChatModeList(false);
							this.restoreCharacterData();
							for (com.garnorex.ellicia.character.CharacterBase characterBase = this.fieldScene.allCharacterList.character; characterBase != null; characterBase = characterBase.next)
							{
								characterBase.resetFortBattleTeam();
							}
							for (int num5 = 0; num5 < 1; num5++)
							{
								if (this.image[num5] != null)
								{
									this.image[num5].dispose();
									this.image[num5] = null;
								}
							}
							this.startWaitingPeriodicConnection();
						}
						if (this.checkWaitingPeriodicConnection(0))
						{
							this.changeMode(FieldFortBattle.MODE_FINALIZE2);
						}
						break;
					}
					// Mode 10 restores the equipment and avatars backed up in
					// initializeCharacterData and clears script objects once. The rest runs on the
					// same call and clears isActive, so update() stops after it.
					case 10:
					{
						if (this.modeInitFlag)
						{
							this.modeInitFlag = false;
							com.garnorex.ellicia.character.model.PCModel pcmodel = (com.garnorex.ellicia.character.model.PCModel)this.fieldScene.pc.model;
							pcmodel.restoreBackupEquipmentsAndAvatars();
							GameThread.mScriptObjManager.deleteAllObj();
							GameThread.mScriptObjManager.deleteAllImage();
						}
						this.fieldScene.pc.absolutelyRecoverHpSpFlag = true;
						this.fieldScene.setLockingControl(false);
						this.deleteAllEffectObj();
						this.fieldScene.targetModeView.endHide();
						this.isActive = false;
						Tools.trace("fieldFortBattle.isActive become false");
						Tools.trace("the fortbattle has finished");
						break;
					}
				}
			}
		}

		/// <summary>
		/// Closes every dialog. If the player has a running script, it also drops it, restores the
		/// all-characters view, removes the camera script and resets the chat window offset.
		/// </summary>
		private void closeAllDialogAndEndScript()
		{
			this.fieldScene.dialog.closeAll();
			if (this.fieldScene.pc.scriptData != null)
			{
				this.fieldScene.pc.scriptData = null;
				this.fieldScene.allCharacterList.setView(com.garnorex.ellicia.character.AllCharacterList.VIEW_ALL, true);
				this.fieldScene.fieldCamera.script = null;
				NewChatWindow.resetOffsetFlag();
			}
		}

		/// <summary>
		/// Snapshots connectedCount for checkWaitingPeriodicConnection to compare against.
		/// </summary>
		private void startWaitingPeriodicConnection()
		{
			this.connectionCheckStartCount = NetworkThread.gameServerTCPConnector.connectedCount;
		}

		/// <summary>
		/// True once connectedCount has grown by at least 2 + addWaitCount since the snapshot. With
		/// snapshot 5 and addWaitCount 0 it turns true at 7.
		/// </summary>
		private bool checkWaitingPeriodicConnection(int addWaitCount = 0)
		{
			Tools.trace("checkWaitingConnection:waitStartCount=" + this.connectionCheckStartCount.ToString() + " currentCount=" + NetworkThread.gameServerTCPConnector.connectedCount.ToString());
			bool flag = NetworkThread.gameServerTCPConnector.connectedCount >= this.connectionCheckStartCount + 2 + addWaitCount;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The backup must come before the take-off calls, since mode 10 restores from it.
		/// </summary>
		private void initializeCharacterData()
		{
			if (this.fieldScene.pc.isMounting())
			{
				this.fieldScene.pc.unmount();
			}
			com.garnorex.ellicia.data.field.FieldData.requestPlayerDataForFortbattle();
			com.garnorex.ellicia.character.model.PCModel pcmodel = (com.garnorex.ellicia.character.model.PCModel)this.fieldScene.pc.model;
			pcmodel.createBackupEquipmentsAndAvatars();
			pcmodel.takeOffEquipment();
			pcmodel.takeOffAvatar();
		}

		/// <summary>
		/// Makes two passes over the item bag's linked list: the first counts category 1 items to
		/// size the array, the second fills it. Each item the bag reports as equipped is then put
		/// on the model, and the model's full equipment list is sent to playerEquipSet after each
		/// one. With no category 1 items nothing is equipped.
		/// </summary>
		private void searchAndEquipItems()
		{
			int num = 0;
			for (com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (item.getMaster().categoryId == 1)
				{
					num++;
				}
			}
			com.garnorex.ellicia.item.Item[] array = new com.garnorex.ellicia.item.Item[num];
			num = 0;
			for (com.garnorex.ellicia.item.Item item2 = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (item2.getMaster().categoryId == 1)
				{
					array[num] = item2;
					num++;
				}
			}
			Tools.trace("the player has " + array.Length.ToString() + " items in equipments category");
			for (int i = 0; i < array.Length; i++)
			{
				Tools.trace("item[" + i.ToString() + "]=" + array[i].getName());
			}
			for (int j = 0; j < array.Length; j++)
			{
				if (com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.isEquip(array[j]))
				{
					((com.garnorex.ellicia.character.model.PCModel)this.fieldScene.pc.model).setEquipment(array[j]);
					this.fieldScene.periodicConnect.playerEquipSet.set(((com.garnorex.ellicia.character.model.PCModel)this.fieldScene.pc.model).getEquipments());
				}
			}
		}

		/// <summary>
		/// Unlike initializeCharacterData it leaves equipment alone; that restore happens in mode
		/// 10.
		/// </summary>
		private void restoreCharacterData()
		{
			if (this.fieldScene.pc.isMounting())
			{
				this.fieldScene.pc.unmount();
			}
			com.garnorex.ellicia.data.field.FieldData.requestPlayerDataForFortbattle();
		}

		/// <summary>
		/// Only queues the mode, and update() applies it on its next call. If two changeMode calls
		/// happen before then, the later one wins.
		/// </summary>
		private void changeMode(int nextMode)
		{
			this.nextMode = nextMode;
		}

		/// <summary>
		/// Here team is a 0-based teamInfo index, unlike pcTeam. The name is first removed from
		/// every team that has it, so a rejoin moves the player instead of listing them twice.
		/// </summary>
		public void addReenterPlayer(string name, int team)
		{
			for (int i = 0; i < 2; i++)
			{
				int num = this.teamInfo[i].searchPlayerFromName(name);
				if (num != -1)
				{
					this.teamInfo[i].deleteMember(num);
				}
			}
			this.teamInfo[team].addMember(name);
		}

		/// <summary>
		/// Returns the 0-based index of the team holding name, checking team 0 first, or -1 if no
		/// filled team has it.
		/// </summary>
		public int searchTeamFromName(string name)
		{
			int num = -1;
			for (int i = 0; i < 2; i++)
			{
				if (this.teamInfo[i] != null)
				{
					int num2 = this.teamInfo[i].searchPlayerFromName(name);
					if (num2 != -1)
					{
						num = i;
						break;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// With pcTeam 1 it searches teamInfo[1], otherwise teamInfo[0]. Names on the player's own
		/// team, or on no team, give false.
		/// </summary>
		public bool isEnemy(string playerName)
		{
			int num;
			if (this.pcTeam == 1)
			{
				num = 2;
			}
			else
			{
				num = 1;
			}
			if (this.teamInfo[num - 1].searchPlayerFromName(playerName) != -1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the team start position only into FieldData and reservedMasterFieldId. Unlike
		/// mode 1, it does not move the player character or notify the periodic senders.
		/// </summary>
		public void warpToStartPoint()
		{
			int num = this.pcTeam - 1;
			this.fieldScene.reservedMasterFieldId = this.teamInfo[num].startPosition.fieldId;
			com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.mstFieldId = this.teamInfo[num].startPosition.fieldId;
			com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.x = this.teamInfo[num].startPosition.x;
			com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.y = this.teamInfo[num].startPosition.y;
			com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.z = this.teamInfo[num].startPosition.z;
			com.garnorex.ellicia.data.field.FieldData.PLAYER_POSITION.degree = this.teamInfo[num].startPosition.direction;
		}

		/// <summary>
		/// True only while the battle is active and drawUiFlag is set; mode 4 turns the flag on and
		/// modes 8 and 9 turn it off.
		/// </summary>
		public bool isDrawUi()
		{
			bool flag = this.isActive && this.drawUiFlag;
			bool result;
			if (flag)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Empties the banner queue without playing anything.
		/// </summary>
		private void deleteAllEffectObj()
		{
			for (int i = 0; i < this.fortBattleEffectObj.Length; i++)
			{
				if (this.fortBattleEffectObj[i] != null)
				{
					this.fortBattleEffectObj[i] = null;
				}
			}
		}

		/// <summary>
		/// Appends to the first empty slot of the eight-slot queue. When every slot is full the
		/// banner is dropped with a trace.
		/// </summary>
		public void registerEffectObj(FortBattleEffectObj _effectObj)
		{
			bool flag = false;
			for (int i = 0; i < this.fortBattleEffectObj.Length; i++)
			{
				if (this.fortBattleEffectObj[i] == null)
				{
					this.fortBattleEffectObj[i] = _effectObj;
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				Tools.trace("fieldFortBattle:registerEffectObj:can't find blank effectObj");
			}
		}

		/// <summary>
		/// Plays at most one banner per call, and only while nothing is animating: the first queued
		/// entry is shown with its sound, if any, then later entries shift left. For example, [A,
		/// B, C, null...] plays A and becomes [B, C, null...].
		/// </summary>
		private void checkPlayEffectObj()
		{
			if (!GameThread.mScriptObjManager.checkAnyAnimatingObj())
			{
				int num = -1;
				for (int i = 0; i < this.fortBattleEffectObj.Length; i++)
				{
					if (this.fortBattleEffectObj[i] != null)
					{
						Tools_common.drawImageMessage("smartphone_fortbattle", this.fortBattleEffectObj[i].getFileName(), -1, 2000);
						bool soundFlag = this.fortBattleEffectObj[i].getSoundFlag();
						if (soundFlag)
						{
							Integer seNum = new Integer(this.fortBattleEffectObj[i].getSoundNum());
							this.fieldScene.sePlayer.play(seNum);
						}
						this.fortBattleEffectObj[i] = null;
						num = i;
						break;
					}
				}
				if (num != -1)
				{
					for (int j = num; j < this.fortBattleEffectObj.Length - 1; j++)
					{
						this.fortBattleEffectObj[j] = this.fortBattleEffectObj[j + 1];
					}
					this.fortBattleEffectObj[this.fortBattleEffectObj.Length - 1] = null;
				}
			}
		}

		/// <summary>
		/// Set by start when a reenterRoom is given; mode 4 uses it to skip the countdown.
		/// </summary>
		private bool reenterFlag;

		public bool isActive;

		/// <summary>
		/// The current MODE_ value; nextMode is -1 when no change is pending.
		/// </summary>
		private int mode;

		private int nextMode = -1;

		/// <summary>
		/// True only for the first update after a mode change, letting each case run its setup
		/// once.
		/// </summary>
		private bool modeInitFlag;

		/// <summary>
		/// currentTimeMillis when the current mode began; the waits in modes 3 and 4 measure from
		/// it.
		/// </summary>
		private long modeStartTime;

		public const int TEAM_MAX = 2;

		/// <summary>
		/// Matches the 20-slot member list that each TeamInfo allocates.
		/// </summary>
		public const int TEAM_MEMBER_MAX = 20;

		/// <summary>
		/// Countdown progress: 0 means nothing shown, 1 to 3 follow "3", "2" and "1", and 4 means
		/// mode 5 was queued.
		/// </summary>
		private int countDownCount;

		/// <summary>
		/// The player's 1-based team, set by setPcTeam.
		/// </summary>
		public int pcTeam;

		/// <summary>
		/// Indexed 0 and 1, and rebuilt by start when room data is given.
		/// </summary>
		public TeamInfo[] teamInfo = new TeamInfo[2];

		/// <summary>
		/// Cleared by start and set by gameSet.
		/// </summary>
		public bool gameSetPacketReceivedFlag;

		public com.garnorex.ellicia.framework.scene.FieldScene fieldScene;

		private int winTeam;

		private ScriptObj scriptObjRef;

		private int generalSetCount;

		private int connectionCheckStartCount;

		private System.Threading.Thread loginThread;

		private long lastEffectObjTime;

		private bool drawUiFlag;

		private com.garnorex.ellicia.ui.dialog.field.FortBattleRoom mRoomData;

		/// <summary>
		/// Kept from the send in mode 8 through the isEnd polling that follows.
		/// </summary>
		private com.garnorex.ellicia.network.protocol.set.FortBattleQuitSet fortBattleQuitSet;

		/// <summary>
		/// One slot per IMAGE_ constant, loaded in mode 2 and disposed in mode 9.
		/// </summary>
		public com.tordetra.ui.Image[] image = new com.tordetra.ui.Image[1];

		/// <summary>
		/// Pending banners, kept packed toward index 0 by registerEffectObj and checkPlayEffectObj.
		/// </summary>
		private FortBattleEffectObj[] fortBattleEffectObj = new FortBattleEffectObj[8];

		private const int MODE_MOVE_TO_ARENA = 0;

		private const int MODE_SET_START_POSITION = 1;

		private const int MODE_INIT = 2;

		private const int MODE_WAITING_START = 3;

		private const int MODE_STARTING_COUNTDOWN = 4;

		private const int MODE_NORMAL = 5;

		private const int MODE_GAMESET = 6;

		private const int MODE_GAMESET2 = 7;

		private const int MODE_GAMEQUIT = 8;

		private const int MODE_FINALIZE = 9;

		private const int MODE_FINALIZE2 = 10;

		public const int IMAGE_CRYSTAL_PERCENT_GAUGE = 0;

		private const int IMAGE_MAX = 1;
	}
}
