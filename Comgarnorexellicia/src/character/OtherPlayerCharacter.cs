/*
 * OtherPlayerCharacter represents another player. Update moves it along its footsteps at running
 * speed, faster when mounted, and plays one item at a time when idle. An action log comes first,
 * then an emotion log, then a reserved action. Reserved actions keep it sitting or dead. Update
 * then sets the motion table and index from movement, mount state and condition. Count sets how
 * detailed its model is. It weighs party and guild membership, the draw-limit setting and how many
 * players are already counted, and limits model fusion through a shared counter. Party colour wins
 * over guild colour for the name label.
 */
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.config;
using com.tordetra.ui;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.chat;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.media;
namespace com.garnorex.ellicia.character {
		public class OtherPlayerCharacter : PlayerCharacter {
				/// <summary>
				/// isParty and isGuild set the label colour and draw limits; party takes precedence
				/// when both are set.
				/// </summary>
				public int level;
				public bool isParty;
				public bool isGuild;
				public string guildName;
				public int positionInGuild;
				public int guildIcon;
				public OtherPlayerCharacter(string aId, string aName, sbyte aSex, Vector3D pos, float deg, float sca) : base(aId, aName, aSex, pos, deg, sca) {
						subType = 2;
						isParty = false;
						isGuild = false;
				}
				/// <summary>
				/// Party colour first, then guild colour, otherwise white; the guild name, position
				/// and icon go into the label unchanged.
				/// </summary>
				public override com.tordetra.ui.Image createNameLabel() {
						int color;
						if(isParty) {
								color = ChatLog.LOG_COLORS[ChatLog.TYPE_PARTY];
						}
						else if(isGuild) {
								color = ChatLog.LOG_COLORS[ChatLog.TYPE_GUILD];
						}
						else {
								color = Graphics.getColorOfRGB(255, 255, 255);
						}
						return ImageManager.createName(name, color, guildName, positionInGuild, guildIcon);
				}
				public override void Update() {
						PCMotion motion = (PCMotion)this.motion;
						motion.create(RefBase.PRIORITY_OPC);
						// Running speed is scaled by the status speed and frame seconds; when
						// mounted it is multiplied by 1 + speedMultiply, so 0.5 gives 1.5 times
						// the speed.
						float speed = CharacterConfig.RUNNING_SPEED * changeStatus.moveSpeedScale * Ellicia.gameThread.elapseTimeBySec;
						if(isMounting() == true) {
								speed *= (1.0f + this.mount.master.speedMultiply);
						}
						moveFootstep(fieldScene.field.hmap, speed);
						if(this.action != null) {
								if(this.action.update()) {
										this.action = null;
								}
						}
						// Only one source is consumed per idle frame. An action log's head
						// advances even when its target is not found.
						if(this.action == null) {
								if(actionLog != null) {
										ActionLog wkActionLog = actionLog;
										actionTarget = fieldScene.allCharacterList.findId(actionLog.damageLog.targetType, actionLog.damageLog.targetId);
										if(actionLog.skillId != 0) { // スキル
												if(actionTarget != null) {
														// Skill ids start at 1; skillId 1 reads index 0.
														MasterActiveSkill mast = (MasterActiveSkill)MasterData.MASTER_SKILLS[actionLog.skillId - 1];
														this.action = new OtherPCActiveSkillAction(fieldScene, this, actionTarget, mast, wkActionLog);
												}
										}
										else { // 通常攻撃
												if(actionTarget != null) {
														// A plain attack requires the target to be a
														// Monster; any other type makes the cast throw.
														this.action = new OtherPCWeaponAttackAction(fieldScene, this, (Monster)actionTarget, wkActionLog);
												}
										}
										actionLog = actionLog.next;
								}
								else if(emotionLog != null) {
										// The emotion log entry is consumed even while mounted, so
										// emotions sent during a ride are dropped.
										if(isMounting() == false) { // 騎乗中はエモーションしない
												this.action = EmotionAction.createInstance(this, emotionLog.type);
										}
										emotionLog = emotionLog.next;
								}
								else if(reserveAction != null) {
										this.action = reserveAction;
										reserveAction = null;
								}
								if(this.action != null) {
										// An action whose create fails is discarded at once.
										if(this.action.create() == false) {
												this.action = null;
										}
								}
						}
						//エモーション
						if(this.scriptData != null && this.scriptData.emotion != null && this.scriptData.emotion.update()) {
								this.scriptData.emotion = null;
						}
						//１つ前がなく（実行中のアクションがない）、立ちモードから実行する可能性のないアクションなら、予約する
						if(this.action == null) {
								if(condition == CharacterBase.CONDITION_SITDOWN) {
										// 座りモードなら座りアクション
										reserveAction = new SitdownAction(this);
								}
								else if(condition == CharacterBase.CONDITION_GHOST) {
										// 幽霊のなら死亡アクション
										reserveAction = new DeadAction(this);
								}
						}else {
								// 座りアクションで、座りモードでないなら
								if(this.action is SitdownAction && condition != CharacterBase.CONDITION_SITDOWN) {
										// 立ち上がりアクションを予約する
										reserveAction = new StandupAction(this);
								}else if(this.action is DeadAction && condition != CharacterBase.CONDITION_GHOST) {
										// 死亡アクションで、幽霊でないなら
										// 実行中アクションをなくして
										this.action = null;
								}
						}
						// While moving and mounted with a created mount, battle uses the
						// weapon-based mount wait even while moving; otherwise the mount run
						// motion is used, and the mount itself runs. If the mount is not created
						// yet, the normal run motion is used. On foot, field and condition 6 use
						// the normal run and battle uses the weapon table. Other conditions leave
						// the motion unchanged.
						if(isMove == true) {
								if(isMounting()) { // 騎乗中
										if(isMountingAndCreated()) { // 騎乗して生成済みの場合
												motion.set(PCMotion.TYPE_MOUNT); // PCを騎乗モーションのテーブルにセット
												// PC自身のモーション設定
												if(CharacterBase.CONDITION_BATTLE == condition) {
														// 戦闘中のため、騎乗戦闘の待機モーションとする
														motion.setActiveActionIndex(PlayerCharacter.Set_Mount_WaitMotion((PCModel)this.model));
												}
												else {
														// 戦闘していないため、走りのモーションとして設定
														motion.setActiveActionIndex(MasterData.MOUNT_MOTION_TABLE.run);
												}
												// 騎乗しているマウントのモーション設定
												this.mount.motion.setActiveActionIndex(this.mount.master.motionRun);
										}
										else {
												motion.set(PCMotion.TYPE_NORMAL);
												motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.run);
										}
								}
								else { // 騎乗していない状態
										if(CharacterBase.CONDITION_FIELD == condition) { // フィールド状態
												motion.set(PCMotion.TYPE_NORMAL);
												motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.run);
										}
										else if(CharacterBase.CONDITION_BATTLE == condition) { // 戦闘状態
												motion.set(PCMotion.TYPE_WEAPON);
												motion.setActiveActionIndex(motion.weaponMotionTable.run);
										}
										else if(6 == condition) {
												motion.set(PCMotion.TYPE_NORMAL);
												motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.run);
										}
								}
						}
						else {
								// While idle, field condition uses the mount wait and other
								// conditions the weapon-based mount wait. On foot, condition 6
								// uses the fishing wait motion.
								if(isMounting()) { // 騎乗中
										if(this.mount.isCreated) {
												motion.set(PCMotion.TYPE_MOUNT);
												if(CharacterBase.CONDITION_FIELD == condition) { // フィールド状態
														motion.setActiveActionIndex(MasterData.MOUNT_MOTION_TABLE.wait);
												}
												else {
														motion.setActiveActionIndex(Set_Mount_WaitMotion((PCModel)this.model));
												}
												this.mount.motion.setActiveActionIndex(this.mount.master.motionWait);
										}
										else {
												motion.set(PCMotion.TYPE_NORMAL);
												motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.wait);
										}
								}
								else {
										if(CharacterBase.CONDITION_FIELD == condition) {
												motion.set(PCMotion.TYPE_NORMAL);
												motion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.wait);
										}
										else if(CharacterBase.CONDITION_BATTLE == condition) {
												motion.set(PCMotion.TYPE_WEAPON);
												motion.setActiveActionIndex(motion.weaponMotionTable.wait);
										}
										else if(6 == condition) {
												motion.set(PCMotion.TYPE_FISHING);
												motion.setActiveActionIndex(MasterData.FISHING_MOTION_TABLE.wait);
										}
								}
						}
				}
				/// <summary>
				/// Under an active draw limit, a player outside the allowed group gets the default
				/// view and is not counted. Otherwise the player is counted, and while the running
				/// total fits NORMAL_MODEL_PLAYER_NUM, party members and the first 5 others get a
				/// full or model view. Others 6 to 15 get the model view, and the rest the default
				/// view. def records a non-default view and controls the mount below.
				/// </summary>
				public override void Count(ref CharaCount cont) {
						PCModel pcModel = (PCModel)this.model;
						bool def = false;
						if(isParty == false && Configuration.PERSONS_DRAW_LIMIT_PT == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								pcModel.setViewType(PCModel.VIEW_TYPE_DEFAULT);
						}
						else if(isGuild == false && Configuration.PERSONS_DRAW_LIMIT_GUILD == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								pcModel.setViewType(PCModel.VIEW_TYPE_DEFAULT);
						}
						else if(isParty == false && isGuild == false && Configuration.PERSONS_DRAW_LIMIT_PT_AND_GUILD == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								pcModel.setViewType(PCModel.VIEW_TYPE_DEFAULT);
						}
						else {
								if(isParty) {
										cont.ptmCount++;
								}
								else {
										cont.opcCount++;
								}
								if(cont.ptmCount + cont.opcCount <= Configuration.NORMAL_MODEL_PLAYER_NUM[Configuration.getValue(Configuration.ID_PERSONS_LIMIT)]) {
										if(isParty || cont.opcCount <= 5) {
												if(Configuration.ON == Configuration.getValue(Configuration.ID_EQUIP_VIEW_OTHER_PC)) {
														pcModel.setViewType(PCModel.VIEW_TYPE_FULL);
												}
												else {
														pcModel.setViewType(PCModel.VIEW_TYPE_MODEL);
												}
												def = true;
										}
										else if(cont.opcCount <= 15) {
												pcModel.setViewType(PCModel.VIEW_TYPE_MODEL);
												def = true;
										}
										else {
												pcModel.setViewType(PCModel.VIEW_TYPE_DEFAULT);
										}
								}
								else {
										pcModel.setViewType(PCModel.VIEW_TYPE_DEFAULT);
								}
						}
						pcModel.create(RefBase.PRIORITY_OPC);
						// Fusion is attempted only when the shared counter is zero or below; a
						// successful fusion sets it to 5, which blocks further fusions until it
						// drops back.
						if(0 >= cont.modelCreateCount) {
								if(pcModel.fusion() == true) {
										cont.modelCreateCount = 5;
								}
						}
						// checkUnmount may dispose the mount first. A surviving mount is shown and
						// created only for a non-default view that is not LOD.
						checkUnmount();
						if(this.mount != null) {
								if(def == true) {
										if(pcModel.isLOD()) {
												this.mount.setView(false);
										}
										else {
												this.mount.setView(true);
												this.mount.create();
										}
								}
								else {
										this.mount.setView(false);
								}
						}
				}
				/// <summary>
				/// Always counted. It draws when other players are set to be shown or it has script
				/// data.
				/// </summary>
				public override CharacterBase.RENDER_STATE ViewCheck(ref CharaViewChackCount Count) {
						Count.opcCount++;
						if(fieldScene.allCharacterList.isViewOPC || scriptData != null) {
								return CharacterBase.RENDER_STATE.DROW;
						}
						return CharacterBase.RENDER_STATE.NONE;
				}
				//--ネームラベル再生成
				public void changeNameLabelColor() {
						// Only rebuilds an existing label and never creates one; the colour rule
						// matches createNameLabel.
						if(nameLabel == null) {
								return;
						}
						this.nameLabel.dispose();
						this.nameLabel = null;
						int color;
						if(isParty) {
								color = ChatLog.LOG_COLORS[ChatLog.TYPE_PARTY];
						}
						else if(isGuild) {
								color = ChatLog.LOG_COLORS[ChatLog.TYPE_GUILD];
						}
						else {
								color = Graphics.getColorOfRGB(255, 255, 255);
						}
						this.nameLabel = ImageManager.createName(name, color, guildName, positionInGuild, guildIcon);
				}
				/**
				 * 設定により、ｵﾌﾟｼﾞｪｸﾄを表示対象にするかを判定する
				 *
				 * @return true：表示、false：非表示
				 */
				public bool isDrawDependOnConfiguration() {
						// Uses the same three draw-limit tests as the start of Count, so a player
						// hidden here is one Count gives the default view without counting.
						bool isDraw = true;
						if(isParty == false && Configuration.PERSONS_DRAW_LIMIT_PT == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								// PTが設定で制限されている状態で、自身がPTではなく、MAP上のみの人物であった場合
								isDraw = false;
						}
						else if(isGuild == false && Configuration.PERSONS_DRAW_LIMIT_GUILD == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								// ギルドが設定で制限されている状態で、自身がギルメンではなく、MAP上のみの人物であった場合
								isDraw = false;
						}
						else if(isParty == false && isGuild == false && Configuration.PERSONS_DRAW_LIMIT_PT_AND_GUILD == Configuration.getValue(Configuration.ID_PERSONS_DRAW_LIMIT)) {
								// PTとギルドが設定で制限されている状態で、自身がPTでもギルメンでもなく、MAP上のみの人物であった場合
								isDraw = false;
						}
						return isDraw;
				}
		}
}
