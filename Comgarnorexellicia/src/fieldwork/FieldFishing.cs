/*
 * Runs a client-side fishing session at a fishing spot: start picks the bait entry that matches
 * the configured item, update moves the session through casting, the minigame and the wrap-up,
 * control turns a key push into a catch attempt, and draw shows a bobbing bait gauge. The minigame
 * waits, then rolls a bite chance that grows after each miss, sometimes shows a fake bite, and
 * then opens a short hit window. The outcome is queued to the game server as a PlayerFieldWorkSet
 * after one bait is removed from the local bag. In auto mode the catch is rolled at 80% and the
 * session recasts while bait remains.
 */
using System;

namespace com.garnorex.ellicia.fieldwork
{
	using EmotionLog = com.garnorex.ellicia.character.log.EmotionLog;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using Ellicia = com.garnorex.ellicia.Ellicia;
	using GameThread = com.garnorex.ellicia.GameThread;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MasterFishingCostItem = com.garnorex.ellicia.master.item.MasterFishingCostItem;
	using MasterFishingPlace = com.garnorex.ellicia.master.events.MasterFishingPlace;
	using Item = com.garnorex.ellicia.item.Item;
	using NetworkThread = com.garnorex.ellicia.NetworkThread;
	using PlayerFieldWorkSet = com.garnorex.ellicia.network.protocol.set.player.PlayerFieldWorkSet;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;

	using Graphics = com.tordetra.ui.Graphics;
	public class FieldFishing
	{
		/// <summary>
		/// Outer phases, held in step and advanced by update: the cast emotion, waiting for the
		/// cast animation, the minigame, then the wrap-up.
		/// </summary>
		private static sbyte STEP_START = 1;
		private static sbyte STEP_CASTING = 2;
		private static sbyte STEP_GAME = 3;
		private static sbyte STEP_FINISH = 4;

		/// <summary>
		/// Minigame phases, held in gameStep; frameCount is reset to zero whenever gameStep
		/// changes, so each phase times itself from its own start.
		/// </summary>
		private static sbyte GAME_START = 1;
		private static sbyte GAME_WAIT = 2;
		private static sbyte GAME_FAKE = 3;
		private static sbyte GAME_FISHING = 4;
		private static sbyte GAME_END = 5;

		public bool isActive;
		private FieldScene fieldScene;
		private MasterFishingPlace master;
		private MasterFishingCostItem costItem;

		private sbyte step;
		private sbyte gameStep;
		private int frameCount;
		/// <summary>
		/// Bite chance in percent, compared against nextInt(100); it starts at the bait's firstOdds
		/// and grows by addOdds after each missed roll.
		/// </summary>
		private int odds;

		/// <summary>
		/// Set by control on a key push; minigame treats it as a catch attempt, and in auto mode it
		/// also stops the recast loop in STEP_FINISH.
		/// </summary>
		private bool isSelect;
		/// <summary>
		/// True only while frameCount is 26 to 30 in GAME_FISHING; a manual key push then counts as
		/// a catch.
		/// </summary>
		private bool isHit;

		/// <summary>
		/// Last request sent to the server; start does not clear it, so GAME_START waits for it to
		/// report isEnd, and in manual mode a non-null value blocks a second failure send.
		/// </summary>
		private PlayerFieldWorkSet playerFieldWorkSet;

		private byte[] waitPositions = new byte[] {0, 0, 1, 1, 2, 2, 1, 1};
		private byte[] fakePositions = new byte[] {0, 5, 10, 15, 20, 25, 25, 20, 15, 10, 5};
		/// <summary>
		/// Frames 26 to 30 here hold offsets 95 to 100, the deepest dip of the bait, which lines up
		/// with the hit window in minigame.
		/// </summary>
		private byte[] fishingPositions = new byte[] {0, 5, 10, 15, 20, 25, 25, 20, 15, 10, 5, 0, 5, 10, 15, 20, 25, 25, 20, 15, 10, 5, 0, 20, 40, 80, 95, 98, 100, 98, 95, 80, 60, 40, 20};

		public FieldFishing(FieldScene fs)
		{
			fieldScene = fs;

			isActive = false;
			playerFieldWorkSet = null;
		}

		public virtual void create()
		{
		}

		public virtual void dispose()
		{
		}

		/// <summary>
		/// If no cost entry matches the configured bait item, costItem stays null and odds stay at
		/// 0, so no bite can ever be rolled.
		/// </summary>
		public virtual void start(MasterFishingPlace mst)
		{
			if(fieldScene.pc.isMounting())
			{
				fieldScene.pc.unmount();
			}
			master = mst;

			costItem = null;
			for(int i=0 ; i<master.costItems.Length ; i++)
			{
				if(FieldData.FIELD_WORK.fishing.itemId == master.costItems[i].mstItemId)
				{
					costItem = master.costItems[i];
					break;
				}
			}

			isActive = true;
			step = STEP_START;
		}

		public virtual void control()
		{
			// Input is ignored while a dialog or the field menu is open, and outside STEP_GAME.
			if(isActive && !fieldScene.dialog.isActive() && !fieldScene.fieldMenu.isActive)
			{
				if(STEP_GAME == step)
				{
					if(Key.isKeyPush(20))
					{
						isSelect = true;
					}
				}
			}
		}

		/// <summary>
		/// Removes one of the player's cost items locally and queues the result with that item's
		/// id; if the bag has no such item, nothing is sent and playerFieldWorkSet keeps its
		/// previous value.
		/// </summary>
		private void sendFishing(bool isSuccess)
		{
			Item hexa_playerFishingCostItem = FieldData.PLAYER_ITEMBAG.findMasterId(costItem.mstItemId);
			if(hexa_playerFishingCostItem != null)
			{
				FieldData.PLAYER_ITEMBAG.discard2(hexa_playerFishingCostItem, 1);
				playerFieldWorkSet = new PlayerFieldWorkSet(master.mstFieldWorkId, hexa_playerFishingCostItem.id, FieldData.FIELD_WORK.fishing.isAuto, isSuccess);
				NetworkThread.gameServerTCPConnector.add(playerFieldWorkSet);
			}
		}

		private void minigame()
		{
			// A key push ends the round at once: only a manual push inside the hit window sends a
			// success, and any other push, including any push in auto mode, shows the failure
			// emotion without sending anything.
			if(isSelect)
			{
				EmotionLog hexa_emotionLog = new EmotionLog();
				if(!FieldData.FIELD_WORK.fishing.isAuto && isHit)
				{
					// 釣り上げ成功
					sendFishing(true);
					hexa_emotionLog.type = EmotionLog.TYPE_FISHING_FINISH;
				}
				else
				{
					// 釣り上げ失敗
					hexa_emotionLog.type = EmotionLog.TYPE_FISHING_FAILED;
				}
				fieldScene.pc.playEmotion(hexa_emotionLog.type);
				fieldScene.periodicConnect.playerEmotionLogSet.set(hexa_emotionLog);
				fieldScene.pc.condition = 1;

				step = STEP_FINISH;
				return;
			}

			// frameCount advances by the game thread's frameCount value on each call rather than
			// by one.
			frameCount += Ellicia.gameThread.frameCount;
			if(GAME_START == gameStep)
			{
				// Clears the finished request from the previous cast so the wait below can end; a
				// request still in flight holds the minigame in GAME_START.
				if(playerFieldWorkSet != null && playerFieldWorkSet.isEnd)
				{
					playerFieldWorkSet = null;
				}
				if(30 <= frameCount && playerFieldWorkSet == null)
				{
					gameStep = GAME_WAIT;
					frameCount = 0;
				}
			}
			else if(GAME_WAIT == gameStep)
			{
				// After hitDelay*10 frames one bite roll is made; for example, firstOdds 10 and
				// addOdds 5 give 10%, then 15%, then 20%. A missed roll has a 25% chance of a fake
				// bite; otherwise the wait restarts.
				if(master.hitDelay * 10 <= frameCount)
				{
					if(GameThread.random.nextInt(100) < odds)
					{
						gameStep = GAME_FISHING;
					}
					else
					{
						if(costItem != null)
						{
							odds += costItem.addOdds;
						}
						if(GameThread.random.nextInt(100) < 25)
						{
							gameStep = GAME_FAKE;
						}
					}
					frameCount = 0;
				}
			}
			else if(GAME_FAKE == gameStep)
			{
				// A fake bite lasts one pass of fakePositions (11 frames), then returns to waiting
				// without changing odds.
				if(fakePositions.Length <= frameCount)
				{
					gameStep = GAME_WAIT;
					frameCount = 0;
				}
			}
			else if(GAME_FISHING == gameStep)
			{
				// Frames 0 to 25 and frames after 30 are outside the hit window; only frames 26 to
				// 30 set isHit.
				if(26 <= frameCount)
				{
					if(30 < frameCount)
					{
						isHit = false;

						// Auto mode does not wait for input: the first frame after the window
						// rolls an 80% success and finishes.
						if(FieldData.FIELD_WORK.fishing.isAuto)
						{
							// オート
							EmotionLog hexa_emotionLog = new EmotionLog();
							if(GameThread.random.nextInt(100) < 80)
							{
								// 釣り上げ成功
								sendFishing(true);
								hexa_emotionLog.type = EmotionLog.TYPE_FISHING_FINISH;
							}
							else
							{
								// 釣り上げ失敗
								sendFishing(false);
								hexa_emotionLog.type = EmotionLog.TYPE_FISHING_FAILED;
							}
							fieldScene.pc.playEmotion(hexa_emotionLog.type);
							fieldScene.periodicConnect.playerEmotionLogSet.set(hexa_emotionLog);
							fieldScene.pc.condition = 1;

							step = STEP_FINISH;
							return;
						}
						// In manual mode, if no push came during the window, one failure is sent
						// and the bait is used up; the null check stops later frames from sending
						// again.
						if(playerFieldWorkSet == null)
						{
							// マニュアル
							sendFishing(false);
						}

						// After the 35-frame reel animation the game enters GAME_END, which has no
						// branch above, so only a key push moves the session on to STEP_FINISH.
						if(fishingPositions.Length <= frameCount)
						{
							gameStep = GAME_END;
							frameCount = 0;
						}
					}
					else
					{
						isHit = true;
					}
				}
				else
				{
					isHit = false;
				}
			}
		}

		public virtual void update()
		{
			if(isActive)
			{
				if(STEP_START == step)
				{
					// When playEmotion returns false the step does not change, so the cast is
					// tried again on the next update.
					if(fieldScene.pc.playEmotion(EmotionLog.TYPE_FISHING_CAST))
					{
						EmotionLog hexa_emotionLog = new EmotionLog();
						hexa_emotionLog.type = EmotionLog.TYPE_FISHING_CAST;
						fieldScene.periodicConnect.playerEmotionLogSet.set(hexa_emotionLog);
						fieldScene.pc.condition = 6;

						// 釣りスポットを向く
						Vector3D pos = new Vector3D(master.x, master.y, master.z);
						fieldScene.pc.degree = VectorUtil.get2DDegree(fieldScene.pc.position, pos);

						step = STEP_CASTING;
					}
				}
				else if(STEP_CASTING == step)
				{
					// Waits until the cast action and any reserved action have finished before
					// starting the minigame with fresh odds.
					if(fieldScene.pc.action == null && fieldScene.pc.reserveAction == null)
					{
						step = STEP_GAME;
						gameStep = GAME_START;
						frameCount = 0;
						if(costItem != null)
						{
							odds = costItem.firstOdds;
						}
						else
						{
							odds = 0;
						}
						isSelect = false;
						isHit = false;
					}
				}
				else if(STEP_GAME == step)
				{
					// In manual mode the minigame pauses while a dialog is open; auto mode keeps
					// running.
					if(FieldData.FIELD_WORK.fishing.isAuto || !fieldScene.dialog.isActive())
					{
						minigame();
					}
				}
				else if(STEP_FINISH == step)
				{
					if(fieldScene.pc.action == null && fieldScene.pc.reserveAction == null)
					{
						// A request marked unsuccessful triggers the bait-taken system message
						// when Chat.isFilter returns true for system logs.
						if(playerFieldWorkSet != null && !playerFieldWorkSet.isSuccess)
						{
							if(Chat.isFilter(ChatLog.TYPE_SYSTEM))
							{
								FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "餌をとられた", ChatLog.TYPE_SYSTEM));
							}
						}
						// Auto mode recasts through start while the configured bait is still in
						// the bag; a key push during the round (isSelect) or running out of bait
						// ends the session.
						if(FieldData.FIELD_WORK.fishing.isAuto)
						{
							Item hexa_item = FieldData.PLAYER_ITEMBAG.findMasterId(FieldData.FIELD_WORK.fishing.itemId);
							if(hexa_item != null)
							{
								if(isSelect)
								{
									isActive = false;
								}
								else
								{
									start(master);
								}
							}
							else
							{
								isActive = false;
							}
						}
						else
						{
							isActive = false;
						}
					}
				}
			}
		}

		public virtual void draw(Graphics g)
		{
			// Nothing is drawn while the UI no-draw option is on.
			if(Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_NODRAW - 1].value)
			{
				return;
			}
			if(isActive)
			{
				if(STEP_GAME == step)
				{
					byte[] positions = null;
					// START, WAIT and END share the small waitPositions bob; indexing with
					// frameCount % length keeps the index in range for any frame count.
					if(GAME_START == gameStep)
					{
						positions = waitPositions;
					}
					else if(GAME_WAIT == gameStep)
					{
						positions = waitPositions;
					}
					else if(GAME_FAKE == gameStep)
					{
						positions = fakePositions;
					}
					else if(GAME_FISHING == gameStep)
					{
						positions = fishingPositions;
					}
					else if(GAME_END == gameStep)
					{
						positions = waitPositions;
					}
					if(positions != null)
					{
						// offsetX shifts the whole gauge 38 pixels left; the bait is drawn at 88
						// plus the table offset, so larger values move it further down the blue
						// bar.
						int offsetX = -38;
						int offsetY = 0;
						ImagePanel.drawPanel(g, 13 + offsetX, 50 + offsetY, 19, 160, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
						g.setColor(Graphics.getColorOfRGB(0, 0, 255));
						g.fillRect(16 + offsetX, 100 + offsetY, 13, 107);
						ImageUI.fishingBait.draw(g, 18 + offsetX, 88 + offsetY + positions[frameCount % positions.Length]);
					}
				}
			}
			else
			{
				if(fieldScene.fieldEvent.isFishing())
				{
					_ = fieldScene.target.character;
				}
			}
		}
	}

}
