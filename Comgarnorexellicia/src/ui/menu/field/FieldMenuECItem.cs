/*
 * Shows a full-screen list of item-bag entries for one of four categories, which the game server
 * delivers in pages of up to 300. Input is dispatched by mode from control, and update calls
 * setMenu on every frame so that the list is rebuilt or merged once the shared
 * FieldData.ACCOUNT_EC_ITEMBAG clears its isUpdate flag or raises isChange. Requests go through
 * fieldScene.periodicConnect, and reload sends only one bag request at a time. Closing after any
 * item was taken first runs a stepwise refresh of all items and money, one step per frame.
 */
using System;
using System.Threading;

using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.ui.image;

using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field
{
	public class FieldMenuECItem : MenuJob
	{
		/// <summary>
		/// Page indices map to server category ids in both isCheckCategory and reload: 0→2, 1→3,
		/// 2→1, 3→4.
		/// </summary>
		private static int MENU_CONSUMPTION = 0, MENU_TROVE = 1, MENU_EQUIPMENT = 2, MENU_SPHERE = 3, MENU_NUM = 4;
		private static int MODE_NORMAL = 0, MODE_SELECT = 1, MODE_INFO = 2, MODE_SUBMENU = 3, MODE_RESET_ALL_ITEMS_AND_MONEY = 4;
		private static int SELECT_GET = 0, SELECT_INFO = 1;
		/// <summary>
		/// SUBMENU_NUM and SUBMENU_NEXT_PAGE share the value 2. With the two-entry list the cursor
		/// ends before the page entries, and with four entries, indices 2 and 3 move pages.
		/// </summary>
		private static int SUBMENU_UPDATE = 0, SUBMENU_SORT_NAME = 1, SUBMENU_NUM = 2, SUBMENU_NEXT_PAGE = 2, SUBMENU_PREVIOUS_PAGE = 3, SUBMENU_NUM_ENABLE_PAGE = 4;
		private FieldScene fieldScene;
		private int mode;
		private String title = "ﾌﾟﾚﾐｱﾊﾞｯｸﾞ";
		private String[] titles = { "消耗品", "収集品", "装備品", "ｽﾌｨｱ" };
		private String[] selectMenus = { "受け取る", "詳細" };
		private String[] subMenus = { "更新", "名前順ｿｰﾄ" };
		private String[] subMenusEnablePage = { "更新", "ﾍﾟｰｼﾞｿｰﾄ", "次ﾍﾟｰｼﾞ", "前ﾍﾟｰｼﾞ" };
		/// <summary>
		/// Number of rows shown at once; draw spaces rows 16 pixels apart, starting at y 69.
		/// </summary>
		private int itemMenuViewNum = 11;
		private int closeStep;
		/// <summary>
		/// Set when an item is sent to the player bag; it decides whether closing goes through the
		/// refresh sequence.
		/// </summary>
		private bool pickedupItemOneOrMoreFlag;
		private ImagePageCursor imgTitleCursor;
		private QuillPen cursorIcon;
		private MenuCursor page, itemMenuCursor, selectMenuCursor, subMenuCursor;
		private ECItem[] itemMenus;
		private Info itemInfo;
		/// <summary>
		/// True while the sort thread runs. Input in controlNormal and controlSubMenu is ignored,
		/// and draw shows a sorting message instead of the list.
		/// </summary>
		private bool isSortName;
		private Thread sortThread;
		/// <summary>
		/// Zero-based page index sent with each bag request.
		/// </summary>
		private int mPage = 0;
		/// <summary>
		/// Page count derived in setMenu; -1 until the first list is built and 0 after a category
		/// change until the next list arrives.
		/// </summary>
		private int mPageMax = -1;
		private bool isShowConnectingFlag = false;

		public FieldMenuECItem(FieldScene fs)
		{
			fieldScene = fs;
			isFullScreen = true;
		}

		/// <summary>
		/// Must run before open, which writes to itemMenuCursor.
		/// </summary>
		public override void create()
		{
			page = new MenuCursor();
			page.menuListNum = MENU_NUM;

			itemMenuCursor = new MenuCursor();
			itemMenuCursor.viewNum = itemMenuViewNum;

			selectMenuCursor = new MenuCursor();
			selectMenuCursor.menuListNum = this.selectMenus.Length;

			subMenuCursor = new MenuCursor();
			// Only an initial value; controlNormal resets the count each time the submenu opens.
			subMenuCursor.menuListNum = SUBMENU_NUM_ENABLE_PAGE;

			imgTitleCursor = new ImagePageCursor();
			imgTitleCursor.create(Graphics.getColorOfRGB(197, 71, 23));

			cursorIcon = new QuillPen();
			cursorIcon.create();
			itemInfo = new Info();
			itemInfo.create();
		}

		public override void dispose()
		{
			imgTitleCursor.dispose();
			imgTitleCursor = null;
			cursorIcon.dispose();
			cursorIcon = null;
			itemInfo.dispose();
			itemInfo = null;
		}

		/// <summary>
		/// After the reset, setMenu leaves the list null while a request is pending, and reload
		/// sends a request only if none is pending.
		/// </summary>
		public override void open(MenuJob prev)
		{
			base.open(prev);
			mode = MODE_NORMAL;
			itemMenus = null;
			itemMenuCursor.menuListNum = 0;
			itemMenuCursor.point = 0;
			setMenu();
			closeStep = 0;
			pickedupItemOneOrMoreFlag = false;
			reload();
		}

		/// <summary>
		/// Matches the item's category id against the one for the current page; an unknown page
		/// point matches nothing.
		/// </summary>
		private bool isCheckCategory(com.garnorex.ellicia.master.item.MasterItem mstItem)
		{
			if (MENU_CONSUMPTION == page.point)
			{
				if (2 == mstItem.categoryId)
				{
					return true;
				}
			} else if (MENU_TROVE == page.point)
			{
				if (3 == mstItem.categoryId)
				{
					return true;
				}
			} else if (MENU_EQUIPMENT == page.point)
			{
				if (1 == mstItem.categoryId)
				{
					return true;
				}
			} else if (MENU_SPHERE == page.point)
			{
				if (4 == mstItem.categoryId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The first pass counts matches so the array is sized exactly, and the second fills it in
		/// bag order; no match gives an empty array.
		/// </summary>
		private ECItem[] getECItemList()
		{
			int num = 0;
			for (ECItem item = FieldData.ACCOUNT_EC_ITEMBAG.item; item != null; item = item.next)
			{
				if (isCheckCategory(item.getMaster()))
				{
					num++;
				}
			}
			ECItem[] itemMenus = new ECItem[num];
			num = 0;
			for (ECItem item2 = FieldData.ACCOUNT_EC_ITEMBAG.item; item2 != null; item2 = item2.next)
			{
				if (isCheckCategory(item2.getMaster()))
				{
					itemMenus[num] = item2;
					num++;
				}
			}
			return itemMenus;
		}

		/// <summary>
		/// Runs on the worker thread started from the submenu. For each i it walks j back to 1,
		/// swapping neighbours whose names compare greater, with no early stop. Example: C,A,B →
		/// i=1 gives A,C,B; i=2 swaps C,B giving A,B,C. Clearing isSortName at the end unblocks
		/// input and drawing.
		/// </summary>
		private void sortName()
		{
			for (int i = 1; i < itemMenus.Length; i++)
			{
				for (int j = i; j > 0; j--)
				{
					if (0 < itemMenus[j - 1].getMaster().getName().CompareTo(itemMenus[j].getMaster().getName()))
					{
						ECItem item = itemMenus[j];
						itemMenus[j] = itemMenus[j - 1];
						itemMenus[j - 1] = item;
					}
				}
			}
			isSortName = false;
		}

		private void setMenu()
		{
			// While a request is pending the list is dropped, so draw shows the updating message.
			if (FieldData.ACCOUNT_EC_ITEMBAG.isUpdate)
			{
				itemMenus = null;
				itemMenuCursor.menuListNum = 0;
			} else if (itemMenus == null)
			{
				// First build after a response. Page count rounds up: itemTotal 650 gives
				// 650/300=2 with remainder 50, so 3 pages.
				itemMenus = getECItemList();
				itemMenuCursor.menuListNum = itemMenus.Length;
				mPageMax = fieldScene.periodicConnect.ecItemBagReq.itemTotal / 300;
				if (fieldScene.periodicConnect.ecItemBagReq.itemTotal % 300 != 0)
				{
					mPageMax++;
				}
			} else if (FieldData.ACCOUNT_EC_ITEMBAG.isChange)
			{
				// Merge that keeps the on-screen order. Old entries whose id is still in the bag
				// stay in their old order, and each match is nulled so it is used once. New
				// entries are appended in bag order. Example: old A,B,C and bag C,D,A give A,C,D.
				ECItem[] items = getECItemList();
				ECItem[] isubmenus = new ECItem[items.Length];
				int num = 0;
				for (int i = 0; i < itemMenus.Length; i++)
				{
					for (int j = 0; j < items.Length; j++)
					{
						if (items[j] != null && itemMenus[i].id == items[j].id)
						{
							isubmenus[num] = items[j];
							items[j] = null;
							num++;
							break;
						}
					}
				}
				for (int i = 0; i < items.Length; i++)
				{
					if (items[i] != null)
					{
						isubmenus[num] = items[i];
						num++;
					}
				}
				itemMenus = isubmenus;
				itemMenuCursor.menuListNum = itemMenus.Length;
			}
			// Cleared after every branch so a change is merged only once.
			FieldData.ACCOUNT_EC_ITEMBAG.isChange = false;
			// Keeps the cursor in range after the list shrinks: 5 entries at point 4 down to 3
			// gives point 2. An empty list gives -1, which the next check raises to 0.
			if (itemMenuCursor.point >= itemMenuCursor.menuListNum)
			{
				itemMenuCursor.point = itemMenuCursor.menuListNum - 1;
			}
			if (itemMenuCursor.point < 0)
			{
				itemMenuCursor.point = 0;
			}
			itemMenuCursor.checkView();
		}

		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			// While a request is pending the second label is blank, matching controlNormal, which
			// then ignores key 22.
			if (FieldData.ACCOUNT_EC_ITEMBAG.isUpdate)
			{
				canvas.setSoftLabel(2, null);
			} else
			{
				canvas.setSoftLabel(2, "ｻﾌﾞﾒﾆｭｰ");
			}
		}

		public override void control(FieldScene fs)
		{
			SmartphoneUIFlag.show(61);
			if (MODE_NORMAL == mode)
			{
				controlNormal(fs);
			} else if (MODE_SELECT == mode)
			{
				controlSelectMenu(fs);
			} else if (MODE_INFO == mode)
			{
				if (Key.isKeyPush(32))
				{
					mode = MODE_NORMAL;
				}
				else
				{
					itemInfo.control();
				}
			} else if (MODE_SUBMENU == mode)
			{
				controlSubMenu(fs);
			} else if (MODE_RESET_ALL_ITEMS_AND_MONEY == mode)
			{
				// Steps advance at most once per call: 0 shows the connecting image and sets the
				// dummy protocol, 1 waits until it is no longer set, 2 requests all items and
				// money, 3 waits for that request to finish and hides the image, and 4 closes.
				Tools.trace("closeStep=" + closeStep);
				switch (closeStep)
				{
					case 0:
						isShowConnectingFlag = true;
						fieldScene.periodicConnect.periodicDummyProtocol.set();
						closeStep++;
						break;
					case 1:
						if (!fieldScene.periodicConnect.periodicDummyProtocol.isSet())
						{
							closeStep++;
						}
						break;
					case 2:
						FieldData.requestAllItemDataAndMoney();
						closeStep++;
						break;
					case 3:
						if (!FieldData.checkRequestingAllItemDataAndMoney())
						{
							isShowConnectingFlag = false;
							closeStep++;
						}
						break;
					case 4:
						close(fs);
						break;
				}
			}
		}

		private void controlNormal(FieldScene fs)
		{
			// All input is ignored while sorting, including closing.
			if (isSortName)
			{
				return;
			}
			if (Key.isKeyPush(32))
			{
				if (!isSortName)
				{
					if (pickedupItemOneOrMoreFlag)
					{
						mode = MODE_RESET_ALL_ITEMS_AND_MONEY;
					}
					else
					{
						close(fs);
					}
					closeStep = 0;
					if (null != this.sortThread)
					{
						this.sortThread = null;
					}
				}
			} else if (null == itemMenus)
			{
				return;
			} else if (Key.isKeyPush(20))
			{
				// The select menu opens only with at least one entry, so its actions always index
				// a real item.
				if (null == itemMenus)
				{
					return;
				} else if (itemMenus.Length == 0)
				{
					return;
				}
				selectMenuCursor.point = 0;
				mode = MODE_SELECT;
				fs.sePlayer.play(SEConfig.MENU_SELECT);
			} else if (Key.isKeyPush(22))
			{
				// Ignored while a request is pending. Four entries are offered only when there are
				// two or more pages.
				if (!FieldData.ACCOUNT_EC_ITEMBAG.isUpdate)
				{
					subMenuCursor.point = 0;
					if (2 <= mPageMax)
					{
						subMenuCursor.menuListNum = SUBMENU_NUM_ENABLE_PAGE;
					}
					else
					{
						subMenuCursor.menuListNum = SUBMENU_NUM;
					}
					mode = MODE_SUBMENU;
				}
			} else if (Key.isKeyPush(16))
			{
				// Changing category drops the list and paging, and reload requests page 0 of the
				// new category. mPageMax stays 0 until setMenu rebuilds the list from the
				// response.
				page.upLoop();
				itemMenus = null;
				itemMenuCursor.menuListNum = 0;
				itemMenuCursor.point = 0;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
				mPage = 0;
				mPageMax = 0;
				reload();
			} else if (Key.isKeyPush(18))
			{
				page.downLoop();
				itemMenus = null;
				itemMenuCursor.menuListNum = 0;
				itemMenuCursor.point = 0;
				fs.sePlayer.play(SEConfig.MENU_MOVE);
				mPage = 0;
				mPageMax = 0;
				reload();
			} else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				itemMenuCursor.upLoop();
				cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			} else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				itemMenuCursor.downLoop();
				cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Confirm is handled before cursor keys, so both can act in the same call.
		/// </summary>
		private void controlSelectMenu(FieldScene fs)
		{
			if (Key.isKeyPush(20))
			{
				if (SELECT_GET == selectMenuCursor.point)
				{
					// Taking an item needs no transfer to be pending. If one is pending, confirm
					// does nothing and the menu stays open, and drawSelectMenu greys the entry.
					// Otherwise the item is queued to the server, removed from the local bag, and
					// the menu returns to normal mode.
					if (null == fieldScene.periodicConnect.ecItemToPlayerBag.ecItems)
					{
						pickedupItemOneOrMoreFlag = true;
						fieldScene.periodicConnect.ecItemToPlayerBag.ecItems = new ECItem[] { itemMenus[itemMenuCursor.point] };
						NetworkThread.gameServerTCPConnector.add(fieldScene.periodicConnect.ecItemToPlayerBag);
						FieldData.ACCOUNT_EC_ITEMBAG.delete(itemMenus[itemMenuCursor.point]);
						mode = MODE_NORMAL;
					}
				} else if (SELECT_INFO == selectMenuCursor.point)
				{
					itemInfo.setItem(itemMenus[itemMenuCursor.point]);
					mode = MODE_INFO;
				}
			} else if (Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				selectMenuCursor.upLoop();
				cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			} else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				selectMenuCursor.downLoop();
				cursorIcon.change();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// isUpdate serves as a lock, so only one bag request is in flight. setMenu waits on the
		/// same flag before it builds the list.
		/// </summary>
		private void reload()
		{
			if (!FieldData.ACCOUNT_EC_ITEMBAG.isUpdate)
			{
				FieldData.ACCOUNT_EC_ITEMBAG.isUpdate = true;
				fieldScene.periodicConnect.ecItemBagReq.changePage(this.mPage);
				// The default of 1 is overwritten for points 0 to 3, using the same mapping as
				// isCheckCategory.
				int ec_category = 1;
				switch (page.point)
				{
					case 0:
						ec_category = 2;
						break;
					case 1:
						ec_category = 3;
						break;
					case 2:
						ec_category = 1;
						break;
					case 3:
						ec_category = 4;
						break;
				}
				fieldScene.periodicConnect.ecItemBagReq.mCategoryId = ec_category;
				NetworkThread.gameServerTCPConnector.add(fieldScene.periodicConnect.ecItemBagReq);
			}
		}
	
		private void controlSubMenu(FieldScene fs)
		{
			if (isSortName)
			{
				return;
			}
			// A disabled entry ignores confirm. Any accepted confirm plays the sound and returns
			// to normal mode.
			if (Key.isKeyPush(20) && checkEnableSubMenu(subMenuCursor.point))
			{
				if (SUBMENU_UPDATE == subMenuCursor.point)
				{
					reload();
				} else if (SUBMENU_SORT_NAME == subMenuCursor.point)
				{
					// The sort thread reorders itemMenus in place, and isSortName keeps other
					// input away until it finishes.
					if (!isSortName && !FieldData.ACCOUNT_EC_ITEMBAG.isUpdate)
					{
						isSortName = true;
						sortThread = new Thread(sortName);
						sortThread.Start();
					}
				} else if (SUBMENU_NEXT_PAGE == subMenuCursor.point)
				{
					// Clamped to the last page; with mPageMax 3 the page stops at index 2.
					mPage++;
					if (mPage >= mPageMax)
					{
						mPage = mPageMax - 1;
					}
					reload();
				} else if (SUBMENU_PREVIOUS_PAGE == subMenuCursor.point)
				{
					mPage--;
					if (0 > mPage)
					{
						mPage = 0;
					}
					reload();
				}
				fs.sePlayer.play(SEConfig.MENU_SELECT);
				mode = MODE_NORMAL;
			} else if (Key.isKeyPush(22) || Key.isKeyPush(32))
			{
				mode = MODE_NORMAL;
			}
			if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				subMenuCursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			} else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				subMenuCursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Rebuilding the list here each frame is what picks up server responses and bag changes.
		/// </summary>
		public override void update(FieldScene fs)
		{
			setMenu();
			imgTitleCursor.next();
			if (fs.dialog.isActive())
			{
				cursorIcon.setViewFlg(false);
			} else
			{
				cursorIcon.setViewFlg(true);
				cursorIcon.nextImage();
			}
		}

		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(title, 47, 6 + Font.getDefaultFont().getAscent());
			g.drawString(titles[page.point], 151 - Font.getDefaultFont().getBBoxWidth(titles[page.point]) / 2, 6 + Font.getDefaultFont().getAscent());
			imgTitleCursor.draw(g, 150 + 1, 3 + 5, 29);
			ImageParchment.drawParchment(g, 36, 40, 7, 9);			
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｱｲﾃﾑ名", 78, 49 + 4 + Font.getDefaultFont().getAscent());
			g.drawString("個", 175, 49 + 4 + Font.getDefaultFont().getAscent());
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

			// Page counter shown only with two or more pages, as mPage+1 over mPageMax, e.g.
			// "2/3".
			if (2 <= mPageMax)
			{
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				int drawPointY = 258 + Font.getDefaultFont().getAscent();
				g.drawString("ﾍﾟｰｼﾞ切り替えはﾒﾆｭｰから", 0, drawPointY);
				g.drawStringRight((mPage + 1) + "/" + mPageMax + " ﾍﾟｰｼﾞ", 240, drawPointY);
			}

			if (isSortName)
			{
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("ｿｰﾄ中…", 87, 150 + Font.getDefaultFont().getAscent());
			} else
			{
				if (null != itemMenus)
				{
					for (int i = 0; i < itemMenuCursor.viewNum; i++)
					{
						// Stops at the end of the list when fewer rows than viewNum remain.
						if (itemMenuCursor.viewPoint + i >= itemMenuCursor.menuListNum)
						{
							break;
						}
						g.setColor(Graphics.getColorOfRGB(48, 28, 7));
						g.fillRect(12 + 37, 69 + 16 * i, 118, 14);
						g.fillRect(158 + 13, 69 + 16 * i, 20, 14);
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawStringMaxWidth(itemMenus[itemMenuCursor.viewPoint + i].getName(), 14 + 36, 69 + 16 * i + 1 + Font.getDefaultFont().getAscent(), 118);
						String num = "" + itemMenus[itemMenuCursor.viewPoint + i].stack;
						g.drawStringNumber(num, 175 + 15 - g.getWidthDrawStringNumber(num), 69 + 16 * i + 1 + Font.getDefaultFont().getAscent());
						// The selected row also writes its description into the bottom panel; the
						// pen cursor is drawn only in normal mode.
						if (itemMenuCursor.viewPoint + i == itemMenuCursor.point)
						{
							if (MODE_NORMAL == mode)
							{
								cursorIcon.drawMoveImage(g, 26, 60 + 16 * i);
							}
							g.setColor(Graphics.getColorOfRGB(255, 255, 255));
							drawCommentLine(g, itemMenus[itemMenuCursor.viewPoint + i].getMaster().getComment(), 12, 277, 240, 3);
						}
					}
					if (itemMenuCursor.isViewOver())
					{
						ScrollBar.draw(g, 194, 69, 174, itemMenuCursor.viewPoint, itemMenuCursor.viewNum, itemMenuCursor.menuListNum);
					}
					if (MODE_SELECT == mode)
					{
						drawSelectMenu(g);
					} else if (MODE_INFO == mode)
					{
						itemInfo.draw(g);
					} else if (MODE_SUBMENU == mode)
					{
						drawSubMenu(g);
					}
				} else
				{
					g.setColor(Graphics.getColorOfRGB(0, 0, 0));
					g.drawString("ﾘｽﾄ更新中…", 87, 150 + Font.getDefaultFont().getAscent());
				}
			}
			if (isShowConnectingFlag)
			{
				Tools_common.drawConnectingImage(g);
			}
		}

		/// <summary>
		/// Placed just under the selected row: the third visible row (offset 2) gives y = 69+32+14
		/// = 115.
		/// </summary>
		private void drawSelectMenu(Graphics g)
		{
			int drawPointX = 49;
			int drawPointY = 69 + 16 * (itemMenuCursor.point - itemMenuCursor.viewPoint) + 14;
			ImagePanel.drawPanel(g, drawPointX, drawPointY, 9 + 49, 8 + 14 * selectMenus.Length, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(drawPointX + 4, drawPointY + 4 + 14 * selectMenuCursor.point, 50, 14);
			// Greyed while a transfer is pending, matching the check in controlSelectMenu.
			if (null != this.fieldScene.periodicConnect.ecItemToPlayerBag.ecItems)
			{
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			g.drawString(selectMenus[SELECT_GET], drawPointX + 5, drawPointY + 5 + Font.getDefaultFont().getAscent());
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(selectMenus[SELECT_INFO], drawPointX + 5, drawPointY + 19 + Font.getDefaultFont().getAscent());
			cursorIcon.drawMoveImage(g, drawPointX - 18, drawPointY + 14 * selectMenuCursor.point - (16 / 2) + 2);
		}

		/// <summary>
		/// Bottom-anchored at 312: four entries give y = 312-56 = 256.
		/// </summary>
		private void drawSubMenu(Graphics g)
		{
			String[] subMenus;
			if (2 <= mPageMax)
			{
				subMenus = this.subMenusEnablePage;
			}
			else
			{
				subMenus = this.subMenus;
			}
			int drawPointX = 176;
			int drawPointY = 312 - 14 * subMenus.Length;
			ImagePanel.drawPanel(g, drawPointX, drawPointY, 16 * 4, 8 + 14 * subMenus.Length, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(drawPointX + 4, drawPointY + 4 + 14 * subMenuCursor.point, 16 * 4 - 8, 14);
			for (int i = 0; i < subMenus.Length; i++)
			{
				if (this.checkEnableSubMenu(i))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				}
				g.drawString(subMenus[i], drawPointX + 5, drawPointY + 5 + 14 * i + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Next page is enabled unless on the last page, previous unless on the first, and every
		/// other entry is always enabled. Example: mPageMax 3 and mPage 2 disable next.
		/// </summary>
		private bool checkEnableSubMenu(int num)
		{
			bool isEnable = false;
			if (SUBMENU_NEXT_PAGE == num)
			{
				if (mPage < mPageMax - 1)
				{
					isEnable = true;
				}
			}
			else if (SUBMENU_PREVIOUS_PAGE == num)
			{
				if (0 < mPage)
				{
					isEnable = true;
				}
			}
			else
			{
				isEnable = true;
			}

			return isEnable;
		}
	}
}
