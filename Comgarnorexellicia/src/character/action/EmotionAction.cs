/*
 * Plays an emotion motion one or more times. createInstance maps an EmotionLog type to an action
 * index for owners of type 1, using the PC emotion table or a sex-specific fishing table. For
 * other owners it uses the type value directly as the action index. The constructors register the
 * action with the owner's motion. update then counts playCount replays and reports when the
 * emotion is done.
 */
using System;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.master;

namespace com.garnorex.ellicia.character.action
{
	/// <summary>感情モーションの実行処理</summary>
	public class EmotionAction : Action
	{
		/// <summary>再生回数</summary>
		public int playCount;

		/// <summary>最後のモーションで終了動作が停止するか</summary>
		public bool isEndStop;

		/// <summary>感情インスタンスの生成</summary>
		/// <param name="ow">オーナー</param>
		/// <param name="type">感情モーションのタイプ</param>
		/// <returns>作成したインスタンスのポインタ、失敗はNULL</returns>
		public static EmotionAction createInstance(CharacterBase ow, int type) {
			// For type 1 owners, an unmatched type, or a fishing type whose owner is neither
			// SEX_MALE nor SEX_FEMALE, falls through to the final null.
			if (1 == ow.type) {
				if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_BYEBYE == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.byebye);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_GREAT == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.great);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_GUTSPOSE == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.guitspose);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_DISAPPONTED == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.disappointed);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_SURPRISED == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.surprised);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_JUMP == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.jump);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_KNEEDOWN == type) {
					return new EmotionAction(ow, com.garnorex.ellicia.character.motion.PCMotion.TYPE_NORMAL, MasterData.PC_EMOTION_TABLE.kneedown);
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_FISHING_CAST == type) {
					if (CharacterBase.SEX_MALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.castingMale);
					} else if (CharacterBase.SEX_FEMALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.castingFemale);
					}
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_FISHING_FAILED == type) {
					if (CharacterBase.SEX_MALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.failedMale);
					} else if (CharacterBase.SEX_FEMALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.failedFemale);
					}
				} else if (com.garnorex.ellicia.character.log.EmotionLog.TYPE_FISHING_FINISH == type) {
					if (CharacterBase.SEX_MALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.finishMale);
					} else if (CharacterBase.SEX_FEMALE == ow.sex) {
						return new EmotionAction(ow, PCMotion.TYPE_FISHING, MasterData.FISHING_MOTION_TABLE.finishFemale);
					}
				}
			} else {
				// For non-PC owners the type value itself becomes the action index.
				return new EmotionAction(ow, type);
			}
			return null;
		}

		/// <summary>コンストラクタ</summary>
		/// <param name="ow">オーナー</param>
		/// <param name="type">モーションの種別</param>
		/// <param name="actionIndex">モーションのアクション番号</param>
		public EmotionAction(CharacterBase ow, int type, int actionIndex)
			: base(ow) {
			((com.garnorex.ellicia.character.motion.PCMotion)owner.motion).set(this, type);
			// Defaults play the motion once and end the action afterward. Callers can raise
			// playCount or set isEndStop after construction.
			this.activeActionIndex = actionIndex;
			this.playCount = 1;
			this.isEndStop = false;
		}

		/// <summary>コンストラクタ</summary>
		/// <param name="ow">オーナー</param>
		/// <param name="actionIndex">モーションのアクション番号</param>
		public EmotionAction(CharacterBase ow, int actionIndex)
			: base(ow) {
			// Non-PC owners go through the plain motion set, with no PCMotion cast or motion type.
			ow.motion.set(this);
			this.activeActionIndex = actionIndex;
			this.playCount = 1;
			this.isEndStop = false;
		}

		public override bool create() {
			return true;
		}

		/// <summary>アクション処理
		/// </summary>
		/// <returns>処理終了ならtrue、途中ならfalse</returns>
		public override bool update() {
			// Any movement cancels the emotion at once.
			if (owner.isMove) {
				return true;
			}
			// Returning true here ends the emotion instead of waiting, unlike DeadAction.
			if (!activeActionTable.isCreated) {
				// リソースの生成待ちでは何もしない
				return true;
			}

			this.motionFrame += Ellicia.gameThread.elapseTimeBySec;

			float maxFrame = this.getMaxFrame();
			// Trace with playCount 2: the first overrun makes it 1 and restarts at frame 0. The
			// second makes it 0, clamps to maxFrame and returns true unless isEndStop is set. With
			// isEndStop, playCount stays at 0 and the last frame is held while false is returned.
			// A starting playCount of 0 ends after one pass, but a negative one never reaches 0
			// and loops indefinitely.
			if (this.motionFrame > maxFrame) {
				if (0 < this.playCount) {
					this.playCount--;
				}
				if (0 == this.playCount) {
					this.motionFrame = maxFrame;

					if (!isEndStop) {
						return true;
					}
				} else {
					this.motionFrame = 0;
				}
			}
			return false;
		}
	}
}
