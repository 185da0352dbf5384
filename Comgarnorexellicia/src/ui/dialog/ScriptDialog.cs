/*
 * Runs an NPC script as a dialog over the field scene. The constructor looks up the script's byte
 * data, and createScriptData parses those bytes into a Script once they are loaded. On each frame,
 * control() reads script.state to decide whether to keep waiting, collect player input, or call
 * execute() to run the script further. execute() resets the state to 0, lets the Script run until
 * it reports a new state, and prepares the cursor or number panel that state needs; a false result
 * closes the dialog. draw() renders the same state, and results from input, requests and
 * sub-dialogs reach the script through returnData before the next execute().
 */
using System;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.MiniGame;
using com.garnorex.ellicia.network.model.field;
using com.garnorex.ellicia.network.protocol.request.master;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.script;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
namespace com.garnorex.ellicia.ui.dialog
{
	/// <summary>
	/// Implements IMEEvent so that text typed through the canvas IME in state 5 comes back to this
	/// dialog.
	/// </summary>
	public class ScriptDialog : DialogBoxJob, IMEEventJob
	{
		/// <summary>
		/// Starts at 10x10; each time the script enters state 6, execute() resizes it to fit the
		/// text of inputNumberMax plus inputPoint.
		/// </summary>
		private ImagePanel inputNumberPanel = new ImagePanel(10, 10, ImageUI.panelCornerS);

		/// <summary>
		/// Resource entry holding the raw script bytes. It is kept until dispose() releases it
		/// under the fileName stored in the constructor.
		/// </summary>
		private RefScript refScript;

		/// <summary>
		/// Null until the bytes have been loaded and parsed; control() and draw() treat null as
		/// still loading.
		/// </summary>
		private Script script;

		private FieldScene fieldScene;

		/// <summary>
		/// Length of the selection window's opening animation in milliseconds;
		/// checkWindowOpenPercentage divides by the same value, 250, written as a literal.
		/// </summary>
		private const int WINDOW_OPEN_TIME = 250;

		private NonPlayerCharacter npc;

		/// <summary>
		/// Shared by the selection list in state 2, where it has one row per message, and the text
		/// entry in state 5, where row 0 is the text field and row 1 is the confirm label.
		/// </summary>
		private MenuCursor cursor;

		private int connectX = 92;

		private int connectY = 150;

		/// <summary>
		/// Created in createImage and released in disposeImage.
		/// </summary>
		private Image imgConnect;

		/// <summary>
		/// Time of the last successful execute(); the selection window's opening animation is
		/// measured from it.
		/// </summary>
		private long windowOpenStartTime;

		/// <summary>
		/// Set by draw() only when the selection list is fully open. control() ignores confirm in
		/// state 2 until then, so no choice is made from a list that has not been shown.
		/// </summary>
		private bool selectTextsDrawedFlag;

        /// <summary>
        /// Requests the script resource at script priority; the data may not be ready yet, so
        /// parsing waits for createScriptData. fileName is written onto the ref so that dispose()
        /// can release it by name.
        /// </summary>
        public ScriptDialog(FieldScene fs, string fileName, NonPlayerCharacter npc)
		{
			this.fieldScene = fs;
			Tools.trace("ScriptDialog:fileName=" + fileName);
			this.refScript = RefBaseContainer.script.get(fileName, RefBase.PRIORITY_SCRIPT);
			this.refScript.fileName = fileName;
			this.npc = npc;
		}

		/// <summary>
		/// Parses now if the data is already there; otherwise script stays null and control()
		/// retries each frame.
		/// </summary>
		public void create()
		{
			this.createScriptData();
			this.cursor = new MenuCursor();
		}

		/// <summary>
		/// Clearing isCreateImage marks the images as present; disposeImage sets it back to true.
		/// </summary>
		public override void createImage()
		{
			this.imgConnect = ImageManager.createConnectingPanel();
			this.isCreateImage = false;
		}

		/// <summary>
		/// Turns the loaded bytes into a Script. It does nothing while the resource is not created,
		/// and closes the dialog if there is no field scene. Any exception is printed and leaves
		/// script null, so the next control() call tries again.
		/// </summary>
		public void createScriptData()
		{
			// The resource is not loaded yet; control() calls this again while script is null.
			if (!this.refScript.isCreated)
			{
				return;
			}
			java.io.ByteArrayInputStream byteArrayInputStream = null;
			try
			{
				byteArrayInputStream = new java.io.ByteArrayInputStream(this.refScript.scriptData);
				java.io.DataInputStream dataInputStream = new java.io.DataInputStream(byteArrayInputStream);
				try
				{
					try
					{
						Script script;
						// A Script is built with the field scene and NPC, so without a scene the
						// dialog is deactivated instead of running.
						if (this.fieldScene != null)
						{
							script = new Script(this.fieldScene, this.npc);
						}
						else
						{
							this.isActive = false;
							return;
						}
						// The field is set only after create() has read the whole stream, so a
						// failed parse never leaves a half-built Script in use.
						script.create(dataInputStream);
						this.script = script;
						dataInputStream.close();
						// Nulling the reference after closing keeps the finally block from closing
						// the stream a second time.
						dataInputStream = null;
					}
					catch (Exception ex)
					{
						ExMethod.printStackTrace(ex);
					}
				}
				finally
				{
					if (dataInputStream != null)
					{
						try
						{
							dataInputStream.close();
						}
						catch (Exception ex2)
						{
							ExMethod.printStackTrace(ex2);
						}
						dataInputStream = null;
					}
				}
				byteArrayInputStream.close();
				// Cleared for the same reason, so the outer finally does not close it again.
				byteArrayInputStream = null;
			}
			catch (Exception ex3)
			{
				ExMethod.printStackTrace(ex3);
			}
			finally
			{
				if (byteArrayInputStream != null)
				{
					try
					{
						byteArrayInputStream.close();
					}
					catch (Exception ex4)
					{
						ExMethod.printStackTrace(ex4);
					}
				}
				byteArrayInputStream = null;
				Tools_common.SystemGCCollect();
			}
		}

		public override void dispose()
		{
			// Releases the resource under the name set in the constructor; this must run before
			// refScript is cleared.
			RefBaseContainer.script.Out(this.refScript.fileName);
			this.refScript = null;
			this.script = null;
			Tools_common.SystemGCCollect();
		}

		public override void disposeImage()
		{
			// Sets isCreateImage back to true so createImage runs again before the next use.
			this.inputNumberPanel.dispose();
			this.imgConnect.dispose();
			this.imgConnect = null;
			Tools_common.SystemGCCollect();
			this.isCreateImage = true;
		}

		/// <summary>
		/// Advances the script. state is reset to 0 first, so any waiting state seen afterwards was
		/// set during this run. A false return from Script.execute closes the dialog. On true, the
		/// open timer restarts and the drawn flag clears, so a new selection list animates from
		/// zero.
		/// </summary>
		private void execute()
		{
			this.script.state = 0;
			if (this.script.execute())
			{
				this.windowOpenStartTime = SystemTool.currentTimeMillis();
				this.selectTextsDrawedFlag = false;
				if (this.script.state == 2)
				{
					// The selection starts on the first row, with one row per select message.
					this.cursor.point = 0;
					this.cursor.menuListNum = this.script.selectMessages.Length;
				}
				else
				{
					if (this.script.state == 5)
					{
						this.cursor.point = 0;
						// Text entry has two rows: the input field and the confirm label.
						this.cursor.menuListNum = 2;
					}
					else
					{
						if (this.script.state == 6)
						{
							// Width is the text width of the largest allowed number plus
							// inputPoint, plus 8 pixels of padding; the height is fixed at 20. The
							// panel is sized for the widest value, so it does not grow while
							// digits are typed.
							this.inputNumberPanel.set(Font.getDefaultFont().getBBoxWidth(this.script.inputNumberMax.ToString() + this.script.inputPoint) + 8, 20, ImageUI.panelCornerS);
						}
					}
				}
			}
			else
			{
				this.isActive = false;
			}
		}

		/// <summary>
		/// Per-frame handler. The first call only sets isKeyFlg and returns, so a key still held
		/// from opening the dialog is not read. While script is null it keeps retrying the parse.
		/// After that each state either waits, which means returning without change, or puts its
		/// result into returnData and calls execute().
		/// </summary>
		public override void control()
		{
			if (!this.isKeyFlg)
			{
				this.isKeyFlg = true;
				return;
			}
			if (this.script == null)
			{
				this.createScriptData();
				return;
			}
			// State 1 waits for key 20 and then continues the script, with no return value.
			if (this.script.state == 1)
			{
				SmartphoneUIFlag.show(49);
				if (Key.isKeyPush(20))
				{
					this.execute();
					return;
				}
			}
			else
			{
				if (this.script.state == 2)
				{
					SmartphoneUIFlag.show(49);
					// Key 20 is only taken once the list has been fully drawn; it clears the
					// messages and hands the highlighted row index to the script.
					if (Key.isKeyPush(20) && this.selectTextsDrawedFlag)
					{
						this.script.selectMessages = null;
						this.script.returnData.set(this.cursor.point);
						this.execute();
						return;
					}
					// Keys 17 and 19 move the cursor with upLoop and downLoop.
					if (Key.isKeyPush(17))
					{
						this.cursor.upLoop();
						return;
					}
					if (Key.isKeyPush(19))
					{
						this.cursor.downLoop();
						return;
					}
				}
				else
				{
					// State 3 waits until the quest-clear request holds a sent quest clear.
					// getQuestReward then applies the reply and clears that field before the
					// script continues.
					if (this.script.state == 3)
					{
						PlayerQuestClear playerQuestClear = this.script.fieldScene.periodicConnect.playerQuestClear;
						if (playerQuestClear.sentQuestClear != null)
						{
							this.getQuestReward(playerQuestClear);
							this.execute();
							return;
						}
					}
					else
					{
						// State 28 drives the roulette. BET reports 1. COMMUNICATION_START moves
						// to WAIT and queues either a quest clear carrying the coin count or a
						// dummy protocol. WAIT then watches whichever of the two was queued.
						if (this.script.state == 28)
						{
							switch (Roulette.status)
							{
							case Roulette.STATUS.BET:
								this.script.returnData.set(1);
								break;
							case Roulette.STATUS.COMMUNICATION_START:
								Roulette.status = Roulette.STATUS.WAIT;
								if (Roulette.coinGetResultFlag)
								{
									if (this.script.questClear == null)
									{
										// The script's QuestClear object is created only once and
										// reused for later rounds.
										this.script.questClear = new QuestClear();
									}
									this.script.questClear.questId = CasinoMiniGame.questId;
									this.script.questClear.getNum = Roulette.GetCoinNum;
									this.script.fieldScene.periodicConnect.playerQuestClear.set(this.script.questClear);
								}
								else
								{
									this.script.fieldScene.periodicConnect.periodicDummyProtocol.set();
								}
								break;
							case Roulette.STATUS.WAIT:
								// With coins won, WAIT goes on until the quest-clear reply
								// arrives. If the reply fails, isGetCoin is cleared and the abort
								// message set, so the script receives 0 instead of 1.
								if (Roulette.coinGetResultFlag)
								{
									PlayerQuestClear playerQuestClear2 = this.script.fieldScene.periodicConnect.playerQuestClear;
									if (playerQuestClear2.sentQuestClear != null)
									{
										this.getQuestReward(playerQuestClear2);
										Roulette.status = Roulette.STATUS.RESULT_STANDBY;
										if (playerQuestClear2.result)
										{
											Roulette.isSuccess = true;
										}
										else
										{
											Roulette.isSuccess = false;
											Roulette.isGetCoin = false;
											Roulette.AbortReasonMessage = new string[]
											{
												"―ﾒﾀﾞﾙを受け取れなかった―"
											};
										}
										if (Roulette.isGetCoin)
										{
											this.script.returnData.set(1);
										}
										else
										{
											this.script.returnData.set(0);
										}
									}
								}
								else
								{
									// Without coins won, the result is shown once the dummy
									// protocol is no longer set.
									if (!this.script.fieldScene.periodicConnect.periodicDummyProtocol.isSet())
									{
										Roulette.status = Roulette.STATUS.RESULT_STANDBY;
									}
								}
								break;
							}
							// The switch above runs every frame; the script only continues once
							// the mini-game's finishFlg is set.
							if (com.garnorex.ellicia.framework.job.field.MiniGame.finishFlg)
							{
								this.execute();
								return;
							}
						}
						else
						{
							if (this.script.state == 4)
							{
								// State 4 waits for the dummy protocol to clear, then drops
								// textWaitConnect so draw() stops showing that text.
								if (!this.script.fieldScene.periodicConnect.periodicDummyProtocol.isSet())
								{
									this.script.textWaitConnect = null;
									this.execute();
									return;
								}
							}
							else
							{
								if (this.script.state == 5)
								{
									SmartphoneUIFlag.show(49);
									if (this.cursor.point == 0)
									{
										if (Key.isKeyPush(20))
										{
											// Opens the IME with the current text and makes this
											// dialog the canvas job, so the typed text reaches
											// IMEEvent.
											Ellicia.gameThread.canvas.imeOn(this.script.inputString, 0, 1);
											Ellicia.gameThread.canvas.job = this;
											return;
										}
										// Moving down to the confirm row is only allowed when
										// there is non-empty text.
										if (Key.isKeyPush(19) && this.script.inputString != null && !"".Equals(this.script.inputString))
										{
											this.cursor.point = 1;
											return;
										}
									}
									else
									{
										if (this.cursor.point == 1)
										{
											if (Key.isKeyPush(20))
											{
												// Hands the entered string back to the script.
												this.script.returnData.set(this.script.inputString);
												this.execute();
												return;
											}
											if (Key.isKeyPush(17))
											{
												this.cursor.point = 0;
												return;
											}
										}
									}
								}
								else
								{
									// State 6 builds a number from keys 0 to 9 by appending
									// digits; for example, 12 followed by key 3 gives 12*10+3 =
									// 123. Key 20 returns the value as an int.
									if (this.script.state == 6)
									{
										Tools_common.show_number_buttons_script();
										SmartphoneUIFlag.show(1);
										if (Key.isKeyPush(20))
										{
											this.script.returnData.set((int)this.script.inputNumber);
											this.execute();
										}
										else
										{
											// A long hold of key 32 is checked before a single
											// push, so when both report true the value is cleared
											// to 0 instead of losing only its last digit.
											if (Key.isKeyLongDown(32, 5))
											{
												this.script.inputNumber = 0L;
											}
											else
											{
												if (Key.isKeyPush(32))
												{
													// Integer division drops the last digit, so 123
													// becomes 12.
													this.script.inputNumber /= 10L;
												}
												else
												{
													if (Key.isKeyPush(0))
													{
														this.script.inputNumber *= 10L;
													}
													else
													{
														if (Key.isKeyPush(1))
														{
															this.script.inputNumber = this.script.inputNumber * 10L + 1L;
														}
														else
														{
															if (Key.isKeyPush(2))
															{
																this.script.inputNumber = this.script.inputNumber * 10L + 2L;
															}
															else
															{
																if (Key.isKeyPush(3))
																{
																	this.script.inputNumber = this.script.inputNumber * 10L + 3L;
																}
																else
																{
																	if (Key.isKeyPush(4))
																	{
																		this.script.inputNumber = this.script.inputNumber * 10L + 4L;
																	}
																	else
																	{
																		if (Key.isKeyPush(5))
																		{
																			this.script.inputNumber = this.script.inputNumber * 10L + 5L;
																		}
																		else
																		{
																			if (Key.isKeyPush(6))
																			{
																				this.script.inputNumber = this.script.inputNumber * 10L + 6L;
																			}
																			else
																			{
																				if (Key.isKeyPush(7))
																				{
																					this.script.inputNumber = this.script.inputNumber * 10L + 7L;
																				}
																				else
																				{
																					if (Key.isKeyPush(8))
																					{
																						this.script.inputNumber = this.script.inputNumber * 10L + 8L;
																					}
																					else
																					{
																						if (Key.isKeyPush(9))
																						{
																							this.script.inputNumber = this.script.inputNumber * 10L + 9L;
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
										// Clamped after every change. With a maximum of 50, typing
										// 5 and then 7 gives 57, which is set back to 50.
										if (this.script.inputNumber > this.script.inputNumberMax)
										{
											this.script.inputNumber = this.script.inputNumberMax;
											return;
										}
									}
									else
									{
										if (this.script.state == 7)
										{
											// State 7 waits for the player check. Success returns
											// memberNum. Error 2 resets isEnd and queues the same
											// request again without leaving the state. Any other
											// failure returns -1.
											if (this.script.playerCheckField.isEnd)
											{
												if (this.script.playerCheckField.result)
												{
													this.script.returnData.set(this.script.playerCheckField.memberNum);
													this.script.playerCheckField = null;
													this.execute();
													return;
												}
												if (2 == this.script.playerCheckField.error)
												{
													this.script.playerCheckField.isEnd = false;
                                                    NetworkThread.gameServerTCPConnector.add(this.script.playerCheckField);
													return;
												}
												this.script.returnData.set(-1);
												this.script.playerCheckField = null;
												this.execute();
												return;
											}
										}
										else
										{
											if (this.script.state == 8)
											{
												// State 8 waits for the job-change request to finish
												// and returns nothing.
												if (this.script.playerJobChange.isEnd)
												{
													this.script.playerJobChange = null;
													this.execute();
													return;
												}
											}
											else
											{
												if (this.script.state == 9)
												{
													// State 9 waits for the upgrade dialog to close. It
													// returns the failure type of the upgrade request,
													// or -1 when no request was made.
													if (!this.script.itemUpgradeDialog.isActive)
													{
														if (this.script.itemUpgradeDialog.playerItemUpgrade == null)
														{
															this.script.returnData.set(-1);
														}
														else
														{
															this.script.returnData.set(script.itemUpgradeDialog.playerItemUpgrade.failureType);
														}
														this.script.itemUpgradeDialog = null;
														this.execute();
														return;
													}
												}
												else
												{
													if (this.script.state == 10)
													{
														// State 10 returns 0 when any item came out
														// high-quality or successful, 1 when none did, and
														// -1 when no production request was made. For
														// example, highQualityCount 0 and successCount 2
														// give a sum of 2, so the result is 0.
														if (!this.script.itemProductionDialog.isActive)
														{
															if (this.script.itemProductionDialog.playerItemProduction == null)
															{
																this.script.returnData.set(-1);
															}
															else
															{
																if (0 < this.script.itemProductionDialog.playerItemProduction.highQualityCount + this.script.itemProductionDialog.playerItemProduction.successCount)
																{
																	this.script.returnData.set(0);
																}
																else
																{
																	this.script.returnData.set(1);
																}
															}
															this.script.itemProductionDialog = null;
															this.execute();
															return;
														}
													}
													else
													{
														if (this.script.state == 11)
														{
															// waitFrame is reduced by the frames that passed
															// since the last update. For example, 30 frames at 2
															// per update continue the script after 15 updates.
															this.script.waitFrame -= Ellicia.gameThread.frameCount;
															if (0 >= this.script.waitFrame)
															{
																this.execute();
																return;
															}
														}
														else
														{
															if (this.script.state == 12)
															{
																// State 12 waits until the screen fade has finished.
																if (!this.script.fieldScene.displayFadeInOut.isProcessing())
																{
																	this.execute();
																	return;
																}
															}
															else
															{
																if (this.script.state == 13)
																{
																	// State 13 waits while the character plays an
																	// emotion. A missing position, scriptData or
																	// emotion, or a playCount of 0 or less, ends the
																	// wait, and a null character continues at once.
																	if (this.script.waitCharacter != null)
																	{
																		if (this.script.waitCharacter.position == null)
																		{
																			this.script.waitCharacter = null;
																			this.execute();
																			return;
																		}
																		if (this.script.waitCharacter.scriptData == null)
																		{
																			this.script.waitCharacter = null;
																			this.execute();
																			return;
																		}
																		if (this.script.waitCharacter.scriptData.emotion == null)
																		{
																			this.script.waitCharacter = null;
																			this.execute();
																			return;
																		}
																		if (0 >= this.script.waitCharacter.scriptData.emotion.playCount)
																		{
																			this.script.waitCharacter = null;
																			this.execute();
																			return;
																		}
																	}
																	else
																	{
																		this.execute();
																		return;
																	}
																}
																else
																{
																	if (this.script.state == 14)
																	{
																		// State 14 waits as long as the character still has
																		// a footstep to follow; a missing position or
																		// scriptData, or no character at all, ends the wait.
																		if (this.script.waitCharacter != null)
																		{
																			if (this.script.waitCharacter.position == null)
																			{
																				this.script.waitCharacter = null;
																				this.execute();
																				return;
																			}
																			if (this.script.waitCharacter.scriptData == null)
																			{
																				this.script.waitCharacter = null;
																				this.execute();
																				return;
																			}
																			if (this.script.waitCharacter.scriptData.footstep == null)
																			{
																				this.script.waitCharacter = null;
																				this.execute();
																				return;
																			}
																		}
																		else
																		{
																			this.execute();
																			return;
																		}
																	}
																	else
																	{
																		if (this.script.state == 15)
																		{
																			// Inside this block, script names the camera's
																			// script and not the dialog's field. The wait ends
																			// once neither lookAt nor position is set, or when
																			// there is no camera script.
																			CameraScript script = this.fieldScene.fieldCamera.script;
																			if (script != null)
																			{
																				if (script.lookAt == null && script.position == null)
																				{
																					this.execute();
																					return;
																				}
																			}
																			else
																			{
																				this.execute();
																				return;
																			}
																		}
																		else
																		{
																			if (this.script.state == 16)
																			{
																				// waitTime is in seconds and is reduced by the
																				// seconds that passed since the last update.
																				this.script.waitTime -= Ellicia.gameThread.elapseTimeBySec;
																				if (0f >= this.script.waitTime)
																				{
																					this.execute();
																					return;
																				}
																			}
																			else
																			{
																				if (this.script.state == 17)
																				{
																					// State 17 loads the waiting character's model and
																					// then its motion at script priority, starting one
																					// creation step per frame. It continues once both
																					// report created, or at once if the character has no
																					// position or there is no character.
																					if (this.script.waitCharacter != null)
																					{
																						if (this.script.waitCharacter.position == null)
																						{
																							this.script.waitCharacter = null;
																							this.execute();
																							return;
																						}
																						if (!this.script.waitCharacter.model.isCreated())
																						{
																							this.script.waitCharacter.model.create(RefBase.PRIORITY_SCRIPT);
																						}
																						else
																						{
																							if (!this.script.waitCharacter.motion.isCreatedAT())
																							{
																								this.script.waitCharacter.motion.create(RefBase.PRIORITY_SCRIPT);
																							}
																							else
																							{
																								this.execute();
																								return;
																							}
																						}
																					}
																					else
																					{
																						this.execute();
																						return;
																					}
																				}
																				else
																				{
																					if (this.script.state == 18)
																					{
																						// State 18 waits for the slot-release dialog to
																						// close and returns its failure type, or -1 when no
																						// request was made.
																						if (!this.script.itemSlotReleaseDialog.isActive)
																						{
																							if (this.script.itemSlotReleaseDialog.playerSphereSlotRelease == null)
																							{
																								this.script.returnData.set(-1);
																							}
																							else
																							{
																								this.script.returnData.set(script.itemSlotReleaseDialog.playerSphereSlotRelease.failureType);
																							}
																							this.script.itemSlotReleaseDialog = null;
																							this.execute();
																							return;
																						}
																					}
																					else
																					{
																						if (this.script.state == 19)
																						{
																							// State 19 waits for the save-point reply, stores
																							// its first entry as the player's save point, and
																							// clears the reply.
																							SavePointRequest savePointRequest = this.script.fieldScene.periodicConnect.playerSavePointReq;
																							if (savePointRequest.datas != null)
																							{
																								FieldData.PLAYER_SAVE_POINT = (PlayerSavePoint)savePointRequest.datas[0];
																								savePointRequest.datas = null;
																								this.execute();
																								return;
																							}
																						}
																						else
																						{
																							if (this.script.state == 20)
																							{
																								// State 20 moves the player to the master save
																								// point. It reserves that field, copies the
																								// coordinates into the player position, and sends a
																								// warp footstep to both the save-position and the
																								// summon-position requests. The script is marked
																								// isEnd before the final execute().
																								MasterSavePointRequest masterSavePointRequest = this.script.mstSavePointReq;
																								if (masterSavePointRequest.datas != null)
																								{
																									PlayerSavePoint playerSavePoint = (PlayerSavePoint)masterSavePointRequest.datas[0];
																									masterSavePointRequest.datas = null;
																									this.script.fieldScene.reservedMasterFieldId = playerSavePoint.masterFieldId;
																									FieldData.PLAYER_POSITION.mstFieldId = playerSavePoint.masterFieldId;
																									FieldData.PLAYER_POSITION.x = playerSavePoint.position.getX();
																									FieldData.PLAYER_POSITION.y = playerSavePoint.position.getY();
																									FieldData.PLAYER_POSITION.z = playerSavePoint.position.getZ();
																									Footstep footstep = new Footstep();
																									footstep.x = FieldData.PLAYER_POSITION.x;
																									footstep.y = FieldData.PLAYER_POSITION.y;
																									footstep.z = FieldData.PLAYER_POSITION.z;
																									footstep.degree = FieldData.PLAYER_POSITION.degree;
																									footstep.isWarp = true;
																									this.script.fieldScene.periodicConnect.playerSavePosition.setFieldChange(footstep);
																									this.script.fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(footstep);
																									this.script.mstSavePointReq = null;
																									this.script.isEnd = true;
																									this.execute();
																									return;
																								}
																							}
																							else
																							{
																								if (this.script.state == 21)
																								{
																									// State 21 returns the mob count from the reply's
																									// first entry, which is a boxed Integer.
																									if (this.script.fieldMobCountReq.datas != null)
																									{
																										java.lang.Integer value = (java.lang.Integer)this.script.fieldMobCountReq.datas[0];
																										this.script.fieldMobCountReq.datas = null;
																										this.script.returnData.set(value.intValue());
																										this.script.fieldMobCountReq = null;
																										this.execute();
																										return;
																									}
																								}
																								else
																								{
																									if (this.script.state == 22)
																									{
																										// State 22 waits for the field check and returns its
																										// result.
																										if (this.script.fieldCheckSet.isEnd)
																										{
																											this.script.returnData.set(this.script.fieldCheckSet.result);
																											this.script.fieldCheckSet = null;
																											this.execute();
																											return;
																										}
																									}
																									else
																									{
																										if (this.script.state == 23)
																										{
																											// State 23 waits for the compose dialog to close and
																											// returns its failure type, or -1 when no request
																											// was made.
																											if (!this.script.itemComposeNormalDialog.isActive)
																											{
																												if (this.script.itemComposeNormalDialog.playerItemCompose == null)
																												{
																													this.script.returnData.set(-1);
																												}
																												else
																												{
																													this.script.returnData.set(this.script.itemComposeNormalDialog.playerItemCompose.failureType);
																												}
																												this.script.itemComposeNormalDialog = null;
																												this.execute();
																												return;
																											}
																										}
																										else
																										{
																											if (this.script.state == 24)
																											{
																												// State 24 returns the transmigration result. On
																												// success the player's base level and real level go
																												// back to 1, experience to 0, all six base stats to
																												// 1, and the transmigration count goes up by one.
																												if (this.script.playerBaseTransmigrationSet.isEnd)
																												{
																													this.script.returnData.set(this.script.playerBaseTransmigrationSet.result);
																													if (this.script.playerBaseTransmigrationSet.result)
																													{
																														FieldData.PLAYER_BASELEVEL.level = 1;
																														FieldData.PLAYER_BASELEVEL.realLevel = 1;
																														FieldData.PLAYER_BASELEVEL.experience = 0L;
																														FieldData.PLAYER_BASELEVEL.transmigrationCount++;
																														FieldData.PLAYER_BASE_STATUS.str = 1;
																														FieldData.PLAYER_BASE_STATUS.dex = 1;
																														FieldData.PLAYER_BASE_STATUS.inte = 1;
																														FieldData.PLAYER_BASE_STATUS.vit = 1;
																														FieldData.PLAYER_BASE_STATUS.agi = 1;
																														FieldData.PLAYER_BASE_STATUS.luk = 1;
																													}
																													this.script.playerBaseTransmigrationSet = null;
																													this.execute();
																													return;
																												}
																											}
																											else
																											{
																												if (this.script.state == 25)
																												{
																													// State 25 waits for any touch on the screen.
																													if (TouchManager.getTouchScreenFlag())
																													{
																														this.execute();
																														return;
																													}
																												}
																												else
																												{
																													if (this.script.state == 26)
																													{
																														// State 26 waits until all of the script objects'
																														// images have been read.
																														if (this.script.scriptObjManager.checkAllReadImageFinished())
																														{
																															this.execute();
																															return;
																														}
																													}
																													else
																													{
																														if (this.script.state == 27)
																														{
																															// State 27 does not wait: it reserves the next
																															// field, marks a field warp and continues in the
																															// same frame.
																															int num = this.script.nextFieldMasterId;
																															this.fieldScene.reservedMasterFieldId = num;
																															FieldData.PLAYER_POSITION.mstFieldId = num;
																															this.fieldScene.isFieldWarp = true;
																															this.execute();
																															return;
																														}
																														else
																														{
																                                                            if (this.script.state == 29)
																                                                            {
                                                                                                                                // State 29 waits for the summon connection to finish
                                                                                                                                // and returns its result flag.
                                                                                                                                if (this.script.summonConnectionFinishedFlag)
                                                                                                                                {
                                                                                                                                    this.script.returnData.set(this.script.summonResultFlag);
                                                                                                                                    this.execute();
                                                                                                                                    return;
                                                                                                                                }
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                // Any state not handled above, including 0,
                                                                                                                                // continues the script at once.
                                                                                                                                this.execute();
                                                                                                                            }
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the current step. The connecting image shows while the script is still loading.
		/// Message lines and script objects are drawn every frame before the state-specific part.
		/// </summary>
		public override void draw(Graphics g)
		{
			if (this.script == null)
			{
				Tools_common.drawConnectingImage(g);
				return;
			}
			if (this.script.dialogMessages != null)
			{
				int num = this.script.dialogPosX;
				int num2 = this.script.dialogPosY;
				// A fixed 240x50 panel at the script's dialog position; each line sits 14 pixels
				// below the one before and uses its own color from dialogMessageColors.
				ImagePanel.drawPanel(g, num, num2, 240, 50, ImageUI.panelCornerM, Graphics.getColorOfRGB(50, 50, 50));
				g.setPictoColorEnabled(true);
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				for (int i = 0; i < this.script.dialogMessages.Length; i++)
				{
					g.setColor(this.script.dialogMessageColors[i]);
					g.drawFixedWidthString(this.script.dialogMessages[i], num + 6, num2 + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				g.setPictoColorEnabled(false);
			}
			if (this.script.scriptObjManager != null)
			{
				// Script objects are drawn every frame, whatever the state.
				this.script.scriptObjManager.execute(g);
			}
			if (2 == this.script.state)
			{
				int num3 = this.checkWindowOpenPercentage();
				// The panel grows with the opening animation. For example, a selectH of 70 at 50
				// percent draws 35 pixels; heights under 5 pixels are skipped.
				int num4 = this.script.selectH * num3 / 100;
				if (num4 >= 5)
				{
					ImagePanel.drawPanel(g, this.script.selectX, this.script.selectY, this.script.selectW, num4, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
				}
				if (num3 >= 100)
				{
					// Only now is control() allowed to accept the choice.
					this.selectTextsDrawedFlag = true;
					g.setColor(Graphics.getColorOfRGB(120, 120, 120));
					// The highlight bar sits under the cursor row, 14 pixels per row, matching the
					// text spacing below.
					g.fillRect(this.script.selectX + 4, this.script.selectY + 4 + 14 * this.cursor.point, this.script.selectW - 8, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					for (int j = 0; j < this.script.selectMessages.Length; j++)
					{
						g.drawFixedWidthString(this.script.selectMessages[j], this.script.selectX + 5, this.script.selectY + 5 + 14 * j + Font.getDefaultFont().getAscent());
					}
					return;
				}
			}
			else
			{
				if (3 == this.script.state)
				{
					// State 3 has nothing else to show while the quest clear is pending.
					Tools_common.drawConnectingImage(g);
					return;
				}
				if (4 == this.script.state)
				{
					bool flag = false;
					// When the waiting text equals this literal, the shared connecting image is
					// drawn instead of a text panel.
					if (this.script.textWaitConnect.Equals("通信中…"))
					{
						flag = true;
					}
					if (flag)
					{
						Tools_common.drawConnectingImage(g);
						return;
					}
					// The panel is the text width plus 8 and is centred across 240 pixels. For
					// example, text 100 pixels wide gives a 108-wide panel at x 66.
					int num5 = Font.getDefaultFont().getBBoxWidth(this.script.textWaitConnect) + 8;
					ImagePanel.drawPanel(g, (240 - num5) / 2, 150, num5, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString(this.script.textWaitConnect, (240 - num5) / 2 + 4, 154 + Font.getDefaultFont().getAscent());
					return;
				}
				else
				{
					if (5 == this.script.state)
					{
						ImagePanel.drawPanel(g, 11, 141, 218, 40, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
						if (this.cursor.point == 0)
						{
							g.setColor(Graphics.getColorOfRGB(120, 120, 120));
							g.fillRect(15, 145, 210, 18);
						}
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawRect(16, 146, 207, 15);
						if (this.script.inputString != null)
						{
							g.drawString(this.script.inputString, 18, 148 + Font.getDefaultFont().getAscent());
						}
						// A null string means no input yet, so the first prompt is drawn.
						if (this.script.inputString == null)
						{
							g.drawString("文字を入力してください", 54, 164 + Font.getDefaultFont().getAscent());
							return;
						}
						// An empty string is what IMEEvent stores when the text was too long, so
						// the length prompt is drawn instead.
						if ("".Equals(this.script.inputString))
						{
							g.drawString("17文字以内で入力してください", 24, 164 + Font.getDefaultFont().getAscent());
							return;
						}
						// The confirm label appears only when there is text, and is highlighted
						// when the cursor is on row 1.
						if (1 == this.cursor.point)
						{
							g.setColor(Graphics.getColorOfRGB(120, 120, 120));
							g.fillRect(107, 163, 26, 14);
						}
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("確定", 108, 164 + Font.getDefaultFont().getAscent());
						return;
					}
					else
					{
						if (6 == this.script.state)
						{
							// The panel is centred on the point (120, 140).
							int num6 = 120 - this.inputNumberPanel.getWidth() / 2;
							int num7 = 140 - this.inputNumberPanel.getHeight() / 2;
							int bBoxWidth = Font.getDefaultFont().getBBoxWidth(this.script.inputNumber.ToString() + this.script.inputPoint);
							this.inputNumberPanel.draw(g, num6, num7);
							g.setColor(Graphics.getColorOfRGB(255, 255, 255));
							// The number is right-aligned 4 pixels inside the panel's right edge,
							// so new digits extend it to the left.
							g.drawString(this.script.inputNumber.ToString() + this.script.inputPoint, num6 + this.inputNumberPanel.getWidth() - 4 - bBoxWidth, num7 + 4 + Font.getDefaultFont().getAscent());
							return;
						}
						// The states below are waiting for a request or a load, so only the
						// connecting image is shown.
						if (7 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (8 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (17 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (19 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (20 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (this.script.state == 21)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (this.script.state == 22)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (24 == this.script.state)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
						if (this.script.state == 29)
						{
							Tools_common.drawConnectingImage(g);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Applies a quest-clear reply. On success it copies each flag in the linked list into
		/// FieldData.QUESTS using 1-based ids; for example, questId 3 with flag 2 writes
		/// QUESTS[2].flags[1]. It then removes the listed items by id and stack, skipping any not
		/// in the bag, and returns 1. On failure it returns 0 and puts the error code into
		/// errorData.
		/// </summary>
		private void getQuestReward(PlayerQuestClear clear)
		{
			if (clear.result)
			{
				for (QuestFlag questFlag = clear.sentQuestClear.questFlag; questFlag != null; questFlag = questFlag.next)
				{
					FieldData.QUESTS[clear.sentQuestClear.questId - 1].flags[questFlag.number - 1].value = questFlag.value;
				}
				if (clear.deleteItems != null)
				{
					for (int i = 0; i < clear.deleteItems.Length; i++)
					{
						Item item = FieldData.PLAYER_ITEMBAG.findId(clear.deleteItems[i].id);
						if (item != null)
						{
							FieldData.PLAYER_ITEMBAG.discard2(item, clear.deleteItems[i].stack);
						}
					}
					clear.deleteItems = null;
				}
				this.script.returnData.set(1);
			}
			else
			{
				this.script.returnData.set(0);
				this.script.errorData.set(clear.error);
			}
			// sentQuestClear is cleared in both cases, so the waits in states 3 and 28 do not
			// apply the same reply twice.
			clear.sentQuestClear = null;
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// Only event type 3 is handled. After emoji are removed, empty text becomes null. Text
		/// within 34 bytes, as counted by ExMethod.getBytes, is kept and moves the cursor to
		/// confirm; longer text becomes an empty string so that draw() shows the length prompt.
		/// </summary>
		public void IMEEvent(int type, string text)
		{
			if (type == 3)
			{
				text = Tools_common.deleteEmoji(text);
				if (text.Length > 0)
				{
					if (ExMethod.getBytes(text).Length <= 34)
					{
						this.script.inputString = text;
						this.cursor.point = 1;
						return;
					}
					this.script.inputString = "";
					return;
				}
				else
				{
					this.script.inputString = null;
				}
			}
		}

		/// <summary>
		/// With the animation setting on, the result rises linearly from 0 to 100 over 250 ms after
		/// windowOpenStartTime; for example, 125 ms gives 50. It is capped at 100. With the setting
		/// off, it is 100 at once.
		/// </summary>
		private int checkWindowOpenPercentage()
		{
			long num;
			if (Configuration.ON == Configuration.getValue(Configuration.ID_SELECT_WINDOW_ANIMETION))
			{
				long num2 = SystemTool.currentTimeMillis() - this.windowOpenStartTime;
				num = num2 * 100L / 250L;
				if (num > 100L)
				{
					num = 100L;
				}
			}
			else
			{
				num = 100L;
			}
			return (int)num;
		}

		/// <summary>
		/// Null before the script has been parsed and after dispose().
		/// </summary>
		public Script getCurrentScript()
		{
			return this.script;
		}
	}
}
