/*
 * Plays the PC sitdown motion for a character and holds the last frame. It ends only once the
 * owner's reserved action is a StandupAction. createFinish starts the action already seated.
 */
using System;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.character.action
{
	/// <summary>座る(自分以外)の動作処理</summary>
	public class SitdownAction : Action
	{
		/// <summary>コンストラクタ</summary>
		/// <param name="owner">オーナー</param>
		public SitdownAction(CharacterBase owner)
			: base(owner) {
		}

		/// <summary>アクションの開始</summary>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		public override bool create() {
			// Condition 4 is set while sitting; StandupAction sets it back to 1.
			owner.condition = 4;
			((PCMotion)owner.motion).set(this, PCMotion.TYPE_NORMAL);
			this.activeActionIndex = MasterData.PC_MOTION_TABLE.sitdown;
			// Owners of type 1 are cast to PlayerCharacter and unmounted.
			if (1 == owner.type) {
				((PlayerCharacter)owner).unmount();
			}
			return true;
		}

		/// <summary>即時終了アクション</summary>
		/// <returns>成功ならtrue、失敗ならfalse</returns>
		public bool createFinish() {
			if (!create()) {
				return false;
			}
			// Jumping to the last frame makes the first update clamp immediately, so the seated
			// pose shows with no animation.
			this.motionFrame = this.getMaxFrame();
			return true;
		}

		/// <summary>アクション処理</summary>
		/// <returns>処理終了ならtrue、継続中はfalse</returns>
		public override bool update() {
			this.motionFrame += Ellicia.gameThread.elapseTimeBySec;

			float maxFrame = this.getMaxFrame();
			if (this.motionFrame > maxFrame) {
				this.motionFrame = maxFrame;
				// Without a reserved standup the character keeps sitting, and update returns false
				// each tick.
				if (owner.reserveAction is StandupAction) {
					return true;
				}
			}
			return false;
		}
	}
}
