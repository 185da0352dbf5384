/*
 * NonPlayerCharacter is built from MasterMonster data like a monster but loads at NPC priority.
 * Each Update it walks its footstep path at field speed, picks a walk or wait motion, and advances
 * any running action and script emotion. It never creates actions of its own. ViewCheck always
 * counts it and always draws it.
 */
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.network.model;
namespace com.garnorex.ellicia.character {
		public class NonPlayerCharacter : CharacterBase {
				public MasterMonster master;
				public NonPlayerCharacter(MasterMonster mst, string aId, Vector3D pos, float deg) : base(aId, mst.name, pos, deg, mst.scale) {
						this.master = mst;
						type = 3;
						subType = 6;
						this.model = new SinglePartModel(this.master.mbacIds[0], this.master.textureIds);
						this.motion = new SimpleMotion(this.master.mtraId, this.master.traceId);
				}
				public void create() {
						this.model.create(RefBase.PRIORITY_NPC);
						this.motion.create(RefBase.PRIORITY_NPC);
				}
				public override void dispose() {
						base.dispose();
						this.master = null;
				}
				public override CharacterBase.RENDER_STATE ViewCheck(ref CharaViewChackCount Count) {
						Count.npcCount++;
						return CharacterBase.RENDER_STATE.DROW;
				}
				public override void Update() {
						create();
						if(CharacterBase.CONDITION_GHOST != condition) {
								// Field speed is scaled only by frame seconds; unlike Monster, no
								// status speed multiplier is applied.
								moveFootstep(fieldScene.field.hmap, this.master.fieldMoveSpeed * Ellicia.gameThread.elapseTimeBySec);
								if(isMove) {
										this.motion.setActiveActionIndex(this.master.motionTable.walk);
								}
								else {
										this.motion.setActiveActionIndex(this.master.motionTable.wait);
								}
						}
						if(this.action != null) {
								if(this.action.update()) {
										this.action = null;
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
				/// Low-detail drawing places the shared LOD_NPC object at the position only.
				/// </summary>
				public override void renderAsLOD(com.tordetra.ui.graphics3d.Graphics3D g3d) {
						worldTransform.setIdentity();
						worldTransform.translate(position);
						g3d.renderObject3D(LOD_NPC, worldTransform);
				}
				public bool playEmotion(sbyte type) {
						return false;
				}
		}
}
