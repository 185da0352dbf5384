/*
 * Monster drives one monster through a per-frame Update. Update requests its model and motion,
 * starts a death action when HP is gone, and chooses between chasing the player, following queued
 * footsteps, or field wandering. It then sets a matching motion and runs or builds the next
 * action. createAction turns queued action logs into attack or skill actions. With no target, it
 * decides whether an enemy aggroes the player; mobRepulse records that in isRepulse and sends a
 * PlayerMonsterTarget request. While aggroed, moveCheck checks the queued path's end: if within
 * reach, moveBattle chases the player; otherwise moveWarp snaps to that end.
 */
using com.garnorex.ellicia.character.log;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.util;
namespace com.garnorex.ellicia.character {
		public class Monster : CharacterBase {
				/// <summary>
				/// Static data read everywhere here (speeds, ranges, activeType, motion table);
				/// dispose sets it to null, so no other method may run after dispose.
				/// </summary>
				public MasterMonster master;
				/// <summary>
				/// Id of the character this monster targets, or null. Equal to the player's id
				/// means Update chases the player directly; any other id makes it follow footsteps
				/// at battle speed.
				/// </summary>
				public string targetId;
				/// <summary>
				/// Local aggro flag set only by mobRepulse; cleared when a target id or action log
				/// takes over, when the player is a ghost, and by moveWarp.
				/// </summary>
				public bool isRepulse;
				public CrystalBalanceGauge crystalBalanceGauge;
				public Monster(MasterMonster mst, string aId, Vector3D pos, float deg) : base(aId, mst.name, pos, deg, mst.scale) {
						this.master = mst;
						type = 2;
						subType = 3;
						// Only the first mbac id is used, since the model is single-part.
						this.model = new SinglePartModel(this.master.mbacIds[0], this.master.textureIds);
						this.motion = new SimpleMotion(this.master.mtraId, this.master.traceId);
						targetId = null;
						isRepulse = false;
				}
				/// <summary>
				/// Called at the top of every Update, so the loads are requested at mob priority
				/// before any motion index is set that frame.
				/// </summary>
				public void create() {
						this.model.create(RefBase.PRIORITY_MOB);
						this.motion.create(RefBase.PRIORITY_MOB);
				}
				public override void dispose() {
						base.dispose();
						this.master = null;
				}
				/// <summary>
				/// Low-detail drawing uses only the position, with no rotation or scale, and the
				/// shared LOD_MONSTER object.
				/// </summary>
				public override void renderAsLOD(com.tordetra.ui.graphics3d.Graphics3D g3d) {
						worldTransform.setIdentity();
						worldTransform.translate(position);
						g3d.renderObject3D(LOD_MONSTER, worldTransform);
				}
				/// <summary>
				/// Every monster checked is counted. One with script data always draws. The
				/// player's own summon draws unless the player has script data with isView false.
				/// Other players' minions follow isViewOPC, and ordinary monsters follow isViewMob.
				/// </summary>
				public override CharacterBase.RENDER_STATE ViewCheck(ref CharaViewChackCount Count) {
						Count.monsCount++;
						if(scriptData != null) {
								return CharacterBase.RENDER_STATE.DROW;
						}
						if(this.isMySummonedMonster()) {
								if(fieldScene.pc.scriptData != null) {
										if(fieldScene.pc.scriptData.isView) {
												return CharacterBase.RENDER_STATE.DROW;
										}
								}
								else {
										return CharacterBase.RENDER_STATE.DROW;
								}
						}
						else if(this.isOtherMinion()) {
								if(fieldScene.allCharacterList.isViewOPC) {
										return CharacterBase.RENDER_STATE.DROW;
								}
						}
						else {
								if(fieldScene.allCharacterList.isViewMob) {
										return CharacterBase.RENDER_STATE.DROW;
								}
						}
						return CharacterBase.RENDER_STATE.NONE;
				}
				/// <summary>
				/// Only when changeStatus allows movement: drops any queued footstep path and steps
				/// straight toward the player.
				/// </summary>
				private void moveBattle() {
						if(changeStatus.isMove()) {
								Footstep.clear(footstep);
								footstep = null;
								this.move(fieldScene.pc, fieldScene.field.hmap);
						}
				}
				/// <summary>
				/// False when the last queued footstep is a warp or is farther away than the
				/// allowed range; true when no path is queued. Ranges: activeRange 5 with a battle
				/// speed gives 20, raised to 30; activeRange 20 gives 80; without a battle speed,
				/// 20 gives 40; activeRange 0 or less gives 30.
				/// </summary>
				private bool moveCheck() {
						Footstep lastFootstep = null;
						for(Footstep df = footstep; df != null; df = df.next) {
								lastFootstep = df;
						}
						if(lastFootstep != null) {
								if(lastFootstep.isWarp) {
										return false;
								}
								// The distance includes height, not just ground distance.
								float dis = VectorUtil.get3DLength(position, new Vector3D(lastFootstep.x, lastFootstep.y, lastFootstep.z));
								float range = 0f;
								if(this.master.activeRange > 0) {
										range = this.master.activeRange;
										if(this.master.battleMoveSpeed > 0) {
												range *= 4;
												if(range < 30f) {
														range = 30f;
												}
										}
										else {
												range *= 2;
										}
								}
								else {
										range = 30f;
								}
								if(range < dis) {
										return false;
								}
						}
						return true;
				}
				/// <summary>
				/// Jumps to the final footstep's position and heading and clears the path. Aggro
				/// and the action target are cleared even when no path is queued.
				/// </summary>
				private void moveWarp(Monster mons) {
						Footstep lastFootstep = null;
						for(Footstep df = footstep; df != null; df = df.next) {
								lastFootstep = df;
						}
						if(lastFootstep != null) {
								position.set(lastFootstep.x, lastFootstep.y, lastFootstep.z);
								degree = lastFootstep.degree;
								Footstep.clear(footstep);
								footstep = null;
								isMove = false;
						}
						isRepulse = false;
						actionTarget = null;
				}
				/// <summary>
				/// Order of priority: with a target id, consume one action log, or clear
				/// actionTarget if there is none. Without one, consume any action log. Otherwise an
				/// enemy decides on aggro. If the player is a ghost, aggro is dropped. An aggroed
				/// monster attacks when allowed and in range. A non-aggroed one aggroes when
				/// distance is at most activeRange, by activeType: normal checks isActiveThrough,
				/// boss always aggroes, and upper-ten also needs the player's level to be at most
				/// the monster's level plus 10 (level 30 aggroes players up to 40).
				/// </summary>
				public void createAction(Monster mons) {
						if(targetId != null) {
								if(actionLog != null) {
										this.createActionLog(mons);
								}
								else {
										actionTarget = null;
								}
								isRepulse = false;
						}
						else if(actionLog != null) {
								this.createActionLog(mons);
								isRepulse = false;
						}
						else if(mons.isEnemy()) {
								if(CharacterBase.CONDITION_GHOST == fieldScene.pc.condition) {
										isRepulse = false;
								}
								else {
										if(isRepulse) {
												if(changeStatus.isAttack()) {
														// Strictly greater, so a player standing exactly at
														// attackRange is not attacked.
														if(this.master.attackRange > VectorUtil.get3DLength(fieldScene.pc.position, position)) {
																this.action = new MonsterAttackAction(fieldScene, mons);
																actionTarget = fieldScene.pc;
														}
												}
										}
										else {
												if(this.master.activeRange >= distance) {
														if(MasterMonster.ACTIVE_TYPE_NORMAL == this.master.activeType) {
																// すり抜け判定
																if(isActiveThrough() == false) {
																		mobRepulse(mons);
																}
														}
														else if(MasterMonster.ACTIVE_TYPE_BOSS == this.master.activeType) {
																mobRepulse(mons);
														}
														else if(MasterMonster.ACTIVE_TYPE_UPPER_TEN == this.master.activeType) {
																if(FieldData.PLAYER_BASELEVEL.realLevel <= (this.master.level + 10)) {
																		// すり抜け判定
																		if(isActiveThrough() == false) {
																				mobRepulse(mons);
																		}
																}
														}
												}
										}
								}
						}
				}
				/// <summary>
				/// Marks aggro at once on this client and queues the server message carrying this
				/// monster's id.
				/// </summary>
				private void mobRepulse(Monster mons) {
						isRepulse = true;
						NetworkThread.gameServerTCPConnector.add(new PlayerMonsterTarget(id));
				}
				/// <summary>
				/// The player is matched by id first, and other targets are looked up by type and
				/// id. A non-zero skillId builds a skill action; otherwise a plain attack is built.
				/// The log head advances even when no target is found, which drops that entry.
				/// </summary>
				private void createActionLog(Monster mons) {
						if(fieldScene.pc.id.Equals(actionLog.damageLog.targetId)) {
								actionTarget = fieldScene.pc;
						}
						else {
								actionTarget = fieldScene.allCharacterList.findId(actionLog.damageLog.targetType, actionLog.damageLog.targetId);
						}
						if(actionTarget != null) {
								if(actionLog.skillId != 0) {
										this.action = new MonsterActiveSkillAction(fieldScene, mons, actionTarget, actionLog);
								}
								else {
										this.action = new MonsterAttackAction(fieldScene, mons, actionTarget, actionLog);
								}
						}
						actionLog = actionLog.next;
				}
				public override void Update() {
						create();
						//HPがゼロかつ死んでいない場合
						if(statusNow.hp <= 0) {
								if(CharacterBase.CONDITION_GHOST != condition) {
										ActionLog.clear(actionLog);
										Footstep.clear(footstep);
										footstep = null;
										actionLog = null;
										this.action = new DeadAction(this);
										this.action.create();
								}
						}
						if(CharacterBase.CONDITION_GHOST != condition) {
								if(targetId != null) {
										if(fieldScene.pc.id.Equals(targetId)) { // プレイヤーをターゲットしたら
												condition = CharacterBase.CONDITION_BATTLE;
												moveBattle();
										}
										else { // プレイヤー以外をターゲットしたら
												condition = CharacterBase.CONDITION_BATTLE;
												// Speed is battle speed times the status speed scale
												// times the frame time in seconds, read through
												// MasterData.masterMonster by id.
												moveFootstep(fieldScene.field.hmap, MasterData.masterMonster(this.master.id).battleMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
										}
								}
								else if(isRepulse) {
										condition = CharacterBase.CONDITION_BATTLE;
										// An aggroed monster keeps chasing only while moveCheck
										// passes; otherwise it warps to the path's end and loses
										// aggro.
										if(moveCheck()) {
												moveBattle();
										}
										else {
												moveWarp(this);
										}
								}
								else {
										condition = CharacterBase.CONDITION_FIELD;
										moveFootstep(fieldScene.field.hmap, MasterData.masterMonster(this.master.id).fieldMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
								}
								// The motion is chosen from the condition set above and the isMove
								// flag left by this frame's movement.
								if(condition == CharacterBase.CONDITION_BATTLE) {
										if(isMove) {
												this.motion.setActiveActionIndex(this.master.motionTable.battleRun);
										}
										else {
												this.motion.setActiveActionIndex(this.master.motionTable.battleWait);
										}
								}
								else {
										if(isMove) {
												this.motion.setActiveActionIndex(this.master.motionTable.walk);
										}
										else {
												this.motion.setActiveActionIndex(this.master.motionTable.wait);
										}
								}
						}
						// update returning true means the action has finished, so the slot is
						// freed for a new action this same frame.
						if(this.action != null && this.action.update()) {
								this.action = null;
						}
						// When idle and not aggroed, actionTarget is cleared if there is no target
						// id or it no longer matches. createAction then builds a new action, which
						// is discarded if create fails. An action aimed at the player makes this
						// monster the selected target when none is selected, and turns
						// auto-targeting off.
						if(this.action == null) {
								if(isRepulse == false) {
										if(targetId == null || actionTarget != null && targetId.Equals(actionTarget.id) == false) {
												actionTarget = null;
										}
								}
								createAction(this);
								if(this.action != null) {
										if(this.action.create()) {
												if(fieldScene.pc == actionTarget) {
														if(fieldScene.target.character == null) {
																fieldScene.target.character = this;
																fieldScene.target.setFogColor(Target.MONSTER_FOG_COLOR);
																fieldScene.target.isAuto = false;
														}
														else if(this == fieldScene.target.character) {
																fieldScene.target.isAuto = false;
														}
												}
										}
										else {
												this.action = null;
										}
								}
						}
						//エモーション
						if(this.scriptData != null && this.scriptData.emotion != null && this.scriptData.emotion.update()) {
								this.scriptData.emotion = null;
						}
				}
				public override void Count(ref CharaCount cont) {
				}
				/// <summary>
				/// Turns to face the target on the ground plane. Beyond attackRange it steps along
				/// the normalized direction at battle speed in battle condition and field speed
				/// otherwise, scaled by the speed scale and frame seconds. Within attackRange it
				/// stops. Height comes from the heightmap at truncated integer X and Z. The monster
				/// is visible only when that height lies strictly between 0 and 255 ×
				/// HEIGHTMAP_ACCURACY.
				/// </summary>
				public virtual void move(CharacterBase target, Heightmap hmap) {
						// Works in the shared VectorUtil.vector3D instance instead of allocating a
						// new vector.
						Vector3D vec = VectorUtil.vector3D;
						VectorUtil.sub(vec, target.position, position);
						degree = VectorUtil.get2DDegree(vec);
						if(this.master.attackRange < VectorUtil.get3DLength(vec)) {
								isMove = true;
								vec.normalize();
								if(CONDITION_BATTLE == condition) {
										VectorUtil.multi(vec, this.master.battleMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
								}
								else {
										VectorUtil.multi(vec, this.master.fieldMoveSpeed * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec);
								}
								position.setX(position.getX() + vec.getX());
								position.setZ(position.getZ() + vec.getZ());
								position.setY(hmap.getHeight((int)position.getX(), (int)position.getZ()));
								if((0 < position.getY() && position.getY() < 255 * FieldConfig.HEIGHTMAP_ACCURACY)) {
										isVisible = true;
								}
								else {
										isVisible = false;
								}
						}
						else {
								isMove = false;
						}
				}
				public bool playEmotion(sbyte type) {
						return false;
				}
		}
}
