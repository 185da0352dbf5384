/*
 * Runs a full-screen shop list where the player sets a buy count for each item, watches the
 * running total against their money, and confirms one purchase, which is sent as a single
 * PlayerItemBuy packet. create builds the item list from master ids and must come before control
 * and draw. control gives priority, in order, to a pending packet, an open message, the item info
 * view, a pending re-fetch of items and money, and finally normal list input. When the reply
 * arrives, the counts are cleared, an error becomes a message or a re-fetch, and returned items
 * and money are merged into the field data. draw paints the same layers, with the connecting image
 * on top.
 */
using Android.Runtime;

namespace com.garnorex.ellicia.ui.dialog.field {
	/// <summary>
	/// 商品購入ダイアログ
	/// </summary>
	public class FieldShopBuyDialog : DialogBoxJob {
		/// <summary>
		/// MES_INFO_0
		/// </summary>
		private static string[] MES_BUY_FAILED = {
				"購入に失敗しました。"
		};
		/// <summary>
		/// MES_INFO_1
		/// </summary>
		private static string[] MES_BAG_FULL_FAILED = {
				"ﾊﾞｯｸﾞが一杯のため、",
				"購入に失敗しました。"
		};
		/// <summary>
		/// MES_INFO_2
		/// </summary>
		private static string[] MES_NG_MONEY = {
				"所持金が足りません。"
		};
		/// <summary>
		/// MES_INFO_3
		/// </summary>
		private static string[] MES_CHECK_OK = {
				"購入しますか？"
		};
		/// <summary>
		/// MES_INFO_4
		/// </summary>
		private static string[] MES_MAX_BUY = {
				"複数購入しますが",
				"よろしいですか?"
		};

		/// <summary>
		/// 表示メニュー数
		/// </summary>
		private int viewMenuNum = 10;
		/// <summary>
		/// フィールド
		/// </summary>
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		/// <summary>
		/// カーソル（絵）
		/// </summary>
		private QuillPen cursorIcon;
		/// <summary>
		/// カウント数カーソル
		/// </summary>
		private com.tordetra.ui.Image imgCountCursor;
		/// <summary>
		/// 品一覧
		/// </summary>
		private com.garnorex.ellicia.master.item.MasterItem[] menus;
		/// <summary>
		/// 品目数
		/// </summary>
		private int[] menuStacks;
		/// <summary>
		/// メニューカーソル
		/// </summary>
		private MenuCursor menuCursor;
		/// <summary>
		/// 値段
		/// </summary>
		private int value;
		/// <summary>
		/// 情報
		/// </summary>
		private Info info;
		/// <summary>
		/// 確認
		/// </summary>
		private string[] mesInfo;
		/// <summary>
		/// 確認ボタン
		/// </summary>
		private bool isMesInfo;

		/// <summary>
		/// プレイヤー購入通知
		/// </summary>
		private com.garnorex.ellicia.network.protocol.set.player.PlayerItemBuy playerItemBuy;

		/// <summary>
		/// 全アイテム情報・所持金を再取得中かどうか
		/// </summary>
		private bool requestingAllItemData;

		/// <summary>
		/// 通信中を描画するかどうか
		/// </summary>
		private bool drawConnectingFlag;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="fs">フィールド</param>
		public FieldShopBuyDialog(com.garnorex.ellicia.framework.scene.FieldScene fs) {
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="menuIds">品ID</param>
		public void create(int[] menuIds) {
			// A new cursor on each create. viewNum of 10 is the number of rows drawNormal paints.
			this.menuCursor = new MenuCursor();
			this.menuCursor.viewNum = this.viewMenuNum;
			// setMenu needs menuCursor to exist already, because it sets the list length and
			// resets the point.
			this.setMenu(menuIds);
			this.info = new Info();
			this.info.create();
		}

		/// <summary>
		/// 画像生成
		/// </summary>
		public override void createImage() {
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();
			// The count cursor image is drawn on both sides of the selected row's count in
			// drawNormal.
			this.imgCountCursor = com.garnorex.ellicia.media.ImageManager.createCountCursor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			this.isCreateImage = false;
		}

		/// <summary>
		/// 開放
		/// </summary>
		public override void dispose() {
			// Only the info view is released here. The cursor and count cursor images are released
			// in disposeImage.
			this.info.dispose();
			this.info = null;
		}

		/// <summary>
		/// 画像開放
		/// </summary>
		public override void disposeImage() {
			this.cursorIcon.dispose();
			this.cursorIcon = null;
			this.imgCountCursor.dispose();
			this.imgCountCursor = null;
			Tools_common.SystemGCCollect();
			this.isCreateImage = true;
		}

		/// <summary>
		/// ソフトキー表示文言設定
		/// </summary>
		/// <param name="canvas">キャンバス</param>
		public override void setSoftLabel(com.tordetra.ui.Canvas canvas) {
			// Soft label 1 reads 閉じる only while neither the info view nor a message is open. Label
			// 2 is always cleared.
			if (!this.info.isDraw && this.mesInfo == null) {
				canvas.setSoftLabel(1, "閉じる");
			} else {
				canvas.setSoftLabel(1, null);
			}
			canvas.setSoftLabel(2, null);
		}

		/// <summary>
		/// メニュー設定
		/// </summary>
		/// <param name="menuIds">品ID</param>
		private void setMenu(int[] menuIds) {
			// Works in two passes. The first counts usable ids so the arrays can be sized exactly,
			// and the second fills them in the same order. An id is usable if it lies in
			// 1..MASTER_ITEMS.Length and its entry at index id - 1 is not null. For ids {0, 5}
			// with entry 4 set, only id 5 is kept.
			int menuCount = 0;
			for (int i = 0; i < menuIds.Length; i++) {
				if ((menuIds[i] >= 1) && (com.garnorex.ellicia.master.MasterData.MASTER_ITEMS.Length >= menuIds[i]) &&
						(com.garnorex.ellicia.master.MasterData.MASTER_ITEMS[menuIds[i] - 1] != null)) {
					menuCount++;
				}
			}
			this.menus = new com.garnorex.ellicia.master.item.MasterItem[menuCount];
			this.menuStacks = new int[menuCount];

			menuCount = 0;
			for (int i = 0; i < menuIds.Length; i++) {
				if ((menuIds[i] >= 1) && (com.garnorex.ellicia.master.MasterData.MASTER_ITEMS.Length >= menuIds[i]) &&
						(com.garnorex.ellicia.master.MasterData.MASTER_ITEMS[menuIds[i] - 1] != null)) {
					this.menus[menuCount] = com.garnorex.ellicia.master.MasterData.MASTER_ITEMS[menuIds[i] - 1];
					// menuStacks runs parallel to menus: index i holds the count to buy of
					// menus[i].
					this.menuStacks[menuCount] = 0;
					menuCount++;
				}
			}

			// The cursor's list length follows the filtered count, not menuIds.Length.
			this.menuCursor.menuListNum = this.menus.Length;
			this.menuCursor.point = 0;
			this.value = 0;
		}

		/// <summary>
		/// 値段設定
		/// </summary>
		private void setValue() {
			// The total is the sum of buyPrice times count over rows with a positive count. For
			// example, counts {2, 0, 3} at prices {100, 50, 20} give 200 + 60 = 260.
			this.value = 0;
			for (int i = 0; i < this.menuStacks.Length; i++) {
				if (0 < this.menuStacks[i]) {
					this.value = this.value + (this.menus[i].buyPrice * this.menuStacks[i]);
				}
			}
		}

		/// <summary>
		/// 注文字確認
		/// </summary>
		/// <returns>True:あり</returns>
		private bool isBuy() {
			// Returns true as soon as any row has a positive count. It is used to ignore key 20 on
			// an empty order.
			for (int i = 0; i < this.menuStacks.Length; i++) {
				if (0 < this.menuStacks[i]) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 処理
		/// </summary>
		private void buy() {
			// Uses the same two-pass pattern as setMenu: count the non-zero rows, then fill the
			// parallel arrays. Counts {0, 3, 1} give buyIds {menus[1].id, menus[2].id} and buyNums
			// {3, 1}.
			int buyCount = 0;

			// 購入数確認
			for (int i = 0; i < this.menuStacks.Length; i++) {
				if (this.menuStacks[i] > 0) {
					buyCount++;
				}
			}

			int[] buyIds = new int[buyCount];
			int[] buyNums = new int[buyCount];

			// リスト作成
			buyCount = 0;
			for (int i = 0; i < this.menuStacks.Length; i++) {
				if (this.menuStacks[i] > 0) {
					buyIds[buyCount] = this.menus[i].id;
					buyNums[buyCount] = this.menuStacks[i];
					buyCount++;
				}
			}
			// 送信
			this.playerItemBuy = new com.garnorex.ellicia.network.protocol.set.player.PlayerItemBuy(buyIds, buyNums);
			// The packet is kept in playerItemBuy so control can poll isSet and read the reply.
			// While it is non-null, the connecting image is also drawn.
			NetworkThread.gameServerTCPConnector.add(this.playerItemBuy);
		}

		/// <summary>
		/// 値取得
		/// </summary>
		/// <returns>値</returns>
		private int getMax() {
			// Finds the largest count of the selected row that money allows, then caps it. The
			// cost of the other rows comes first. With money 1000, a total of 300 and this row at
			// 2 × 100, the others cost 100, so num = (1000 - 100) / 100 = 9.
			int money = this.value - (this.menus[this.menuCursor.point].buyPrice * this.menuStacks[this.menuCursor.point]);
			// If the other rows already use all the money, this row can take none.
			if (com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money <= money) {
				return 0;
			}

			int num = (com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money - money) / this.menus[this.menuCursor.point].buyPrice;
			// Category 1 items are capped at one. Other items may not push the bag's stack above
			// STACK_MAX, so an item already held leaves room for STACK_MAX minus its stack.
			if (1 == this.menus[this.menuCursor.point].categoryId) {
				if (num > 1) {
					num = 1;
				}
			} else {
				com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(this.menus[this.menuCursor.point].id, false);
				if (item == null) {
					if (num > com.garnorex.ellicia.item.Item.STACK_MAX) {
						num = com.garnorex.ellicia.item.Item.STACK_MAX;
					}
				} else if (num > com.garnorex.ellicia.item.Item.STACK_MAX - item.stack) {
					num = com.garnorex.ellicia.item.Item.STACK_MAX - item.stack;
				}
			}

			return num;
		}

		/// <summary>
		/// 操作
		/// </summary>
		public override void control() {
			// The first call after opening only sets isKeyFlg and returns, so the key that opened
			// the shop is not read as input.
			if (!this.isKeyFlg) {
				this.isKeyFlg = true;
				return;
			}

			SmartphoneUIFlag.show(32);
			SmartphoneUIFlag.show(1);
			// パケットを使っている場合
			if (this.playerItemBuy != null) {
				// 送受信中でない場合
				if (!this.playerItemBuy.isSet) {
					// Once the reply is in (isSet false), all counts and the total are cleared
					// whatever the outcome, so a failed order must be entered again.
					for (int i = 0; i < this.menuStacks.Length; i++) {
						this.menuStacks[i] = 0;
					}
					this.value = 0;
					// Errors 1 to 3 choose a message. Error 4 asks FieldData to re-fetch all items
					// and money and sets requestingAllItemData, which holds back normal input
					// until the fetch ends. Other values open no message.
					switch (this.playerItemBuy.error) {
						case 1:
							this.mesInfo = MES_BUY_FAILED;
							break;
						case 2:
							this.mesInfo = MES_NG_MONEY;
							break;
						case 3:
							this.mesInfo = MES_BAG_FULL_FAILED;
							break;
						case 4:
							com.garnorex.ellicia.data.field.FieldData.requestAllItemDataAndMoney();
							this.requestingAllItemData = true;
							break;
					}

					if (this.playerItemBuy.receivedItems != null) {
						// 受け取ったアイテムバッグの情報を更新する
						com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.merge(this.fieldScene, this.playerItemBuy.receivedItems);
						// 1回だけ更新すればよいので、マージしたらnullにする
						this.playerItemBuy.receivedItems = null;
					}

					if (this.playerItemBuy.addMoney != null) {
						// 受け取ったプレイヤーの所持金情報を更新する
						com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.merge(this.fieldScene, this.playerItemBuy.addMoney);
						// 1回だけ更新すればよいので、マージしたらnullにする
						this.playerItemBuy.addMoney = null;
					}

					this.playerItemBuy = null;
					Tools_common.SystemGCCollect();
				}
				// While a packet exists, no other input is handled, whether or not the reply has
				// arrived.
				return;
			}

			// メッセージがオープンされていた場合
			if (this.mesInfo != null) {
				// 操作
				this.controlMesInfo();
			} else if (this.info.isDraw) {
				// 情報が表示されていた場合
				if (Key.isKeyPush(32) || Key.isKeyPush(10)) {
					// Keys 32 and 10 close the info view. Any other input goes to info.control.
					this.info.isDraw = false;
				} else {
					// 操作
					this.info.control();
				}
			} else if (this.requestingAllItemData) {
				// 再取得中フラグが立っている場合
				if (!com.garnorex.ellicia.data.field.FieldData.checkRequestingAllItemDataAndMoney()) {
					// 取得が完了していたら、フラグをクリア
					this.requestingAllItemData = false;
				} else {
					// 通信中を描画するフラグを有効にする
					this.drawConnectingFlag = true;
				}
			} else {
				// 通信中を描画するフラグを無効にする
				this.drawConnectingFlag = false;
				// 操作
				this.controlNormal();
			}

			// 絵
			this.cursorIcon.nextImage();
		}

		/// <summary>
		/// 通常操作
		/// </summary>
		private void controlNormal() {
			// Flag 40 or 41 is shown only when at least two of the selected item could be bought.
			// It is 41 when the count already equals that maximum.
			if (this.getMax() >= 2) {
				if (menuStacks[menuCursor.point] != this.getMax() || menuStacks[menuCursor.point] == 0) {
					SmartphoneUIFlag.show(40);
				} else {
					SmartphoneUIFlag.show(41);
				}
			}

			// Key 20 opens the confirm message only if the total fits the player's money.
			// Otherwise it opens the not-enough-money message. With nothing ordered, it does
			// nothing.
			if (Key.isKeyPush(20)) {
				if (this.isBuy()) {
					if (this.value <= com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money) {
						this.mesInfo = MES_CHECK_OK;
						// isMesInfo false puts the cursor on いいえ, so a purchase needs a move to はい
						// first.
						this.isMesInfo = false;
					} else {
						this.mesInfo = MES_NG_MONEY;
					}
				}
			} else if (Key.isKeyPush(32)) {
				// Keys 32 and 21 both close the shop.
				this.isActive = false;
			} else if (Key.isKeyPush(21)) {
				this.isActive = false;
			} else if (Key.isKeyPush(22)) {

				// Key 22 switches the selected row between its maximum and 0, and a maximum of 0
				// always leaves 0. A maximum of 2 or more also opens MES_MAX_BUY, whose いいえ answer
				// puts the count back to 0.
				int maxNum = this.getMax();
				// 最大数じゃない
				if (this.menuStacks[this.menuCursor.point] != maxNum) {
					this.menuStacks[this.menuCursor.point] = maxNum;
					if (maxNum >= 2) {
						mesInfo = MES_MAX_BUY;
						isMesInfo = false;
					}
				} else {
					this.menuStacks[this.menuCursor.point] = 0;
				}
				this.setValue();

			} else if (Key.isKeyPush(10)) {
				this.info.setItem(this.menus[this.menuCursor.point]);
				this.info.isDraw = true;
			} else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17)) {
				this.menuCursor.upLoop();
				this.cursorIcon.change();
			} else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19)) {
				this.menuCursor.downLoop();
				this.cursorIcon.change();
			} else if (Key.isKeyLongDown(16, 15, 2)) {
				this.menuStacks[this.menuCursor.point] -= 10;
				if (0 > this.menuStacks[this.menuCursor.point]) {
					this.menuStacks[this.menuCursor.point] = 0;
				}
				this.setValue();
			} else if (Key.isKeyPush(16)) {
				this.menuStacks[this.menuCursor.point]--;
				if (0 > this.menuStacks[this.menuCursor.point]) {
					this.menuStacks[this.menuCursor.point] = 0;
				}
				this.setValue();
			} else if (Key.isKeyLongDown(18, 15, 2)) {
				this.menuStacks[this.menuCursor.point] += 10;
				// Increases are capped by category and bag stack as in getMax, but not by money.
				// The total can therefore exceed the player's money, and key 20 then shows
				// MES_NG_MONEY. A category 1 count is set straight to 1.
				if (1 == menus[menuCursor.point].categoryId) {
					menuStacks[menuCursor.point] = 1;
				} else {
					com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(menus[menuCursor.point].id, false);
					if (item == null) {
						if (menuStacks[menuCursor.point] > com.garnorex.ellicia.item.Item.STACK_MAX) {
							menuStacks[menuCursor.point] = com.garnorex.ellicia.item.Item.STACK_MAX;
						}
					} else {
						if (menuStacks[menuCursor.point] > com.garnorex.ellicia.item.Item.STACK_MAX - item.stack) {
							menuStacks[menuCursor.point] = com.garnorex.ellicia.item.Item.STACK_MAX - item.stack;
						}
					}
				}
				this.setValue();
			} else if (Key.isKeyPush(18)) {
				this.menuStacks[this.menuCursor.point]++;
				if (1 == menus[menuCursor.point].categoryId) {
					menuStacks[menuCursor.point] = 1;
				} else {
					com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(menus[menuCursor.point].id, false);
					if (item == null) {
						if (menuStacks[menuCursor.point] > com.garnorex.ellicia.item.Item.STACK_MAX) {
							menuStacks[menuCursor.point] = com.garnorex.ellicia.item.Item.STACK_MAX;
						}
					} else {
						if (menuStacks[menuCursor.point] > com.garnorex.ellicia.item.Item.STACK_MAX - item.stack) {
							menuStacks[menuCursor.point] = com.garnorex.ellicia.item.Item.STACK_MAX - item.stack;
						}
					}
				}
				this.setValue();
			}
			// checkView runs after every input so the visible window follows the cursor.
			this.menuCursor.checkView();
		}

		/// <summary>
		/// メッセージ操作
		/// </summary>
		private void controlMesInfo() {
			// Key 20 buys only when the confirm message is open with はい chosen. Any other message,
			// including errors shown with OK, simply closes.
			if (Key.isKeyPush(20)) {
				if (MES_CHECK_OK == this.mesInfo && this.isMesInfo) {
					this.buy();
				}
				// For MES_MAX_BUY, はい keeps the count set by key 22 and only traces. いいえ puts the
				// count back to 0.
				if (MES_MAX_BUY == this.mesInfo) {
					if (this.isMesInfo) {
						// 最大数注文
						Tools.trace("buy max");
					} else {
						// キャンセルで注文数0
						this.menuStacks[this.menuCursor.point] = 0;
						this.setValue();
					}
				}
				this.mesInfo = null;
			} else if (Key.isKeyPush(32)) {
				// Key 32 closes any message. Cancelling MES_MAX_BUY also clears the row's count.
				if (MES_MAX_BUY == this.mesInfo) {
					// キャンセルで注文数0
					this.menuStacks[this.menuCursor.point] = 0;
					this.setValue();
				}
				this.mesInfo = null;
			} else if (Key.isKeyPush(16)) {
				// Keys 16 and 18 choose はい and いいえ, matching the left and right cursor positions
				// in drawMesInfo.
				this.isMesInfo = true;
			} else if (Key.isKeyPush(18)) {
				this.isMesInfo = false;
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		public override void draw(com.tordetra.ui.Graphics g) {
			Tools_common.drawMenuBack();
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 0, 0, 240, 24, com.garnorex.ellicia.ui.image.ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("購入", 108, 6 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			// Layers are painted in the order list, comment, info, message, connecting, so later
			// ones cover earlier ones.
			this.drawNormal(g);
			this.drawComment(g);
			this.drawInfo(g);
			this.drawMesInfo(g);
			this.drawConnect(g);
		}

		/// <summary>
		/// 通常描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		private void drawNormal(com.tordetra.ui.Graphics g) {
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 12, 40, 9, 9);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ｱｲﾃﾑ名", 48, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("購入額", 120, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("個", 175, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawString("所持", 194, 52 + com.tordetra.ui.Font.getDefaultFont().getAscent());

			// Paints at most viewNum rows starting at viewPoint. Row i sits at y 67 + 15 * i, so
			// the tenth row (i = 9) starts at 202.
			for (int i = 0; i < this.menuCursor.viewNum; i++) {
				// 最大表示数よりオーバーしている場合
				if (this.menuCursor.menuListNum <= this.menuCursor.viewPoint + i) {
					break;
				}

				// 品
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(48, 28, 7));
				g.fillRect(23, 67 + (15 * i), 86, 14);
				// 値段
				g.fillRect(110, 67 + (15 * i), 56, 14);
				// 購入数
				g.fillRect(171, 67 + (15 * i), 20, 14);
				// 所持数
				g.fillRect(196, 67 + (15 * i), 20, 14);

				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				// A name turns orange-red when a count is set. Category 1 items that fail
				// PLAYER_ITEMBAG.isEquip are drawn grey instead, or brownish if also ordered.
				if (this.menuStacks[this.menuCursor.viewPoint + i] >= 1) {
					// 購入する
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 120, 80));
				}
				if ((1 == menus[menuCursor.viewPoint + i].categoryId)
						&& (!com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.isEquip((com.garnorex.ellicia.master.item.MasterEquipment)menus[menuCursor.viewPoint + i]))) {
					g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180));
					if (this.menuStacks[this.menuCursor.viewPoint + i] >= 1) {
						g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(180, 120, 80));
					}
				}
				g.drawStringMaxWidth(this.menus[this.menuCursor.viewPoint + i].getName(), 24,
						68 + (15 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent(), 86);

				string temp = com.garnorex.ellicia.util.StringUtil.numFormat(this.menus[this.menuCursor.viewPoint + i].buyPrice);
				g.drawStringNumber(temp, 165 - g.getWidthDrawStringNumber(temp), 68 + (15 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent());

				temp = this.menuStacks[this.menuCursor.viewPoint + i] + "";
				g.drawStringNumber(temp, 190 - g.getWidthDrawStringNumber(temp), 68 + (15 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent());

				// Category 1 rows show "-" as the owned count. Other rows show the bag's stack, or
				// 0 if the item is not held.
				if (1 == this.menus[this.menuCursor.viewPoint + i].categoryId) {
					temp = "-";
				} else {
					com.garnorex.ellicia.item.Item item = com.garnorex.ellicia.data.field.FieldData.PLAYER_ITEMBAG.findMasterId(this.menus[this.menuCursor.viewPoint + i].id, false);
					if (item != null) {
						temp = item.stack + "";
					} else {
						temp = "0";
					}
				}
				g.drawStringNumber(temp, 215 - g.getWidthDrawStringNumber(temp), 68 + (15 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent());

				// The count arrows and the quill are drawn only on the selected row, and not while
				// the info view or a message is open.
				if (!this.info.isDraw && this.mesInfo == null &&
						(this.menuCursor.viewPoint + i == this.menuCursor.point)) {
					g.setFlipMode(4);
					g.drawImage(this.imgCountCursor, 167, 72 + (15 * i));
					g.setFlipMode(5);
					g.drawImage(this.imgCountCursor, 192, 72 + (15 * i));
					g.setFlipMode(0);
					this.cursorIcon.drawMoveImage(g, 1, 59 + (15 * i));
				}
			}

			// The scroll bar appears only when the list is longer than the visible rows.
			if (this.menuCursor.isViewOver()) {
				ScrollBar.draw(g, 217, 67, 149, this.menuCursor.viewPoint, this.menuCursor.viewNum, this.menuCursor.menuListNum);
			}

			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			g.drawLine(22, 218, 218, 218);
			string moneyString = com.garnorex.ellicia.util.StringUtil.numFormat(com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money) + "i";
			string valueString = com.garnorex.ellicia.util.StringUtil.numFormat(this.value) + "i";
			int cw;
			// cw is the width of the string for whichever amount is larger, so both labels end at
			// the same x to the left of the amounts. On a tie, the total's width is used.
			if (com.garnorex.ellicia.data.field.FieldData.PLAYER_MONEY.money > this.value) {
				cw = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(moneyString);
			} else {
				cw = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(valueString);
			}
			g.drawStringRight("合計 ", 220 - cw, 221 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawStringRight(valueString, 220, 221 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawStringRight("所持金 ", 220 - cw, 235 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawStringRight(moneyString, 220, 235 + com.tordetra.ui.Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// コメント描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		private void drawComment(com.tordetra.ui.Graphics g) {
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 0, 272, 240, 48, com.garnorex.ellicia.ui.image.ImageUI.panelCornerL, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));

			// Up to three lines of the selected item's comment are wrapped to 240 minus twice the
			// font height. The loop stops early when getLineBreak makes no progress, which covers
			// the end of the text.
			string comment = this.menus[this.menuCursor.point].getComment();
			int startPoint = 0;
			int linePoint = 0;
			for (int i = 0; i < 3; i++) {
				linePoint = com.tordetra.ui.Font.getDefaultFont().getLineBreak(comment, startPoint, comment.Length - startPoint, 240 - (com.tordetra.ui.Font.getDefaultFont().getHeight() * 2));
				if (startPoint == linePoint) {
					break;
				}
				g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
				g.drawString(ExMethod.substring(comment, startPoint, linePoint), 12, 277 + (14 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				startPoint = linePoint;
			}
		}

		/// <summary>
		/// 情報描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		private void drawInfo(com.tordetra.ui.Graphics g) {
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			if (this.info.isDraw) {
				this.info.draw(g);
			}
		}

		/// <summary>
		/// メッセージ描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		private void drawMesInfo(com.tordetra.ui.Graphics g) {
			if (mesInfo == null) {
				return;
			}
			com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0));
			// mesmax is the width of the widest line, so every line starts at 120 - mesmax / 2 and
			// the block is centred. Widths 90 and 100 give x 70 for both lines.
			int mesmax = 0;
			for (int i = 0; i < mesInfo.Length; i++) {
				if (i == 0) {
					mesmax = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(mesInfo[i]);
				} else {
					if (mesmax < com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(mesInfo[i])) {
						mesmax = com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(mesInfo[i]);
					}
				}
			}
			for (int i = 0; i < mesInfo.Length; i++) {
				g.drawString(mesInfo[i], 120 - (mesmax / 2), 136 + (14 * i) + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			// The confirm and max-buy messages show はい and いいえ, with the cursor on the choice held
			// in isMesInfo. Every other message shows only OK.
			if ((MES_CHECK_OK == mesInfo) || (MES_MAX_BUY == mesInfo)) {
				g.drawString("はい", 72, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				if (this.isMesInfo) {
					this.cursorIcon.drawMoveImage(g, 48, 165);
				} else {
					this.cursorIcon.drawMoveImage(g, 108, 165);
				}
			} else {
				g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				this.cursorIcon.drawMoveImage(g, 90, 165);
			}
		}

		/// <summary>
		/// 通信中描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		private void drawConnect(com.tordetra.ui.Graphics g) {
			// The connecting image shows while a purchase packet is pending and while a re-fetch
			// is holding back input.
			if (this.playerItemBuy != null || this.drawConnectingFlag) {
				Tools_common.drawConnectingImage(g);
			}
		}
	}
}
