/*
 * Represents a summoned monster with a lifetime in seconds and HP and attack scaled by skill
 * level. move steers straight at a target, or hands control to the AI when isControledByPlayer is
 * set. notActiveMove keeps the monster near the player by choosing random points behind them, and
 * warps it when it is too far away or stuck. Both paths step through checkMoveOnHeightmap, which
 * tries the full step, then X alone, then Z alone, and counts blocked moves in hittingWallCount
 * for notActiveMove to read. delete plays an effect, removes the monster from the scene lists and
 * disposes it.
 */
namespace com.garnorex.ellicia.character
{
	using MasterMonster = com.garnorex.ellicia.network.model.MasterMonster;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Particle = com.garnorex.ellicia.effect.animation.Particle;
	using MasterEffect = com.garnorex.ellicia.effect.MasterEffect;
	using FieldConfig = com.garnorex.ellicia.config.FieldConfig;
	using Heightmap = com.garnorex.ellicia.media.Heightmap;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using SystemTool = com.garnorex.ellicia.SystemTool;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;
	using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;

	public class SummonedMonster : Monster
	{
		public bool isControledByPlayer = false;

		/// <summary>
		/// The AI that move uses while the player controls the summon; the constructor sets it to a
		/// MonsterAi.
		/// </summary>
		private SummondCharacterAi.BaseAi ai;

		private int order = ORDER_NONE;
		public const int ORDER_NONE = 0;
		public const int ORDER_ATTACK = 1;
		// A summon attacking a target is in battle; one following the player wanders in the field.
		public const sbyte CONDITION_ATTACK = CONDITION_BATTLE;
		public const sbyte CONDITION_WANDER = CONDITION_NORMAL;

		public int summonIndex;
		public float skillLvScale;
		/// <summary>
		/// Milliseconds from SystemTool.currentTimeMillis at creation, which getRemainedTime
		/// compares against the current time.
		/// </summary>
		public long summonedTime;
		/// <summary>
		/// Lifetime in seconds.
		/// </summary>
		public int summonLifeTime;
		public long skillUseLastCheckTime;
		public bool lifeTimeEndedFlag = false;
		public bool deadFlag = false;
		public long deadTime = 0;

		private Vector3D destinationPos = null;
		private long destinationPosLastSetTime = 0;

		/// <summary>
		/// When set, notActiveMove makes a new destination even if the player is within
		/// keepDistance, and clears the flag once a destination is made.
		/// </summary>
		public bool afterBattleCreateNewDistinationFlag = false;
		/// <summary>
		/// Counts moves in which any height-map try was blocked; only a move whose full step
		/// succeeds at once resets it.
		/// </summary>
		public int hittingWallCount = 0;

		public SummonedMonster(MasterMonster mst, string aId, Vector3D pos, float deg, int _summonIndex, float skillLvScale, int lifeTimeSec)
				: base(mst, aId, pos, deg)
		{

			this.subType = 4;
			this.summonIndex = _summonIndex;
			this.skillLvScale = skillLvScale;
			this.summonedTime = SystemTool.currentTimeMillis();
			this.summonLifeTime = lifeTimeSec;
			// Max HP is the master HP times the skill factor, truncated; a skill scale of 3 gives
			// a factor of 1.2, so 500 HP becomes 600.
			this.statusMax.hp = ((int)(mst.hp * getParamUpPercentageDependsSkillLv()));
			this.statusNow.hp = this.statusMax.hp;

			ai = new SummondCharacterAi.MonsterAi();
		}

		/// <summary>
		/// オーダー設定
		/// 攻撃：攻撃 </summary>
		/// <param name="order">  </param>
		public void setOrder(int order)
		{
			this.order = order;
		}

		public void clearDestinationPos()
		{
			destinationPos = null;
		}

		public int getRemainedTime()
		{
			// Whole elapsed seconds are subtracted from the lifetime, so the result goes negative
			// once the lifetime has passed; for example 61.5 s into a 60 s life gives -1.
			long diff = SystemTool.currentTimeMillis() - summonedTime;
			diff = diff / 1000;
			int remainedTime = summonLifeTime - ((int) diff);

			return remainedTime;
		}

		/// <summary>
		/// 非自動操作中の行動処理
		/// </summary>
		/// <param name="fs"> </param>
		/// <param name="hmap"> </param>

		public void notActiveMove(FieldScene fs, Heightmap hmap)
		{
			// base position
			Vector3D pcPos = fs.pc.position;
			if (fs.pc == null)
			{
				pcPos = position;
			}

			Vector3D diffV = VectorUtil.vector3D;

			// distance to pc
			VectorUtil.sub(diffV, fs.pc.position, position);
			// Distance is measured in X and Z only, so height differences are not counted.
			float dist = VectorUtil.get2DLength(diffV);

			bool abnormalFlag = false;
			// A distance of 50 or more warps the monster. A distance of 10 or more with 40 blocked
			// moves also warps it and resets the counter. Under 10 with 10 blocked moves only
			// drops the destination so that a new one is made.
			if (dist >= 50.0f)
			{
				Tools.trace("distance to target(pc)=" + dist);
				abnormalFlag = true;
			}
			else if (dist >= 10.0f && hittingWallCount >= 40)
			{
				// 壁に詰まって、NonActive時にPCの近くまで来れない場合は
				// PC近くにワープ
				Tools.trace("can't arrive to goal by wall, warp to the goal");
				hittingWallCount = 0;
				abnormalFlag = true;
			}
			else if (dist < 10.0f && hittingWallCount >= 10)
			{
				// 目的地が近いのに、進めていない
				// おそらく、目的地についた判定がおかしくて、行き先が
				// あるものとして移動処理しているものと思われる
				clearDestinationPos();
			}

			if (abnormalFlag)
			{
				// 異常なので、 warpする
				position.setX(pcPos.getX());
				// Warps onto the player's X and Z at the ground height there and drops any
				// destination.
				position.setY(hmap.getHeight((int) pcPos.getX(), (int) pcPos.getZ()));
				position.setZ(pcPos.getZ());
				destinationPos = null;

				return;
			}

			// 目的地が更新どれぐらいされていないか
			long last_destniated_pos_diffTime = SystemTool.currentTimeMillis() - destinationPosLastSetTime;

			// 目的地があるが、2秒間、更新されていない場合は、新しい目標を作成
			if (destinationPos != null && dist >= 10.0f && last_destniated_pos_diffTime >= 2000)
			{
				destinationPos = null;
			}

			// 目的地がないならば作る
			if (destinationPos == null)
			{
				int keepDistance = 4;

				// A new point is made only when the monster is more than 4 units from the player
				// or right after battle; otherwise it stands still.
				if (dist > keepDistance || afterBattleCreateNewDistinationFlag)
				{
					float destPosX = 0;
					float destPosY = 0;
					float destPosZ = 0;
					bool posOk = false;

					// pcの後ろに high,right position
					for (int tryCount = 0; tryCount < 1; tryCount++)
					{
						// pcの存在するマスを基準に考える
						// pcの方向に向かって回転方向をランダムに変えて

						float directionDegOfTarget = fs.pc.degree;

						// 45度から315度未満の範囲でランダムに回転
						directionDegOfTarget += (GameThread.random.nextInt(270) + 45);

						// A single attempt is made. The player's facing is turned by a random 45
						// to 314 degrees, and a Z vector of length 1 to 3 is rotated by that angle
						// and added to the player's position.
						float len = GameThread.random.nextInt(keepDistance - 1) + 1;

						// 1からkeepDistance-1の長さのベクトルを作る
						Vector3D v = new Vector3D(0, 0, len);

						// ベクトルを回転
						VectorUtil.rotate2D(v, directionDegOfTarget);
						v.add(pcPos);

						// 求めた位置から、destinationPos
						destPosX = v.getX();
						destPosZ = v.getZ();
						destPosY = hmap.getHeight((int) destPosX, (int) destPosZ);

						// A point whose ground height falls outside the movable band is rejected,
						// and then no destination is set this frame.
						if (checkMovableHeight(destPosY))
						{
							posOk = true;
							break;
						}
						else
						{
							Tools.trace("the position is not movable. y=" + destPosY);
							Tools.trace("try count=" + tryCount);
						}
					} // for - trycount -

					if (posOk == true)
					{
						afterBattleCreateNewDistinationFlag = false;
						destinationPos = new Vector3D(destPosX, destPosY, destPosZ);
						destinationPosLastSetTime = SystemTool.currentTimeMillis();
					}
					else
					{
						// 作成不能だった
						Tools.trace("can't create new destination pos");
					}
				}
				else
				{
					destinationPos = null;

				}

			}

			// 目的地に行く
			if (destinationPos != null)
			{
				VectorUtil.sub(diffV, destinationPos, position);
				degree = VectorUtil.get2DDegree(diffV);
				isMove = true;
				diffV.normalize();

				/*
				 * moveSpeedのものを使うのではなく、FPSに依存しないスピードで使うようにする(FIELD)
				 * 使うものはMasterDataのbattleMoveSpeed
				 */
				float elapseTime = Ellicia.gameThread.elapseTimeBySec;
				// Frame time is capped at 1 second, so a 2.5 s frame moves the monster as if only
				// 1 s had passed.
				if (1.0f < elapseTime)
				{
					elapseTime = 1.0f;
				}

				if (condition == 2)
				{
					VectorUtil.multi(diffV, this.master.battleMoveSpeed * changeStatus.moveSpeedScale * elapseTime);
				}
				else
				{
					VectorUtil.multi(diffV, this.master.fieldMoveSpeed * changeStatus.moveSpeedScale * elapseTime);
				}

				// The step is applied inside checkMoveOnHeightmap, and arrival is then judged from
				// the new position as within 1 unit in X and Z.
				bool moveOk = checkMoveOnHeightmap(diffV, hmap, true);

				// destinationPosに到着したら destinationPosをclear
				VectorUtil.sub(diffV, destinationPos, position);
				float distanceToDestination = VectorUtil.get2DLength(diffV);
				if (distanceToDestination <= 1.0f)
				{
					Tools.trace("arrived distinationPos. destinationPos become null");
					destinationPos = null;
				}
			}
			else
			{
				isMove = false;
			}
		}

		public override void move(CharacterBase target, Heightmap hmap)
		{
			if (!isControledByPlayer)
			{
				moveWithCheckingHeightmap(target, hmap);
			}
			else
			{
				// ペットコマンドで動作
				ai.active(target, hmap, this);
			}
		}

		private void moveWithCheckingHeightmap(CharacterBase target, Heightmap hmap)
		{
			Vector3D orient = VectorUtil.vector3D;
			VectorUtil.sub(orient, target.position, position);
			this.degree = VectorUtil.get2DDegree(orient);

			if (this.master.attackRange < VectorUtil.get3DLength(orient))
			{
				this.isMove = true;
				orient.normalize();
				//移動速度を、端末のfpsの影響を受けない値に変更する。
				float elapseTime = Ellicia.gameThread.elapseTimeBySec;
				if (1.0f < elapseTime)
				{
					elapseTime = 1.0f;
				}
				//戦闘中だったら、戦闘中の移動速度で。
				if (condition == 2)
				{
					VectorUtil.multi(orient, this.master.battleMoveSpeed * changeStatus.moveSpeedScale * elapseTime);
				}
				else
				{//戦闘中以外
					VectorUtil.multi(orient, this.master.fieldMoveSpeed * changeStatus.moveSpeedScale * elapseTime);
				}

				// Visibility is set whether or not the height map allowed the step.
				checkMoveOnHeightmap(orient, hmap, true);

				isVisible = true;

			}
			else
			{
				this.isMove = false;
			}
		}

		/// <summary>
		/// 指定した方向に移動
		/// マップ上の高さをチェックして可能なら移動してtrue不能ならfalse </summary>
		/// <param name="orient"> </param>
		/// <param name="hmap">
		/// @return </param>

		private bool checkMoveOnHeightmap(Vector3D orient, Heightmap hmap, bool needCheckHeightmapFlag)
		{
			// Tries the full step, then only its X part, then only its Z part, and keeps the first
			// that lands on a movable height within CHARACTER_DUMP_RANGE of the current height.
			// This lets the monster slide along a wall; for example, a blocked diagonal step can
			// still advance along X.
			float moveX = position.getX();
			float moveZ = position.getZ();

			bool canMove = false;
			bool notMoveCountUp = false;

			// 次の移動先が移動可能な高さOnly ならば最後に移動した方向 不能な場合は滑らせる
			for (int i = 0; i < 3; i++)
			{
				// 通常の方向
				// 斜め方向
				switch (i)
				{
					case 0:
						{
							moveX = position.getX() + orient.getX();
							moveZ = position.getZ() + orient.getZ();
						}
						break;
					case 1:
						{
							// X方向との複合方向
							moveX = position.getX() + orient.getX();
							moveZ = position.getZ();
						}
						break;
					case 2:
						{
							// Z方向との複合方向
							moveX = position.getX();
							moveZ = position.getZ() + orient.getZ();
						}
						break;
				}

				// Height is sampled at the truncated coordinates.
				float moveY = hmap.getHeight((int) moveX, (int) moveZ);

				// 突然、高さが変わったら移動不能
				float mapDifference = System.Math.Abs(position.getY() - moveY);
				if (mapDifference >= FieldConfig.CHARACTER_DUMP_RANGE)
				{
					Tools.trace("heightDifference >= FieldConfig.CHARACTER_DUMP_RANGE");
				}

				bool moveOk = false;
				// With the check flag false, the full step is taken on the first try.
				if (!needCheckHeightmapFlag)
				{
					moveOk = true;
				}
				else if (checkMovableHeight(moveY) == true && mapDifference < FieldConfig.CHARACTER_DUMP_RANGE)
				{
					moveOk = true;
				}

				if (moveOk)
				{
					canMove = true;
					position.setX(moveX);
					position.setY(moveY);
					position.setZ(moveZ);
					break;

				}
				else
				{
					Tools.trace("can't move");
					notMoveCountUp = true;
					continue;
				}
			}

			// 移動不能ならカウントアップ
			if (notMoveCountUp)
			{
				// Any blocked try raises the count, even when a later try succeeds.
				hittingWallCount++;

			}
			else
			{
				hittingWallCount = 0;
			}

			return canMove;
		}

		private bool checkMovableHeight(float y)
		{
			// Movable heights lie strictly between 0 and 255 times HEIGHTMAP_ACCURACY.
			float heightMax = 255 * FieldConfig.HEIGHTMAP_ACCURACY;
			if (0f < y && y < heightMax)
			{
				return true;
			}

			return false;
		}

		public void delete(FieldScene fs)
		{
			// A null id is treated as already deleted, and the call returns without doing
			// anything.
			if (this.id == null)
			{
				Tools.trace("SummonedMonster:disummon()");
				Tools.trace("can't delete the summoned monster.the monster is already deleted");
				return;
			}

			Particle p = new Particle(1, fs.fieldCamera);
			p.create(this, this, 0);
			fs.effectPlayer.add(this, MasterEffect.MBAC, 10, 5, p);

			// The monster is removed from the summon list and the character manager before
			// dispose, and the scene target is cleared last if it pointed here.
			fs.listSummonedMonster.Remove(this);

			// delete from manager
			fs.allCharacterList.delete(this);

			this.dispose();
			if (fs.target.character == this)
			{
				fs.target.character = null;
			}
		}

		public int getAtk()
		{
			// Attack is the master value times the skill factor, truncated toward zero.
			float atk = this.master.battleStatus.atk;
			atk *= getParamUpPercentageDependsSkillLv();
			return(int)atk;
		}

		public int getMatk()
		{
			float matk = this.master.battleStatus.matk;
			matk *= getParamUpPercentageDependsSkillLv();
			return (int)matk;
		}

		private float getParamUpPercentageDependsSkillLv()
		{
			float percentage = 1.0f;
			if (skillLvScale <= 0.0f)
			{
				percentage = 1.0f;
			}
			else
			{
				// Each skill scale step above 1 adds 10 percent, so scale 1 gives 1.0 and scale 5
				// gives 1.4. A scale of 0 or below gives 1.0, while 0.5 gives 0.95.
				percentage = 1.0f +((skillLvScale - 1.0f) / 10.0f);
			}

			return percentage;
		}

		/// <summary>
		/// Does nothing per frame; movement runs only through move and notActiveMove.
		/// </summary>
		public override void Update()
		{
		}

		public override void renderAsLOD(Graphics3D g3d)
		{
			// Rebuilt from identity, so the low-detail mesh is drawn at the position without
			// rotation.
			worldTransform.setIdentity();
			worldTransform.translate(position);
			g3d.renderObject3D(LOD_NPC, worldTransform);
		}
	}
}
