/*
 * Runs a full-screen dialog that moves the bonus status of one avatar equipment item (the source)
 * onto another (the destination), spending one unit of the item held in sm_byUsedItem. The player
 * fills both slots from filtered lists of the bag and sees a preview in which the destination
 * temporarily carries the source's bonus. The player confirms through one or two yes/no popups,
 * and then a transplant request is queued to the game server. control then polls the static
 * sm_ProcessingState: EXECUTE applies the change locally and spends the material, while ERROR
 * restores the preview and closes. ToTop is the shared reset that undoes the preview, and the
 * cancel, error and success exits call it before Dispose.
 */
using System;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;
namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldAvatarBonusMigration : DialogBoxJob
	{
		/// <summary>
		/// Values of sm_ProcessingState; once a request is in flight, NON keeps control waiting and
		/// only EXECUTE or ERROR ends the wait.
		/// </summary>
		public enum PROCESSING_STATE
		{
			ERROR = -1,
			NON,
			EXECUTE
		}
		/// <summary>
		/// Frames counted while keys are held; at 10 held movement starts repeating, and it resets
		/// once no key is held in a frame.
		/// </summary>
		private int PushCounst;
		/// <summary>
		/// Material spent by a successful transfer; it must be non-null when the constructor runs,
		/// and control closes the dialog as soon as it is null.
		/// </summary>
		public static Item sm_byUsedItem;
		private ItemBag Item_Bag;
		private const int NON_SELECT = -1;
		private const int YES = 0;
		private const int NO = 1;
		/// <summary>
		/// Horizontal centre of the menu table; draw subtracts half the table width from it.
		/// </summary>
		private const int CENTER_X = 120;
		/// <summary>
		/// Row indices of the destination, source and decide rows; the methods use the literals 1,
		/// 2 and 6 directly.
		/// </summary>
		private const int TABLE_NUMBER_DEST = 1;
		private const int TABLE_NUMBER_SCR = 2;
		private const int TABLE_NUMBER_DECISION = 6;
		/// <summary>
		/// Cleared by the first key push: a first confirm push is swallowed without acting, and a
		/// first push of any other key acts but skips SetCursorPos.
		/// </summary>
		private bool m_first;
		private FieldScene m_fieldScene;
		/// <summary>
		/// Confirmation popup for the transfer.
		/// </summary>
		private PopupDialog m_yesno;
		/// <summary>
		/// Overwrite warning, created after a yes only when the destination had a bonus of its own.
		/// </summary>
		private PopupDialog m_yesno2;
		private PopupDialog okDialog;
		/// <summary>
		/// Last popup answer: -1 none, 0 yes, 1 no; 1 makes control call ToTop, and 0 lets the next
		/// decide push send the request.
		/// </summary>
		private int m_ans;
		/// <summary>
		/// True while the item list for slot CursorIndex - 1 replaces the main menu.
		/// </summary>
		private bool m_ItemSelect;
		/// <summary>
		/// True while m_SelectItem[0].bonusStatus holds the source's bonus as a preview and
		/// m_TmpBonusStatus keeps the original for ToTop to restore.
		/// </summary>
		private bool m_transferTo__m_TmpBonusStatus;
		private MenuCursor m_ItemMenuCursor;
		private Item[] m_items;
		/// <summary>
		/// Non-null while a transplant request is in flight; control then only polls
		/// sm_ProcessingState.
		/// </summary>
		private Item[] m_ProcessingItem;
		private MasterBonusStatus m_TmpBonusStatus;
		/// <summary>
		/// Index 0 is the destination slot and index 1 the source slot.
		/// </summary>
		public Item[] m_SelectItem;
		public static FieldAvatarBonusMigration.PROCESSING_STATE sm_ProcessingState;
		/// <summary>
		/// Per-row flag; vertical moves keep stepping past rows marked true.
		/// </summary>
		private bool[] IsSkip;
		/// <summary>
		/// Screen position of the quill cursor; null until the first draw reads it from row 1.
		/// </summary>
		private int[] CursorPos;
		private string MES_NO_COMPOSE_ITEM = "　 移行可能な\nｱｲﾃﾑがありません。";
		private string MES_NO_ITEM_MAIN = "　 移行先ｱｲﾃﾑが\n設定されていません。";
		private string MES_NOT_SET_ITEM = "　移行するｱｲﾃﾑが\n設定されていません。";
		/// <summary>
		/// Current menu row, kept on one of the selectable rows 1, 2 or 6.
		/// </summary>
		private int CursorIndex;
		private int SelectColumu;
		private QuillPen cursorIcon;
		private MenuManager m_Menu;
		private Info info;
		/// <summary>
		/// Disposes any Info view still open when the object is finalized.
		/// </summary>
		~FieldAvatarBonusMigration()
		{
			if (info != null)
			{
				info.dispose();
				info = null;
			}
		}
		/// <summary>
		/// Builds the seven-row table, in which only rows 1, 2 and 6 are selectable. Row 5 reads
		/// sm_byUsedItem here, so that static must be set before construction.
		/// </summary>
		public FieldAvatarBonusMigration(FieldScene _fieldScene, ItemBag I_bag)
		{
			this.m_fieldScene = _fieldScene;
			this.Item_Bag = I_bag;
			base.isFullScreen = true;
			this.m_Menu = new MenuManager(MenuManager.BACKGROUND_TYPE.PARCHMENT);
			this.m_SelectItem = new Item[2];
			this.IsSkip = new bool[7];
			BaseMenuTableLineField[] array = new BaseMenuTableLineField[7];
			BaseMenuTableLineField blank = new EmptyLineField();
			array[0] = new SomeColumusField_Shared(new string[]
			{
				"",
				"移行ｱｲﾃﾑ",
				""
			});
			((SomeColumusField_Shared)array[0]).m_DrawType[0] = BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_CENTER;
			((SomeColumusField_Shared)array[0]).m_DrawType[1] = BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_CENTER;
			((SomeColumusField_Shared)array[0]).m_DrawType[2] = BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_CENTER;
			this.IsSkip[0] = true;
			array[1] = new SomeColumusField_Shared(new string[]
			{
				"移行先",
				"",
				""
			});
			((SomeColumusField_Shared)array[1]).m_DrawType[0] = BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_RIGHT;
			((SomeColumusField_Shared)array[1]).m_DrawType[1] = (BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_LEFT | BaseMenuTableLineField.DRAW_TYPE_MASK.EXTEND_COLUMNS);
			array[1].m_Label = "　";
			this.IsSkip[1] = false;
			array[2] = new SomeColumusField_Shared(new string[]
			{
				"移行元",
				"",
				""
			});
			((SomeColumusField_Shared)array[2]).m_DrawType[0] = BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_RIGHT;
			((SomeColumusField_Shared)array[2]).m_DrawType[1] = (BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_LEFT | BaseMenuTableLineField.DRAW_TYPE_MASK.EXTEND_COLUMNS);
			this.IsSkip[2] = false;
			array[3] = blank;
			this.IsSkip[3] = true;
			array[4] = new BaseMenuTableLineField("移行用素材");
			array[4].m_DrawType = (BaseMenuTableLineField.DRAW_TYPE_MASK.NORMAL | BaseMenuTableLineField.DRAW_TYPE_MASK.NO_CURSOR | BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_CENTER);
			this.IsSkip[4] = true;
			// Material name and stack count are captured once as text and are not refreshed later.
			array[5] = new SomeColumusField(new string[]
			{
				FieldAvatarBonusMigration.sm_byUsedItem.getName(),
				FieldAvatarBonusMigration.sm_byUsedItem.stack + "個"
			});
			this.IsSkip[5] = true;
			array[6] = new BaseMenuTableLineField("決定");
			array[6].m_DrawType = (BaseMenuTableLineField.DRAW_TYPE_MASK.NORMAL | BaseMenuTableLineField.DRAW_TYPE_MASK.NO_CURSOR | BaseMenuTableLineField.DRAW_TYPE_MASK.ANCHOR_RIGHT);
			this.IsSkip[6] = false;
			this.m_Menu.Init(array);
			// Sizes shared columns 1 and 2 from sample strings of nine wide characters and two
			// digits.
			SomeColumusField_Shared.Set_MaxWidth("あああああああああ", 1);
			SomeColumusField_Shared.Set_MaxWidth("99", 2);
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			this.CursorIndex = 1;
			this.SelectColumu = 0;
			this.m_Menu.Update();
			this.m_Menu.Update();
			this.CursorPos = null;
			this.info = null;
			this.m_ItemMenuCursor = new MenuCursor();
			this.m_ItemMenuCursor.viewNum = 10;
			this.m_ItemSelect = false;
			this.m_ProcessingItem = null;
			// Resets the shared static so a state left over from an earlier request is not acted
			// on.
			FieldAvatarBonusMigration.sm_ProcessingState = FieldAvatarBonusMigration.PROCESSING_STATE.NON;
			this.m_TmpBonusStatus = null;
			this.m_transferTo__m_TmpBonusStatus = false;
			this.m_yesno = null;
			this.m_yesno2 = null;
			this.okDialog = null;
			this.m_ans = -1;
			this.m_first = true;
		}
		public override void createImage()
		{
		}
		public override void dispose()
		{
			ItemBag.DialogItem = false;
		}
		public override void disposeImage()
		{
		}
		/// <summary>
		/// Runs once per frame. With no request in flight it refreshes rows 1 and 2, gives input to
		/// the topmost popup (message, then confirmation, then warning, else Info) and then handles
		/// keys; with a request in flight it only polls sm_ProcessingState.
		/// </summary>
		public override void control()
		{
			if (FieldAvatarBonusMigration.sm_byUsedItem == null)
			{
				this.Dispose();
				return;
			}
			if (this.m_ProcessingItem == null)
			{
				if (this.m_ItemSelect)
				{
					SmartphoneUIFlag.show(32);
				}
				// Column 2 shows the avatar rank; the cast relies on isCheckCompose admitting only
				// category 1 equipment.
				if (this.m_SelectItem[0] == null)
				{
					((SomeColumusField_Shared)this.m_Menu.GetField(1)).text[1] = "";
					((SomeColumusField_Shared)this.m_Menu.GetField(1)).text[2] = "";
				}
				else
				{
					((SomeColumusField_Shared)this.m_Menu.GetField(1)).text[1] = this.m_SelectItem[0].getName();
					((SomeColumusField_Shared)this.m_Menu.GetField(1)).text[2] = ((MasterEquipment)this.m_SelectItem[0].master).avatarRank.ToString();
					if (this.CursorIndex == 1)
					{
						SmartphoneUIFlag.show(32);
					}
				}
				if (this.m_SelectItem[1] == null)
				{
					((SomeColumusField_Shared)this.m_Menu.GetField(2)).text[1] = "";
					((SomeColumusField_Shared)this.m_Menu.GetField(2)).text[2] = "";
				}
				else
				{
					((SomeColumusField_Shared)this.m_Menu.GetField(2)).text[1] = this.m_SelectItem[1].getName();
					((SomeColumusField_Shared)this.m_Menu.GetField(2)).text[2] = ((MasterEquipment)this.m_SelectItem[1].master).avatarRank.ToString();
					if (this.CursorIndex == 2)
					{
						SmartphoneUIFlag.show(32);
					}
				}
				this.m_Menu.Update();
				if (this.okDialog != null)
				{
					this.okDialog.control(this.m_fieldScene);
				}
				else
				{
					if (this.m_yesno != null)
					{
						this.m_ans = this.m_yesno.control(this.m_fieldScene);
						int ans = this.m_ans;
						switch (ans)
						{
						case 0:
							// Yes adds the overwrite warning only when the destination had a bonus
							// (m_TmpBonusStatus non-null); m_ans stays 0, so the next decide push
							// sends the request.
							if (this.m_TmpBonusStatus != null && this.m_yesno2 == null)
							{
								this.m_yesno2 = new PopupDialog("移行先に付いているボーナスは\n消滅し上書きされてしまいます\n消滅したボーナスは復旧できません", 2);
								this.m_yesno2.SetCursorPos(1);
							}
							this.m_yesno = null;
							break;
						case 1:
							this.m_yesno = null;
							break;
						default:
							break;
						}
					}
					else
					{
						if (this.m_yesno2 != null)
						{
							this.m_ans = this.m_yesno2.control(this.m_fieldScene);
							// The warning closes once answered: 0 lets decide send the request,
							// and 1 is handled below by ToTop.
							if (this.m_ans != -1)
							{
								this.m_yesno2 = null;
							}
						}
						else
						{
							SmartphoneUIFlag.show(1);
							SmartphoneUIFlag.show(45);
							if (this.info != null)
							{
								this.info.control();
							}
						}
					}
				}
				this.ButtonControl();
				// A no from either popup drops the preview and any open Info.
				if (this.m_ans == 1)
				{
					this.m_ans = -1;
					this.ToTop();
				}
			}
			else
			{
				FieldAvatarBonusMigration.PROCESSING_STATE processing_STATE = FieldAvatarBonusMigration.sm_ProcessingState;
				// ToTop runs while the preview flag is still set, so the destination gets its
				// original bonus back.
				if (processing_STATE == FieldAvatarBonusMigration.PROCESSING_STATE.ERROR)
				{
					this.m_ProcessingItem = null;
					FieldAvatarBonusMigration.sm_ProcessingState = FieldAvatarBonusMigration.PROCESSING_STATE.NON;
					this.ToTop();
					this.Dispose();
					return;
				}
				// NON means no reply yet; keep waiting.
				if (processing_STATE != FieldAvatarBonusMigration.PROCESSING_STATE.EXECUTE)
				{
					return;
				}
				this.BonusTransPlant();
				this.m_ProcessingItem = null;
				FieldAvatarBonusMigration.sm_ProcessingState = FieldAvatarBonusMigration.PROCESSING_STATE.NON;
				// Spends one material; at 0 it leaves the bag and the static is cleared, which
				// would also close any later instance at its first control call.
				FieldAvatarBonusMigration.sm_byUsedItem.stack--;
				if (FieldAvatarBonusMigration.sm_byUsedItem.stack <= 0)
				{
					this.Item_Bag.delete(FieldAvatarBonusMigration.sm_byUsedItem);
					FieldAvatarBonusMigration.sm_byUsedItem = null;
				}
				// Cleared before ToTop so that ToTop does not put the destination's old bonus back
				// over the transplanted one.
				this.m_transferTo__m_TmpBonusStatus = false;
				this.ToTop();
				this.Dispose();
			}
		}
		/// <summary>
		/// Draws the table, then either the item list or the quill cursor, then the comment panel,
		/// any Info view, and at most one popup, in the order message, confirmation, warning.
		/// </summary>
		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			UiDrawer.drawSceneTitle(g, "ｱﾊﾞﾀｰ合成効果移行");
			// Centres the table on x = 120; for example, a 200-pixel table starts at 120 - 100 =
			// 20.
			this.m_Menu.Draw(g, FieldAvatarBonusMigration.CENTER_X - (MenuManager.TableWidth >> 1), 32);
			Item item = null;
			if (this.m_ItemSelect)
			{
				this.drawItem(g);
				item = this.m_items[this.m_ItemMenuCursor.point];
			}
			else
			{
				if (this.CursorPos == null)
				{
					this.CursorPos = this.m_Menu.GetField(1).GetFieldPos();
				}
				else
				{
					// The quill is hidden while any popup is open.
					if (this.okDialog == null && this.m_yesno == null && this.m_yesno2 == null)
					{
						this.cursorIcon.nextImage();
						this.cursorIcon.drawMoveImage(g, this.CursorPos[0] - 25, this.CursorPos[1] - 8);
					}
				}
				// The comment panel follows the item in the destination or source slot; row 6
				// shows none.
				if (this.CursorIndex == 1 || this.CursorIndex == 2)
				{
					item = this.m_SelectItem[this.CursorIndex - 1];
				}
			}
			FieldAvatarBonusMigration.drawComment(g, item);
			if (this.info != null)
			{
				this.info.draw(g);
			}
			if (this.okDialog != null)
			{
				this.okDialog.draw(g, 0, 0, 0, 0, 0, 0, -40);
				return;
			}
			if (this.m_yesno != null)
			{
				this.m_yesno.draw(g, 0, 0, 0, 0, 0, 0, 0);
				return;
			}
			if (this.m_yesno2 != null)
			{
				this.m_yesno2.draw(g, 235, 20, 20, 3, 1, 0, 0);
			}
		}
		/// <summary>
		/// Scans virtual keys 0 to 53, skipping those that convertToDocomoKey maps to -1. A fresh
		/// push runs the key's action once, and a held key repeats vertical movement every frame
		/// from the tenth counted frame. Movement is ignored while Info or any popup is open.
		/// </summary>
		private void ButtonControl()
		{
			bool flag = true;
			for (int i = 0; i < 54; i++)
			{
				int array = VirtualKey.convertToDocomoKey(i);
				if (array != -1)
				{
					if (ButtonManager.mVirtualKey.getPushState(i))
					{
						switch (i)
						{
						case 0:
							if (this.info == null && this.okDialog == null && this.m_yesno == null && this.m_yesno2 == null)
							{
								this.m_fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
								if (this.m_ItemSelect)
								{
									this.m_ItemMenuCursor.upLoop();
									this.cursorIcon.change();
								}
								else
								{
									// Steps up past rows marked in IsSkip and wraps from row 1 to
									// row 6; from row 6, rows 5, 4 and 3 are skipped, so the
									// cursor lands on 2.
									do
									{
										if (this.CursorIndex > 1)
										{
											this.CursorIndex--;
										}
										else
										{
											this.CursorIndex = 6;
											break;
										}
									}
									while (this.IsSkip[this.CursorIndex]);
								}
							}
							break;
						case 1:
							if (this.info == null && this.okDialog == null && this.m_yesno == null && this.m_yesno2 == null)
							{
								this.m_fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
								if (this.m_ItemSelect)
								{
									this.m_ItemMenuCursor.downLoop();
									this.cursorIcon.change();
								}
								else
								{
									// Steps down with the same skipping and wraps from 6 to 1;
									// from row 2 it passes 3, 4 and 5 and stops on 6.
									do
									{
										if (this.CursorIndex < 6)
										{
											this.CursorIndex++;
										}
										else
										{
											this.CursorIndex = 1;
											break;
										}
									}
									while (this.IsSkip[this.CursorIndex]);
								}
							}
							break;
						case 2:
						case 3:
							break;
						case 4:
							if (this.m_first)
							{
								this.m_first = false;
								return;
							}
							// In the list, the highlighted item fills the slot of the current row,
							// and ToTop returns to the menu.
							if (this.m_ItemSelect)
							{
								this.m_SelectItem[this.CursorIndex - 1] = this.m_items[this.m_ItemMenuCursor.point];
								this.m_ItemSelect = false;
								this.ToTop();
								this.m_fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
								return;
							}
							if (this.okDialog == null)
							{
								this.m_fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
								if (this.info == null)
								{
									int cursorIndex = this.CursorIndex;
									if (cursorIndex == 1 || cursorIndex == 2)
									{
										this.Init2();
										return;
									}
									if (cursorIndex != 6)
									{
										return;
									}
									// Both slots must be set before the preview can start.
									if (this.m_SelectItem[0] == null || this.m_SelectItem[1] == null)
									{
										this.okDialog = new PopupDialog(this.MES_NOT_SET_ITEM, 1);
										return;
									}
									// First decide push: the destination takes the source's bonus
									// as a preview and is shown in Info, while the original is
									// kept for ToTop.
									this.m_TmpBonusStatus = this.m_SelectItem[0].bonusStatus;
									this.m_transferTo__m_TmpBonusStatus = true;
									this.m_SelectItem[0].bonusStatus = this.m_SelectItem[1].bonusStatus;
									this.info = new Info();
									this.info.create();
									this.info.setItem(this.m_SelectItem[0]);
									return;
								}
								else
								{
									if (this.CursorIndex != 6)
									{
										return;
									}
									// Second decide push with Info open: with no answer yet it
									// opens the confirmation with the cursor on its second option;
									// after a yes and no pending warning it queues the request.
									if (this.m_SelectItem[0] != null && this.m_SelectItem[1] != null && this.m_yesno == null)
									{
										int ans = this.m_ans;
										if (ans == -1)
										{
											this.m_yesno = new PopupDialog("本当に移行しますか？", 2);
											this.m_yesno.SetCursorPos(1);
											return;
										}
										if (ans != 0)
										{
											return;
										}
										if (this.m_yesno2 == null)
										{
											this.m_yesno = null;
											this.m_yesno2 = null;
											// The request carries the destination id, source id
											// and material id in that order; the local change
											// waits for sm_ProcessingState in control.
											PlayerAvatarItemBonusTransplant protocol = new PlayerAvatarItemBonusTransplant(this.m_SelectItem[0].id, this.m_SelectItem[1].id, FieldAvatarBonusMigration.sm_byUsedItem.id);
											NetworkThread.gameServerTCPConnector.add(protocol);
											this.m_ProcessingItem = this.m_SelectItem;
											for (int j = 0; j < this.m_SelectItem.Length; j++)
											{
												this.m_ProcessingItem[j] = this.m_SelectItem[j];
											}
											this.m_ans = -1;
											return;
										}
									}
								}
							}
							else
							{
								// A confirm push while the message popup is open only closes it.
								this.okDialog = null;
							}
							return;
						case 5:
						case 7:
							// From the plain menu, cancel closes the dialog; in the list with Info
							// open it only drops Info; otherwise ToTop leaves the list or the
							// preview.
							if (this.info == null && !this.m_ItemSelect)
							{
								this.ToTop();
								this.Dispose();
							}
							else
							{
								if (this.info != null && this.m_ItemSelect)
								{
									this.info = null;
								}
								else
								{
									this.ToTop();
								}
							}
							break;
						case 6:
							// Returns to the menu and empties both slots.
							this.ToTop();
							for (int i2 = 0; i2 < this.m_SelectItem.Length; i2++)
							{
								this.m_SelectItem[i2] = null;
							}
							break;
						case 19:
							// Toggles an Info view for the highlighted list item, or for the item
							// in the current destination or source slot.
							if (this.m_ItemSelect)
							{
								if (this.m_items != null)
								{
									if (this.info == null)
									{
										this.info = new Info();
										this.info.create();
										this.info.setItem(this.m_items[this.m_ItemMenuCursor.point]);
									}
									else
									{
										this.info.dispose();
										this.info = null;
									}
								}
							}
							else
							{
								if ((this.CursorIndex == 1 || this.CursorIndex == 2) && this.m_SelectItem[this.CursorIndex - 1] != null)
								{
									if (this.info == null)
									{
										this.info = new Info();
										this.info.create();
										this.info.setItem(this.m_SelectItem[this.CursorIndex - 1]);
									}
									else
									{
										this.info.dispose();
										this.info = null;
									}
								}
							}
							break;
						}
						if (this.m_first)
						{
							this.m_first = false;
							return;
						}
						this.SetCursorPos();
					}
					if (ButtonManager.mVirtualKey.getPushingState(i))
					{
						this.PushCounst++;
						flag = false;
						// Each held key adds one per frame, so with one key held repeat starts
						// after 10 frames.
						if (this.PushCounst >= 10)
						{
							switch (i)
							{
							case 0:
								if (this.info == null && this.okDialog == null && this.m_yesno == null && this.m_yesno2 == null)
								{
									this.m_fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
									if (this.m_ItemSelect)
									{
										this.m_ItemMenuCursor.upLoop();
										this.cursorIcon.change();
									}
									else
									{
										do
										{
											if (this.CursorIndex > 1)
											{
												this.CursorIndex--;
											}
											else
											{
												this.CursorIndex = 6;
												break;
											}
										}
										while (this.IsSkip[this.CursorIndex]);
									}
								}
								break;
							case 1:
								if (this.info == null && this.okDialog == null && this.m_yesno == null && this.m_yesno2 == null)
								{
									this.m_fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
									if (this.m_ItemSelect)
									{
										this.m_ItemMenuCursor.downLoop();
										this.cursorIcon.change();
									}
									else
									{
										do
										{
											if (this.CursorIndex < 6)
											{
												this.CursorIndex++;
											}
											else
											{
												this.CursorIndex = 1;
												break;
											}
										}
										while (this.IsSkip[this.CursorIndex]);
									}
								}
								break;
							}
							this.SetCursorPos();
						}
					}
				}
			}
			// flag is still true only if no key was held this frame.
			if (flag)
			{
				this.PushCounst = 0;
			}
		}
		/// <summary>
		/// Clamps SelectColumu to the current row's last column, passes it to multi-column rows
		/// through m_GetNumber, resets it to 0 on other rows, and stores the row's screen position
		/// for draw.
		/// </summary>
		private void SetCursorPos()
		{
			int columuNum = this.m_Menu.GetField(this.CursorIndex).GetColumuNum() - 1;
			if (this.SelectColumu > columuNum)
			{
				this.SelectColumu = columuNum;
			}
			System.Type type = this.m_Menu.GetField(this.CursorIndex).GetType();
			if (type == typeof(SomeColumusField))
			{
				((SomeColumusField)this.m_Menu.GetField(this.CursorIndex)).m_GetNumber = this.SelectColumu;
			}
			else
			{
				if (type == typeof(SomeColumusField_Shared))
				{
					((SomeColumusField_Shared)this.m_Menu.GetField(this.CursorIndex)).m_GetNumber = this.SelectColumu;
				}
				else
				{
					this.SelectColumu = 0;
				}
			}
			this.CursorPos = this.m_Menu.GetField(this.CursorIndex).GetFieldPos();
		}
		/// <summary>
		/// Closes Info, restores the destination's original bonus if a preview is active, and
		/// leaves the item list; the selections in m_SelectItem are kept.
		/// </summary>
		private void ToTop()
		{
			if (this.info != null)
			{
				this.info.dispose();
				this.info = null;
			}
			if (this.m_transferTo__m_TmpBonusStatus && this.m_SelectItem[0] != null)
			{
				this.m_SelectItem[0].bonusStatus = this.m_TmpBonusStatus;
			}
			this.m_TmpBonusStatus = null;
			this.m_transferTo__m_TmpBonusStatus = false;
			this.m_ItemSelect = false;
		}
		/// <summary>
		/// Ends the dialog by clearing isActive. It drops the saved bonus without restoring it, so
		/// callers that want the preview undone call ToTop first.
		/// </summary>
		private void Dispose()
		{
			this.m_TmpBonusStatus = null;
			this.m_transferTo__m_TmpBonusStatus = false;
			this.isActive = false;
			ItemBag.DialogItem = false;
		}
		/// <summary>
		/// Draws up to viewNum (10) entries from viewPoint, 15 pixels apart. Items the player's
		/// model reports as equipped are pale yellow and the rest white, and a scroll bar appears
		/// when the list is longer than the view.
		/// </summary>
		private void drawItem(Graphics g)
		{
			this.m_ItemMenuCursor.checkView();
			ImageParchment.drawParchment(g, 48, 64, 6, 7);
			for (int i = 0; i < this.m_ItemMenuCursor.viewNum; i++)
			{
				if (this.m_ItemMenuCursor.menuListNum <= this.m_ItemMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setClip(59, 73 + 15 * i, 122, 14);
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 73 + 15 * i, 122, 14);
				if (((PCModel)this.m_fieldScene.pc.model).isEquipment(this.m_items[this.m_ItemMenuCursor.viewPoint + i]))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(this.m_items[this.m_ItemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + Font.getDefaultFont().getAscent());
				g.clearClip();
				if (this.m_ItemMenuCursor.viewPoint + i == this.m_ItemMenuCursor.point)
				{
					this.cursorIcon.nextImage();
					this.cursorIcon.drawMoveImage(g, 36, 64 + 15 * i);
				}
			}
			if (this.m_ItemMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 182, 73, 149, this.m_ItemMenuCursor.viewPoint, this.m_ItemMenuCursor.viewNum, this.m_ItemMenuCursor.menuListNum);
			}
		}
		/// <summary>
		/// Walks FieldData.PLAYER_ITEMBAG twice, first counting and then filling, with
		/// isCheckCompose deciding each item for the current row.
		/// </summary>
		private void Init2()
		{
			int num = 0;
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckCompose(item))
				{
					num++;
				}
			}
			// A popup raised by isCheckCompose during counting (a source picked before a
			// destination) stops here.
			if (this.okDialog != null)
			{
				return;
			}
			if (num == 0)
			{
				// With no eligible items, a message is shown instead of the list.
				this.okDialog = new PopupDialog(this.MES_NO_COMPOSE_ITEM, 1);
				return;
			}
			this.m_items = new Item[num];
			num = 0;
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckCompose(item))
				{
					this.m_items[num] = item;
					num++;
				}
			}
			this.m_ItemMenuCursor.menuListNum = num;
			this.m_ItemMenuCursor.point = 0;
			this.m_ItemMenuCursor.viewPoint = 0;
			this.m_ItemSelect = true;
		}
		/// <summary>
		/// Rejects items already in either slot, locked or rented items, items the player's model
		/// reports through isItem, items outside category 1 and items without the avatar use flag.
		/// </summary>
		private bool isCheckCompose(Item item)
		{
			Item[] array = this.m_SelectItem;
			for (int i = 0; i < array.Length; i++)
			{
				Item item2 = array[i];
				if (item2 == item)
				{
					return false;
				}
			}
			if (item.isLock)
			{
				return false;
			}
			if (Item.RENTAL_NONE != item.rentalCondition)
			{
				return false;
			}
			if (((PCModel)this.m_fieldScene.pc.model).isItem(item))
			{
				return false;
			}
			if (1 != item.getMaster().categoryId)
			{
				return false;
			}
			MasterEquipment masterEquipment = (MasterEquipment)item.getMaster();
			if (!masterEquipment.isUseFlag(MasterItem.USE_AVATAR))
			{
				return false;
			}
			int cursorIndex = this.CursorIndex;
			switch (cursorIndex)
			{
			// For the destination, any candidate passes while no source is set; otherwise
			// candidate and source must share an equipmentSlot value, for example {3} and {3, 5}
			// match on 3.
			case 1:
			{
				if (this.m_SelectItem[1] == null)
				{
					return true;
				}
				MasterEquipment masterEquipment2 = (MasterEquipment)this.m_SelectItem[1].getMaster();
				for (int j = 0; j < masterEquipment.equipmentSlot.Length; j++)
				{
					for (int k = 0; k < masterEquipment2.equipmentSlot.Length; k++)
					{
						if (masterEquipment.equipmentSlot[j] == masterEquipment2.equipmentSlot[k])
						{
							return true;
						}
					}
				}
				return false;
			}
			// The source must have a bonus and needs a destination first; without one, a message
			// popup is raised once and every item is rejected.
			case 2:
			{
				if (item.bonusStatus == null)
				{
					return false;
				}
				if (this.m_SelectItem[0] == null)
				{
					if (this.okDialog == null)
					{
						this.okDialog = new PopupDialog(this.MES_NO_ITEM_MAIN, 1);
					}
					return false;
				}
				MasterEquipment masterEquipment3 = (MasterEquipment)this.m_SelectItem[0].getMaster();
				for (int l = 0; l < masterEquipment.equipmentSlot.Length; l++)
				{
					for (int m = 0; m < masterEquipment3.equipmentSlot.Length; m++)
					{
						if (masterEquipment.equipmentSlot[l] == masterEquipment3.equipmentSlot[m])
						{
							return true;
						}
					}
				}
				return false;
			}
			}
			// Rows other than 1 and 2 accept every item that passed the common checks.
			return true;
		}
		/// <summary>
		/// Local counterpart of the queued request: the destination takes the source's bonus
		/// reference and the source is left without one.
		/// </summary>
		private void BonusTransPlant()
		{
			this.m_ProcessingItem[0].bonusStatus = this.m_ProcessingItem[1].bonusStatus;
			this.m_ProcessingItem[1].bonusStatus = null;
		}
		/// <summary>
		/// Always draws the bottom panel. A comment is wrapped to at most three lines of width 240
		/// minus two font heights, stopping early when getLineBreak makes no progress.
		/// </summary>
		private static void drawComment(Graphics g, Item item)
		{
			string text = null;
			if (item != null)
			{
				text = item.getMaster().getComment();
			}
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			if (text == null)
			{
				return;
			}
			int num = 0;
			for (int i = 0; i < 3; i++)
			{
				int num2 = Font.getDefaultFont().getLineBreak(text, num, text.Length - num, 240 - Font.getDefaultFont().getHeight() * 2);
				if (num == num2)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(ExMethod.substring(text, num, num2), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
				num = num2;
			}
		}
	}
}
