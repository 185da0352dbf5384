/*
 * Shows a small menu of actions on another player's character (trade, party invite, guild invite,
 * friend registration, blacklist) and queues the chosen request in one of the field scene's
 * periodicConnect sets. create must run before control or draw, since it builds the cursor and
 * works out whether the named player is on the enemy side of an active fort battle. Each frame
 * draw greys out entries whose checks fail, and control repeats the same checks on key 20, so an
 * entry only acts when it is drawn in the bright colour. The dialog closes itself once a request
 * is queued, or on key 32.
 */
using Android.Runtime;

namespace com.garnorex.ellicia.ui.dialog.field {
	/**
	 * 同じマップ上の他プレイヤーをクリックすると表示されるメニュー
	 */
	public class FieldOtherPCDialog : DialogBoxJob {
		/** トレード勧誘メニュー */
		private static int MENU_INVITE_TRADE = 0;
		/** パーティー勧誘メニュー */
		private static int MENU_INVITE_PT = 1;
		/** 軍団勧誘メニュー */
		private static int MENU_INVITE_GUILD = 2;
		/** フレンド登録メニュー */
		private static int MENU_INVITE_FRIEND = 3;
		/** ブラックリスト追加メニュー */
		private static int MENU_ADD_BLACKLIST = 4;

		/// <summary>
		/// Must equal the length of MENU and match the five MENU_ indices, which also give the row
		/// order used by control and draw.
		/// </summary>
		private static int MENU_NUM = 5;

		/** メニュー文字列 */
		private static string[] MENU = {
				"ﾄﾚｰﾄﾞ",
				"ﾊﾟｰﾃｨｰ勧誘",
				"ｷﾞﾙﾄﾞ勧誘",
				"ﾌﾚﾝﾄﾞ登録",
				"ﾌﾞﾗｯｸﾘｽﾄ登録"
		};

		/** フィールド */
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		/** PCの名前 */
		private string name;
		/** 敵チームかどうか */
		private bool isEnemyTeam;
		/** メニューカーソル */
		private MenuCursor cursor;

		/** メニュー選択色 */
		private int menuSelectColor = com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255);
		/** メニュー非選択色 */
		private int menuNoSelectColor = com.tordetra.ui.Graphics.getColorOfRGB(180, 180, 180);
		/** 選択枠色 */
		private int selectBoxColor = com.tordetra.ui.Graphics.getColorOfRGB(120, 120, 120);

		/**
		 * コンストラクタ
		 * @param fs フィールド
		 */
		public FieldOtherPCDialog(com.garnorex.ellicia.framework.scene.FieldScene fs) {
			this.fieldScene = fs;
		}

		/**
		 * 生成
		 * @param name プレイヤー名
		 */
		public void create(string name) {
			// A new cursor on each call puts the selection back at its start every time the dialog
			// opens for a player.
			this.cursor = new MenuCursor();
			this.cursor.menuListNum = MENU_NUM;
			this.name = name;
			// Reset on each create so an earlier player's status does not carry over. It becomes
			// true only when a fort battle is active and that battle reports the name as an enemy.
			this.isEnemyTeam = false;
			if (fieldScene.fieldFortBattle.isActive && fieldScene.fieldFortBattle.isEnemy(name)) {
				this.isEnemyTeam = true;
			}
		}

		/**
		 * 画像生成
		 */
		public override void createImage() {
			// No images are built here. Only the flag is cleared, and disposeImage sets it back to
			// true.
			this.isCreateImage = false;
		}

		/**
		 * 開放
		 */
		public override void dispose() {
		}

		/**
		 * 画像開放
		 */
		public override void disposeImage() {
			this.isCreateImage = true;
		}

		/**
		 * 操作
		 */
		public override void control() {
			if (this.isActive) {
				SmartphoneUIFlag.show(9);
			}
			// The first call after opening only sets isKeyFlg and returns, so the key press that
			// opened the dialog is not read again as a menu choice.
			if (!this.isKeyFlg) {
				this.isKeyFlg = true;
				return;
			}
			if (Key.isKeyPush(20)) {
				// When an entry's check fails, nothing is sent and the dialog stays open on that
				// entry.
				if (MENU_INVITE_TRADE == this.cursor.point) {
					if (this.checkUsableTrade()) {
						com.garnorex.ellicia.character.CharacterBase targetCharacter = this.fieldScene.allCharacterList.findName(
								1, this.name);
						// A player not found in allCharacterList still gets the invite. Only a
						// player who is found and is farther than 12 units is refused.
						if (targetCharacter == null) {
							this.fieldScene.periodicConnect.tradeInviteSet.@set(this.name);
						} else if (targetCharacter.distance <= 12f) {
							this.fieldScene.periodicConnect.tradeInviteSet.@set(this.name);
						} else {
							// The "too far" system message is logged only if the chat filter
							// admits system messages. The dialog closes either way.
							if (com.garnorex.ellicia.chat.Chat.isFilter(com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM)) {
								com.garnorex.ellicia.data.field.FieldData.CHAT.addLog(this.fieldScene, com.garnorex.ellicia.chat.ChatLog.createMessageLog(null, "離れすぎています", com.garnorex.ellicia.chat.ChatLog.TYPE_SYSTEM));
							}
						}
						this.isActive = false;
						return;
					}
				} else if (MENU_INVITE_PT == this.cursor.point) {
					if (com.garnorex.ellicia.data.field.FieldData.PARTY.isInvite(this.fieldScene, this.name)) {
						this.fieldScene.periodicConnect.partyInviteSet.@set(this.name);
						this.isActive = false;
						return;
					}
				} else if (MENU_INVITE_GUILD == this.cursor.point) {
					if (com.garnorex.ellicia.data.field.FieldData.GUILD.isInvite(this.fieldScene, this.name)) {
						this.fieldScene.periodicConnect.guildInviteSet.@set(this.name);
						this.isActive = false;
						return;
					}
				} else if (MENU_INVITE_FRIEND == this.cursor.point) {
					// Friend registration is refused for an enemy-team player even when
					// FRIEND.isInvite allows it. The same test greys the entry in draw.
					if (!this.isEnemyTeam && com.garnorex.ellicia.data.field.FieldData.FRIEND.isInvite(this.name)) {
						this.fieldScene.periodicConnect.friendInviteSet.@set(this.name);
						this.isActive = false;
						return;
					}
				} else if (MENU_ADD_BLACKLIST == this.cursor.point) {
					if (com.garnorex.ellicia.data.field.FieldData.BLACKLIST.isInvite(this.name)) {
						this.fieldScene.periodicConnect.blackListAddSet.@set(this.name);
						this.isActive = false;
						return;
					}
				}
			} else if (Key.isKeyPush(32)) {
				this.isActive = false;
				return;
			} else if (Key.isKeyPush(17)) {
				// upLoop and downLoop wrap around the five entries.
				this.cursor.upLoop();
				return;
			} else if (Key.isKeyPush(19)) {
				this.cursor.downLoop();
				return;
			}
		}

		/**
		 * 描画
		 * @param g グラフィック
		 */
		public override void draw(com.tordetra.ui.Graphics g) {
			// メニュー座標
			int x = 79;
			int y = 114;

			// The panel is 82 by 93 at (79, 114). The name drawn below is centred on x 120, which
			// is the middle of that panel.
			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, x, y, 82, 93, com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0, 80));

			g.setColor(this.menuSelectColor);
			g.drawString(this.name, 120 - (com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(this.name) / 2), y + 4 + com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawLine(x + 4, y + 17, x + 77, y + 17);

			// メニュー選択枠
			g.setColor(this.selectBoxColor);
			// The highlight bar sits behind the selected row, 14 pixels per row. For point 2 it
			// starts at y 114 + 19 + 28 = 161, one pixel above that row's text at y + 20 + 14 * 2.
			g.fillRect(x + 4, y + 19 + (14 * this.cursor.point), 74, 14);

			// Each branch repeats the test control uses for that entry, so the colour shows
			// whether key 20 would act on it.
			for (int i = 0; i < MENU_NUM; i++) {
				if (MENU_INVITE_TRADE == i) {
					if (this.checkUsableTrade()) {
						g.setColor(this.menuSelectColor);
					} else {
						g.setColor(this.menuNoSelectColor);
					}
					g.drawString(MENU[MENU_INVITE_TRADE], x + 5, y + 20 + (14 * FieldOtherPCDialog.MENU_INVITE_TRADE) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				} else if (MENU_INVITE_PT == i) {
					if (com.garnorex.ellicia.data.field.FieldData.PARTY.isInvite(this.fieldScene, this.name)) {
						g.setColor(this.menuSelectColor);
					} else {
						g.setColor(this.menuNoSelectColor);
					}
					g.drawString(FieldOtherPCDialog.MENU[MENU_INVITE_PT], x + 5, y + 20 + (14 * FieldOtherPCDialog.MENU_INVITE_PT) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				} else if (MENU_INVITE_GUILD == i) {
					if (com.garnorex.ellicia.data.field.FieldData.GUILD.isInvite(this.fieldScene, this.name)) {
						g.setColor(this.menuSelectColor);
					} else {
						g.setColor(this.menuNoSelectColor);
					}
					g.drawString(FieldOtherPCDialog.MENU[MENU_INVITE_GUILD], x + 5, y + 20 + (14 * FieldOtherPCDialog.MENU_INVITE_GUILD) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				} else if (MENU_INVITE_FRIEND == i) {
					if (!this.isEnemyTeam && com.garnorex.ellicia.data.field.FieldData.FRIEND.isInvite(this.name)) {
						g.setColor(this.menuSelectColor);
					} else {
						g.setColor(this.menuNoSelectColor);
					}
					g.drawString(FieldOtherPCDialog.MENU[MENU_INVITE_FRIEND], x + 5, y + 20 + (14 * FieldOtherPCDialog.MENU_INVITE_FRIEND) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				} else if (MENU_ADD_BLACKLIST == i) {
					if (com.garnorex.ellicia.data.field.FieldData.BLACKLIST.isInvite(this.name)) {
						g.setColor(this.menuSelectColor);
					} else {
						g.setColor(this.menuNoSelectColor);
					}
					g.drawString(FieldOtherPCDialog.MENU[MENU_ADD_BLACKLIST], x + 5, y + 20 + (14 * FieldOtherPCDialog.MENU_ADD_BLACKLIST) + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
			}
		}

		/**
		 * 攻城戦中かを簡易判定する
		 * @return 攻城戦中の場合、false、それ以外の場合、true
		 */
		private bool checkUsableTrade() {
			// Returns true only when no fort battle is active, whichever player is targeted.
			bool usable;
			if (!this.fieldScene.fieldFortBattle.isActive) {
				usable = true;
			} else {
				usable = false;
			}
			return usable;
		}
	}
}
