/*
 * A full-screen dialog lets the player fill four slots with equipment of one master, optionally
 * pick a failure item from a fixed list, pay a fee and send a compose request to the game server.
 * control() runs once per tick and routes input by priority: an open message box first, then the
 * item info panel, then the handler for the current mode (slot menu 0, item list 1, failure list
 * 3, composing 4). draw() always paints the slot panel and then layers the list or progress panel
 * for the mode, the comment text, the money, the info panel and the message box. The slots,
 * selectItemMaster and failureItem are set in the list modes and read by compose() and
 * controlCompose(). controlCompose() applies the server's answer to the local bag and money once.
 * create() and createImage() must run before control() or draw(), because both use the cursors,
 * info and cursorIcon built there.
 */
using System.Runtime.CompilerServices;
using OpenTK.Graphics.ES20;
using com.tordetra.ui;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.util;
using Org.Json;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.item;
using com.garnorex.ellicia.network.protocol;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog.@field
{
	public class FieldItemComposeNormalDialog : DialogBoxJob
	{
		private FieldScene fieldScene;

		private const int MODE_NORMAL = 0;

		private const int MODE_ITEM = 1;

		private const int MODE_FAILURE_ITEM = 3;

		private const int MODE_COMPOSE = 4;

		/// <summary>
		/// Held as 0, 1, 3 or 4, and compared against those literal numbers throughout control(),
		/// draw() and the helpers.
		/// </summary>
		private int mode;

		private QuillPen cursorIcon;

		/// <summary>
		/// Cursor x,y for each menuCursor.point: rows 0 to 3 are the slots, 15 px apart like the
		/// slot bars in drawNormal, 4 is the failure item row and 5 is the enter button. The six
		/// entries match menuListNum = 6 in create().
		/// </summary>
		private int[][] menuCursorIconPos = new int[][]
		{
			new int[]
			{
				25,
				57
			},
			new int[]
			{
				25,
				72
			},
			new int[]
			{
				25,
				87
			},
			new int[]
			{
				25,
				102
			},
			new int[]
			{
				37,
				195
			},
			new int[]
			{
				85,
				222
			}
		};

		private const int MENU_ITEM1 = 0;

		private const int MENU_ITEM2 = 1;

		private const int MENU_ITEM3 = 2;

		private const int MENU_ITEM4 = 3;

		private const int MENU_FAILURE_ITEM = 4;

		private const int MENU_ENTER = 5;

		private const int MENU_NUM = 6;

		private MenuCursor menuCursor;

		/// <summary>
		/// One entry per slot, null meaning empty. All four must be non-null before the enter
		/// button proceeds.
		/// </summary>
		private Item[] selectItems;

		private Item failureItem;

		private int itemMenuViewNum = 10;

		private Item[] itemMenus;

		private MenuCursor itemMenuCursor;

		/// <summary>
		/// Master of the item most recently put into a slot. isCheckCompose uses it to make the
		/// other slots match, and the price, odds and grade shown come from it. Only the reset key
		/// sets it back to null.
		/// </summary>
		private MasterEquipment selectItemMaster;

		private int failureMenuViewNum = 5;

		private MenuCursor failureMenuCursor;

		public PlayerItemCompose playerItemCompose;

		/// <summary>
		/// Minimum number of ticks the progress bar runs before the server result is looked at.
		/// </summary>
		private int composeCountMax = 30;

		private int composeCount;

		private ProgressBar composeBar;

		private Info info;

		private static int SELECT_ITEM_NUM = 4;

		/// <summary>
		/// Lines of the message box currently shown, or null. While it is non-null all other input
		/// is blocked. It is compared by reference against the MES_ arrays to tell which prompt is
		/// open.
		/// </summary>
		private string[] mesInfo;

		/// <summary>
		/// Yes/no choice for the two confirmation prompts, where true means yes. It is set to false
		/// whenever a prompt opens, so the default answer is no.
		/// </summary>
		private bool isMesInfo;

		private static string[] MES_NO_COMPOSE_ITEM = new string[]
		{
			"合成可能なｱｲﾃﾑがありませ",
			"ん。"
		};

		private static string[] MES_NO_MONEY = new string[]
		{
			"所持金が足りません。"
		};

		private static string[] MES_NOT_SET_COMPOSE_ITEM = new string[]
		{
			"合成するｱｲﾃﾑが設定されて",
			"いません。"
		};

		private static string[] MES_NG_LOCK_ITEM = new string[]
		{
			"ｱｲﾃﾑがﾛｯｸされています。"
		};

		private static string[] MES_CHECK_COMPOSE = new string[]
		{
			"強化値やｽﾌｨｱは消えますが",
			"本当に合成しますか？"
		};

		private static string[] MES_END = new string[]
		{
			"ｱｲﾃﾑ合成を終了しますか？"
		};

		public FieldItemComposeNormalDialog(FieldScene fs) : base()
		{
			this.isFullScreen = true;
			this.fieldScene = fs;
			this.mode = 0;
			this.selectItems = new Item[FieldItemComposeNormalDialog.SELECT_ITEM_NUM];
			this.selectItemMaster = null;
			this.failureItem = null;
			this.mesInfo = null;
			this.playerItemCompose = null;
		}

		public void create()
		{
			this.menuCursor = new MenuCursor();
			this.menuCursor.menuListNum = 6;
			this.itemMenuCursor = new MenuCursor();
			this.itemMenuCursor.viewNum = this.itemMenuViewNum;
			this.failureMenuCursor = new MenuCursor();
			// The extra row is index 0, "don't use", so row n maps to
			// MASTER_ITEM_COMPOSE_FAILURES[n - 1].
			this.failureMenuCursor.menuListNum = MasterData.MASTER_ITEM_COMPOSE_FAILURES.Length + 1;
			this.failureMenuCursor.viewNum = this.failureMenuViewNum;
			this.info = new Info();
			this.info.create();
			this.composeBar = new ProgressBar(120, 15, Graphics.getColorOfRGB(0, 0, 0), 60, 160, Graphics.getColorOfRGB(0, 128, 255));
		}

		public override void createImage()
		{
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			// The flag is cleared here and set back in disposeImage.
			base.isCreateImage = false;
		}

		public override void dispose()
		{
			this.info.dispose();
			this.info = null;
		}

		public override void disposeImage()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;
			Tools_common.SystemGCCollect();
			base.isCreateImage = true;
		}

		/// <summary>
		/// Cancel and reset labels appear only in the slot menu. All other modes clear both labels.
		/// </summary>
		public override void setSoftLabel(Canvas canvas)
		{
			if (this.mode == 0)
			{
				canvas.setSoftLabel(1, "ｷｬﾝｾﾙ");
				canvas.setSoftLabel(2, "ﾘｾｯﾄ");
				return;
			}
			canvas.setSoftLabel(1, null);
			canvas.setSoftLabel(2, null);
		}

		/// <summary>
		/// Decides whether an item may go into the slot under menuCursor. The current slot is
		/// skipped, so replacing it with another item is allowed. An item already sitting in
		/// another slot is rejected by reference. Example: slots 0 and 2 hold master A and the
		/// cursor is on slot 1, so num = 2 and an item of master B is refused. With only slot 0
		/// filled and the cursor on slot 0, num = 0 and any master passes.
		/// </summary>
		private bool isCheckCompose(Item item)
		{
			int num = 0;
			for (int i = 0; i < this.selectItems.Length; i++)
			{
				if (i != this.menuCursor.point)
				{
					if (this.selectItems[i] != null)
					{
						num++;
					}
					if (item == this.selectItems[i])
					{
						return false;
					}
				}
			}
			// When num > 0 another slot is filled, and controlItem set selectItemMaster when it
			// filled that slot, so it is not null here.
			if (0 < num && item.masterId != this.selectItemMaster.id)
			{
				return false;
			}
			if (item.isLock)
			{
				return false;
			}
			if (Item.RENTAL_NONE != item.rentalCondition)
			{
				return false;
			}
            // Items for which the character model's isItem returns true are left out.
            if (((PCModel)fieldScene.pc.model).isItem(item))
			{
				return false;
			}
			MasterItem master = item.getMaster();
			if (1 != master.categoryId)
			{
				return false;
			}
			if (master.isUseFlag(MasterItem.USE_AVATAR))
			{
				return false;
			}
			// A next grade of 0 means the equipment has no compose result, so it is excluded.
			if (((MasterEquipment)master).composeNextGrade == 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Two passes over the bag's linked list: the first counts eligible items, the second fills
		/// an array of exactly that size. The cursor returns to the top. An empty result gives a
		/// zero-length array, which controlNormal checks.
		/// </summary>
		private void setItemMenu()
		{
			int num = 0;
            for (Item item = FieldData.PLAYER_ITEMBAG.playerItem; item != null; item = item.next)
			{
				if (this.isCheckCompose(item))
				{
					num++;
				}
			}
			this.itemMenus = new Item[num];
			num = 0;
            for (Item item2 = FieldData.PLAYER_ITEMBAG.playerItem; item2 != null; item2 = item2.next)
			{
				if (this.isCheckCompose(item2))
				{
					this.itemMenus[num] = item2;
					num++;
				}
			}
			this.itemMenuCursor.menuListNum = num;
			this.itemMenuCursor.point = 0;
			this.itemMenuCursor.viewPoint = 0;
		}

		/// <summary>
		/// Returns true when money covers the fee. Equal amounts pass: with a fee of 1000 and 1000
		/// held, the comparison 1000 &gt; 1000 is false, so the method returns true.
		/// </summary>
		private bool isNeedMoney()
		{
            if (this.selectItemMaster.composeNeedMoney > FieldData.PLAYER_MONEY.money)
			{
				return false;
			}
			return true;
		}

		private bool isSelectFinish()
		{
			for (int i = 0; i < this.selectItems.Length; i++)
			{
				if (this.selectItems[i] == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Maps composeNextGrade 1 to 7 to a label. Any other value gives "?", and no selected
		/// master gives an empty string.
		/// </summary>
		private string getNextGrade()
		{
			if (this.selectItemMaster != null)
			{
				switch (this.selectItemMaster.composeNextGrade)
				{
				case 1:
					return "ﾉｰﾏﾙ";
				case 2:
					return "ﾕﾆｰｸ";
				case 3:
					return "ﾉｰﾌﾞﾙ";
				case 4:
					return "ﾋﾛｲｯｸ";
				case 5:
					return "ﾚｼﾞｪﾝﾄﾞ";
				case 6:
					return "S1";
				case 7:
					return "ﾏｽﾀｰ";
				default:
					return "?";
				}
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Queues the request on the TCP connector and switches to mode 4. controlCompose then
		/// polls playerItemCompose.isEnd for the answer.
		/// </summary>
		private void compose()
		{
			this.playerItemCompose = new PlayerItemCompose(this.selectItems, this.failureItem);
            NetworkThread.gameServerTCPConnector.add(this.playerItemCompose);
			this.composeCount = 0;
			this.mode = 4;
		}

		public override void control()
		{
			// The first tick after the dialog becomes active only sets the flag, so a key still
			// held from the previous screen is ignored.
			if (!base.isKeyFlg)
			{
				base.isKeyFlg = true;
				return;
			}
			else if (this.mesInfo != null)
			{
				this.controlMesInfo();
			}
			else if (this.info.isDraw)
			{
				SmartphoneUIFlag.show(1);
				if (Key.isKeyPush(32) || Key.isKeyPush(10))
				{
					this.info.isDraw = false;
				}
				else
				{
					this.info.control();
				}
			}
			else if (this.mode == 0)
			{
				this.controlNormal();
			}
			else if (1 == this.mode)
			{
				this.controlItem();
			}
			else if (3 == this.mode)
			{
				this.controlFailureItem();
			}
			else if (4 == this.mode)
			{
				this.controlCompose();
			}
			this.cursorIcon.nextImage();
		}

		/// <summary>
		/// Key 20 acts on the highlighted row, 32 or 21 opens the exit prompt, 22 empties the
		/// slots, 10 opens item info, and 17/19 move the cursor with repeat on a long press.
		/// </summary>
		private void controlNormal()
		{
			SmartphoneUIFlag.show(1);
			SmartphoneUIFlag.show(45);
			if (Key.isKeyPush(20))
			{
				switch (this.menuCursor.point)
				{
				case 0:
				case 1:
				case 2:
				case 3:
					// The list is rebuilt each time a slot is opened, because eligibility depends
					// on the chosen slot and on the other slots' contents.
					this.setItemMenu();
					if (this.itemMenus.Length != 0)
					{
						this.itemMenuCursor.point = 0;
						this.mode = 1;
                        fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
						return;
					}
					this.mesInfo = FieldItemComposeNormalDialog.MES_NO_COMPOSE_ITEM;
					return;
				case 4:
					this.failureMenuCursor.point = 0;
					this.mode = 3;
                    fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					return;
				// The checks run in order: all slots filled, then enough money, then the
				// confirmation prompt. compose() is called only from that prompt's yes.
				case 5:
					if (!this.isSelectFinish())
					{
						this.mesInfo = FieldItemComposeNormalDialog.MES_NOT_SET_COMPOSE_ITEM;
						return;
					}
					if (!this.isNeedMoney())
					{
						this.mesInfo = FieldItemComposeNormalDialog.MES_NO_MONEY;
						return;
					}
					this.mesInfo = FieldItemComposeNormalDialog.MES_CHECK_COMPOSE;
					this.isMesInfo = false;
                    fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					return;
				}
			}
			else if (Key.isKeyPush(32) || Key.isKeyPush(21))
			{
				this.mesInfo = FieldItemComposeNormalDialog.MES_END;
				this.isMesInfo = false;
				return;
			}
			else if (Key.isKeyPush(22))
			{
				// Reset empties the slots and their master but leaves failureItem as chosen.
				for (int i = 0; i < this.selectItems.Length; i++)
				{
					this.selectItems[i] = null;
				}
				this.selectItemMaster = null;
				return;
			}
			else if (Key.isKeyPush(10))
			{
				if (3 >= this.menuCursor.point && this.selectItems[this.menuCursor.point] != null)
				{
					this.info.setItem(this.selectItems[this.menuCursor.point]);
					this.info.isDraw = true;
					return;
				}
			}
			else
			{
				if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
				{
					this.menuCursor.upLoop();
					this.cursorIcon.change();
                    fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
					return;
				}
				if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
				{
					this.menuCursor.downLoop();
					this.cursorIcon.change();
                    fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
					return;
				}
			}
		}

		/// <summary>
		/// The chosen item goes into the slot that was highlighted when the list opened, because
		/// menuCursor does not move in this mode. Mode 1 is entered only with a non-empty list, so
		/// the index is valid.
		/// </summary>
		private void controlItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				this.selectItems[this.menuCursor.point] = this.itemMenus[this.itemMenuCursor.point];
				this.selectItemMaster = (MasterEquipment)this.itemMenus[this.itemMenuCursor.point].getMaster();
				this.mode = 0;
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				return;
			}
			else if (Key.isKeyPush(32))
			{
				this.mode = 0;
				return;
			}
			else if (Key.isKeyPush(10))
			{
				this.info.setItem(this.itemMenus[this.itemMenuCursor.point]);
				this.info.isDraw = true;
				return;
			}
			else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
			{
				this.itemMenuCursor.upLoop();
				this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
				return;
			}
			else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
			{
				this.itemMenuCursor.downLoop();
				this.cursorIcon.change();
                fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
				return;
			}
		}

		/// <summary>
		/// Row 0 clears the failure item. Any other row looks up the bag by the list entry's master
		/// id. If none is held, the key does nothing and the list stays open. A locked one shows a
		/// message instead of being chosen.
		/// </summary>
		private void controlFailureItem()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (this.failureMenuCursor.point == 0)
				{
					this.failureItem = null;
					this.mode = 0;
                    fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					return;
				}
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_COMPOSE_FAILURES[this.failureMenuCursor.point - 1].mstItemId);
				if (item != null)
				{
					if (item.isLock)
					{
						this.mesInfo = FieldItemComposeNormalDialog.MES_NG_LOCK_ITEM;
						return;
					}
					this.failureItem = item;
					this.mode = 0;
                    fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					return;
				}
			}
			else
			{
				if (Key.isKeyPush(32))
				{
					this.mode = 0;
					return;
				}
				if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
				{
					this.failureMenuCursor.upLoop();
					this.cursorIcon.change();
                    fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
					return;
				}
				if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
				{
					this.failureMenuCursor.downLoop();
					this.cursorIcon.change();
                    fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
					return;
				}
			}
		}

		/// <summary>
		/// Key 20 closes any message. The compose or exit action runs only if its prompt is open
		/// with yes chosen. Keys 16 and 18 pick yes and no.
		/// </summary>
		private void controlMesInfo()
		{
			SmartphoneUIFlag.show(1);
			if (Key.isKeyPush(20))
			{
				if (FieldItemComposeNormalDialog.MES_CHECK_COMPOSE == this.mesInfo)
				{
					if (this.isMesInfo)
					{
						this.compose();
					}
				}
				else if (FieldItemComposeNormalDialog.MES_END == this.mesInfo && this.isMesInfo)
				{
					base.isActive = false;
				}
				this.mesInfo = null;
				return;
			}
			else if (Key.isKeyPush(16))
			{
				this.isMesInfo = true;
				return;
			}
			else if (Key.isKeyPush(18))
			{
				this.isMesInfo = false;
				return;
			}
		}

		/// <summary>
		/// The bar always runs composeCountMax ticks, whatever the server state. With 30 ticks,
		/// counts 0 to 29 pass and the sound plays at 0, 5, 10, 15, 20 and 25, six times. After
		/// that the method waits for isEnd.
		/// </summary>
		private void controlCompose()
		{
			if (this.composeCount < this.composeCountMax)
			{
				if (this.composeCount % 5 == 0)
				{
                    fieldScene.sePlayer.play(SEConfig.UPGRADE);
				}
				this.composeCount++;
				return;
			}
			if (!this.playerItemCompose.isEnd)
			{
				return;
			}
			SmartphoneUIFlag.show(1);
			// isReflect guards against applying the result to the local bag and money more than
			// once across ticks. If result is false, nothing is applied and the dialog returns
			// to the slot menu.
			if (!this.playerItemCompose.isReflect)
			{
				if (this.playerItemCompose.result)
				{
					// The four slot items are consumed on success and on a plain failure, and kept
					// when failureType is TYPE_FAILRE_SAFE.
					if (PlayerItemCompose.TYPE_FAILRE_SAFE != this.playerItemCompose.failureType)
					{
						for (int i = 0; i < this.selectItems.Length; i++)
						{
                            FieldData.PLAYER_ITEMBAG.discard2(this.selectItems[i], 1);
						}
					}
					if (PlayerItemCompose.TYPE_SUCCESS == this.playerItemCompose.failureType)
					{
                        fieldScene.sePlayer.play(SEConfig.UPGRADE_S);
                        FieldData.PLAYER_ITEMBAG.merge(fieldScene, new Item[]
						{
							this.playerItemCompose.getItem
						});
					}
					else
					{
                        // Any non-success outcome, the TYPE_FAILRE_SAFE one included, consumes the
                        // chosen failure item.
                        fieldScene.sePlayer.play(SEConfig.UPGRADE_F);
						if (this.failureItem != null)
						{
                            FieldData.PLAYER_ITEMBAG.discard2(this.failureItem, 1);
						}
					}
                    // The fee is taken for every server answer where result is true, whatever the
                    // outcome.
                    FieldData.PLAYER_MONEY.money -= this.selectItemMaster.composeNeedMoney;
					this.playerItemCompose.isReflect = true;
				}
				else
				{
					this.mode = 0;
				}
				return;
			}
			// Once the result is applied, key 20 closes the whole dialog instead of returning to
			// the slot menu.
			if (Key.isKeyPush(20))
			{
				base.isActive = false;
                fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
		}

		/// <summary>
		/// Order sets the layering: the slot panel is always underneath, and the message box is
		/// drawn last so it sits on top of everything.
		/// </summary>
		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("ｱｲﾃﾑ合成(通常)", 78, 6 + Font.getDefaultFont().getAscent());
			this.drawNormal(g);
			if (1 == this.mode)
			{
				this.drawItem(g);
			}
			else if (3 == this.mode)
			{
				this.drawFailureItem(g);
			}
			else if (4 == this.mode)
			{
				this.drawCompose(g);
			}
			this.drawComment(g);
			this.drawMoney(g);
			this.drawInfo(g);
			this.drawMesInfo(g);
		}

		private void drawNormal(Graphics g)
		{
			ImageParchment.drawParchment(g, 24, 40, 8, 9);
			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			for (int i = 0; i < this.selectItems.Length; i++)
			{
				g.fillRect(77, 65 + 15 * i, 122, 14);
			}
			g.fillRect(39, 133, 163, 14);
			g.fillRect(39, 148, 163, 14);
			g.fillRect(39, 163, 163, 26);
			g.fillRect(59, 203, 122, 14);
            g.fillRect(107, 230, 26, 14);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("合成ｱｲﾃﾑ", 96, 52 + Font.getDefaultFont().getAscent());
            for (int j = 0; j < this.selectItems.Length; j++)
			{
                g.drawString("ｽﾛｯﾄ" + (j + 1), 46, 66 + 15 * j + Font.getDefaultFont().getAscent());
			}
            g.drawString("合成保険", 96, 190 + Font.getDefaultFont().getAscent());
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			for (int k = 0; k < this.selectItems.Length; k++)
			{
				if (this.selectItems[k] != null)
				{
					g.setClip(77, 65 + 15 * k, 122, 14);
					g.drawString(this.selectItems[k].getName(), 78, 66 + 15 * k + Font.getDefaultFont().getAscent());
					g.clearClip();
				}
			}
			string str = "";
			string str2 = "";
			string str3 = "";
			string str4 = "";
			if (this.selectItemMaster != null)
			{
				str = this.selectItemMaster.composeOdds + "%";
				str2 = StringUtil.numFormat(selectItemMaster.composeNeedMoney) + "i";
				str3 = this.selectItemMaster.getName();
				str4 = this.getNextGrade();
			}
			g.setClip(39, 133, 163, 56);
            g.drawString("成功率：" + str, 40, 134 + Font.getDefaultFont().getAscent());
            g.drawString("費用：" + str2, 40, 149 + Font.getDefaultFont().getAscent());
            g.drawString("結果：" + str3, 40, 164 + Font.getDefaultFont().getAscent());
            g.drawString("ｸﾞﾚｰﾄﾞ：" + str4, 40, 176 + Font.getDefaultFont().getAscent());
			g.clearClip();
			if (this.failureItem != null)
			{
                g.drawString(this.failureItem.getMaster().getName(), 60, 204 + Font.getDefaultFont().getAscent());
			}
            g.drawString("決定", 108, 231 + Font.getDefaultFont().getAscent());
            // The slot cursor is hidden while another list, the info panel or a message box has
            // focus.
            if (this.mode == 0 && !this.info.isDraw && this.mesInfo == null)
			{
				this.cursorIcon.drawMoveImage(g, this.menuCursorIconPos[this.menuCursor.point][0], this.menuCursorIconPos[this.menuCursor.point][1]);
			}
		}

		private void drawItem(Graphics g)
		{
			// checkView adjusts viewPoint to keep the cursor visible. The loop draws at most
			// viewNum (10) rows starting at viewPoint and stops at the end of the list.
			this.itemMenuCursor.checkView();
			ImageParchment.drawParchment(g, 48, 64, 6, 7);
			for (int i = 0; i < this.itemMenuCursor.viewNum; i++)
			{
				if (this.itemMenuCursor.menuListNum <= this.itemMenuCursor.viewPoint + i)
				{
					break;
				}
				g.setClip(59, 73 + 15 * i, 122, 14);
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 73 + 15 * i, 122, 14);
                // Items for which isEquipment returns true are drawn in yellow, the rest in white.
                if (((PCModel)fieldScene.pc.model).isEquipment(this.itemMenus[this.itemMenuCursor.viewPoint + i]))
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 128));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.drawString(this.itemMenus[this.itemMenuCursor.viewPoint + i].getName(), 60, 74 + 15 * i + Font.getDefaultFont().getAscent());
				g.clearClip();
				if (this.itemMenuCursor.viewPoint + i == this.itemMenuCursor.point && !this.info.isDraw)
				{
					this.cursorIcon.drawMoveImage(g, 36, 64 + 15 * i);
				}
			}
			if (this.itemMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 182, 73, 149, this.itemMenuCursor.viewPoint, this.itemMenuCursor.viewNum, this.itemMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Up to five rows are shown. Row 0 is the "don't use" entry. Each other row shows the list
		/// entry's name and the stack held in the bag, greyed with "0" when none is held. The count
		/// is right-aligned to x 191.
		/// </summary>
		private void drawFailureItem(Graphics g)
		{
			this.failureMenuCursor.checkView();
			ImageParchment.drawParchment(g, 36, 100, 7, 4);
			for (int i = 0; i < this.failureMenuCursor.viewNum; i++)
			{
				if (this.failureMenuCursor.menuListNum <= this.failureMenuCursor.viewPoint + i)
				{
					break;
				}
				if (this.failureMenuCursor.viewPoint + i == 0)
				{
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111, 143, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("使用しない", 50, 112 + Font.getDefaultFont().getAscent());
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 111 + 15 * i, 122, 14);
					g.fillRect(172, 111 + 15 * i, 20, 14);
					Item item = FieldData.PLAYER_ITEMBAG.findMasterId(MasterData.MASTER_ITEM_COMPOSE_FAILURES[this.failureMenuCursor.viewPoint + i - 1].mstItemId);
					if (item == null)
					{
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
                    g.drawString(MasterData.MASTER_ITEM_COMPOSE_FAILURES[this.failureMenuCursor.viewPoint + i - 1].getMaster().getName(), 50, 112 + 15 * i + Font.getDefaultFont().getAscent());
					string str = null;
					if (item == null)
					{
						str = "0";
					}
					else
					{
						str = item.stack.ToString();
					}
                    g.drawString(str, 191 - Font.getDefaultFont().getBBoxWidth(str), 112 + 15 * i + Font.getDefaultFont().getAscent());
				}
				if (this.failureMenuCursor.viewPoint + i == this.failureMenuCursor.point && !this.info.isDraw && this.mesInfo == null)
				{
					this.cursorIcon.drawMoveImage(g, 26, 102 + 15 * i);
				}
			}
			if (this.failureMenuCursor.isViewOver())
			{
				ScrollBar.draw(g, 193, 111, 74, this.failureMenuCursor.viewPoint, this.failureMenuCursor.viewNum, this.failureMenuCursor.menuListNum);
			}
		}

		/// <summary>
		/// Until the result is applied it shows the progress bar, which stays full while the server
		/// answer is pending. Afterwards it shows the outcome text with the selected master's name
		/// and next grade.
		/// </summary>
		private void drawCompose(Graphics g)
		{
			ImageParchment.drawParchment(g, 48, 124, 6, 4);
			if (this.playerItemCompose.isReflect)
			{
				g.setColor(Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(59, 150, 122, 26);
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				if (PlayerItemCompose.TYPE_FAILRE_SAFE == this.playerItemCompose.failureType)
				{
                    g.drawString("失敗、ｱｲﾃﾑ消滅防止", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 0, 0));
				}
				else if (PlayerItemCompose.TYPE_FAILRE == this.playerItemCompose.failureType)
				{
					g.drawString("失敗しました", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 0, 0));
				}
				else
				{
					g.drawString("大成功！", 59, 136 + Font.getDefaultFont().getAscent());
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				}
				g.setClip(59, 150, 122, 26);
				g.drawString(this.selectItemMaster.getName(), 60, 151 + Font.getDefaultFont().getAscent());
				g.drawString(this.getNextGrade(), 60, 163 + Font.getDefaultFont().getAscent());
				g.clearClip();
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("OK", 114, 187 + Font.getDefaultFont().getAscent());
				this.cursorIcon.drawMoveImage(g, 90, 177);
				return;
			}
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString("ｱｲﾃﾑ合成中…", 63, 139 + Font.getDefaultFont().getAscent());
			this.composeBar.setBar(this.composeCount, this.composeCountMax);
			this.composeBar.draw(g);
		}

		/// <summary>
		/// Picks the comment for the highlighted entry in the current mode and wraps it into at
		/// most three lines. getLineBreak gives the end index of each line, and the loop stops
		/// early when that index does not advance.
		/// </summary>
		private void drawComment(Graphics g)
		{
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
			string text = null;
			if (this.mode == 0)
			{
				if (3 >= this.menuCursor.point)
				{
					Item item = this.selectItems[this.menuCursor.point];
					if (item != null)
					{
						text = item.getMaster().getComment();
					}
				}
				else if (4 == this.menuCursor.point && this.failureItem != null)
				{
					text = this.failureItem.getMaster().getComment();
				}
			}
			else if (1 == this.mode)
			{
				text = this.itemMenus[this.itemMenuCursor.point].getMaster().getComment();
			}
			else if (3 == this.mode && this.failureMenuCursor.point != 0)
			{
                text = MasterData.MASTER_ITEM_COMPOSE_FAILURES[this.failureMenuCursor.point - 1].getMaster().getComment();
			}
			if (text == null)
			{
			}
			else
			{
				int num = 0;
				int num2 = 0;
				for (int i = 0; i < 3; i++)
				{
                    // The wrap width is the panel width minus two font heights.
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
		}

		private void drawMoney(Graphics g)
		{
            string str = "所持金:" + StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString(str, 239 - Font.getDefaultFont().getBBoxWidth(str), 259 + Font.getDefaultFont().getAscent());
        }

		/// <summary>
		/// Draws the info panel when open. Otherwise it only sets UI flag 32 when the highlighted
		/// row has an item that info could show.
		/// </summary>
		private void drawInfo(Graphics g)
		{
			if (this.info.isDraw)
			{
				SmartphoneUIFlag.show(32);
				this.info.draw(g);
				return;
			}
			if (this.mode == 0)
			{
				if (3 >= this.menuCursor.point && this.selectItems[this.menuCursor.point] != null)
				{
					SmartphoneUIFlag.show(32);
					return;
				}
			}
			else if (1 == this.mode && this.itemMenus.Length != 0)
			{
				SmartphoneUIFlag.show(32);
				return;
			}
		}

		/// <summary>
		/// The exit and compose prompts get yes/no choices, with the cursor on the side isMesInfo
		/// selects. Every other message gets a single OK.
		/// </summary>
		private void drawMesInfo(Graphics g)
		{
			if (this.mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.mesInfo.Length; i++)
			{
				g.drawString(this.mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
			}
			if (FieldItemComposeNormalDialog.MES_END == this.mesInfo || FieldItemComposeNormalDialog.MES_CHECK_COMPOSE == this.mesInfo)
			{
				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
				if (this.isMesInfo)
				{
					this.cursorIcon.drawMoveImage(g, 48, 165);
				}
				else
				{
					this.cursorIcon.drawMoveImage(g, 108, 165);
				}
			}
			else
			{
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
				this.cursorIcon.drawMoveImage(g, 90, 165);
			}
		}
	}
}
