/*
 * Represents a monster summoned by another player, built from a master monster record with a
 * single-part model and a simple motion. The constructor stores the summoner and master and builds
 * the model and motion, and create loads their resources at mob priority. Each Update call reloads
 * those resources and advances footsteps at a battle or field speed. It then picks a run, walk or
 * wait motion and steps the current action; once that action ends, it asks createAction for the
 * next one, which may make this minion the scene's target. move steers toward a target using frame
 * time, taking its height straight from the height map.
 */
namespace com.garnorex.ellicia.character
{
	using DeadAction = com.garnorex.ellicia.character.action.DeadAction;
	using ActionLog = com.garnorex.ellicia.character.log.ActionLog;
	using Footstep = com.garnorex.ellicia.character.log.Footstep;
	using SimpleMotion = com.garnorex.ellicia.character.motion.SimpleMotion;
	using SinglePartModel = com.garnorex.ellicia.character.model.SinglePartModel;
	using FieldConfig = com.garnorex.ellicia.config.FieldConfig;
	using Heightmap = com.garnorex.ellicia.media.Heightmap;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using MasterMonster = com.garnorex.ellicia.network.model.MasterMonster;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;
	using MasterData = com.garnorex.ellicia.master.MasterData;

	/// <summary>
	/// プレイヤーの召喚モンスター </summary>

	public class OtherMinion : Monster
	{
	   /// <summary>
	   /// Set once by the constructor to the player character given as the summoner.
	   /// </summary>
	   public OtherPlayerCharacter summoner;

		public OtherMinion(OtherPlayerCharacter _summoner,MasterMonster mst, string aId, Vector3D pos, float deg):base(mst, aId, pos, deg)
		{
			this.summoner = _summoner;
			this.master = mst;
			this.type = 2;
			this.subType = 5;
			// Only the first entry of mbacIds becomes the model, so the master must list at least
			// one.
			this.model = new SinglePartModel(this.master.mbacIds[0], this.master.textureIds);
			this.motion = new SimpleMotion(this.master.mtraId, this.master.traceId);
			this.targetId = null;
			this.isRepulse = false;
		}

		public void create()
		{
			// Both resources load at mob priority, and Update calls this again on every frame.
			this.model.create(RefBase.PRIORITY_MOB);
			this.motion.create(RefBase.PRIORITY_MOB);
		}
		/// <summary>
		/// メモリ解放
		/// </summary>
		public override void  dispose()
		{
			// Base cleanup runs while master is still set, and only then is the master reference
			// dropped.
			base.dispose();
			this.master = null;
		}

		public override void renderAsLOD(Graphics3D g3d)
		{
			// The transform is rebuilt from identity, so only the position applies and the
			// low-detail mesh is drawn without the degree rotation.
			worldTransform.setIdentity();
			worldTransform.translate(position);
			g3d.renderObject3D(LOD_NPC, worldTransform);
		}
		/// <summary>
		/// 一般モンスター用ムーブの処理 </summary>
		/// <param name="target"> </param>
		/// <param name="hmap"> </param>

		public virtual void move(CharacterBase target, Heightmap hmap)
		{
			// VectorUtil.vector3D is a static scratch vector, so any later VectorUtil user
			// overwrites it and it must not be kept past this call.
			Vector3D orient = VectorUtil.vector3D;
			VectorUtil.sub(orient, target.position, position);
			this.degree = VectorUtil.get2DDegree(orient);

			// The minion moves only while the 3D distance is greater than the attack range; inside
			// that range isMove is cleared and the position stays put.
			if (this.master.attackRange < VectorUtil.get3DLength(orient))
			{
				isMove = true;
				orient.normalize();

				//移動速度を、端末のfpsの影響を受けない値に変更する。
				//戦闘中であれば、戦闘中の移動速度
				//戦闘してなければフィールドでの移動速度が乗算される
				if (condition == 2)
				{
					// Speed per second times the speed scale times the seconds since the last
					// frame gives this frame's step; for example speed 3, scale 1 and 0.5 s give a
					// step of 1.5 units.
					VectorUtil.multi(orient, this.master.battleMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
				}
				else
				{//戦闘中以外は
					VectorUtil.multi(orient, this.master.fieldMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
				}

				position.setX(position.getX() + orient.getX());
				position.setZ(position.getZ() + orient.getZ());
				// Y comes from the height map at the truncated X and Z rather than from the step,
				// so the minion follows the ground.
				position.setY(hmap.getHeight((int) position.getX(), (int) position.getZ()));

				// The minion is visible only when the ground height lies strictly between 0 and
				// 255 times the height map accuracy; a height of exactly 0 hides it.
				if (0.0f < position.getY() && position.getY() < 255 * FieldConfig.HEIGHTMAP_ACCURACY)
				{
					isVisible = true;
				}
				else
				{
					isVisible = false;
				}
			}
			else
			{
				isMove = false;
			}
		}

		public bool playEmotion(sbyte type)
		{
			return false;
		}

		public override void Update()
		{
			create();
			statusNow.hp = 1;
			// HPが尽きていて死亡状態でなければ
			if ((statusNow.hp <= 0) && (3 != condition))
			{
				// 行動ログ削除
				ActionLog.clear(this.actionLog);
				// 足跡削除
				Footstep.clear(footstep);
				footstep = null;
				actionLog = null;
				// 死亡
				this.action = new DeadAction(this);
				this.action.create();
			}

			// Speeds are looked up in MasterData by the master's id, using the same per-second
			// formula as move; condition 2 uses battle speed and any other live condition uses
			// field speed.
			float elapsSpeed = 0;
			if (3 != condition)
			{
				if (2 == condition)
				{
					float battleMoveSpeed = MasterData.masterMonster(this.master.id).battleMoveSpeed;
					elapsSpeed = battleMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec;
				}
				else
				{
					float fieldMoveSpeed = MasterData.masterMonster(this.master.id).fieldMoveSpeed;
					elapsSpeed = fieldMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec;
				}
				moveFootstep(fieldScene.field.hmap, elapsSpeed);
			}

			// Condition 2 picks battleRun or battleWait and any other live condition picks walk or
			// wait, depending on isMove as left by the last move call.
			if (3 != condition)
			{
				if (2 == condition)
				{
					if (isMove)
					{
						this.motion.setActiveActionIndex(this.master.motionTable.battleRun);
					}
					else
					{
						this.motion.setActiveActionIndex(this.master.motionTable.battleWait);
					}
				}
				else
				{
					if (isMove)
					{
						this.motion.setActiveActionIndex(this.master.motionTable.walk);
					}
					else
					{
						this.motion.setActiveActionIndex(this.master.motionTable.wait);
					}
				}
			}

			if (this.action != null)
			{
				// An action's update returning true means it has finished, so it is dropped and a
				// new one can be made below in the same frame.
				if (this.action.update())
				{
					this.action = null;
				}
			}
			if (this.action == null)
			{
				// リぺラム中は何もしない
				if (!isRepulse)
				{
					// Without a target id, or when the current action target's id no longer
					// matches it, the action target is cleared before a new action is chosen;
					// during repulse it is kept.
					if (targetId == null || (actionTarget != null && !targetId.Equals(actionTarget.id)))
					{
					  actionTarget = null;
					}
				}

				createAction(this);

				if (this.action != null)
				{
					// An action whose create fails is discarded, so the next frame tries again.
					if (this.action.create())
					{
						// When the new action aims at the local player, this minion becomes the
						// scene target if none is set; auto targeting is turned off whether it has
						// just become the target or already was.
						if (fieldScene.pc == actionTarget)
						{
							if (fieldScene.target.character == null)
							{
								fieldScene.target.character = this;
								fieldScene.target.setFogColor(Target.MONSTER_FOG_COLOR);
								fieldScene.target.isAuto = false;
							}
							else if (this == fieldScene.target.character)
							{
								fieldScene.target.isAuto = false;
							}
						}
					}
					else
					{
						this.action = null;
					}
				}
			}
			// 感情イベントがあれば更新
			if (scriptData != null)
			{
				if (scriptData.emotion != null)
				{
					// The emotion is dropped once its update reports that it has finished.
					if (scriptData.emotion.update())
					{
						scriptData.emotion = null;
					}
				}
			}
		}
	}
}
