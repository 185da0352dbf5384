/*
 * Runs the player's mount-up cast. The constructor stores the mount master and plays the magic
 * casting motion. create calls isCheck to test the mount item, the mount delay, the level and the
 * skill requirements, then starts the casting effects. Each update counts frames: reaching
 * castTime creates the Mount, records the used item, sets the condition and starts the mount
 * delay, while any movement before that cancels. In both cases update returns true to end the
 * action.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.effect.animation;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.mount;
using com.garnorex.ellicia.skill;

namespace com.garnorex.ellicia.character.action.field
{
	/// <summary>
	/// マウントアクション
	/// </summary>
	public class PCMountAction : FieldAction
	{

		/// <summary>
		/// マスターマウント </summary>
		private MasterMount masterMount;
		/// <summary>
		/// マスター詠唱 </summary>
		private MasterCasting masterCasting;

		/// <summary>
		/// 騎乗できない理由 </summary>
		private static string NO_ITEM_MESSGE = "騎乗に必要なｱｲﾃﾑがありません。";
		/// <summary>
		/// 騎乗できない理由 </summary>
		private static string NO_MOVE_MESSAGE = "騎乗準備がｷｬﾝｾﾙされました。";
		/// <summary>
		/// 連続騎乗できない理由 </summary>
		private static string DELAY_MESSAGE = "騎乗ﾃﾞｨﾚｲ中です。";
		/// <summary>
		/// 騎乗できない理由 </summary>
		private static string LEVEL_MESSAGE = "必要なﾚﾍﾞﾙを満たしていません。";
		/// <summary>
		/// 騎乗できない理由 </summary>
		private static string SKILL_MESSAGE = "必要なｽｷﾙ・ｽｷﾙ熟練度を満たしていません。";

		/// <summary>
		/// コンストラクタ </summary>
		/// <param name="fs">       フィールドシーン </param>
		/// <param name="mstMount"> マスターマウント </param>
		public PCMountAction(FieldScene fs, MasterMount mstMount) : base(fs, fs.pc, null)
		{
			// The mount master drives every later step: the item id, limits, casting id, cast time
			// and delay.
			masterMount = mstMount;

			//マウント中は騎乗モーションなしで魔法モーション
			((PCMotion)owner.motion).set(this, PCMotion.TYPE_MAGIC);
			// The casting row of the magic motion table matches the TYPE_MAGIC motion set just
			// above.
			activeActionIndex = MasterData.MAGIC_MOTION_TABLE.casting;
		}

		/// <summary>
		/// 騎乗アクションが実行できるかの問い合わせ </summary>
		/// <returns> 実行できるならtrue </returns>
		private bool isCheck()
		{
			// The debug flag bypasses every requirement below.
			if (DebugConfig.isCheckOff)
			{
				return true;
			}

			//素材ｱｲﾃﾑを持っているか
			Item item = FieldData.PLAYER_ITEMBAG.findMasterId(masterMount.itemId);
			// Only presence is checked; the item is not consumed here.
			if (item == null)
			{
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, NO_ITEM_MESSGE, ChatLog.TYPE_SYSTEM));
				}
				return false;
			}

			//ディレイチェック
			if (FieldData.DELAY.isMountDelay())
			{
				// A running mount delay blocks another mount attempt.
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, DELAY_MESSAGE, ChatLog.TYPE_SYSTEM));
				}
				return false;
			}

			//条件チェック
			bool isOK = true;
			// The check uses level, not the realLevel that the heal status calculation uses.
			if (FieldData.PLAYER_BASELEVEL.level < masterMount.constraintLevel)
			{
				isOK = false;
			}
			if (!isOK)
			{
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, LEVEL_MESSAGE, ChatLog.TYPE_SYSTEM));
				}
				return false;
			}

			// スキルチェック
			bool isHit = false;
			// A single required skill with id 0 means the mount has no skill requirement.
			if (1 == masterMount.necessarySkills.Length && 0 == masterMount.necessarySkills[0].id)
			{
				isHit = true;
			}
			else
			{
				// Any single listed skill that matches is enough; break leaves only the inner
				// loop, and isHit stays true.
				for (int i = 0; i < masterMount.necessarySkills.Length; i++)
				{
					MountNecessarySkill necessarySkill = masterMount.necessarySkills[i];
					for (int j = 0; j < FieldData.PLAYER_SKILL_INVENTORY.skills.Length; j++)
					{
						Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[j];
						if (null != skill)
						{
							// A skill counts when it is usable, its id matches, and its level is
							// at least the required one.
							if (Skill.STATE_NO_USE != skill.state
								&& necessarySkill.id == skill.id
								&& necessarySkill.level <= skill.level)
							{
								isHit = true;
								break;
							}
						}
					}
				}
			}

			// This is reached also when necessarySkills is empty, which then fails the check.
			if (!isHit)
			{
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, SKILL_MESSAGE, ChatLog.TYPE_SYSTEM));
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// アクションの作成が行われます </summary>
		/// <returns> 作成できたか </returns>
		public override bool create()
		{
			//実行可能チェック
			if (!isCheck())
			{
				return false;
			}

			// Mode 2 is used with no mount object, since the player is not yet mounted.
			EffectAnimation ea = new MotionSynchro(2, owner, fieldScene.fieldCamera, null);

			//マスター詠唱追加
			masterCasting = MasterData.MASTER_CASTINGS[masterMount.masterCastingId - 1];
			// All casting effects start at once, each lasting castTime*10 frames.
			for (int j = 0; j < masterCasting.effectIds.Length; j++)
			{
				fieldScene.effectPlayer.add(owner, masterCasting.effectTypes[j], masterCasting.effectIds[j], (masterMount.castTime * 10), ea);
			}
			return true;
		}


		/// <summary>
		/// アクションを更新します </summary>
		/// <returns> 終了ならtrue </returns>
		public override bool update()
		{
			frame += Ellicia.gameThread.frameCount;
			motionFrame += Ellicia.gameThread.elapseTimeBySec;

			// Uses >=, so a castTime of 3 completes at frame 30.
			if ((frame/10.0f) >= masterMount.castTime)
			{
				//詠唱時間を超えたら
				fieldScene.pc.mount = new Mount(masterMount.id);
				// The bag is searched again, so the item recorded is whatever matches the master
				// id at completion time.
				fieldScene.pc.mount.setUsedItem(FieldData.PLAYER_ITEMBAG.findMasterId(masterMount.itemId));

				// The condition is set to 1 right after the Mount is created.
				fieldScene.pc.condition = 1;

				//ディレイを入れておく
				FieldData.DELAY.setMount(masterMount.delay);

				// Returning true ends the action after the delay has been started.
				return true;
			}

			// Completion is checked first, so moving on the finishing frame still mounts; moving
			// earlier cancels with no mount and no delay.
			if (owner.isMove)
			{
				if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, NO_MOVE_MESSAGE, ChatLog.TYPE_SYSTEM));
				}
				return true;
			}

			//モーション時間調整
			float maxFrame = getMaxFrame();
			// Wraps the motion time into one loop and skips a maxFrame of 0, which would never end
			// the loop.
			while (motionFrame > maxFrame && 0.0f != maxFrame)
			{
				motionFrame -= maxFrame;
			}

			// Keeps casting until the player completes or moves.
			return false;
		}
	}
}
