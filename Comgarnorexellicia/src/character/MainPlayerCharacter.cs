/*
 * Drives the locally controlled player character through the field scene, once per frame from
 * Update. Update merges items queued by receivedItemLIst under a lock, rebuilds the model and
 * recomputes ActionStatus, handles forced recovery and death, moves the player through move and
 * then checkCollilsion, advances the current action, promotes reserved actions by condition, and
 * every 10 frames pushes position, condition and mount to periodicConnect. create must run before
 * the first Update, since it sets the PCModel that Update casts and allocates the summon
 * reservation array that summonListCheck walks. Summon and dismiss requests are queued as
 * SummonReservationList slots and sent one at a time by summonListCheck. render picks a body and
 * mount motion from condition, mounting and movement.
 */
namespace com.garnorex.ellicia.character
{
using System.Collections.Generic;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia;
using com.garnorex.ellicia.buff;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.character.action.field;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.motion;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.debug;
using com.garnorex.ellicia.framework.job.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.util;

    public class MainPlayerCharacter : PlayerCharacter
    {
        /// <summary>
        /// Auto-run states for autoRunFlag: move turns START into RUNNING on the first moving
        /// frame, storing the heading in autoRunOrient; death and other code reset it to NOT.
        /// </summary>
        public const int AUTO_RUN_NOT = 1;
        public const int AUTO_RUN_START = 2;
        public const int AUTO_RUN_RUNNING = 3;
        private Transform rotateTransform;

        public Vector3D orient;

        public Vector3D nextPos;

        public CharacterBase pursuitTarget;
        public bool isPursuitActionTarget;


        public ActionStatus actionStatus;

        public Buff[] buffs;
        public ResurrectionData resurrectionData;
        public float speedMagnificate;
        public int autoRunFlag;
        public Vector3D autoRunOrient;

        /// <summary>
        /// Rate距離
        /// </summary>
        public float rsf;

        /// <summary>
        /// Bit flags OR'd into keyMove, so 5 means up and left together; move tests only whether
        /// keyMove is nonzero and the LEFT and RIGHT bits, and takes the actual heading from dx and
        /// dy.
        /// </summary>
        public const sbyte MOVE_UP = 1;
        public const sbyte MOVE_DOWN = 2;
        public const sbyte MOVE_LEFT = 4;
        public const sbyte MOVE_RIGHT = 8;

        /// <summary>
        /// Stick or key direction fed to Atan2(-dy, dx) in move to get the heading offset from the
        /// camera.
        /// </summary>
        public int dx;
        public int dy;

        public int keyMove;

        /// <summary>
        /// 高さフィールドの高さ
        /// </summary>
        public float hMapY;
        /// <summary>
        /// １Ｆ分の前の高さフィールドの高さ
        /// </summary>
        private float lastHMapY = 0;
        /// <summary>
        /// Sum of gameThread.frameCount values since the last sync; Update sends the throttled
        /// position and condition data once it reaches 10.
        /// </summary>
        private int frameCount = 0;
        /// <summary>
        /// HP seen on the previous Update, used to notice that HP dropped this frame.
        /// </summary>
        private int lastHp = 0;

        /// <summary>
        /// One-shot request: the next Update fills HP and SP to max, revives a dead player to
        /// CONDITION_NORMAL, then clears it.
        /// </summary>
        public bool absolutelyRecoverHpSpFlag = false;
        public bool closeDeadDialogAbsolutely = false;
        /// <summary>
        /// Lets only the first unit step of the next checkCollilsion move ignore height limits; it
        /// is cleared after every step.
        /// </summary>
        public bool ignoreCollisionFlag = false;

        /// <summary>
        /// Shared navigation runner, created lazily in Update before any move call; move calls
        /// Escape on it whenever targets or keys take over steering.
        /// </summary>
        public static NavigationRun navi;

        /// <summary>
        /// Items queued by receivedItemLIst and merged into the item bag on the next Update; every
        /// access inside the lock goes through receivedItemLockObj.
        /// </summary>
        private List<Item> receivedItemList = new List<Item>();
        private object receivedItemLockObj = new object();
        private bool resetAllItemDataAndMoneyFlag = false;
        private int nextSummonId;

        public MainPlayerCharacter()
            : base(FieldData.ACCOUNT_PLAYER.id, FieldData.ACCOUNT_PLAYER.name, FieldData.ACCOUNT_PLAYER.sex, new Vector3D(FieldData.PLAYER_POSITION.x, FieldData.PLAYER_POSITION.y, FieldData.PLAYER_POSITION.z), FieldData.PLAYER_POSITION.degree, CharacterConfig.SCALES[FieldData.ACCOUNT_PLAYER.sex - 1])
        {
            this.subType = 1;
            // Both heights start at the saved Y, so the first collision step compares terrain
            // against where the player actually stands.
            this.lastHMapY = this.hMapY = FieldData.PLAYER_POSITION.y;
            this.rotateTransform = new Transform();
            this.orient = new Vector3D();
            this.nextPos = new Vector3D();
            this.speedMagnificate = 1;
            this.autoRunFlag = AUTO_RUN_NOT;
            this.autoRunOrient = new Vector3D();
            this.isVisible = true;
            this.keyMove = 0;

            this.actionStatus = new ActionStatus();

            this.buffs = null;
            this.resurrectionData = null;
            this.pursuitTarget = null;
            this.isPursuitActionTarget = false;

            this.frameCount = 0;
            // Seeded from the current HP so the first Update's drop test has a baseline; create
            // later overwrites statusNow.hp but not this.
            this.lastHp = this.statusNow.hp;
        }

        /// <summary>
        /// Builds the PCModel from account data and puts on only the listed equipment and avatar
        /// items that the bag still reports as equipped, then runs the same status pipeline as
        /// Update so statusMax is valid before the first frame. Riding correction gets null here,
        /// while Update passes the field scene. Current HP and SP come from the saved player
        /// status, not from the max.
        /// </summary>
        public void create()
        {
            PCModel pCModel = new PCModel(FieldData.ACCOUNT_PLAYER.sex, FieldData.ACCOUNT_PLAYER.hairId, FieldData.ACCOUNT_PLAYER.hairColorId, FieldData.ACCOUNT_PLAYER.faceId);

            pCModel.setViewType(PCModel.VIEW_TYPE_FULL);

            for (int i = 0; i < FieldData.PLAYER_EQUIPMENT_IDS.Length; i++)
            {
                Item item = FieldData.PLAYER_ITEMBAG.findId(FieldData.PLAYER_EQUIPMENT_IDS[i]);
                if (item != null && FieldData.PLAYER_ITEMBAG.isEquip(item))
                {
                    pCModel.setEquipment(item);
                }
            }

            for (int i = 0; i < FieldData.PLAYER_AVATAR_IDS.Length; i++)
            {
                Item item = FieldData.PLAYER_ITEMBAG.findId(FieldData.PLAYER_AVATAR_IDS[i]);
                if (item != null && FieldData.PLAYER_ITEMBAG.isAvatar(item))
                {
                    pCModel.setAvatar(item);
                }
            }

            this.setModel(pCModel);

            actionStatus.clear();
            actionStatus.setEquipmentCorrection(pCModel.getEquipments());
            actionStatus.setAvatarCorrection(pCModel.getAvatars());
            actionStatus.setRidingCorrection(null);
            actionStatus.setJobCorrection(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob());
            actionStatus.setPassiveSkillCorrection(FieldData.PLAYER_SKILL_INVENTORY.skills, pCModel.getWeaponId());
            actionStatus.setBuffCorrection(this.buffs);
            actionStatus.calcStatus(FieldData.PLAYER_BASE_STATUS, FieldData.PLAYER_BASELEVEL.realLevel, pCModel.getWeaponId());

            this.statusMax.hp = actionStatus.status.hp;
            this.statusMax.sp = actionStatus.status.sp;

            this.statusNow.hp = FieldData.PLAYER_STATUS.hp;
            this.statusNow.sp = FieldData.PLAYER_STATUS.sp;

            // Sized for the monthly-course cap regardless of the player's course; the lower
            // free-course cap is enforced in summonMinion, not by the array length.
            this.summonReservationList = new SummonReservationList[ImmediateEffectConfig.valMinionMaxMonthlyCourse];
        }

        public override void dispose()
        {
            // Base cleanup runs first, then this class's vectors and ActionStatus are released;
            // nothing here may be used afterwards.
            base.dispose();

            this.orient = null;
            this.nextPos = null;
            this.autoRunOrient = null;
            this.rotateTransform = null;

            this.actionStatus.dispose();
            this.actionStatus = null;
        }

        /// <summary>
        /// Resets hMapY and lastHMapY along with the position, so after a warp or scripted move the
        /// next collision step measures height change from the new Y instead of the old terrain,
        /// which would otherwise exceed the dump range and block movement.
        /// </summary>
        public void setPosition(float x, float y, float z)
        {
            this.position.set(x, y, z);

            this.hMapY = this.lastHMapY = y;
        }

        /// <summary>
        /// 追い詰め中にスキル利用ができる状態かのチェック
        /// </summary>
        /// <returns>trueならスキル利用可能</returns>
        public bool isSkillPursuitCheck()
        {
            // Returns true only when the reserved action is a pursuit FieldAction on a positioned
            // target, is an ActiveSkillAction or PCCastAction, and the player is still at least
            // the skill range away. A monster's radius widens the range: range 5 plus radius 2
            // gives 7, so distance 6 returns false (in reach) and 8 returns true (keep chasing).
            if (Action.TYPE_PURSUIT != this.reserveAction.type)
            {
                return false;
            }

            if (this.reserveAction is FieldAction == false)
            {
                return false;
            }

            if (((FieldAction)this.reserveAction).target.position == null)
            {
                return false;
            }

            CharacterBase skillTarget = null;
            float range = 0.0f;
            if (this.reserveAction is ActiveSkillAction)             //通常モンスタースキルの追随判定
            {
                skillTarget = ((FieldAction)this.reserveAction).target;
                range = ((ActiveSkillAction)this.reserveAction).skill.range;
            }
            else if (this.reserveAction is PCCastAction)            //キャスティングモンスタースキルの追随判定
            {
                skillTarget = ((FieldAction)this.reserveAction).target;
                range = ((PCCastAction)this.reserveAction).mstSkill.range;
            }

            if (skillTarget == null)
            {
                return false;
            }

            if (skillTarget is Monster)
            {
                range += ((Monster)skillTarget).master.radius;
            }

            if (VectorUtil.get3DLength(this.position, skillTarget.position) < range)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only raises a flag; the request is sent on the next Update, so several calls within one
        /// frame result in a single request.
        /// </summary>
        public void resetAllItemDataAndMoney()
        {
            this.resetAllItemDataAndMoneyFlag = true;
        }

        /// <summary>
        /// Appends under the lock shared with checkMergeItemList; a null array is ignored, and an
        /// empty one adds nothing.
        /// </summary>
        public void receivedItemLIst(Item[] addItems)
        {
            if (addItems == null)
            {
                return;
            }

            lock (this.receivedItemLockObj)
            {
                for (int i = 0; i < addItems.Length; i++)
                {
                    this.receivedItemList.Add(addItems[i]);
                }
            }
        }

        /// <summary>
        /// The unlocked Count check skips the lock on frames with nothing queued; inside the lock,
        /// the whole queue is copied, merged into the bag in one call, and cleared.
        /// </summary>
        private void checkMergeItemList()
        {
            if (this.receivedItemList.Count == 0)
            {
                return;
            }

            Tools.trace("mergeItemList.count=" + this.receivedItemList.Count);
            lock (this.receivedItemLockObj)
            {
                Item[] mergeItemList = this.receivedItemList.ToArray();
                if (mergeItemList != null)
                {
                    FieldData.PLAYER_ITEMBAG.merge(CharacterBase.fieldScene, mergeItemList);
                }
                this.receivedItemList.Clear();
            }
        }

        /// <summary>
        /// Clears the flag before sending, so exactly one request follows each batch of
        /// resetAllItemDataAndMoney calls.
        /// </summary>
        private void checkResetAllItemAndMoney()
        {
            if (this.resetAllItemDataAndMoneyFlag == true)
            {
                this.resetAllItemDataAndMoneyFlag = false;
                FieldData.requestAllItemDataAndMoney();
            }
        }

        public override void Update()
        {
            checkMergeItemList();
            checkResetAllItemAndMoney();

            if (MainPlayerCharacter.navi == null)
            {
                MainPlayerCharacter.navi = new NavigationRun();
            }
            // Creating navi here guarantees move, called later in this method, never finds it
            // null.
            MainPlayerCharacter.navi.exe(CharacterBase.fieldScene);

            PCModel pcModel;
            pcModel = (PCModel)this.model;

            // The model and motion are re-created and the status recomputed every frame, so
            // equipment, buff, job or skill changes take effect on the next Update without any
            // explicit refresh call.
            pcModel.create(RefBase.PRIORITY_PC);
            pcModel.fusion();

            this.motion.create(RefBase.PRIORITY_PC);

            this.actionStatus.clear();
            this.actionStatus.setEquipmentCorrection(pcModel.getEquipments());
            this.actionStatus.setAvatarCorrection(pcModel.getAvatars());
            this.actionStatus.setRidingCorrection(CharacterBase.fieldScene);
            this.actionStatus.setJobCorrection(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob());
            this.actionStatus.setPassiveSkillCorrection(FieldData.PLAYER_SKILL_INVENTORY.skills, this.model.getWeaponId());
            this.actionStatus.setBuffCorrection(this.buffs);
            this.actionStatus.calcStatus(FieldData.PLAYER_BASE_STATUS, FieldData.PLAYER_BASELEVEL.realLevel, this.model.getWeaponId());

            this.statusMax.hp = this.actionStatus.status.hp;
            this.statusMax.sp = this.actionStatus.status.sp;

            // While the scene reports locking control, HP and SP are held at max every frame; the
            // one-shot flag does the same once and is also the only path here that revives a dead
            // player.
            if (CharacterBase.fieldScene.checkLockingControl() || this.absolutelyRecoverHpSpFlag)
            {
                //戦闘中での絶対回復の場合は強制的に非戦闘状態に戻す
                if (this.absolutelyRecoverHpSpFlag)
                {
                    if (CONDITION_DEAD == this.condition)
                    {
                        this.action = null;
                        this.condition = CONDITION_NORMAL;

                        CharacterBase.fieldScene.periodicConnect.playerConditionSet.set(this.condition);
                    }

                    Tools.trace("------------");
                    Tools.trace("recover hp by absolutelyRecoverHpSPFlag");
                    Tools.trace("this.statusMax.hp=" + this.statusMax.hp);
                    Tools.trace("------------");
                }

                this.absolutelyRecoverHpSpFlag = false;

                Tools.trace("------------PCUpdate:onExecute()");
                Tools.trace("FieldData.PLAYER_STATUS.hp=" + FieldData.PLAYER_STATUS.hp);
                Tools.trace("FieldData.PLAYER_STATUS.sp=" + FieldData.PLAYER_STATUS.sp);
                Tools.trace("this.statusMax.hp=" + this.statusMax.hp);
                Tools.trace("this.statusMax.sp=" + this.statusMax.sp);
                Tools.trace("------------");

                this.statusNow.hp = this.statusMax.hp;
                this.statusNow.sp = this.statusMax.sp;
            }

            // Death transition runs once, because setting CONDITION_DEAD stops it from matching
            // again: it unmounts, drops every target and reservation, starts DeadAction, tells the
            // server, stops auto-run, shows the dead dialog, cancels casting and closes the field
            // menu.
            if (CONDITION_DEAD != this.condition && this.statusNow.hp <= 0)
            {
                if (this.isMounting())
                {
                    this.unmount();
                }

                this.actionTarget = null;
                CharacterBase.fieldScene.target.character = null;
                CharacterBase.fieldScene.target.isLock = false;
                this.action = new DeadAction(this);
                this.action.create();
                this.reserveAction = null;
                this.condition = CONDITION_DEAD;

                CharacterBase.fieldScene.periodicConnect.playerDead.set();

                this.autoRunFlag = AUTO_RUN_NOT;

                this.pursuitTarget = null;
                this.isPursuitActionTarget = false;

                FieldDeadDialog dlg = new FieldDeadDialog(CharacterBase.fieldScene);
                dlg.create();
                CharacterBase.fieldScene.dialog.add(dlg);

                FieldData.DELAY.resetCasting();
                CharacterBase.fieldScene.fieldMenu.close(CharacterBase.fieldScene);
            }

            // A target with a null position is treated as gone, and the targeting state is cleared
            // here before move or the attack logic can dereference it.
            if (this.actionTarget != null && this.actionTarget.position == null)
            {
                this.actionTarget = null;
                this.isPursuitActionTarget = false;
            }

            if (null == this.actionTarget && CONDITION_N_ATTACK == this.condition)
            {
                this.condition = CONDITION_NORMAL;
            }

            // ターゲットが居た場合の処理
            if (this.pursuitTarget != null && this.pursuitTarget.position == null)
            {
                this.pursuitTarget = null;
            }

            // Scripted footsteps take over movement completely; setPosition then re-syncs both
            // height fields to the scripted Y.
            if (scriptData != null)
            {
                this.moveFootstepScript(CharacterBase.fieldScene.field.hmap);
                this.setPosition(this.position.getX(), this.position.getY(), this.position.getZ());
            }
            else
            {
                if (this.changeStatus.isMove())
                {
                    // Manual movement is blocked while casting or dead; checkCollilsion runs only
                    // when move decided the player is actually moving.
                    if (this.action == null || (!(this.action is PCCastAction) && !(this.action is DeadAction)))
                    {
                        this.move(CharacterBase.fieldScene.fieldCamera, CharacterBase.fieldScene.target);
                        if (this.isMove)
                        {
                            this.checkCollilsion(CharacterBase.fieldScene.field.hmap);
                        }
                    }
                }
            }

            if (this.action != null)
            {
                if (this.action.update())
                {
                    this.action = null;

                    // After an action ends, a ready reserved action that no longer needs pursuit
                    // is demoted to TYPE_NORMAL, because the promotion blocks below skip
                    // TYPE_PURSUIT entries.
                    if (this.reserveAction != null && this.reserveAction.isExecute() && !isSkillPursuitCheck())
                    {
                        this.reserveAction.type = Action.TYPE_NORMAL;
                    }
                }
            }

            if (scriptData != null)
            {
                //感情表現の行動処理
                if (scriptData.emotion != null)
                {
                    if (scriptData.emotion.update() == true)
                    {
                        scriptData.emotion = null;
                    }
                }
            }

            if (this.actionTarget != null && CONDITION_DEAD == this.actionTarget.condition)
            {
                this.actionTarget = null;
                this.isPursuitActionTarget = false;

                if (this.mount != null)
                {
                    this.condition = CONDITION_NORMAL;
                }
                else
                {
                    this.condition = CONDITION_NORMAL;
                }
            }

            // While mounted, a ready non-pursuit reservation is promoted whatever the condition
            // is; if create fails the action is dropped and the reservation is already gone.
            this.checkUnmount();
            if(this.isMounting() == true)
            {
                if(this.mount != null)
                {
                    this.mount.setView(true);
                    this.mount.create();
                }

                if (this.action == null && this.reserveAction != null && this.reserveAction.isExecute() && Action.TYPE_PURSUIT != this.reserveAction.type)
                {
                    this.action = this.reserveAction;
                    this.reserveAction = null;
                    if (!this.action.create())
                    {
                        this.action = null;
                    }
                }
            }

            // In attack condition a ready non-pursuit reservation wins; with none ready, an
            // automatic weapon attack starts when the target exists, attacking is allowed, no
            // attack delay is active and the target is in weapon range. The target is cast to
            // Monster here, so this path expects a monster target.
            if(CONDITION_N_ATTACK == this.condition)
            {
                if(this.action == null)
                {
                    if (this.reserveAction != null && this.reserveAction.isExecute())
                    {
                        if (Action.TYPE_PURSUIT != this.reserveAction.type)
                        {
                            this.action = this.reserveAction;
                            this.reserveAction = null;
                        }
                    }
                    else
                    {
                        // 通常攻撃
                        if (this.actionTarget != null
                            && this.changeStatus.isAttack()
                            && !FieldData.DELAY.isAttackDelay()
                            && PCWeaponAttackAction.checkRange(this, (Monster)this.actionTarget))
                        {
                            this.action = new PCWeaponAttackAction(CharacterBase.fieldScene, this, (Monster)this.actionTarget);
                        }
                    }

                    if (this.action != null)
                    {
                        if (!this.action.create())
                        {
                            this.action = null;
                        }
                    }
                }
            }
            else if(CONDITION_NORMAL == this.condition || CONDITION_SETED == this.condition || CONDITION_FISHING == this.condition)
            {
                if (this.action == null)
                {
                    if (this.reserveAction != null && this.reserveAction.isExecute() && Action.TYPE_PURSUIT != this.reserveAction.type)
                    {
                        this.action = this.reserveAction;
                        this.reserveAction = null;
                        if (!this.action.create())
                        {
                            this.action = null;
                        }
                    }
                }
            }

            // Treats any HP drop, unless HP is still at max, as being hit: a seated player is
            // queued to stand, fishing condition ends and the fishing UI is deactivated. lastHp is
            // then updated every frame, so each drop is seen only once.
            if (this.statusNow.hp < this.lastHp && this.statusNow.hp != this.statusMax.hp)
            {
                if (CONDITION_SETED == this.condition && this.action != null && this.action is PCSitdownAction)
                {
                    this.reserveAction = new StandupAction(this);
                }

                if (CONDITION_FISHING == this.condition)
                {
                    this.condition = CONDITION_NORMAL;
                }

                if (CharacterBase.fieldScene.fieldFishing.isActive)
                {
                    CharacterBase.fieldScene.fieldFishing.isActive = false;
                }

            }
            this.lastHp = this.statusNow.hp;

            // カメラが近すぎる時は、自分のPCを表示しない
            FieldCamera fieldCamera = CharacterBase.fieldScene.fieldCamera;
            // Hides the player's own model when the camera collides closer than PC_VISIBLE_LIMIT;
            // render still runs but skips base.render.
            if (CameraConfig.PC_VISIBLE_LIMIT > fieldCamera.distanceCollision)
            {
                this.isVisible = false;
            }
            else
            {
                if (!this.isVisible)
                {
                    this.isVisible = true;
                }
            }

            // Frames over the threshold are discarded: adding 4, 4 and 3 reaches 11, sends once,
            // and resets to 0, not 1.
            this.frameCount += Ellicia.gameThread.frameCount;

            if (10 <= this.frameCount)
            {
                this.frameCount = 0;

                bool isNewPosition = false;
                // The stored player position is compared and overwritten only when position or
                // facing changed; a Footstep is sent for a change, otherwise the argument-less set
                // call is made.
                if (FieldData.PLAYER_POSITION.x != this.position.getX() || FieldData.PLAYER_POSITION.y != this.position.getY() || FieldData.PLAYER_POSITION.z != this.position.getZ() || FieldData.PLAYER_POSITION.degree != this.degree)
                {
                    isNewPosition = true;

                    FieldData.PLAYER_POSITION.x = this.position.getX();
                    FieldData.PLAYER_POSITION.y = this.position.getY();
                    FieldData.PLAYER_POSITION.z = this.position.getZ();
                    FieldData.PLAYER_POSITION.degree = this.degree;
                }

                CharacterBase.fieldScene.periodicConnect.playerConditionSet.set(this.condition);
                if(this.mount == null)
                {
                    CharacterBase.fieldScene.periodicConnect.playerMountSet.set(0);
                }
                else
                {
                    CharacterBase.fieldScene.periodicConnect.playerMountSet.set(this.mount.master.id);
                }

                // 座標をSaveする
                if (isNewPosition)
                {
                    Footstep footstep = new Footstep();
                    footstep.x = this.position.getX();
                    footstep.y = this.position.getY();
                    footstep.z = this.position.getZ();
                    footstep.degree = this.degree;
                    footstep.isWarp = false;

                    CharacterBase.fieldScene.periodicConnect.playerSavePosition.set(footstep);
                }
                else
                {
                    CharacterBase.fieldScene.periodicConnect.playerSavePosition.set();
                }

                //騎乗チェック
                if (this.mount != null && !DebugConfig.isCheckOff)
                {
                    Item item = FieldData.PLAYER_ITEMBAG.findMasterId(this.mount.master.itemId);
                    if (item == null)
                    {
                        this.unmount();
                    }
                }
            }

            // Unlike the throttled block above, current status goes to periodicConnect every
            // frame.
            CharacterBase.fieldScene.periodicConnect.playerStatusSet.set(this.statusNow);

            //召喚チェック
            summonListCheck(CharacterBase.fieldScene);
        }

        /// <summary>
        /// The main player is never counted here.
        /// </summary>
        public override void Count(ref CharaCount cont)
        {
            return;
        }

        /// <summary>
        /// With no action running, the motion follows mounting, attack condition, fishing and
        /// movement: mounted uses mount tables, attack uses the weapon table, and fishing shows its
        /// wait motion only when standing still. With an action running, only the mount's motion is
        /// set while mounted, and the rider's mount wait when not moving. The model is drawn only
        /// after both model and motion are created, with the camera view transform and fog set and
        /// fog cleared afterwards.
        /// </summary>
        public override void render(com.tordetra.ui.graphics3d.Graphics3D g3d)
        {
            if (scriptData != null)
            {
                if (!scriptData.isView)
                {
                    return;
                }
            }

            // GM不可視状態の人が、GM通常状態の人を見ようとすると、PCを描画しない
            if (MasterData.GM_LEVEL > 0 && Configuration.GM_PC_DRAW != Configuration.ON)
            {
                return;
            }

            if (this.action == null)
            {
                PCMotion pcMotion = (PCMotion)this.motion;
                bool isMounting = false;
                if (this.isMountingAndCreated() == true)
                {
                    isMounting = true;
                }

                if (isMounting == true)
                {
                    pcMotion.set(PCMotion.TYPE_MOUNT);
                    if (isMove)
                    {
                        if (CONDITION_N_ATTACK == this.condition)
                        {
                            pcMotion.setActiveActionIndex(PlayerCharacter.Set_Mount_WaitMotion((PCModel)this.model));
                        }
                        else
                        {
                            pcMotion.setActiveActionIndex(MasterData.MOUNT_MOTION_TABLE.run);
                        }
                        this.mount.motion.setActiveActionIndex(this.mount.master.motionRun);
                    }
                    else
                    {
                        if (CONDITION_N_ATTACK == this.condition)
                        {
                            pcMotion.setActiveActionIndex(PlayerCharacter.Set_Mount_WaitMotion((PCModel)this.model));
                        }
                        else
                        {
                            pcMotion.setActiveActionIndex(MasterData.MOUNT_MOTION_TABLE.wait);
                        }
                        this.mount.motion.setActiveActionIndex(this.mount.master.motionWait);
                    }
                }
                else
                {
                    if (CONDITION_N_ATTACK == this.condition)
                    {
                        pcMotion.set(PCMotion.TYPE_WEAPON);
                        if (isMove)
                        {
                            pcMotion.setActiveActionIndex(pcMotion.weaponMotionTable.run);
                        }
                        else
                        {
                            pcMotion.setActiveActionIndex(pcMotion.weaponMotionTable.wait);
                        }
                    }
                    else if (CONDITION_FISHING == this.condition)
                    {
                        if (isMove)
                        {
                            pcMotion.set(PCMotion.TYPE_NORMAL);
                            pcMotion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.run);
                        }
                        else
                        {
                            pcMotion.set(PCMotion.TYPE_FISHING);
                            pcMotion.setActiveActionIndex(MasterData.FISHING_MOTION_TABLE.wait);
                        }
                    }
                    else
                    {
                        pcMotion.set(PCMotion.TYPE_NORMAL);
                        if (isMove)
                        {
                            pcMotion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.run);
                        }
                        else
                        {
                            pcMotion.setActiveActionIndex(MasterData.PC_MOTION_TABLE.wait);
                        }
                    }
                }
            }
            else
            {
                if (this.isMountingAndCreated() == true)
                {
                    PCMotion pcMotion = (PCMotion)this.motion;
                    if (isMove)
                    {
                        if (this.action is PCCastAction)
                        {
                            this.mount.motion.setActiveActionIndex(this.mount.master.motionWait);
                        }
                        else
                        {
                            this.mount.motion.setActiveActionIndex(this.mount.master.motionRun);
                        }
                    }
                    else
                    {
                        pcMotion.setActiveActionIndex(PlayerCharacter.Set_Mount_WaitMotion((PCModel)this.model));
                        this.mount.motion.setActiveActionIndex(this.mount.master.motionWait);
                    }
                }
            }

            if (this.model.isCreated() == false || this.motion.isCreatedAT() == false)
            {
                return;
            }

            g3d.setTransform(CharacterBase.fieldScene.fieldCamera.viewTransform);
            this.FogView(g3d);

            if (this.isVisible)
            {
                base.render(g3d);
            }

            g3d.setFog(null);
        }

        /// <summary>
        /// 移動方向ベクトルを計算する。
        /// </summary>
        public void move(FieldCamera fieldCamera, Target target)
        {
            // nextPos starts at the current position, so an early return leaves it unchanged.
            this.nextPos.set(this.position);

            // interval
            Vector3D intervalPos = null;
            float degreeBuffer = 0;

            // 行動中にターゲットへの追い詰め予約ならターゲットの位置を追い詰める
            if (this.action == null && this.reserveAction != null)
            {
                if (isSkillPursuitCheck())
                {
                    intervalPos = ((FieldAction)this.reserveAction).target.position;
                    this.isMove = true;
                }
                else
                {
                    // A reserved action that no longer needs pursuit is made normal so Update's
                    // promotion blocks can start it.
                    this.reserveAction.type = Action.TYPE_NORMAL;
                }

                MainPlayerCharacter.navi.Escape();
            }

            // ターゲットに対して攻撃予約なら、適正な距離になるまで対象に移動する
            if (intervalPos == null && this.isPursuitActionTarget && this.actionTarget != null && CharacterBase.TYPE_MONSTER == this.actionTarget.type && this.actionTarget.position != null)
            {
                MainPlayerCharacter.navi.Escape();
                // 攻撃適正距離を離れている場合は移動する
                if (!PCWeaponAttackAction.checkRange(this, (Monster)this.actionTarget))
                {
                    intervalPos = this.actionTarget.position;
                    this.isMove = true;
                }
            }

            // ターゲットに寄っていく
            if (intervalPos == null && this.pursuitTarget != null && this.pursuitTarget.position != null)
            {
                MainPlayerCharacter.navi.Escape();
                intervalPos = this.pursuitTarget.position;
                this.isMove = true;
            }

            if (AUTO_RUN_RUNNING == this.autoRunFlag)
            {
                this.isMove = true;

                if (!target.isLock)
                {
                    // While auto-running without a locked target, the left or right key turns the
                    // heading by the configured rotation speed scaled by frame time, less 2 times
                    // elapseTime over 100; right makes degreeBuffer negative, left positive, and
                    // the same offset rotates autoRunOrient below.
                    float rotateSpeed = CameraConfig.ROTATE_SPEEDS[Configuration.getValue(Configuration.ID_CAMERA_ROTATE_SPEED)] * Ellicia.gameThread.elapseTimeBySec;

                    if ((MOVE_RIGHT & this.keyMove) == MOVE_RIGHT)
                    {
                        degreeBuffer -= rotateSpeed - 2.0f * Ellicia.gameThread.elapseTime / 100.0f;
                        MainPlayerCharacter.navi.Escape();
                    }
                    else if ((MOVE_LEFT & this.keyMove) == MOVE_LEFT)
                    {
                        degreeBuffer += rotateSpeed - 2.0f * Ellicia.gameThread.elapseTime / 100.0f;
                        MainPlayerCharacter.navi.Escape();
                    }

                    this.degree += degreeBuffer;
                }
            }
            else if (0 != this.keyMove)
            {
                MainPlayerCharacter.navi.Escape();

                // Converts the input vector to an offset from the camera heading: dx 0, dy -1
                // gives Atan2(1, 0) minus pi/2 = 0, so degree = heading - 180; dx 1, dy 0 gives
                // -90 degrees, so degree = heading - 270. At AUTO_RUN_START the offset is forced
                // to 0.
                float diff_radian = (float)System.Math.Atan2(-this.dy, this.dx) - ((float)System.Math.PI / 2);
                if (AUTO_RUN_START == this.autoRunFlag)
                {
                    degreeBuffer = 0;
                }
                else
                {
                    degreeBuffer = diff_radian * 180 / (float)System.Math.PI;
                }

                this.degree = fieldCamera.heading + degreeBuffer - 180;
            }

            // Only one 360 step is applied per call, and exactly 360 is kept: 365 becomes 5, -10
            // becomes 350.
            if (this.degree > 360)
            {
                this.degree -= 360;
            }
            else if (this.degree < 0)
            {
                this.degree += 360;
            }

            if (!this.isMove)
            {
                return;
            }
            // Elapsed time is clamped to one second, so a long stall moves the player at most one
            // second's worth of distance.
            float elapseTimeBySec = Ellicia.gameThread.elapseTimeBySec;
            if (elapseTimeBySec > 1.0f)
            {
                elapseTimeBySec = 1.0f;
            }
            float multiply = (this.mount != null) ? this.mount.master.speedMultiply : 0.0f;

            // Distance for this frame, consumed later by checkCollilsion as unit steps. The move
            // speed is read per mille and a mount adds its multiplier: moveSpeed 1000, no mount,
            // speedMagnificate 1 and 0.5 seconds give RUNNING_SPEED times 0.5.
            this.rsf = CharacterConfig.RUNNING_SPEED * ((this.actionStatus.battleStatus.moveSpeed / 1000.0f) + multiply) * this.speedMagnificate * elapseTimeBySec;
            if (intervalPos != null)
            {
                // Within one unit of the target position the player stops and returns, leaving
                // nextPos at the current position; otherwise it faces the target and heads
                // straight for it.
                VectorUtil.sub(this.orient, intervalPos, this.nextPos);
                if (1 > VectorUtil.get3DLength(this.orient))
                {
                    this.isMove = false;
                    return;
                }

                this.degree = VectorUtil.get2DDegree(this.nextPos, intervalPos);

                this.orient.normalize();
            }
            else if (AUTO_RUN_RUNNING == this.autoRunFlag)
            {
                //cameraが特定のPCをロック中
                if (target.isLock && target.character != null)
                {
                    if (target.character.position == null)
                    {
                        target.character = null;
                        target.isLock = false;
                    }
                    else
                    {
                        VectorUtil.sub(this.autoRunOrient, target.character.position, this.position);
                        this.autoRunOrient.normalize();
                    }
                }
                else
                {
                    this.autoRunOrient.normalize();
                    this.rotateTransform.setIdentity();
                    this.rotateTransform.rotate(0, 1, 0, degreeBuffer * (float)System.Math.PI / 180.0f);
                    this.rotateTransform.transPosition(this.autoRunOrient, this.autoRunOrient);
                }
                this.orient.set(this.autoRunOrient);
            }
            else
            {
                // Manual steering starts from the camera-to-player direction in the XZ plane, or
                // from the player-to-locked-target direction, falling back to camera forward when
                // the player stands on the target. The key offset in degreeBuffer then rotates it,
                // so an offset of -90 turns camera-forward by 90 degrees clockwise about Y.
                if (target.isLock && target.character != null)
                {
                    if (target.character.position == null)
                    {
                        target.character = null;
                        target.isLock = false;
                    }
                    else
                    {
                        VectorUtil.sub(this.orient, target.character.position, this.position);
                        if (0 == VectorUtil.get3DLength(this.orient))
                        {
                            this.orient.set(this.position.getX() - fieldCamera.position.getX(), 0, this.position.getZ() - fieldCamera.position.getZ());
                        }
                    }
                }
                else
                {
                    this.orient.set(this.position.getX() - fieldCamera.position.getX(), 0, this.position.getZ() - fieldCamera.position.getZ());
                }
                this.orient.normalize();
                this.rotateTransform.setIdentity();
                this.rotateTransform.rotate(0, 1, 0, degreeBuffer * (float)System.Math.PI / 180.0f);
                this.rotateTransform.transPosition(this.orient, this.orient);
            }

            // The first moving frame after auto-run starts captures the current direction as the
            // auto-run heading.
            if (AUTO_RUN_START == this.autoRunFlag)
            {
                this.autoRunOrient.set(this.orient);
                this.autoRunFlag = AUTO_RUN_RUNNING;
            }

            // Only X and Z are scaled to the frame distance; checkCollilsion renormalizes orient
            // and uses rsf itself.
            this.orient.setX(this.orient.getX() * this.rsf);
            this.orient.setZ(this.orient.getZ() * this.rsf);

            this.nextPos.setX(this.position.getX() + this.orient.getX());
            this.nextPos.setZ(this.position.getZ() + this.orient.getZ());
        }

        /// <summary>
        /// 次の座標の高さが今の高さと近い場合はtrueを返す
        /// </summary>
        /// <param name="dist">二つの高さの差</param>
        /// <returns>判定</returns>
        private bool isCheckMove(float dist)
        {
            // Accepts a step only when the new height is nonzero, not within 0.01 of 255 *
            // HEIGHTMAP_ACCURACY, and differs from the previous height by less than
            // CHARACTER_DUMP_RANGE in either direction.
            if (0 != this.hMapY && !this.checkFloat(255 * FieldConfig.HEIGHTMAP_ACCURACY, this.hMapY, 0.01f) && dist < FieldConfig.CHARACTER_DUMP_RANGE && dist > -FieldConfig.CHARACTER_DUMP_RANGE)
            {
                return true;
            }
            return false;
        }

        public override CharacterBase.RENDER_STATE ViewCheck(ref CharaViewChackCount Count)
        {
            // The main player always passes this visibility check.
            return CharacterBase.RENDER_STATE.DROW;
        }

        private bool checkFloat(float a, float b, float min)
        {
            if (System.Math.Abs(a - b) <= min)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks rsf in steps of at most one unit along the normalized orient, checking terrain
        /// height at each step. rsf 2.5 gives steps of 1, 1 and 0.5, then a final pass that snaps Y
        /// with getHeightEx and returns. Each step tries the full diagonal, then the ignore flag,
        /// then X alone, then Z alone; if all fail the player stays put for that step, so blocked
        /// diagonals slide along walls.
        /// </summary>
        public void checkCollilsion(Heightmap hmap)
        {
            this.orient.normalize();

            while (true)
            {
                if (0 >= this.rsf)
                {
                    this.position.setY(hmap.getHeightEx(this.position.getX(), this.position.getZ(), this.lastHMapY, FieldConfig.CHARACTER_DUMP_RANGE));
                    return;
                }
                else if (1 < this.rsf)
                {
                    // rsf is consumed here while orient keeps unit length, so this step moves one
                    // unit.
                    this.rsf--;
                }
                else
                {
                    this.orient.normalize();
                    // The last partial step scales the unit direction to the remainder and zeroes
                    // rsf so the next pass settles height and returns.
                    this.orient.set(this.orient.getX() * this.rsf, this.orient.getY() * this.rsf, this.orient.getZ() * this.rsf);
                    this.rsf = 0;
                }

                //次の移動先を取得

                float posX = this.position.getX();
                float vecX = this.orient.getX();
                float posZ = this.position.getZ();
                float vecZ = this.orient.getZ();
                // Heightmap lookups use truncated integer coordinates: 10.7 plus 0.5 reads cell
                // 11.
                int nextNowPosX = (int)(posX + vecX);
                int nextNowPosZ = (int)(posZ + vecZ);
                this.hMapY = hmap.getHeight(nextNowPosX, nextNowPosZ);

                float dist = this.hMapY - this.lastHMapY;
                if (Ellicia.isDebug)
                {
                    DebugInfo.getInstance().nextHeight = this.hMapY;
                }
                if (this.isCheckMove(dist))
                {
                    this.position.set(this.position.getX() + this.orient.getX(), this.hMapY, this.position.getZ() + this.orient.getZ());
                    this.lastHMapY = this.hMapY;
                }
                else if (this.ignoreCollisionFlag)
                {
                    // 無視フラグ立ってたら高さ維持して移動してよし
                    this.hMapY = this.lastHMapY;
                    this.position.set(this.position.getX() + this.orient.getX(), this.hMapY, this.position.getZ() + this.orient.getZ());
                }
                else
                {
                    // X軸移動の当たり判定
                    this.hMapY = hmap.getHeight((int)(this.position.getX() + this.orient.getX()), (int)this.position.getZ());
                    dist = this.hMapY - this.lastHMapY;
                    if (this.isCheckMove(dist))
                    {
                        this.position.set(this.position.getX() + this.orient.getX(), this.hMapY, this.position.getZ());
                        this.lastHMapY = this.hMapY;
                    }
                    else
                    {
                        // Z軸移動の当たり判定
                        this.hMapY = hmap.getHeight((int)this.position.getX(), (int)(this.position.getZ() + this.orient.getZ()));
                        dist = this.hMapY - this.lastHMapY;
                        if (this.isCheckMove(dist))
                        {
                            this.position.set(this.position.getX(), this.hMapY, this.position.getZ() + this.orient.getZ());
                            this.lastHMapY = this.hMapY;
                        }
                    }
                }
                this.ignoreCollisionFlag = false;
            }
        }
        /// <summary>
        /// Carries each remaining timer over to the incoming buff with the same id, so a refreshed
        /// list does not restart running buffs; the new array must not be null. realLevel then
        /// resets to the base level and each level-penalty buff recomputes it, the last one
        /// winning: level 50 times scale 0.6 gives 30, and on a field with sync level 31 a result
        /// of 30 is raised to 31. On such fields, equipment that checkUsableEquipments reports
        /// unusable is noted with a system chat message.
        /// </summary>
        public void setBuff(FieldScene fs, Buff[] buffs)
        {
            if (this.buffs != null)
            {
                for (int i = 0; i < this.buffs.Length; i++)
                {
                    for (int j = 0; j < buffs.Length; j++)
                    {
                        if (this.buffs[i].id == buffs[j].id)
                        {
                            buffs[j].time = this.buffs[i].time;
                        }
                    }
                }
            }

            this.buffs = buffs;

            FieldData.PLAYER_BASELEVEL.realLevel = FieldData.PLAYER_BASELEVEL.level;
            for (int i = 0; i < this.buffs.Length; i++)
            {
                if (MasterBuff.TYPE_LEVEL_PENALTY == this.buffs[i].getMstBuff().type)
                {
                    FieldData.PLAYER_BASELEVEL.realLevel = (int)(FieldData.PLAYER_BASELEVEL.level * this.buffs[i].scale);
                    if (fs != null && fs.field != null && fs.field.master != null && fs.field.master.fieldSyncLv >= 1)
                    {
                        if (FieldData.PLAYER_BASELEVEL.realLevel == fs.field.master.fieldSyncLv - 1)
                        {
                            FieldData.PLAYER_BASELEVEL.realLevel = fs.field.master.fieldSyncLv;
                        }

                        PCModel model = (PCModel)this.model;
                        if (model.checkUsableEquipments(fs) == true)
                        {
                            Tools.trace("one or more Equipments , can't be equipping");

                            FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "補正後のLvで装備出来ない装備が外れました。", ChatLog.TYPE_SYSTEM));
                        }
                    }
                }
            }

            this.changeStatus.setGroup(this.buffs);
        }

        /// <summary>
        /// Keeps only the highest-level resurrection offer; an equal or lower level leaves the
        /// existing data.
        /// </summary>
        public void setResurrection(int level, int buffId, float scale)
        {
            if (this.resurrectionData == null || level > this.resurrectionData.level)
            {
                this.resurrectionData = new ResurrectionData();
                this.resurrectionData.level = level;
                this.resurrectionData.buffId = buffId;
                this.resurrectionData.scale = scale;
            }
        }

        /// <summary>
        /// Refused while mounted or while any action is reserved; otherwise the emotion is reserved
        /// and Update starts it once it is ready.
        /// </summary>
        public bool playEmotion(sbyte type)
        {
            if (this.isMounting())
            {
                return false;
            }

            if (this.reserveAction != null)
            {
                return false;
            }

            this.reserveAction = EmotionAction.createInstance(this, type);
            return true;
        }

        /// <summary>
        /// バフ行動
        /// </summary>
        /// <param name="fs">FieldScene</param>
        public void setSpecialBuff(FieldScene fs, int execute)
        {
            // 特殊効果スキルの実行
            for (int i = 0; i < this.actionStatus.specialBuffs.Length; i++)
            {
                // Each special buff whose master matches this execute timing and targets the PC
                // rolls its odds plus the battle special-buff bonus against nextInt(100): odds 20
                // plus bonus 10 passes on draws below 30.
                if (this.actionStatus.specialBuffs[i] != null && this.actionStatus.specialBuffs[i].odds != 0 && this.actionStatus.specialBuffs[i].getMst().execute == execute && this.actionStatus.specialBuffs[i].getMst().target == MasterSkill.TARGET_PC && (this.actionStatus.specialBuffs[i].odds + this.actionStatus.battleStatus.specialBuff) > GameThread.random.nextInt(100))
                {
                    // バフデータ
                    MasterBuff mstBuff = this.actionStatus.specialBuffs[i].getMst().getMstBuff();
                    // レジストの計算
                    float resist = 0;
                    if (MasterBuff.RESIST_NON != mstBuff.resistType)
                    {
                        int statusParam = 0;
                        // 各ステータスによる変動
                        if (MasterBuff.RESIST_STR == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.str;
                        }
                        else if (MasterBuff.RESIST_DEX == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.dex;
                        }
                        else if (MasterBuff.RESIST_INT == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.inte;
                        }
                        else if (MasterBuff.RESIST_VIT == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.vit;
                        }
                        else if (MasterBuff.RESIST_AGI == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.agi;
                        }
                        else if (MasterBuff.RESIST_LUK == mstBuff.resistType)
                        {
                            statusParam = this.actionStatus.baseStatus.luk;
                        }
                        // Resist grows 0.006 per point above 30 in the chosen stat and goes
                        // negative below it, which raises the chance. With the stat at 80, resist
                        // is 0.3, and a buff with odds 50 lands when nextFloat is below 0.5 times
                        // 0.7 = 0.35. From 197 upward resist reaches 1 and the buff can never
                        // land.
                        resist = (statusParam - 30) * 0.006f;
                    }

                    if (1 > resist && mstBuff.odds * 0.01f * (1 - resist) > GameThread.random.nextFloat())
                    {
                        Buff buff = new Buff();
                        buff.id = mstBuff.id;
                        buff.scale = 1;
                        buff.isDelete = false;
                        // The buff is sent to the server through periodicConnect, not added to
                        // buffs here.
                        fs.periodicConnect.playerBuffSet.set(buff);
                    }
                }
            }
        }

        /// <summary>
        /// The guild role maps myData.type 2 to post 1 and type 3 to post 2, anything else to 0;
        /// alliance is 1 when the guild is in any society. The name is drawn in white.
        /// </summary>
        public override com.tordetra.ui.Image createNameLabel() {
            string guildName = null;
            int post = 0;
            int alliance = 0;
            if (FieldData.GUILD.data != null) {
                guildName = FieldData.GUILD.data.name;
                if (FieldData.GUILD.data.myData.type == 2) {
                    post = 1;
                }
                if (FieldData.GUILD.data.myData.type == 3)
                {
                    post = 2;
                }

                if (FieldData.GUILD.isInAnySociety()) {
                    alliance = 1;
                }
            }
            return ImageManager.createName(this.name, com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255), guildName, post, alliance);
        }

        // ==========================================================
        /// <summary>
        /// MyPet(ミニオン)の現在召喚数を取得
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public int countMinion(FieldScene fs)
        {
            return fs.listSummonedMonster.Count;
        }

        /// <summary>
        /// MyPetの召喚予約している数
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public int countReservedMinion(FieldScene fs)
        {
            // Counts every occupied slot, dismiss requests included, so pending dismissals also
            // count against the summon cap in summonMinion.
            int reservedMinionCount = 0;
            for (int i = 0; i < this.summonReservationList.Length; i++)
            {
                if (summonReservationList[i] != null)
                {
                    reservedMinionCount++;
                }
            }
            return reservedMinionCount;
        }

        /// <summary>
        /// このPCが召喚したMyPetの一意的なIndexをサーチする
        /// 0～ImmediateEffectConfig.valMinionMaxMonthlyCourse-1の値の中で空いているものを召喚数から探して返す
        /// Index数字は召喚する度に一意的なIndexを返す
        /// gameServerSummonIdとは別!
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public int getSummonIndex(FieldScene fs)
        {
            // Returns the lowest index not held by a summoned monster or a reservation: with 0
            // summoned and 1 reserved it returns 2. It returns -1 when every index up to
            // valMinionMaxMonthlyCourse is taken.
            Tools.trace("search blank summon index");

            int result = -1;
            for (int i = 0; i < ImmediateEffectConfig.valMinionMaxMonthlyCourse; i++)
            {
                Tools.trace("checking summonIndex l");
                bool usingFlag = false;

                //召喚済みリストから範囲内検索
                foreach (SummonedMonster s in fs.listSummonedMonster)
                {
                    if ((s != null) && (s.summonIndex == i))
                    {
                        Tools.trace("the number (" + i + ") has been using in summonedMonster");
                        usingFlag = true;
                        break;
                    }
                }

                //召喚予約番号使用中でないこと
                if (usingFlag == false)
                {
                    for (int k = 0; k < this.summonReservationList.Length; k++)
                    {
                        if (summonReservationList[k] != null && summonReservationList[k].summonIndex == i)
                        {
                            Tools.trace("the number (" + i + ") has been using in summonedReservationList");
                            usingFlag = true;
                            break;
                        }
                    }
                }

                if (usingFlag == false)
                {
                    result = i; //使用中でないことが確定
                    break;
                }
            }

            Tools.trace("next summonIndex=" + result);

            return result;
        }

        /// <summary>
        /// MyPetを召喚予約する
        /// </summary>
        /// <param name="fs">FieldScene</param>
        /// <param name="masterMobId">召喚するモンスター(ミニオン)のマスターID</param>
        /// <param name="skillLvScale">召喚主のスキルレベルとのスケール値</param>
        /// <param name="lifeTimeSec">召喚から再召喚まで経過する時間(0の場合、無限)</param>
        /// <param name="fromScriptFlag">召喚のためにスクリプトから来たかのフラグ</param>
        /// <returns>成功ならtrue</returns>
        public bool summonMinion(FieldScene fs, int masterMobId, float skillLvScale, int lifeTimeSec, bool fromScriptFlag)
        {
            // The cap depends on the course and counts summoned plus reserved minions: with a cap
            // of 2, one summoned and one reserved, the request is refused. A true result means
            // only that a reservation was queued; summonListCheck sends the packet.
            int using_max = 0;
            if (MasterData.checkMonthlyCourseOneOrMore())
            {
                using_max = ImmediateEffectConfig.valMinionMaxMonthlyCourse;
            }
            else
            {
                using_max = ImmediateEffectConfig.valMinionMaxFreeCourse;
            }

            if (fs.pc.countMinion(fs) + fs.pc.countReservedMinion(fs) >= using_max)
            {
                Tools.trace("can't summon any more!");
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
                    FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, "これ以上呼び出せない。", ChatLog.TYPE_SYSTEM));
                }
                return false;
            }

            //サーバから発行された固有IDとは関係なく、クライアント側で管理する召喚番号の取得
            int thisPCSummonIndex = getSummonIndex(fs);
            bool sendPacketFlag = false;
            if (thisPCSummonIndex != -1)
            {
                for (int i = 0; i < this.summonReservationList.Length; i++)
                {
                    if (summonReservationList[i] == null)
                    {
                        sendPacketFlag = true;
                        summonReservationList[i] = new SummonReservationList();
                        summonReservationList[i].monsterId = masterMobId;
                        summonReservationList[i].summonIndex = thisPCSummonIndex;
                        summonReservationList[i].skillLvScale = skillLvScale;
                        summonReservationList[i].lifeTimeSec = lifeTimeSec;
                        summonReservationList[i].calledFromScriptFlag = fromScriptFlag;
                        break;
                    }
                }
            }

            return sendPacketFlag;
        }

        /// <summary>
        /// MyPetを払う(Dismiss)
        /// </summary>
        /// <param name="fs">FieldScene</param>
        /// <param name="_summonedMonster">払うmob</param>
        /// <returns>成功ならtrue</returns>
        public bool dismmonMinion(FieldScene fs, SummonedMonster _summonedMonster)
        {
            // Queues a dismiss entry in the first free slot and returns false, queuing nothing,
            // when every slot is taken.
            bool sendPacketFlag = false;
            for (int i = 0; i < this.summonReservationList.Length; i++)
            {
                if (summonReservationList[i] == null)
                {
                    sendPacketFlag = true;
                    this.summonReservationList[i] = new SummonReservationList();
                    this.summonReservationList[i].summonedMonster = _summonedMonster;
                    this.summonReservationList[i].disummonFlag = true;
                    break;
                }
            }

            return sendPacketFlag;
        }

        /// <summary>
        /// 召喚予約リストを先頭から順にループ更新へかける。
        /// 更新が成功したものから削除していく
        /// </summary>
        /// <param name="fs"></param>
        public void summonListCheck(FieldScene fs)
        {
            //主人公処理用召喚リストを探索
            SummonReservationList summonNowSetting = null;
            // Only the first occupied slot is processed per call, so requests are serialized: a
            // later entry waits until the one before it is removed on success.
            int mainPCIndex = -1;
            for (int i = 0; i < this.summonReservationList.Length; i++)
            {
                if (summonReservationList[i] != null)
                {
                    summonNowSetting = summonReservationList[i];
                    mainPCIndex = i;
                    break;
                }
            }

            //サーチしたのに終了していたらreturn
            if (summonNowSetting == null)
            {
                return;
            }

            // This class moves progress from BEFORE_SEND to WAIT and back to BEFORE_SEND on
            // failure; it never sets PROGRESS_RECEIVED_RESULT or connectionResult itself, and both
            // are public fields.
            switch (summonNowSetting.progress)
            {
                case SummonReservationList.PROGRESS_BEFORE_SEND_PACKET:

                    //マスターに登録があるかサーチ
                    MasterMonster masterMonster = MasterData.masterMonster(summonNowSetting.monsterId);

                    if (!summonNowSetting.disummonFlag) //召喚
                    {
                        // Without master data the request is made and the same entry is retried on
                        // the next frame.
                        if (masterMonster == null)
                        {
                            fs.periodicConnect.requestMonsterMasterData(summonNowSetting.monsterId);
                            return;
                        }

                        Vector3D minionPlaceAtPos = new Vector3D(fs.pc.position);

                        // The SummonedMonster is created once and reused when a failed send is
                        // retried.
                        if (summonNowSetting.summonedMonster == null)
                        {
                            //生成
                            summonNowSetting.summonedMonster = new SummonedMonster(masterMonster, fs.pc.getMinionId(summonNowSetting.summonIndex), minionPlaceAtPos, 0, summonNowSetting.summonIndex, summonNowSetting.skillLvScale, summonNowSetting.lifeTimeSec);
                        }

                        PlayerSummonSet impact = new PlayerSummonSet(summonNowSetting, false);
                        NetworkThread.gameServerTCPConnector.add(impact);
                    }
                    else //払う
                    {
                        PlayerSummonSet disSummonImpact = new PlayerSummonSet(summonNowSetting, true);
                        NetworkThread.gameServerTCPConnector.add(disSummonImpact);
                    }

                    summonNowSetting.progress = SummonReservationList.PROGRESS_WAIT_RECEIVE_PACKET;
                    break;
                case SummonReservationList.PROGRESS_WAIT_RECEIVE_PACKET:
                    Tools.trace("waiting....");
                    break;
                case SummonReservationList.PROGRESS_RECEIVED_RESULT:

                    //パケットによる結果受取りは成功
                    if (summonNowSetting.connectionResult)
                    {
                        Tools.trace("summon packet success");
                        if (!summonNowSetting.disummonFlag)
                        {
                            //召喚
                            //モンスターリストに入れる
                            fs.listSummonedMonster.Add(summonNowSetting.summonedMonster);

                            //キャラクターリストに入れる
                            fs.allCharacterList.add(summonNowSetting.summonedMonster);

                            if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                            {
                                FieldData.CHAT.addLog(fs, ChatLog.createMessageLog(null, summonNowSetting.summonedMonster.name + "を呼び出した。", ChatLog.TYPE_SYSTEM));
                            }
                        }
                        else
                        {
                            summonNowSetting.summonedMonster.delete(fs);
                        }

                        //スクリプトからのコマンドならば、処理結果をスクリプト処理に返す
                        if (summonNowSetting.calledFromScriptFlag)
                        {
                            ScriptDialog scriptDialog = fs.dialog.getScriptDialogInstance();
                            if (scriptDialog != null)
                            {
                                scriptDialog.getCurrentScript().setSummonResult(true);
                            }
                        }

                        //処理成功で終了したらリストから削除
                        if (mainPCIndex >= 0)
                        {
                            this.summonReservationList[mainPCIndex] = null;
                        }
                    }
                    else
                    {
                        Tools.trace("summon packet failed");
                        // A failed result resends on the next frame, keeping the same slot, summon
                        // index and monster.
                        summonNowSetting.progress = SummonReservationList.PROGRESS_BEFORE_SEND_PACKET;
                    }
                    break;
            }
        }

        //召喚済みリストではなく、予約リストのクラスである
        public class SummonReservationList
        {
            public int monsterId;
            public int summonIndex = -1;
            public float skillLvScale;
            public int lifeTimeSec;

            public int progress;
            public const int PROGRESS_BEFORE_SEND_PACKET = 0;
            public const int PROGRESS_WAIT_RECEIVE_PACKET = 1;
            public const int PROGRESS_RECEIVED_RESULT = 2;

            public bool connectionResult;

            /// <summary>
            /// 召喚後のクラスだが、バグで予約リストに申請が残り、
            /// 残り続ける通信を行うために１回しか結果を受けられないので、
            /// これをもって生存フラグとする
            /// </summary>
            public SummonedMonster summonedMonster;

            /// <summary>
            /// 払うためのフラグ
            /// </summary>
            public bool disummonFlag = false;

            /// <summary>
            /// スクリプトからのコマンド召喚フラグ
            /// </summary>
            public bool calledFromScriptFlag = false;
        }

        private SummonReservationList[] summonReservationList;

        //Ｍｙペット攻撃先ＩＤ
        public string minionAttackTargetId = null;

        //ここまでSummonedMonster参照系の関数
        //==============================
        public void setMinionAttackTarget(CharacterBase targetCharacter)
        {
            if (targetCharacter == null)
            {
                return;
            }
            else if (targetCharacter.type == CharacterBase.TYPE_MONSTER && targetCharacter.subType == 3)
            {
                this.minionAttackTargetId = targetCharacter.id;
            }
        }

        public void clearMinionAttackTarget()
        {
            this.minionAttackTargetId = null;
        }

        /// <summary>
        /// Every repelling minion stops repelling, and those still in attack condition go back to
        /// wandering with no target; then the shared attack target is cleared and every minion's
        /// destination is reset.
        /// </summary>
        public void minionAbortAttacking(FieldScene fs)
        {
            foreach (SummonedMonster s in fs.listSummonedMonster)
            {
                if (s != null && s.isRepulse == true)
                {
                    //これ解除しとかないとまたMyPET戦闘に戻る
                    s.isRepulse = false;

                    if (s.condition == SummonedMonster.CONDITION_ATTACK)
                    {
                        //攻撃モーションに移行していない場合
                        s.condition = SummonedMonster.CONDITION_WANDER;
                        s.targetId = null;

                        s.clearDestinationPos();
                    }
                }
            }

            clearMinionAttackTarget();
            minionMoveInit(fs);
        }

        public void minionMoveInit(FieldScene fs)
        {
            foreach (SummonedMonster s in fs.listSummonedMonster)
            {
                if (s != null)
                {
                    s.clearDestinationPos();
                }
            }
        }

        /// <summary>
        /// A dismiss request is queued for each minion while reservation slots remain, and the
        /// summoned list is emptied at once without waiting for the server results.
        /// </summary>
        public void deleteAllSummonedMonster(FieldScene fs)
        {
            foreach (SummonedMonster s in fs.listSummonedMonster)
            {
                if (s != null)
                {
                    fs.pc.dismmonMinion(fs, s);
                }
            }

            fs.listSummonedMonster.Clear();
        }


        /// <summary>
        /// Mステ -> データ参照 -> モンスター -> データ参照 -> 受ダメ
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="totalDamage"></param>
        /// <returns>ミニオンダメージ:プレイヤーダメージ</returns>
        public int getSharedDamageWithMinions(FieldScene fs, int totalDamage)
        {
            // Zero damage returns 0 immediately; a max of 0 sends all damage to the player.
            if (totalDamage == 0)
            {
                return 0;
            }

            int resultPlayerDamage = 0;

            int minionReceiveDamagePercentMax = ImmediateEffectConfig.minionTakeDamagePercentMax;
            if (minionReceiveDamagePercentMax > 100)
            {
                minionReceiveDamagePercentMax = 100;
            }

            if (minionReceiveDamagePercentMax == 0)
            {
                return totalDamage;
            }

            Tools.trace("getSharedDamageWithMinions() start");
            Tools.trace("totalDamage=" + totalDamage);

            int allMinionReceiveDamagePercentSum = 0; //重みの合計
            foreach (SummonedMonster s in fs.listSummonedMonster)
            {
                int receivePercent = 0;
                if (s != null)
                {
                    if (s.master.minionAdditionalData != null)
                    {
                        receivePercent = s.master.minionAdditionalData.damageReceiveRate;
                    }
                    allMinionReceiveDamagePercentSum += receivePercent;
                }
            }

            Tools.trace("minionReceiveDamagePercentMax=" + minionReceiveDamagePercentMax);
            Tools.trace("all minion take damage percent=" + allMinionReceiveDamagePercentSum);

            //重みの和が100%以上なら補正
            int minionReceiveMulNum;
            // When the minions' combined rates exceed the cap they are scaled down proportionally.
            // With cap 50 and rates 40 and 60, the multiplier is 5000 / 100 = 50, giving 20 and 30
            // percent; 200 damage then yields 40 and 60 to the minions and 100 to the player.
            if (allMinionReceiveDamagePercentSum > minionReceiveDamagePercentMax && allMinionReceiveDamagePercentSum != 0)
            {
                minionReceiveMulNum = (minionReceiveDamagePercentMax * 100) / allMinionReceiveDamagePercentSum;
            }
            else
            {
                minionReceiveMulNum = 100;
            }
            Tools.trace("minionReceiveMulNum=" + minionReceiveMulNum);

            int sumMinionReceiveDamage = 0;
            foreach (SummonedMonster s in fs.listSummonedMonster)
            {
                if (s != null)
                {
                    int receivePercent = 0;
                    if (s.master.minionAdditionalData != null)
                    {
                        receivePercent = s.master.minionAdditionalData.damageReceiveRate;
                    }
                    // The multiplication is done in long before dividing, so large damage values
                    // do not overflow in the intermediate product.
                    long actualReceivePercent = ((long)receivePercent * minionReceiveMulNum) / 100;

                    Tools.trace("receiveDamagePercent=" + receivePercent);
                    Tools.trace("actualReceivePercent=" + actualReceivePercent);

                    int receiveDamage = (int)((totalDamage * actualReceivePercent) / 100);
                    s.statusNow.hp += receiveDamage;
                    sumMinionReceiveDamage += receiveDamage;

                    Tools.trace("minion take damage=" + receiveDamage);
                }
            }

            resultPlayerDamage = totalDamage - sumMinionReceiveDamage;

            //通常状態と区別するために０はダメージ－１表現とする
            if (resultPlayerDamage == 0)
            {
                resultPlayerDamage = -1;
            }

            Tools.trace("player take damage=" + resultPlayerDamage);

            return resultPlayerDamage;
        }
    }
}
