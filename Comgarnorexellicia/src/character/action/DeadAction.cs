/*
 * Plays a character's death. It first loops a waiting pose for deadMotionWaitFrame, then switches
 * once to the dead motion and holds its last frame. update always returns false, so the action
 * never ends itself.
 */
using System;

namespace com.garnorex.ellicia.character.action
{
	public class DeadAction : Action
	{
		private float waitFrame;

		/// <summary>コンストラクタ</summary>
		/// <param name="ow">オーナー</param>
		public DeadAction(CharacterBase ow)
			: base(ow) {
			// waitFrame counts down by frameCount per update, while motionFrame advances by
			// elapsed seconds.
			this.waitFrame = ow.deadMotionWaitFrame;
		}

		public override bool create() {
			owner.condition = 3;
			// Owners of type 1 use the PC weapon motion, indexed through MASTER_WEAPONS with
			// getWeaponId()-1, so weapon ids start at 1. Other owners are cast to Monster.
			if (1 == owner.type) {
				((com.garnorex.ellicia.character.motion.PCMotion)owner.motion).set(this, com.garnorex.ellicia.character.motion.PCMotion.TYPE_WEAPON);
				this.activeActionIndex = com.garnorex.ellicia.master.MasterData.MASTER_WEAPONS[owner.model.getWeaponId()-1].motionTable.wait;
			} else {
				owner.motion.set(this);
				this.activeActionIndex = ((Monster)owner).master.motionTable.battleWait;
			}
			return true;
		}

		public override bool update() {
			this.motionFrame += Ellicia.gameThread.elapseTimeBySec;
			if (0f <= this.waitFrame) {
				this.waitFrame -= Ellicia.gameThread.frameCount;
				// waitFrame stays negative after the switch, so the outer test fails on later
				// ticks and the dead motion is chosen only once.
				if (0f > this.waitFrame) {
					if (1 == owner.type) {
						((com.garnorex.ellicia.character.motion.PCMotion)owner.motion).set(this, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL);
						this.activeActionIndex = com.garnorex.ellicia.master.MasterData.PC_MOTION_TABLE.dead;
					} else {
						this.activeActionIndex = ((Monster)owner).master.motionTable.dead;
					}
					this.motionFrame = 0f;
				}
			}

			// Returning false keeps the action alive until the table is built.
			if (!activeActionTable.isCreated) {
				// リソースの生成待ちでは何もしない
				return false;
			}

			float maxFrame = this.getMaxFrame();
			if (this.motionFrame > maxFrame) {
				// While still waiting, the wait motion loops by subtracting its length: with
				// maxFrame 2, a motionFrame of 5.1 becomes 3.1, then 1.1. After the wait it stops
				// on the last frame. The nonzero check keeps the loop from running forever.
				if (0f <= this.waitFrame && 0f != maxFrame) {
					while (this.motionFrame > maxFrame && 0f != maxFrame) {
						this.motionFrame -= maxFrame;
					}
				} else {
					this.motionFrame = maxFrame;
				}
			}
			return false;
		}
	}
}
