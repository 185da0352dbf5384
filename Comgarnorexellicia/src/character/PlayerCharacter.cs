/*
 * PlayerCharacter is the abstract base for player characters: it sets the type and sex, uses
 * PCMotion, and owns an optional mount. dispose, unmount and checkUnmount end the mount's
 * lifetime. With a created mount, render advances the mount's animation, draws the mount, then
 * draws the rider offset by the mount position. Otherwise the base render is used. It also maps
 * weapons to mount wait motions and builds minion ids.
 */
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.config;
using com.tordetra.ui.util3d;
namespace com.garnorex.ellicia.character {
		public abstract class PlayerCharacter : CharacterBase {
				/// <summary>
				/// Non-null means mounted; isCreated separately tells whether the mount's resources
				/// are ready to draw.
				/// </summary>
				public com.garnorex.ellicia.mount.Mount mount;
				public PlayerCharacter(string aId, string aName, sbyte aSex, Vector3D pos, float deg, float sca) : base(aId, aName, pos, deg, sca) {
						type = 1;
						sex = aSex;
						this.motion = new PCMotion(this);
				}
				public override bool isMounting() {
						if(this.mount != null) {
								return true;
						}
						return false;
				}
				public override bool isMountingAndCreated() {
						if(this.mount != null) {
								if(this.mount.isCreated == true) {
										return true;
								}
						}
						return false;
				}
				/// <summary>
				/// Unmounting is refused while a PCCastAction is running.
				/// </summary>
				public override bool checkEnableUnmount() {
						bool result = true;
						if(this.action is PCCastAction) {
								result = false;
						}
						return result;
				}
				public override void dispose() {
						base.dispose();
						if(this.mount != null) {
								this.mount.dispose();
								this.mount = null;
						}
				}
				public void setModel(Model cm) {
						this.model = cm;
				}
				/// <summary>
				/// Returns at once when no mount is held; otherwise the mount is disposed outside
				/// battle and field conditions.
				/// </summary>
				public void checkUnmount() {
						if(!isMounting()) {
								return;
						}
						bool pat = false;
						// Any condition other than battle or field, such as sitdown or ghost,
						// drops the mount.
						if(CharacterBase.CONDITION_BATTLE != condition && CharacterBase.CONDITION_FIELD != condition) {
								pat = true;
						}
						if(pat == true) {
								if(this.mount != null) {
										this.mount.dispose();
										this.mount = null;
								}
						}
				}
				public void unmount() {
						if(this.mount != null) {
								this.mount.dispose();
								this.mount = null;
						}
				}
				protected override void setMotion() {
						base.setMotion();
						//----マウント
						if(this.mount != null && this.mount.isCreated) {
								// The frame advances by seconds × MTRA_ANIMATION_RATE and wraps by
								// subtracting the max frame: max 30 and frame 65 give 35, then 5.
								// A max of 0 skips the wrap, which would otherwise loop forever.
								this.mount.motion.frame += Ellicia.gameThread.elapseTimeBySec * Motion.MTRA_ANIMATION_RATE;
								float maxFrame = this.mount.motion.getActiveMaxFrame();
								while(maxFrame < this.mount.motion.frame && maxFrame != 0) {
										this.mount.motion.frame -= maxFrame;
								}
								this.mount.motion.setMotion(this.mount.model.getFigure());
						}
				}
				protected static int Set_Mount_WaitMotion(PCModel p_model) {
						// Weapon ids not listed use w_wait; ids 9 and 12 share the crossbow wait.
						switch(p_model.getWeaponId()) {
								default:
										return MasterData.MOUNT_MOTION_TABLE.w_wait;
								case 4:
										return MasterData.MOUNT_MOTION_TABLE.wait;
								case 5:
										return MasterData.MOUNT_MOTION_TABLE.bow_wait;
								case 9:
								case 12:
										return MasterData.MOUNT_MOTION_TABLE.xbow_wait;
								case 14:
										return MasterData.MOUNT_MOTION_TABLE.lans_wait;
								case 16:
										return MasterData.MOUNT_MOTION_TABLE.rap_wait;
						}
				}
				/** モデル描画 */
				public override void render(com.tordetra.ui.graphics3d.Graphics3D g3d) {
						// Indexed by model sex minus 1, so sex 1 reads index 0.
						scale = CharacterConfig.SCALES[((PCModel)this.model).sex - 1];
						if(this.mount != null && this.mount.isCreated == true) {
								setMotion();
								// マウント
								worldTransform.setIdentity();
								worldTransform.translate(position);
								// Converts the heading from degrees to radians around the Y axis.
								worldTransform.rotate(0f, 1f, 0f, degree * 3.1415927f / 180f);
								worldTransform.scale(this.mount.master.scale, this.mount.master.scale, this.mount.master.scale);
								this.mount.model.setTextures();
								g3d.renderObject3D(this.mount.model.getFigure(), worldTransform);
								// プレイヤー
								worldTransform.setIdentity();
								worldTransform.translate(position);
								worldTransform.rotate(0f, 1f, 0f, degree * 3.1415927f / 180f);
								// The mount offset is applied after rotation, so it turns with the
								// heading; the rider then uses its own scale, not the mount's.
								Vector3D mountVec = this.mount.getMountPosition();
								if(mountVec != null) {
										worldTransform.translate(mountVec);
								}
								worldTransform.scale(scale, scale, scale);
								this.model.setTextures();
								g3d.renderObject3D(this.model.getFigure(), worldTransform);
						}
						else {
								base.render(g3d);
						}
				}
				public override void renderAsLOD(com.tordetra.ui.graphics3d.Graphics3D g3d) {
						render(g3d);
				}
				public string getMinionId(int summonIndex) {
						return getMinionId(id, summonIndex);
				}
				public static string getMinionId(string summonerId, int summonIndex) {
						// For example, id "abc" with index 2 gives "abc_minion2".
						return summonerId + "_minion" + summonIndex;
				}
		}
}
