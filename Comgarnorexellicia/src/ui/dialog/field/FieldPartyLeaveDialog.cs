/*
 * Confirms leaving the party. On yes, a new PartyLeaveSet is queued unless isExists(8, 6) is true,
 * and the dialog closes in both cases.
 */
using Android.Runtime;

namespace com.garnorex.ellicia.ui.dialog.field {
	/// <summary>
	/// パーティー脱退確認ダイアログ
	/// </summary>
	public class FieldPartyLeaveDialog : DialogYesNoCancel {
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FieldPartyLeaveDialog() {
		}

		/// <summary>
		/// 生成
		/// </summary>
		public void create() {
			base.create("パーティーを脱退しますか？");
		}

		/// <summary>
		/// OK
		/// </summary>
		public override void yes() {
			if (!NetworkThread.gameServerTCPConnector.isExists(8, 6)) {
				com.garnorex.ellicia.network.protocol.set.PartyLeaveSet partyLeaveSet = new com.garnorex.ellicia.network.protocol.set.PartyLeaveSet();
				NetworkThread.gameServerTCPConnector.add(partyLeaveSet);
			}
			this.isActive = false;
		}
	}
}
