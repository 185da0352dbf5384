/*
 * Plays the PC standup motion once. When motionFrame passes the last frame it restores condition 1
 * and reports the action finished.
 */
using System;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.character.action
{
	/// <summary>立つ(自分以外)の動作処理</summary>
	public class StandupAction : Action
	{
		/// <summary>コンストラクタ</summary>
		/// <param name="owner">オーナー</param>
		public StandupAction(CharacterBase owner)
			: base(owner) {
		}

		/// <summary>アクションの開始</summary>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		public override bool create() {
			((PCMotion)owner.motion).set(this, PCMotion.TYPE_NORMAL);
			this.activeActionIndex = MasterData.PC_MOTION_TABLE.standup;
			return true;
		}

		/// <summary>アクション処理</summary>
		/// <returns>処理終了ならtrue、継続中はfalse</returns>
		public override bool update() {
			this.motionFrame += Ellicia.gameThread.elapseTimeBySec;

			float maxFrame = this.getMaxFrame();
			if (this.motionFrame > maxFrame) {
				// This undoes the condition 4 that SitdownAction set.
				owner.condition = 1;
				return true;
			}
			return false;
		}
	}
}
