/*
 * Provides a full-screen inventory screen that splits the player's linked item list into five
 * category pages. From it the player can use, equip, enchant, open, discard, lock, inspect or sort
 * items. Each update() rebuilds menus from FieldData.PLAYER_ITEMBAG while keeping the previous
 * order, and drops back to the list mode when the selected item changes. Input runs through three
 * modes: the item list, an action popup whose entries come from selectMenus for the current page,
 * and a three-digit quantity picker used for discarding. Confirmed actions are handed to dialogs
 * added to the scene. While the Info overlay is shown, it takes all input.
 */
using System;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master.item;
using NetworkThread = com.garnorex.ellicia.NetworkThread;
using PlayerItemLock = com.garnorex.ellicia.network.protocol.@set.player.PlayerItemLock;
using FieldItemDiscardDialog = com.garnorex.ellicia.ui.dialog.field.FieldItemDiscardDialog;
using FieldItemRentalOpenDialog = com.garnorex.ellicia.ui.dialog.field.FieldItemRentalOpenDialog;
using FieldItemSphereEnchantDialog = com.garnorex.ellicia.ui.dialog.field.FieldItemSphereEnchantDialog;
using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
using ImageManager = com.garnorex.ellicia.media.ImageManager;
using Graphics = com.tordetra.ui.Graphics;
using Font = com.tordetra.ui.Font;
using Image = com.tordetra.ui.Image;
using Canvas = com.tordetra.ui.Canvas;

namespace com.garnorex.ellicia.ui.menu.field
{
	
	public class FieldMenuItemBag : MenuJob
	{
		
		/// <summary>
		/// These mode values pick which control method handles input and which popups draw() stacks
		/// over the list.
		/// </summary>
		private static int MODE_NORMAL = 0;
		
		private static int MODE_SELECT = 1;
		
		private static int MODE_COUNT = 2;
		
		/// <summary>
		/// Page indices also index pageTitles and selectMenus. isCheckCategory maps each page to
		/// one item categoryId.
		/// </summary>
		private static int PAGE_CONSUMPTION = 0;
		
		private static int PAGE_TROVE = 1;
		
		private static int PAGE_EQUIPMENT = 2;
		
		private static int PAGE_SPHERE = 3;
		
		private static int PAGE_EVENT = 4;
		
		/// <summary>
		/// Used as pageCursor.menuListNum, so page moves wrap across all five pages.
		/// </summary>
		private static int PAGE_NUM = 5;
		
		private String[] pageTitles = new String[]{"消耗品", "収集品", "装備品", "ｽﾌｨｱ", "ｲﾍﾞﾝﾄ"};
		
		/// <summary>
		/// Rows are action ids for each page, indexed by pageCursor.point. Each value also indexes
		/// selectMenuNames, and the leading 0 equals SELECT_USE. The last page has no actions, so
		/// its items never open the popup and are drawn grey.
		/// </summary>
		private int[][] selectMenus = new int[][]{new int[]{0, SELECT_DISCARD}, new int[]{SELECT_DISCARD}, new int[]{SELECT_EQUIP, SELECT_RENTAL_OPEN, SELECT_ENCHANT, SELECT_DISCARD}, new int[]{SELECT_ENCHANT, SELECT_DISCARD}, new int[]{}};
		
		/// <summary>
		/// Indexed by SELECT_* value, so its order must follow those constants from 0 to 4.
		/// </summary>
		private String[] selectMenuNames = new String[]{"使う", "装備", "捨てる", "ｴﾝﾁｬﾝﾄ", "開封"};
		
		private FieldScene fieldScene;
		
		private int mode;
		
		private QuillPen cursorIcon;
		
		private ImagePageCursor pageIcon;
		
		private Image imgCountIcon;
		
		private MenuCursor pageCursor;
		
		/// <summary>
		/// Items of the current page in display order. setMenu rebuilds it on every update, and
		/// sort reorders it in place.
		/// </summary>
		private Item[] menus;
		
		/// <summary>
		/// The item that was selected at the last update. When the selection moves to a different
		/// item, update() returns to MODE_NORMAL, which closes any open popup.
		/// </summary>
		private Item checkItem;
		
		private MenuCursor menuCursor;
		
		/// <summary>
		/// Number of visible item rows. drawNormal loops over this many rows starting at viewPoint.
		/// </summary>
		private const int menuViewNum = 11;
		
		private const int SELECT_USE = 0;
		
		private const int SELECT_EQUIP = 1;
		
		private const int SELECT_DISCARD = 2;
		
		private const int SELECT_ENCHANT = 3;
		
		private const int SELECT_RENTAL_OPEN = 4;
		
		private MenuCursor selectMenuCursor;
		
		/// <summary>
		/// Discard quantity edited in MODE_COUNT. controlCount keeps it between 0 and the selected
		/// item's stack.
		/// </summary>
		private int count;
		
		/// <summary>
		/// Selects which digit arrows change: 0 is hundreds, 1 is tens and 2 is ones.
		/// </summary>
		private MenuCursor countCursor;
		
		private Info info;
		
		public FieldMenuItemBag(FieldScene fs):base()
		{
			isFullScreen = true;
			fieldScene = fs;
		}
		
		public override void  create()
		{
			cursorIcon = new QuillPen();
			cursorIcon.create();
			pageIcon = new ImagePageCursor();
			pageIcon.create(Graphics.getColorOfRGB(197, 71, 23));
			imgCountIcon = ImageManager.createCountCursor(Graphics.getColorOfRGB(255, 255, 255));
			info = new Info();
			info.create();
			pageCursor = new MenuCursor();
			pageCursor.menuListNum = PAGE_NUM;
			menuCursor = new MenuCursor();
			menuCursor.viewNum = menuViewNum;
			selectMenuCursor = new MenuCursor();
			countCursor = new MenuCursor();
			// Three digit positions for the quantity picker, so count can reach 999 before the
			// stack cap applies.
			countCursor.menuListNum = 3;
		}
		
		public override void  dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;
			pageIcon.dispose();
			pageIcon = null;
			imgCountIcon.dispose();
			imgCountIcon = null;
			info.dispose();
			info = null;
			Tools_common.SystemGCCollect();
		}
		
		public override void  open(MenuJob prev)
		{
			base.open(prev);
			// Each open starts on the list with no popup or overlay. Clearing menus makes setMenu
			// take the bag order as-is instead of merging with the old order. pageCursor is not
			// reset, so the last page viewed is kept.
			mode = MODE_NORMAL;
			checkItem = null;
			info.isDraw = false;
			menus = null;
			menuCursor.point = 0;
			this.setMenu();
		}
		
		public override void  setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			canvas.setSoftLabel(2, "ｿｰﾄ");
			SmartphoneUIFlag.show(44);
		}
		
		private bool isCheckCategory(Item item)
		{
			// Each page maps to one categoryId: consumption 2, trove 3, equipment 1, sphere 4 and
			// event 6. Items of any other category appear on no page.
			if (PAGE_CONSUMPTION == pageCursor.point)
			{
				if (item.getMaster().categoryId == 2)
				{
					return true;
				}
			}
			else if (PAGE_TROVE == pageCursor.point)
			{
				if (item.getMaster().categoryId == 3)
				{
					return true;
				}
			}
			else if (PAGE_EQUIPMENT == pageCursor.point)
			{
				if (item.getMaster().categoryId == 1)
				{
					return true;
				}
			}
			else if (PAGE_SPHERE == pageCursor.point)
			{
				if (item.getMaster().categoryId == 4)
				{
					return true;
				}
			}
			else if (PAGE_EVENT == pageCursor.point)
			{
				if (item.getMaster().categoryId == 6)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// The first pass over the linked list counts matches so the array can be sized exactly,
		/// and the second pass fills it. The result is then merged with the previous menus: items
		/// still present keep their old relative order, and new items follow in bag order. For
		/// example, old [A,B,C] with bag [C,D,A] gives [A,C,D].
		/// </summary>
		private void  setMenu()
		{
			int checkPage;
			Item[] checkMenu;
			
			checkPage = 0;
			
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckCategory(item))
				{
					checkPage += 1;
				}
			}
			checkMenu = new Item[checkPage];
			checkPage = 0;
			for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckCategory(item))
				{
					checkMenu[checkPage] = item;
					checkPage += 1;
				}
			}
			
			checkPage = 0;
			if (menus == null)
			{
				menus = checkMenu;
			}
			else
			{
				Item[] tmp = new Item[checkMenu.Length];
				for (int idx1 = 0; idx1 < menus.Length; idx1++)
				{
					for (int idx2 = 0; idx2 < checkMenu.Length; idx2++)
					{
						// The null check skips entries already taken, and break moves on to the
						// next old item. Old items that have left the bag find no match and drop
						// out.
						if (checkMenu[idx2] != null && menus[idx1] == checkMenu[idx2])
						{
							tmp[checkPage] = checkMenu[idx2];
							checkMenu[idx2] = null;
							checkPage += 1;
							break;
						}
					}
				}
				// Items not seen in the previous order are appended here in bag order.
				for (int idx2 = 0; idx2 < checkMenu.Length; idx2++)
				{
					if (checkMenu[idx2] != null)
					{
						tmp[checkPage] = checkMenu[idx2];
						checkPage += 1;
					}
				}
				menus = tmp;
			}
			
			menuCursor.menuListNum = menus.Length;
			// Clamps the cursor to the new length. On an empty list the first clamp gives -1 and
			// the second raises it to 0, so callers must check menus.Length before indexing.
			if (menuCursor.point >= menuCursor.menuListNum)
			{
				menuCursor.point = menuCursor.menuListNum - 1;
			}
			if (menuCursor.point < 0)
			{
				menuCursor.point = 0;
			}
		}
		
		/// <summary>
		/// Insertion sort by master item name, ascending by String.CompareTo. Only strictly greater
		/// pairs swap, so equal names keep their order. setMenu's merge then preserves this order
		/// on later updates.
		/// </summary>
		private void  sort()
		{
			for (int i = 1; i < menus.Length; i++)
			{
				for (int j = i; j > 0; j--)
				{
					if (0 < menus[j - 1].getMaster().getName().CompareTo(menus[j].getMaster().getName()))
					{
						Item swap = menus[j];
						menus[j] = menus[j - 1];
						menus[j - 1] = swap;
					}
				}
			}
		}
		
		public override void  control(FieldScene fs)
		{
			// While the overlay is shown, key code 32 or 10 hides it, and every other input goes
			// to info.control.
			if (info.isDraw)
			{
				SmartphoneUIFlag.show(32);
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					info.isDraw = false;
					return ;
				}
				info.control();
				return ;
			}
			if (MODE_NORMAL == mode)
			{
				controlNormal();
			}
			else if (MODE_SELECT == mode)
			{
				controlSelect();
			}
			else if (MODE_COUNT == mode)
			{
				controlCount();
			}
		}
		
		private void  controlNormal()
		{
			SmartphoneUIFlag.show(32);
			if (Key.isKeyPush(20))
			{
				// The popup does not open when the page is empty, when the page has no actions, or
				// when the player model's isItem returns true for the selected item.
				if (menus.Length == 0)
				{
					return ;
				}
				if (selectMenus[pageCursor.point].Length != 0)
				{
					if (((PCModel) fieldScene.pc.model).isItem(menus[menuCursor.point]))
					{
						return ;
					}
					selectMenuCursor.point = 0;
					selectMenuCursor.menuListNum = selectMenus[pageCursor.point].Length;
					mode = MODE_SELECT;
					fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if (Key.isKeyPush(22))
			{
				sort();
			}
			else if (Key.isKeyPush(32))
			{
				close(fieldScene);
			}
			else if (Key.isKeyPush(10))
			{
				if (menus.Length != 0)
				{
					info.setItem(menus[menuCursor.point]);
					info.isDraw = true;
				}
			}
			else if (Key.isKeyPush(11))
			{
				if (menus.Length != 0)
				{
					// Flips the lock locally and queues a PlayerItemLock request for the item on
					// the game server connector.
					menus[menuCursor.point].isLock = ! menus[menuCursor.point].isLock;
					NetworkThread.gameServerTCPConnector.add(new PlayerItemLock(menus[menuCursor.point]));
				}
			}
			else if (Key.isKeyPush(16))
			{
				pageCursor.upLoop();
				// Changing page resets the row to 0. The list for the new page is built by setMenu
				// on the next update.
				menuCursor.point = 0;
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(18))
			{
				pageCursor.downLoop();
				menuCursor.point = 0;
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				// Moves on a single press or while isKeyLongDown(17, 5) holds. The quill icon
				// changes frame on every move.
				menuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				menuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
		
		private void  controlSelect()
		{
			if (Key.isKeyPush(20))
			{
				// The action id comes from the current page's selectMenus row at the popup cursor.
				if (selectMenus[pageCursor.point][selectMenuCursor.point] == SELECT_USE)
				{
					if (FieldData.PLAYER_ITEMBAG.isUseConsumption(fieldScene))
					{
						Item useItem = menus[menuCursor.point];
						if (useItem != null)
						{
							// Category 2 items have useCount raised before useConsumption is
							// called. A false result lowers it by one again.
							if (useItem.getMaster().categoryId == 2)
							{
								useItem.useCount += 1;
							}
						}
						if (!FieldData.PLAYER_ITEMBAG.useConsumption(fieldScene, useItem))
						{
							useItem.useCount -= 1;
						}
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
				else if (selectMenus[pageCursor.point][selectMenuCursor.point] == SELECT_EQUIP)
				{
					if (FieldData.PLAYER_ITEMBAG.isEquip(menus[menuCursor.point]))
					{
						((PCModel) fieldScene.pc.model).setEquipment(menus[menuCursor.point]);
						// After equipping, the model's full equipment list is passed to
						// periodicConnect.playerEquipSet.
						fieldScene.periodicConnect.playerEquipSet.set(((PCModel) fieldScene.pc.model).getEquipments());
						mode = MODE_NORMAL;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
				else if (selectMenus[pageCursor.point][selectMenuCursor.point] == SELECT_DISCARD)
				{
					// Discard needs the master's USE_DISCARD flag and an unlocked item. Otherwise
					// nothing happens and the popup stays open.
					if (menus[menuCursor.point].getMaster().isUseFlag(MasterItem.USE_DISCARD) && !menus[menuCursor.point].isLock)
					{
						// Category 1 items go straight to a discard dialog for one piece. Any
						// other category enters the quantity picker at 0 with the ones digit
						// selected.
						if (1 == menus[menuCursor.point].getMaster().categoryId)
						{
							FieldItemDiscardDialog dialog = new FieldItemDiscardDialog(fieldScene);
							dialog.create(menus[menuCursor.point], 1);
							fieldScene.dialog.add(dialog);
							mode = MODE_NORMAL;
						}
						else
						{
							count = 0;
							countCursor.point = 2;
							mode = MODE_COUNT;
						}
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
				else if (selectMenus[pageCursor.point][selectMenuCursor.point] == SELECT_ENCHANT)
				{
					if (menus[menuCursor.point].isEnchant() && !menus[menuCursor.point].isLock)
					{
						FieldItemSphereEnchantDialog dialog = new FieldItemSphereEnchantDialog(fieldScene);
						dialog.create(menus[menuCursor.point]);
						fieldScene.dialog.add(dialog);
						mode = MODE_NORMAL;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
				else if (selectMenus[pageCursor.point][selectMenuCursor.point] == SELECT_RENTAL_OPEN)
				{
					// Opening is offered only while rentalCondition equals Item.RENTAL_CLOSE.
					if (Item.RENTAL_CLOSE == menus[menuCursor.point].rentalCondition)
					{
						FieldItemRentalOpenDialog dialog = new FieldItemRentalOpenDialog(fieldScene);
						dialog.create(menus[menuCursor.point]);
						fieldScene.dialog.add(dialog);
						mode = MODE_NORMAL;
						fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
				}
			}
			else if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
				return ;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				selectMenuCursor.upLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				selectMenuCursor.downLoop();
				cursorIcon.change();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
		
		private void  controlCount()
		{
			if (Key.isKeyPush(20))
			{
				// Confirming a quantity of zero returns to the action popup instead of creating a
				// dialog.
				if (count == 0)
				{
					mode = MODE_SELECT;
					return ;
				}
				FieldItemDiscardDialog dialog = new FieldItemDiscardDialog(fieldScene);
				dialog.create(menus[menuCursor.point], count);
				fieldScene.dialog.add(dialog);
				mode = MODE_NORMAL;
				fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(32))
			{
				mode = MODE_SELECT;
				return ;
			}
			else if (Key.isKeyPush(16))
			{
				countCursor.upLoop();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyPush(18))
			{
				countCursor.downLoop();
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				// Adds 100, 10 or 1 for the selected digit and then caps at the item's stack. For
				// example, stack 37, count 30 and the hundreds digit give 130, which is capped to
				// 37.
				if (countCursor.point == 0)
				{
					count += 100;
				}
				else if (1 == countCursor.point)
				{
					count += 10;
				}
				else if (2 == countCursor.point)
				{
					count += 1;
				}
				if (menus[menuCursor.point].stack < count)
				{
					count = menus[menuCursor.point].stack;
				}
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				if (countCursor.point == 0)
				{
					count -= 100;
				}
				else if (1 == countCursor.point)
				{
					count -= 10;
				}
				else if (2 == countCursor.point)
				{
					count -= 1;
				}
				// Floors the count at 0. For example, count 5 with the tens digit gives -5, which
				// becomes 0.
				if (0 > count)
				{
					count = 0;
				}
				fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
		
		public override void  update(FieldScene fs)
		{
			
			// The list is rebuilt every frame, so bag changes made elsewhere show up on the next
			// frame.
			setMenu();
			menuCursor.checkView();
			if (checkItem == null)
			{
				if (menus.Length != 0)
				{
					checkItem = menus[menuCursor.point];
				}
			}
			else
			{
				if (menus.Length == 0)
				{
					checkItem = null;
					mode = MODE_NORMAL;
				}
				else
				{
					// A different item under the cursor, such as after a discard removes a row,
					// sends any popup back to the list.
					if (checkItem != menus[menuCursor.point])
					{
						checkItem = menus[menuCursor.point];
						mode = MODE_NORMAL;
					}
				}
			}
			// The quill cursor is hidden and frozen while a dialog or the overlay is active.
			if (fs.dialog.isActive() || info.isDraw)
			{
				cursorIcon.setViewFlg(false);
			}
			else
			{
				cursorIcon.setViewFlg(true);
				cursorIcon.nextImage();
			}
			pageIcon.next();
		}
		
		public override void  draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			drawTitle(g);
			drawNormal(g);
			drawComment(g);
			// The count mode draws the action popup underneath the quantity picker.
			if (MODE_SELECT == mode)
			{
				drawSelect(g);
			}
			else if (MODE_COUNT == mode)
			{
				drawSelect(g);
				drawCount(g);
			}
			drawInfo(g);
		}
		
		private void  drawNormal(Graphics g)
		{
			ImageParchment.drawParchment(g, 36, 40, 7, 9);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｱｲﾃﾑ名", 78, 53 + Font.getDefaultFont().getAscent());
			g.drawString("個", 175, 53 + Font.getDefaultFont().getAscent());
			for (int idx = 0; idx < menuCursor.viewNum; idx++)
			{
				// Stops early when fewer items remain than visible rows. Row idx is drawn at
				// y=69+16*idx; for example, row 3 sits at y=117.
				if (menuCursor.menuListNum <= menuCursor.viewPoint + idx)
				{
					break;
				}
				//１バック描画
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(49, 69 + 16 * idx, 118, 14);
				g.fillRect(171, 69 + 16 * idx, 20, 14);
				// The first matching case sets the name colour: grey for pages without actions,
				// then isItem items (locked or not), then closed rentals, then locked items, and
				// white otherwise.
				if (selectMenus[pageCursor.point].Length == 0)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (((PCModel) fieldScene.pc.model).isItem(menus[menuCursor.viewPoint + idx]))
				{
					if (menus[menuCursor.viewPoint + idx].isLock)
					{
						g.setColor(Graphics.getColorOfRGB(255, 178, 140));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 128));
					}
				}
				else if (Item.RENTAL_CLOSE == menus[menuCursor.viewPoint + idx].rentalCondition)
				{
					g.setColor(Graphics.getColorOfRGB(51, 153, 51));
				}
				else if (menus[menuCursor.viewPoint + idx].isLock)
				{
					g.setColor(Graphics.getColorOfRGB(255, 102, 153));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.setClip(49, 69 + 16 * idx, 118, 14);
				g.drawStringMaxWidth(menus[menuCursor.viewPoint + idx].getName(), 50, 70 + 16 * idx + Font.getDefaultFont().getAscent(), 118);
				g.clearClip();
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				String num = menus[menuCursor.viewPoint + idx].stack.ToString() ?? "";
				// The stack count is right-aligned so its last digit ends at x=190.
				g.drawStringNumber(num, 190 - g.getWidthDrawStringNumber(num), 70 + 16 * idx + Font.getDefaultFont().getAscent());
				if (menuCursor.viewPoint + idx == menuCursor.point && MODE_NORMAL == mode)
				{
					cursorIcon.drawMoveImage(g, 26, 60 + 16 * idx);
				}
			}
			if (menuCursor.isViewOver())
			{
				ScrollBar.draw(g, 195, 69, 174, menuCursor.viewPoint, menuCursor.viewNum, menuCursor.menuListNum);
			}
		}
		
		private void  drawSelect(Graphics g)
		{
			int x = 49;
			// The popup sits one row below the selected row; for example, visible offset 2 gives
			// y=115. It grows 14 pixels per action.
			int y = 83 + 16 * (menuCursor.point - menuCursor.viewPoint);
			// 選択肢 背景
			ImagePanel.drawPanel(g, x, y, 46, 8 + 14 * selectMenus[pageCursor.point].Length, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(x + 4, y + 4 + 14 * selectMenuCursor.point, 38, 14);
			for (int idx = 0; idx < selectMenus[pageCursor.point].Length; idx++)
			{
				// Grey entries use the same tests that controlSelect checks, so a grey entry does
				// nothing when chosen.
				if (selectMenus[pageCursor.point][idx] == SELECT_USE && ! FieldData.PLAYER_ITEMBAG.isUseConsumption(fieldScene))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (SELECT_EQUIP == selectMenus[pageCursor.point][idx] && ! FieldData.PLAYER_ITEMBAG.isEquip(menus[menuCursor.point]))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (SELECT_DISCARD == selectMenus[pageCursor.point][idx] && (!menus[menuCursor.point].getMaster().isUseFlag(MasterItem.USE_DISCARD) || menus[menuCursor.point].isLock))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (SELECT_ENCHANT == selectMenus[pageCursor.point][idx] && (!menus[menuCursor.point].isEnchant() || menus[menuCursor.point].isLock))
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else if (SELECT_RENTAL_OPEN == selectMenus[pageCursor.point][idx] && Item.RENTAL_CLOSE != menus[menuCursor.point].rentalCondition)
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(selectMenuNames[selectMenus[pageCursor.point][idx]], x + 5, y + 5 + 14 * idx + Font.getDefaultFont().getAscent());
			}
			// The quill is placed to the left of the highlighted entry, so it moves with
			// selectMenuCursor.
			cursorIcon.drawMoveImage(g, x - 18, y + 14 * selectMenuCursor.point - 6);
		}
		
		private void  drawCount(Graphics g)
		{
			int x = 94;
			// Places the picker right of the popup, level with the selected action entry.
			int y = 80 + 16 * (menuCursor.point - menuCursor.viewPoint) + 14 * selectMenuCursor.point;
			// 個数選択肢 背景
			ImagePanel.drawPanel(g, x, y, 38, 28, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			Tools_common.drawSelectableNumbers(g, count, x + 4, y + 8, countCursor.point, 3);
		}
		
		private void  drawTitle(Graphics g)
		{
			// アイテムページ 背景
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(pageTitles[pageCursor.point], 120 - Font.getDefaultFont().getBBoxWidth(pageTitles[pageCursor.point]) / 2, 6 + Font.getDefaultFont().getAscent());
			pageIcon.draw(g, 120, 8, 26);
			// The bag counter turns red when full and yellow at 80% using integer math. For
			// example, a slot total of 50 turns yellow from 40.
			if (FieldData.PLAYER_ITEMBAG.count >= FieldData.PLAYER_ITEMBAG.getSlotTotal())
			{
				g.setColor(Graphics.getColorOfRGB(255, 0, 0));
			}
			else if (FieldData.PLAYER_ITEMBAG.count >= FieldData.PLAYER_ITEMBAG.getSlotTotal() * 8 / 10)
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 0));
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			String drawCount = FieldData.PLAYER_ITEMBAG.count + "/" + FieldData.PLAYER_ITEMBAG.getSlotTotal();
			// The counter is right-aligned to end at x=225.
			g.drawString(drawCount, 225 - Font.getDefaultFont().getBBoxWidth(drawCount), 6 + Font.getDefaultFont().getAscent());
		}
		
		private void  drawComment(Graphics g)
		{
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			String comment = null;
			if (menus.Length != 0)
			{
				// The comment comes from the selected item's master. Nothing is drawn for an empty
				// page or a null comment.
				comment = menus[menuCursor.point].getMaster().getComment();
			}
			if (comment == null)
			{
				return ;
			}
			drawCommentLine(g, comment, 2 + 10, 272 + 5, 240, 3);
		}
		
		private void  drawInfo(Graphics g)
		{
			bool isDrawSmartIcon = false;
			
			if (info.isDraw)
			{
				isDrawSmartIcon = true;
			}
			else if (MODE_NORMAL == mode)
			{
				if (menus.Length != 0)
				{
					isDrawSmartIcon = true;
				}
			}
			
			// Smartphone UI flag 33 is shown while the overlay is open, or in list mode with
			// items, unless a full-screen dialog covers the screen.
			if (isDrawSmartIcon && ! fieldScene.dialog.isFullScreen())
			{
				SmartphoneUIFlag.show(33);
			}
			
			if (info.isDraw)
			{
				// The overlay is drawn last, so it covers the list and any popup.
				info.draw(g);
			}
		}
	}
}
