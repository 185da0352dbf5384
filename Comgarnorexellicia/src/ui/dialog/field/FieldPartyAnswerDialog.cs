/*
 * Asks whether to accept a party invitation from the named player and sends the answer in a
 * PartyAnswerSet through the game server TCP connector. While a fort battle is active, the dialog
 * is never drawn, and its first control call sends a refusal and closes it.
 */
using Android.Runtime;

namespace com.garnorex.ellicia.ui.dialog.field {
	/// <summary>
	/// パーティー勧誘時通知ダイアログ
	/// </summary>
	public class FieldPartyAnswerDialog : DialogYesNoCancel {
		/// <summary>
		/// フィールド
		/// </summary>
		private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
		/// <summary>
		/// パーティー勧誘時通知送受信用パケット
		/// </summary>
		public com.garnorex.ellicia.network.protocol.set.PartyAnswerSet partyAnswerSet;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="fs">フィールド</param>
		public FieldPartyAnswerDialog(com.garnorex.ellicia.framework.scene.FieldScene fs) {
			this.fieldScene = fs;
		}

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="name">勧誘者名</param>
		public override void create(string name) {
			base.create(name + "さんからのパーティー勧誘を承諾しますか？");
			// A fresh packet is made on each create. yes, no and the fort-battle refusal all fill
			// this same object.
			this.partyAnswerSet = new com.garnorex.ellicia.network.protocol.set.PartyAnswerSet();
		}

		/// <summary>
		/// 開放
		/// </summary>
		public override void dispose() {
			base.dispose();
			this.partyAnswerSet = null;
			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// 操作
		/// </summary>
		public override void control() {
			if (this.fieldScene.fieldFortBattle.isActive) {
				// 攻城戦中
				Tools.trace("now in playing crystalBattle.");
				Tools.trace("the dialog be cancelled");
				// 拒否送信
				this.partyAnswerSet.isAnswer = false;
				// The packet is queued only when isExists(8, 5) is false. The dialog closes
				// whether or not it was queued.
				if (!NetworkThread.gameServerTCPConnector.isExists(8, 5)) {
					NetworkThread.gameServerTCPConnector.add(this.partyAnswerSet);
				}
				this.isActive = false;
				return;
			}
			// Outside a fort battle, key handling is left to DialogYesNoCancel, which leads to yes
			// or no.
			base.control();
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="g">グラフィクス</param>
		public override void draw(com.tordetra.ui.Graphics g) {
			if (!this.fieldScene.fieldFortBattle.isActive) {
				base.draw(g);
			}
		}

		/// <summary>
		/// OK
		/// </summary>
		public override void yes() {
			// 承諾送信
			this.partyAnswerSet.isAnswer = true;
			if (!NetworkThread.gameServerTCPConnector.isExists(8, 5)) {
				NetworkThread.gameServerTCPConnector.add(this.partyAnswerSet);
			}
			this.isActive = false;
		}

		/// <summary>
		/// キャンセル
		/// </summary>
		public override void no() {
			// 拒否送信
			this.partyAnswerSet.isAnswer = false;
			if (!NetworkThread.gameServerTCPConnector.isExists(8, 5)) {
				NetworkThread.gameServerTCPConnector.add(this.partyAnswerSet);
			}
			this.isActive = false;
		}

	}
}
