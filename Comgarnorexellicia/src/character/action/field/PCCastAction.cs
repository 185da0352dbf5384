/*
 * Runs the player's casting phase before an active skill fires. The constructor loads the casting
 * master, sets the cast motion for the mount state, and divides the skill's casting time by the
 * player's sspd. create checks the skill, the target and the costs, turns the player toward the
 * target, then logs the cast and plays a sound. Each update adds to the frame count and reports
 * progress to DELAY until frame/10 passes castingTime. At that point it builds the action for the
 * skill type, installs it on the owner only if its create succeeds, and otherwise clears the
 * owner's action.
 */
using System;
using com.garnorex.ellicia;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.effect.animation;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.mount;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.character.action.field
{

	/// <summary>
	/// 詠唱アクション
	/// </summary>
	public class PCCastAction : FieldAction
	{

		/// <summary>
		/// マスタースキル </summary>
		public MasterActiveSkill mstSkill;

		/// <summary>
		/// マスター詠唱 </summary>
		private MasterCasting mstCasting;
		/// <summary>
		/// 詠唱時間 [0.1時間] </summary>
		protected float castingTime;

		/// <summary>
		/// コンストラクタ </summary>
		/// <param name="fs">       フィールドシーン </param>
		/// <param name="tar">      ターゲット             </param>
		/// <param name="mstSkill"> マスタースキル </param>
		public PCCastAction(FieldScene fs, CharacterBase tar, MasterActiveSkill mstSkill) : base(fs, fs.pc, tar)
		{
			//追跡タイプ
			if (fs.pc.changeStatus.isMove() && Configuration.ON == Configuration.PARAMETERS[Configuration.ID_ATTACK_PURSUIT-1].value)
			{
				// Pursuit is chosen only when the player is moving and the attack-pursuit setting,
				// stored at its id-1, is ON.
				this.type = TYPE_PURSUIT;
			}
			this.mstSkill = mstSkill;

			//詠唱マスタ取得
			mstCasting = MasterData.MASTER_CASTINGS[this.mstSkill.castingId-1];

			//エフェクト再生用
			this.isEffectStarts = new bool[1][];
			// One start flag per casting effect, all false, so each effect is started once in
			// update.
			this.isEffectStarts[0] = new bool[mstCasting.effectStartFrames.Length];
			for (int j = 0; j < isEffectStarts.Length; j++)
			{
				isEffectStarts[0][j] = false;
			}

			//マウント情報を参照してキャストモーション設定
			if (owner.isMountingAndCreated())
			{
				((PCMotion)this.owner.motion).set(this, PCMotion.TYPE_MOUNT);
				// The casting row of the mount motion table matches the mount motion set just
				// above; the magic branch pairs the same way.
				activeActionIndex = MasterData.MOUNT_MOTION_TABLE.casting;
			}
			else
			{
				((PCMotion)this.owner.motion).set(this, PCMotion.TYPE_MAGIC);
				activeActionIndex = MasterData.MAGIC_MOTION_TABLE.casting;
			}

			// castingTime = skill castingTime / sspd; for example 30 / 1.5 = 20, reached when
			// frame passes 200. An sspd of 0 divides by zero as a float.
			MainPlayerCharacter mpc = (MainPlayerCharacter)owner;

			//詠唱速度補正
			castingTime = mstSkill.castingTime / (float)mpc.actionStatus.battleStatus.sspd;
		}

		/// <summary>
		/// このアクションが実行できるか
		/// </summary>
		/// <returns> 実行できるならtrue </returns>
		public override bool isExecute()
		{
			// Casting cannot start while the global action delay is running.
			if (FieldData.DELAY.isDelay())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// アクションの作成が行われます </summary>
		/// <returns> 作成が成功ならtrue </returns>
		public override bool create()
		{
			// Each failed check returns false; some also write a chat reason when the battle
			// filter allows.
			if (target == null)
			{
				return false;
			}

			if (target.position == null)
			{
				return false;
			}

			//条件チェック
			if (FieldData.PLAYER_SKILL_INVENTORY.skills[mstSkill.id - 1] == null)
			{
				// A null inventory slot at id-1 means the skill has not been learned.
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, mstSkill.name + NOT_ACQUIREMENT, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			// A learned skill in the no-use state is refused with its own message.
			if (Skill.STATE_NO_USE == FieldData.PLAYER_SKILL_INVENTORY.skills[mstSkill.id - 1].state)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, mstSkill.name + NOT_ENTRY, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			// The master skill decides which kinds of target it accepts.
			if (!mstSkill.isTarget(target))
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, mstSkill.name + NOT_TARGET_TYPE, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}
			float distance = VectorUtil.get3DLength(owner.position, target.position);
			float range = mstSkill.range;

			// Type 2 targets are treated as Monster, and the monster's radius is added; range 5
			// with radius 1.5 allows 6.5.
			if (2 == target.type)
			{
				range += ((Monster) target).master.radius;
			}

			// A distance exactly equal to the range still passes.
			if (range < distance)
			{
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, TOO_FAR, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}

			//状態チェック
			MainPlayerCharacter player = (MainPlayerCharacter)owner;
			//詠唱のための移動を許可

			player.autoRunFlag = 1;

			//SP残量チェック
			if (player.statusNow.sp < mstSkill.costSp)
			{
				// autoRunFlag is already 1 at this point, so it stays set even when the SP or item
				// checks fail. SP is only checked here, not taken.
				if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
				{
					FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, NOT_ENOUGH_SP, ChatLog.TYPE_BATTLE_PC));
				}
				return false;
			}

			//アイテム残量チェック
			for (int i = 0; i < mstSkill.costItems.Length; i++)
			{
				// Each cost item must exist in the bag with a stack of at least the required
				// count; nothing is consumed here.
				Item item = FieldData.PLAYER_ITEMBAG.findMasterId(mstSkill.costItems[i].mstItemId);
				if (item == null || item.stack < mstSkill.costItems[i].count)
				{
					if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
					{
						FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, NOT_ENOUGH_ITEM, ChatLog.TYPE_BATTLE_PC));
					}
					return false;
				}
			}

			//自分以外を対象にする場合は向きの正面補正
			if (!player.id.Equals(target.id))
			{
				// Turning is skipped when the player targets itself, since the two positions would
				// coincide.
				player.degree = VectorUtil.get2DDegree(player.position, target.position);
			}

			if (Chat.isFilter(ChatLog.TYPE_BATTLE_PC))
			{
				// The start-of-cast line is written only when the battle filter allows it.
				FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, owner.name + "は" + mstSkill.name + "の詠唱開始", ChatLog.TYPE_BATTLE_PC));
			}

			//詠唱音
			fieldScene.sePlayer.play(MasterData.MASTER_CASTINGS[0].seId);

			((PlayerCharacter)owner).checkUnmount();

			// Returning true leaves this action running, and update then drives the cast.
			return true;
		}

		/// <summary>
		/// アクションを更新します </summary>
		/// <returns> 終了ならtrue </returns>
		public override bool update()
		{
			// frame counts game frames and sets the casting progress; motionFrame counts seconds
			// and drives the animation.
			frame += Ellicia.gameThread.frameCount;
			motionFrame += Ellicia.gameThread.elapseTimeBySec;

			// The comparison is strict, so casting ends on the first update where frame/10 is
			// greater than castingTime.
			if ((frame/10.0f) >castingTime)
			{
				//アクション継続可能性
				FieldData.DELAY.resetCasting();
				// Stays null for any skill type not listed, and the cast then ends with no skill.
				Action nextAction = null;
				if (MasterSkill.TYPE_ATTACK == mstSkill.type)
				{
					nextAction = new PCActiveSkillAttackAction(fieldScene, mstSkill, target);
				}
				else if (MasterSkill.TYPE_RECOVERY == mstSkill.type)
				{
					nextAction = new PCActiveSkillHealAction(fieldScene, mstSkill, target);
				}
				else if (MasterSkill.TYPE_BUFF == mstSkill.type)
				{
					nextAction = new PCActiveSkillBuffAction(fieldScene, mstSkill, target);
				}
				else if (MasterSkill.TYPE_RESURRECTION == mstSkill.type)
				{
					nextAction = new PCActiveSkillResurrectionAction(fieldScene, mstSkill, target);
				}
				else if (MasterSkill.TYPE_SUMMON == mstSkill.type)
				{
					nextAction = new PCActiveSkillSummonAction(fieldScene, mstSkill, target);
				}

				// The next action's create runs at once. If it fails, or no action was built, the
				// owner is left with no action.
				if (nextAction != null && nextAction.create())
				{
					owner.action = nextAction;
				}
				else
				{
					owner.action = null;
				}

				// Returns false even on completion; this action ends because owner.action is
				// replaced.
				return false;
			}

			// Passes elapsed and total casting time to DELAY, in the same 0.1 units.
			FieldData.DELAY.setCasting((frame / 10.0f), castingTime);

			//モーション時間調整
			float maxFrame = getMaxFrame();
			// Wraps the motion time into one animation loop. A maxFrame of 0 is skipped because
			// subtracting it would never end the loop.
			while (motionFrame > maxFrame && 0.0f != maxFrame)
			{
				motionFrame -= maxFrame;
			}

			// The mount is passed only when it is both mounted and created; otherwise it stays
			// null.
			Mount mount = null;
			if (owner.isMountingAndCreated())
			{
				mount = ((PlayerCharacter)owner).mount;
			}

			// Each effect starts on the first update after construction, and its flag stops it
			// from starting again.
			for (int j = 0; j < mstCasting.effectStartFrames.Length; j++)
			{
				if (!isEffectStarts[0][j])
				{
					isEffectStarts[0][j] = true;
					// The first argument is 2 without a mount and 5 with one.
					EffectAnimation ea = new MotionSynchro(null == mount ? 2 : 5, owner, fieldScene.fieldCamera, mount);
					// The duration turns castingTime back into frames, with any fraction dropped.
					fieldScene.effectPlayer.add(owner, mstCasting.effectTypes[j], mstCasting.effectIds[j], (int)(castingTime * 10.0f), ea);
				}
			}

			// Casting continues until the threshold above is passed.
			return false;
		}
	}
}
