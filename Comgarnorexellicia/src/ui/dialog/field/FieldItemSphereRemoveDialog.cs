/*
 * Runs a full-screen field dialog where the player picks a piece of equipment from the bag and
 * either breaks or removes one of its spheres, using up one unit of a given item. create must run
 * before control and draw: it fixes the removal type and the item to consume, and builds both
 * cursors and the Info panel. Each frame, control sends input to the first active layer: an open
 * message box, then the Info panel, then the equipment and slot menu (MODE_NORMAL), then the
 * equipment list (MODE_ITEM). Confirming a filled slot opens a yes/no prompt, and "yes" calls
 * remove. remove sends the request to the game server and updates the sphere array and bag
 * locally. It then shows a result message, and acknowledging that message closes the dialog.
 */
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.field
{
	public class FieldItemSphereRemoveDialog : DialogBoxJob
	{
		public FieldItemSphereRemoveDialog(FieldScene fs)
		{
			isFullScreen = true;
			fieldScene = fs;
		}

		/// <summary>
		/// type 1 selects the break messages and type 2 the remove messages, both here and in
		/// remove and draw. Any other value shows no title and never reaches a yes/no prompt.
		/// removeItem is the bag item consumed per removal. The main cursor starts on the equipment
		/// row (MENU_ITEM) and no equipment is selected yet.
		/// </summary>
		public void create(int type, Item removeItem)
		{
			menuCursor = new MenuCursor();
			menuCursor.menuListNum = MENU_NUM;
			removeType = type;
			selectRemoveItem = removeItem;
			menuCursor.point = MENU_ITEM;
			itemMenuCursor = new MenuCursor();
			itemMenuCursor.viewNum = itemMenuViewNum;
			info = new Info();
			info.create();
			mode = MODE_NORMAL;
			mesInfo = null;
		}

		public override void createImage()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			// isCreateImage is set false once the cursor image exists and back to true in
			// disposeImage.
			isCreateImage = false;
		}

		public override void dispose()
		{
			info.dispose();
			info = null;
		}

		public override void disposeImage()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			Tools_common.SystemGCCollect();
			isCreateImage = true;
		}

		/// <summary>
		/// Label 1 is shown only in MODE_NORMAL; every other state clears both labels.
		/// </summary>
		public override void setSoftLabel(Canvas canvas)
		{
			if (MODE_NORMAL == mode)
			{
				canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
				canvas.setSoftLabel(2, null);
			}
			else
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, null);
			}
		}

		/// <summary>
		/// An item is listed for sphere work only if it is unlocked, not the character's avatar
		/// item, has master category 1 and reports isSphereRemove. The checks run in that order and
		/// stop at the first failure.
		/// </summary>
		private bool isCheckEquip(Item item)
		{
			if (item.isLock)
			{
				return false;
			}
			PCModel pCModel = (PCModel)fieldScene.pc.model;
			if (pCModel.isAvatar(item))
			{
				return false;
			}
			MasterItem master = item.getMaster();
			if (1 != master.categoryId)
			{
				return false;
			}
			return item.isSphereRemove();
		}

		/// <summary>
		/// Builds itemMenus in two passes over the bag's linked list: first to count matches, then
		/// to fill an array of exactly that size. Both passes test MODE_ITEM, so mode must already
		/// be MODE_ITEM when this runs. controlNormal sets it first; otherwise the list would
		/// always be empty. The list cursor is reset to the top.
		/// </summary>
		private void setItemMenu()
		{
			int num = 0;
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (MODE_ITEM == mode && isCheckEquip(item))
				{
					num++;
				}
			}
			itemMenus = new Item[num];
			num = 0;
			for (Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (MODE_ITEM == mode && isCheckEquip(item2))
				{
					itemMenus[num] = item2;
					num++;
				}
			}
			itemMenuCursor.menuListNum = num;
			itemMenuCursor.point = 0;
			itemMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// Checks whether the bag can take the sphere back. If a stack with the same master id
		/// exists, it must be below STACK_MAX; otherwise a free slot is needed. Example: with 30 of
		/// 30 slots used and no matching stack, this returns false.
		/// </summary>
		private bool isCheckRemove(int sphereId)
		{
			Item item = FieldData.PLAYER_ITEMBAG.findMasterId(sphereId);
			if (item != null)
			{
				return Item.STACK_MAX > item.stack;
			}
			return FieldData.PLAYER_ITEMBAG.count < FieldData.PLAYER_ITEMBAG.getSlotTotal();
		}

		/// <summary>
		/// The server request is queued first; the local equipment and bag are then changed
		/// directly. The loop clears the matching sphere and shifts each later sphere down one
		/// place, keeping filled slots packed from index 0. Example: [A,B,C,null] with B removed:
		/// at i=1 B is cleared, at i=2 C moves to index 1, and at i=3 the null ends the loop,
		/// giving [A,C,null,null]. Setting mstSphere to null after the match stops a second sphere
		/// with the same id from being cleared.
		/// </summary>
		private void remove(MasterSphere mstSphere)
		{
			NetworkThread.gameServerTCPConnector.add(new PlayerSphereRemoveSet(selectEquip.id, mstSphere.id, selectRemoveItem.id));
			for (int i = 0; i < selectEquip.spheres.Length; i++)
			{
				if (0 < i && selectEquip.spheres[i] == null)
				{
					break;
				}
				if (0 < i && selectEquip.spheres[i - 1] == null)
				{
					selectEquip.spheres[i - 1] = selectEquip.spheres[i];
					selectEquip.spheres[i] = null;
				}
				if (mstSphere != null && mstSphere.id == selectEquip.spheres[i].id)
				{
					selectEquip.spheres[i] = null;
					mstSphere = null;
				}
			}
			// Exactly one unit of the consumed item is discarded per removal, whether the type is
			// break or remove.
			FieldData.PLAYER_ITEMBAG.discard2(selectRemoveItem, 1);
			switch (removeType)
			{
				case 1:
					mesInfo = MES_BREAK;
					break;
				case 2:
					mesInfo = MES_REMOVE;
					break;
			}
		}

		/// <summary>
		/// While isKeyFlg is false, a call only sets it and returns, so no input is read on that
		/// frame. The cursor animation advances on every later frame, whichever branch handled
		/// input.
		/// </summary>
		public override void control()
		{
			if (!isKeyFlg)
			{
				isKeyFlg = true;
				return;
			}
			if (mesInfo != null)
			{
				controlMesInfo();
			}
			else if (info.isDraw)
			{
				SmartphoneUIFlag.show(1);
				// Key 32 or key 10 closes the Info panel; any other input goes to the panel
				// itself.
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					info.isDraw = false;
				}
				else
				{
					info.control();
				}
			}
			else if (MODE_NORMAL == mode)
			{
				controlNormal();
			}
			else if (MODE_ITEM == mode)
			{
				controlItemMenu();
			}
			cursorIcon.nextImage();
		}

		/// <summary>
		/// Key 20 acts on the highlighted row. Keys 32 and 21 ask to end. Key 10 opens Info for the
		/// equipment or the highlighted sphere. Keys 17 and 19, pushed or held for 5, move the
		/// cursor with wraparound.
		/// </summary>
		private void controlNormal()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MENU_ITEM == menuCursor.point)
				{
					mode = MODE_ITEM;
					setItemMenu();
					// If nothing qualifies, the mode goes back to MODE_NORMAL and the no-item
					// message is shown, so the list is never drawn empty.
					if (itemMenus.Length != 0)
					{
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						return;
					}
					mode = MODE_NORMAL;
					mesInfo = MES_NO_ITEM;
				}
				else if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && selectEquip != null && menuCursor.point <= selectEquip.spheres.Length && selectEquip.spheres[menuCursor.point - 1] != null)
				{
					// A stack of zero or less blocks the prompt before any sphere is chosen.
					if (0 >= selectRemoveItem.stack)
					{
						mesInfo = MES_NO_NEED_ITEM;
						return;
					}
					switch (removeType)
					{
						case 1:
							mesInfo = MES_CHECK_BREAK;
							break;
						case 2:
							mesInfo = MES_CHECK_REMOVE;
							break;
					}
					selectSphere = selectEquip.spheres[menuCursor.point - 1];
					// isMesInfo false places the yes/no cursor on "no" by default.
					isMesInfo = false;
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					return;
				}
			}
			else
			{
				if (Key.isKeyPush(32) || Key.isKeyPush(21))
				{
					// The end prompt is yes/no; only "yes" closes the dialog, in controlMesInfo.
					mesInfo = MES_END;
					isMesInfo = false;
					return;
				}
				if (Key.isKeyPush(10))
				{
					if (selectEquip != null)
					{
						if (MENU_ITEM == menuCursor.point)
						{
							info.setItem(selectEquip);
							info.isDraw = true;
							return;
						}
						if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && menuCursor.point <= selectEquip.spheres.Length && selectEquip.spheres[menuCursor.point - 1] != null)
						{
							info.setItem(selectEquip.spheres[menuCursor.point - 1]);
							info.isDraw = true;
							return;
						}
					}
				}
				else
				{
					if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
					{
						menuCursor.upLoop();
						cursorIcon.change();
						fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
						return;
					}
					if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
					{
						menuCursor.downLoop();
						cursorIcon.change();
						fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Key 20 takes the highlighted equipment as selectEquip and returns to the slot menu. Key
		/// 32 returns without changing the selection. Key 10 shows Info for the highlighted entry.
		/// </summary>
		private void controlItemMenu()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MODE_ITEM == mode)
				{
					selectEquip = itemMenus[itemMenuCursor.point];
				}
				mode = MODE_NORMAL;
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				return;
			}
			if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
				return;
			}
			if (Key.isKeyPush(10))
			{
				info.setItem(itemMenus[itemMenuCursor.point]);
				info.isDraw = true;
				return;
			}
			if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				itemMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
				return;
			}
			if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				itemMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Messages are told apart by array reference against the static fields, so mesInfo must be
		/// set to one of those exact arrays. Key 16 moves the choice to "yes" and key 18 to "no".
		/// With key 20, a yes/no prompt answered "no" just closes the message. The two result
		/// messages close the whole dialog.
		/// </summary>
		private void controlMesInfo()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (MES_CHECK_BREAK == mesInfo)
				{
					if (isMesInfo)
					{
						remove(selectSphere);
						return;
					}
				}
				else if (MES_CHECK_REMOVE == mesInfo)
				{
					if (isMesInfo)
					{
						// Only the remove type checks bag space, because it returns the sphere to
						// the bag; on a full bag nothing is sent and an error message replaces the
						// prompt.
						if (isCheckRemove(selectSphere.id))
						{
							remove(selectSphere);
						}
						else
						{
							mesInfo = MES_ERROR_BAG;
						}
						// Returning here keeps the new result or error message; falling through
						// would clear it at the end of this branch.
						return;
					}
				}
				else if (MES_BREAK == mesInfo)
				{
					isActive = false;
				}
				else if (MES_REMOVE == mesInfo)
				{
					isActive = false;
				}
				else if (MES_END == mesInfo && isMesInfo)
				{
					isActive = false;
				}
				mesInfo = null;
				return;
			}
			if (Key.isKeyPush(16))
			{
				isMesInfo = true;
				return;
			}
			if (Key.isKeyPush(18))
			{
				isMesInfo = false;
			}
		}

		/// <summary>
		/// Layers are drawn bottom to top in the same order that control gives them priority: the
		/// slot menu, the list over it, the comment panel, Info, then the message box.
		/// </summary>
		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			switch (removeType)
			{
				case 1:
					g.drawString("ｽﾌｨｱ(破壊)", 90, 6 + Font.getDefaultFont().getAscent());
					break;
				case 2:
					g.drawString("ｽﾌｨｱ(取り外し)", 78, 6 + Font.getDefaultFont().getAscent());
					break;
			}
			drawNormal(g);
			if (MODE_ITEM == mode)
			{
				drawItem(g);
			}
			drawComment(g);
			drawInfo(g);
			drawMesInfo(g);
		}

		private void drawNormal(Graphics g)
		{
			// Draws the equipment name row, four sphere rows and the consumed-item row. A sphere
			// row is dark when its index is below sphereSlotDefault + sphereSlotRelease and grey
			// otherwise.
			ImageParchment.drawParchment(g, 24, 40, 8, 9);
			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(59, 65, 122, 14);
			g.fillRect(59, 174, 89, 14);
			g.fillRect(149, 174, 32, 14);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("装備", 108, 52 + Font.getDefaultFont().getAscent());
			g.drawString("ｴﾝﾁｬﾝﾄ状態", 90, 84 + Font.getDefaultFont().getAscent());
			g.drawString("所持ｱｲﾃﾑ", 96, 161 + Font.getDefaultFont().getAscent());
			if (selectEquip != null)
			{
				g.setClip(59, 65, 122, 14);
				PCModel pCModel = (PCModel)fieldScene.pc.model;
				// Equipment the character has equipped is named in yellow, as in the list.
				if (pCModel.isEquipment(selectEquip))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(selectEquip.getName(), 60, 66 + Font.getDefaultFont().getAscent());
				g.clearClip();
			}
			for (int i = 0; i < 4; i++)
			{
				string text = null;
				g.setClip(59, 97 + 15 * i, 122, 14);
				if (selectEquip == null)
				{
					g.setColor(Graphics.getColorOfRGB(170, 170, 170));
				}
				else
				{
					MasterEquipment masterEquipment = (MasterEquipment)selectEquip.getMaster();
					if (masterEquipment.sphereSlotDefault + masterEquipment.sphereSlotRelease <= i)
					{
						g.setColor(Graphics.getColorOfRGB(170, 170, 170));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					}
				}
				g.fillRect(59, 97 + 15 * i, 122, 14);
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				if (selectEquip != null)
				{
					// Example: default 2, release 1 and a spheres array of length 2. Rows 0 and 1
					// show a sphere name or 空. Row 2 is dark and labelled 封印. Row 3 is grey and
					// left blank.
					if (selectEquip.spheres.Length <= i)
					{
						MasterEquipment masterEquipment2 = (MasterEquipment)selectEquip.getMaster();
						if (masterEquipment2.sphereSlotDefault + masterEquipment2.sphereSlotRelease > i)
						{
							text = "封印";
						}
					}
					else if (selectEquip.spheres[i] == null)
					{
						text = "空";
					}
					else
					{
						text = selectEquip.spheres[i].getName();
					}
				}
				if (text != null)
				{
					g.drawString(text, 60, 98 + 15 * i + Font.getDefaultFont().getAscent());
				}
				g.clearClip();
			}
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.setClip(59, 174, 122, 14);
			g.drawString(selectRemoveItem.getMaster().getName(), 60, 175 + Font.getDefaultFont().getAscent());
			string text2 = selectRemoveItem.stack + "個";
			// The count is right-aligned so its text ends at x 180.
			g.drawString(text2, 180 - Font.getDefaultFont().getBBoxWidth(text2), 175 + Font.getDefaultFont().getAscent());
			g.clearClip();
			if (MODE_NORMAL == mode && !info.isDraw && mesInfo == null)
			{
				// The cursor appears only when the slot menu has focus. menuCursorIconPos is
				// indexed by menuCursor.point, so it needs MENU_NUM entries.
				cursorIcon.drawMoveImage(g, menuCursorIconPos[menuCursor.point][0], menuCursorIconPos[menuCursor.point][1]);
			}
		}

		/// <summary>
		/// checkView runs before drawing so viewPoint follows the cursor. Up to viewNum rows are
		/// drawn starting at viewPoint, stopping at the end of the list. A scroll bar appears only
		/// when the list is longer than the view.
		/// </summary>
		private void drawItem(Graphics g)
		{
			itemMenuCursor.checkView();
			ImageParchment.drawParchment(g, 48, 64, 6, 7);
			for (int i = 0; i < itemMenuCursor.viewNum; i++)
			{
				if (itemMenuCursor.menuListNum <= itemMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setClip(59, 73 + 15 * i, 122, 14);
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 73 + 15 * i, 122, 14);
				PCModel pCModel = (PCModel)fieldScene.pc.model;
				if (pCModel.isEquipment(itemMenus[itemMenuCursor.viewPoint + i]))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(itemMenus[itemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + Font.getDefaultFont().getAscent());
				g.clearClip();
				if (itemMenuCursor.viewPoint + i == itemMenuCursor.point && !info.isDraw)
				{
					cursorIcon.drawMoveImage(g, 36, 64 + 15 * i);
				}
			}
			if (itemMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 182, 73, 149, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Shows the master comment of the equipment or of the highlighted sphere in the slot menu,
		/// or of the highlighted list entry. Nothing is drawn when there is no text.
		/// </summary>
		private void drawComment(Graphics g)
		{
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			string text = null;
			if (MODE_NORMAL == mode)
			{
				if (selectEquip != null)
				{
					if (MENU_ITEM == menuCursor.point)
					{
						text = selectEquip.getMaster().getComment();
					}
					else if (MENU_ITEM_SLOT1 <= menuCursor.point && menuCursor.point <= MENU_ITEM_SLOT4 && menuCursor.point <= selectEquip.spheres.Length && selectEquip.spheres[menuCursor.point - 1] != null)
					{
						text = selectEquip.spheres[menuCursor.point - 1].getComment();
					}
				}
			}
			else if (MODE_ITEM == mode)
			{
				text = itemMenus[itemMenuCursor.point].getMaster().getComment();
			}
			if (text == null)
			{
				return;
			}
			SmartphoneUIFlag.show(32);
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < 3; i++)
			{
				// The text wraps to at most three lines, each as wide as 240 minus two font
				// heights. The loop stops early when a break makes no progress, meaning the text
				// is used up.
				num2 = Font.getDefaultFont().getLineBreak(text, num, text.Length - num, 240 - Font.getDefaultFont().getHeight() * 2);
				if (num == num2)
				{
					break;
				}
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(ExMethod.substring(text, num, num2), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
				num = num2;
			}
		}

		private void drawInfo(Graphics g)
		{
			if (info.isDraw)
			{
				info.draw(g);
			}
		}

		private void drawMesInfo(Graphics g)
		{
			if (mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < mesInfo.Length; i++)
			{
				g.drawString(mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
			}
			// The two confirmation prompts and the end prompt draw はい and いいえ. The cursor sits
			// left of はい when isMesInfo is true and left of いいえ otherwise. Every other message
			// shows a single OK.
			if (MES_END == mesInfo || MES_CHECK_BREAK == mesInfo || MES_CHECK_REMOVE == mesInfo)
			{
				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
				if (isMesInfo)
				{
					cursorIcon.drawMoveImage(g, 48, 165);
					return;
				}
				cursorIcon.drawMoveImage(g, 108, 165);
				return;
			}
			else
			{
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, 90, 165);
				return;
			}
		}

		private FieldScene fieldScene;

		private int mode;

		private QuillPen cursorIcon;

		private MenuCursor menuCursor;

		private Item selectEquip;

		private MasterSphere selectSphere;

		private int removeType;

		private Item selectRemoveItem;

		/// <summary>
		/// This list holds the equipment that passed isCheckEquip and is rebuilt each time
		/// MODE_ITEM is entered.
		/// </summary>
		private Item[] itemMenus;

		private MenuCursor itemMenuCursor;

		private int itemMenuViewNum = 10;

		private Info info;

		private static int MODE_NORMAL = 0;

		private static int MODE_ITEM = 1;

		/// <summary>
		/// These are cursor icon positions for menu points 0 to 4: the equipment row, then four
		/// slot rows 15 pixels apart, to match the sphere rows in drawNormal.
		/// </summary>
		private int[][] menuCursorIconPos = new int[][]
		{
			new int[]
			{
				37,
				57
			},
			new int[]
			{
				37,
				89
			},
			new int[]
			{
				37,
				104
			},
			new int[]
			{
				37,
				119
			},
			new int[]
			{
				37,
				134
			}
		};

		private static int MENU_ITEM = 0;

		private static int MENU_ITEM_SLOT1 = 1;

		private static int MENU_ITEM_SLOT4 = 4;

		private static int MENU_NUM = 5;

		private static string[] MES_NO_ITEM = new string[]
		{
			"ｴﾝﾁｬﾝﾄされた装備がありま",
			"せん。"
		};

		private static string[] MES_NO_NEED_ITEM = new string[]
		{
			"必要ｱｲﾃﾑがありません。"
		};

		private static string[] MES_CHECK_BREAK = new string[]
		{
			"必要ｱｲﾃﾑを消費して、ｽﾌｨｱ",
			"を破壊しますか？"
		};

		private static string[] MES_CHECK_REMOVE = new string[]
		{
			"必要ｱｲﾃﾑを消費して、ｽﾌｨｱ",
			"を取り外しますか？"
		};

		private static string[] MES_BREAK = new string[]
		{
			"破壊に成功しました。"
		};

		private static string[] MES_REMOVE = new string[]
		{
			"取り外しに成功しました。"
		};

		private static string[] MES_ERROR_BAG = new string[]
		{
			"ﾊﾞｯｸﾞがいっぱいです。"
		};

		private static string[] MES_END = new string[]
		{
			"終了しますか？"
		};

		/// <summary>
		/// This message is on screen when not null. Its reference decides which branch
		/// controlMesInfo takes.
		/// </summary>
		private string[] mesInfo;

		/// <summary>
		/// This is the yes/no choice: true means "yes". It is reset to false whenever a yes/no
		/// prompt opens.
		/// </summary>
		private bool isMesInfo;
	}
}
