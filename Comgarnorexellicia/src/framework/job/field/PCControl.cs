/*
 * Per-frame control job for the main player character. onExecute first clears the movement fields,
 * then returns early for long frames, locked control, open menus or dialogs, conditions 6 and 3,
 * fishing and a pending auto-navigation prompt. Otherwise it turns stick input into dx, dy and
 * keyMove direction bits, applies auto-run, double-click run, status and condition overrides,
 * shows smartphone UI flags for the target, and dispatches action keys. actionStart decides what
 * acting on the current target means and is shared by key 20 (mode 0), virtual key 21 (mode 1) and
 * actionByTouch (mode 2).
 */
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.action;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using Vector3D = com.tordetra.ui.util3d.Vector3D;
namespace com.garnorex.ellicia.framework.job.field
{
    using Job = com.garnorex.ellicia.framework.job.Job;
	
	/// <summary>
	/// Holds only the scene reference, so all the state it reads and writes lives on the player,
	/// the target and the scene.
	/// </summary>
	public class PCControl : Job
	{
		public System.String errorName()
		{
			return "PCControl";
		}
		
		public PCControl(FieldScene fs)
		{
			fieldScene = fs;
		}
		
		public  bool onExecute(GameThread gt)
		{
            // A frame with elapseTime above 1000 is skipped before the reset below, so the
            // player's movement fields keep their previous values for that frame.
            if (1000 < Ellicia.gameThread.elapseTime)
            {
                return true;
            }
            MainPlayerCharacter pc = fieldScene.pc;
            Target target = fieldScene.target;
            // Cleared on every frame, so that every early return below leaves the player with no
            // movement input.
            pc.keyMove = 0;
            pc.isMove = false;
            pc.dx = 0;
            pc.dy = 0;
            if (fieldScene.checkLockingControl())
            {
                return true;
            }
            // An open field menu or dialog takes over input, and movement stays cleared.
            if (fieldScene.fieldMenu.isActive || (fieldScene.dialog.isActive()))
            {
                return true;
            }
            // Condition 6 or fishing cancels auto-run (the flag goes back to 1), pursuit and the
            // action target, and shows UI flag 34.
            if (6 == pc.condition || fieldScene.fieldFishing.isActive)
            {
                pc.autoRunFlag = 1;
                pc.pursuitTarget = null;
                pc.actionTarget = null;
                pc.isPursuitActionTarget = false;
                SmartphoneUIFlag.show(34);
                return true;
            }
            if (3 == pc.condition)
            {
                // In condition 3, key 20 clears the scene's dialogs and adds a FieldDeadDialog;
                // movement stays cleared either way.
                if (Key.isKeyPush(20))
                {
                    fieldScene.dialog.clear();
                    FieldDeadDialog deadDialog = new FieldDeadDialog(fieldScene);
                    deadDialog.create();
                    fieldScene.dialog.add(deadDialog);
                }
                pc.autoRunFlag = 1;
                pc.pursuitTarget = null;
                pc.actionTarget = null;
                pc.isPursuitActionTarget = false;
                return true;
            }
            // When navigation run is ON and the navigator can search, a non-null goal more than 5
            // units from the player opens a confirmation dialog and skips movement for this frame.
            if (Configuration.ON == Configuration.getValue(Configuration.ID_NAVIGATION_RUN) && com.garnorex.ellicia.character.MainPlayerCharacter.navi != null && com.garnorex.ellicia.character.MainPlayerCharacter.navi.NowCanSearch)
            {
                Vector3D goal = GuideArrow.GetAimPosition();
                if (goal != null && (fieldScene.pc.position - goal).GetLength() > 5f)
                {
                    FieldDialog_NaviInfo naviInfoDialog = new FieldDialog_NaviInfo(fieldScene);
                    naviInfoDialog.create("ｵｰﾄﾅﾋﾞｹﾞｰｼｮﾝを\n開始しますか？");
                    fieldScene.dialog.add(naviInfoDialog);
                    return true;
                }
            }
            // In rotate camera mode, horizontal stick input never sets dx, and vertical input is
            // read here only while the macro box is closed.
            if (Configuration.CAMERA_MODE_ROTATE == Configuration.PARAMETERS[Configuration.ID_CAMERA_MODE - 1].value)
            {
                if (!fieldScene.fieldMacroBox.isActive)
                {
                    if (ButtonManager.isStickgripped())
                    {
                        pc.dx = 0;
                        if (ButtonManager.stickY() == 0)
                        {
                            pc.dy = 0;
                        }
                    }
                    if (0 < ButtonManager.stickY())
                    {
                        // Moving forward (keyMove bit 1) is blocked while a target is locked
                        // within LOCK_NEAR_LIMIT; moving back (bit 2) is always allowed.
                        if (!target.isLock || target.lockDistance > Target.LOCK_NEAR_LIMIT)
                        {
                            pc.dy = ButtonManager.stickMoveY();
                            pc.keyMove |= 1;
                            pc.isMove = true;
                        }
                    }
                    if (0 > ButtonManager.stickY())
                    {
                        pc.dy = ButtonManager.stickMoveY();
                        pc.keyMove |= 2;
                        pc.isMove = true;
                    }
                }
            }
            else
            {
                // In the other camera mode, a negative stickX sets bit 4 and a positive one sets
                // bit 8, but only when stickMoveX is non-zero. Stick up-left therefore gives
                // keyMove 1 | 4 = 5 once the vertical part below has run.
                int horizonState = ButtonManager.stickX();
                int horizonValue = ButtonManager.stickMoveX();
                if (horizonState < 0)
                {
                    if (horizonValue != 0)
                    {
                        pc.dx = horizonValue;
                        pc.keyMove |= 4;
                        pc.isMove = true;
                    }
                }
                else
                {
                    if (0 < horizonState)
                    {
                        if (horizonValue != 0)
                        {
                            pc.dx = horizonValue;
                            pc.keyMove |= 8;
                            pc.isMove = true;
                        }
                    }
                }
                // While the stick is held but centred horizontally, dx still takes stickMoveX.
                if (ButtonManager.stickX() == 0 && ButtonManager.isStickgripped())
                {
                    pc.dx = ButtonManager.stickMoveX();
                }
            }
            // Runs in both camera modes with the same lock rule as above, so in rotate mode dy and
            // bits 1 and 2 are derived again from stickY and stickMoveY.
            int fromVerticalValueTo6Way = ButtonManager.stickY();
            int verticalValue = ButtonManager.stickMoveY();
            if (0 < fromVerticalValueTo6Way)
            {
                if (!target.isLock || target.lockDistance > Target.LOCK_NEAR_LIMIT)
                {
                    if (verticalValue != 0)
                    {
                        pc.dy = verticalValue;
                        pc.keyMove |= 1;
                        pc.isMove = true;
                    }
                }
            }
            else
            {
                if (0 > fromVerticalValueTo6Way)
                {
                    if (verticalValue != 0)
                    {
                        pc.dy = verticalValue;
                        pc.keyMove |= 2;
                        pc.isMove = true;
                    }
                }
            }
            // As in the horizontal case, a held but vertically centred stick still passes
            // stickMoveY to dy.
            if (ButtonManager.stickY() == 0 && ButtonManager.isStickgripped())
            {
                pc.dy = ButtonManager.stickMoveY();
            }
            // With the stick released and autoRunFlag other than 1, direction input is cleared but
            // isMove is kept, which lets the auto-run branch below keep the player moving.
            if (!ButtonManager.isStickgripped() && 1 != pc.autoRunFlag)
            {
                pc.keyMove = 0;
                pc.dx = 0;
                pc.dy = 0;
            }
            // When the status forbids movement, auto-run and pursuit are cancelled, but the action
            // target is kept and the action keys at the end are still handled.
            if (!pc.changeStatus.isMove())
            {
                pc.autoRunFlag = 1;
                pc.pursuitTarget = null;
                pc.isPursuitActionTarget = false;
                pc.keyMove = 0;
                pc.isMove = false;
            }
            else
            {
                // In condition 4, any direction input is swallowed, and if the current action is a
                // PCSitdownAction a StandupAction is reserved. Returning here means no action key
                // is handled in this condition.
                if (4 == pc.condition)
                {
                    pc.autoRunFlag = 1;
                    pc.pursuitTarget = null;
                    pc.actionTarget = null;
                    pc.isPursuitActionTarget = false;
                    if (0 != pc.keyMove)
                    {
                        pc.keyMove = 0;
                        pc.isMove = false;
                        if (pc.action != null && pc.action is PCSitdownAction)
                        {
                            pc.reserveAction = new StandupAction(fieldScene.pc);
                        }
                    }
                    return true;
                }
                // Direction input cancels pursuit, and a queued pursuit action is dropped when no
                // action is currently running.
                if (0 != pc.keyMove)
                {
                    pc.pursuitTarget = null;
                    pc.isPursuitActionTarget = false;
                    if (pc.action == null && pc.reserveAction != null && Action.TYPE_PURSUIT == pc.reserveAction.type)
                    {
                        pc.reserveAction = null;
                    }
                }
                // autoRunFlag 2 or 3 keeps isMove true on each frame until key 19 or 17 is pushed,
                // which resets the flag to 1.
                if (3 == pc.autoRunFlag || 2 == pc.autoRunFlag)
                {
                    if (Key.isKeyPush(19) || Key.isKeyPush(17))
                    {
                        pc.autoRunFlag = 1;
                    }
                    else
                    {
                        pc.isMove = true;
                    }
                }
                bool isDoubleClickFaster = false;
                // Only a double click of key 17 starts the faster run.
                if (Key.isKeyDoubleClick(17))
                {
                    isDoubleClickFaster = true;
                }
                else
                {
                    if (!Key.isKeyDoubleClick(19))
                    {
                        if (Configuration.CAMERA_MODE_ROTATE == Configuration.getValue(Configuration.ID_CAMERA_MODE))
                        {
                            if (!Key.isKeyDoubleClick(7))
                            {
                                Key.isKeyDoubleClick(9);
                            }
                        }
                        else
                        {
                            if (!Key.isKeyDoubleClick(16))
                            {
                                Key.isKeyDoubleClick(18);
                            }
                        }
                    }
                }
                // The faster run forces forward-only movement with autoRunFlag 2 and moves
                // condition 2 to condition 1.
                if (isDoubleClickFaster)
                {
                    pc.keyMove = 0;
                    pc.keyMove |= 1;
                    pc.isMove = true;
                    pc.autoRunFlag = 2;

                    if (2 == pc.condition)
                    {
                        pc.condition = 1;
                    }
                }
                // Checked after the double click, so a locked target cancels auto-run even on the
                // frame it was started.
                if (target.isLock)
                {
                    pc.autoRunFlag = 1;
                }
            }
            // In conditions 1 and 2 the UI flags follow the target. Type 1 shows 39 and 36, and
            // type 3 shows 37. subType 2 or the player's own summon shows 36 and 39, a remaining
            // type 2 shows 38 and 39, and subType 1 shows none. With no target, flag 34 is shown
            // when fieldEvent.isFishing() is true.
            if (1 == pc.condition || 2 == pc.condition)
            {
                if (target.character != null)
                {
                    if (target.character.position != null)
                    {
                        if (1 == target.character.type)
                        {
                            SmartphoneUIFlag.show(39);
                            SmartphoneUIFlag.show(36);
                        }
                        else
                        {
                            if (3 == target.character.type)
                            {
                                SmartphoneUIFlag.show(37);
                            }
                            else
                            {
                                if (1 != target.character.subType)
                                {
                                    if (2 == target.character.subType)
                                    {
                                        SmartphoneUIFlag.show(36);
                                        SmartphoneUIFlag.show(39);
                                    }
                                    else
                                    {
                                        if (target.character.isMySummonedMonster())
                                        {
                                            SmartphoneUIFlag.show(36);
                                            SmartphoneUIFlag.show(39);
                                        }
                                        else
                                        {
                                            if (2 == target.character.type)
                                            {
                                                SmartphoneUIFlag.show(38);
                                                SmartphoneUIFlag.show(39);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (fieldScene.fieldEvent.isFishing())
                    {
                        SmartphoneUIFlag.show(34);
                    }
                }
            }
            // Action inputs are exclusive and checked in order: key 20 runs actionStart(0),
            // virtual key 21 runs actionStart(1), then key 32 or a long press of key 1 stops the
            // minions' attack.
            if (1 == pc.condition || 2 == pc.condition)
            {
                if (Key.isKeyPush(20))
                {
                    actionStart(0);
                }
                else
                {
                    if (ButtonManager.mVirtualKey.getPushState(21))
                    {
                        actionStart(1);
                    }
                    else
                    {
                        if (Key.isKeyPush(32) || Key.isLongKeyDownSmartphone(1))
                        {
                            pc.minionAbortAttacking(fieldScene);
                            // The action target is kept while the macro box is open.
                            if (!fieldScene.fieldMacroBox.isActive)
                            {
                                pc.actionTarget = null;
                            }
                        }
                    }
                }
            }
            return true;
		}
		
		/// <summary>
		/// Acting on a target needs a position; a target without one does nothing. Type 3 targets
		/// are cast to NonPlayerCharacter, so any type 3 character must be one or the cast throws.
		/// </summary>
		public void  actionStart(int mode)
		{
            Target target = fieldScene.target;
            MainPlayerCharacter pc = fieldScene.pc;
            if (target.character != null)
            {
                if (target.character.position != null)
                {
                    if (3 == target.character.type)
                    {
                        // Type 3 targets without a script file do nothing.
                        if (((NonPlayerCharacter)target.character).master.scriptFile != null)
                        {
                            // Within 12 units the script dialog opens, the player stops and turns
                            // to face the NPC, the navigator is told of the talk, and the target
                            // is cleared.
                            if (target.character.distance <= 12f)
                            {
                                NonPlayerCharacter npc = (NonPlayerCharacter)target.character;
                                ScriptDialog dialog = new ScriptDialog(fieldScene, npc.master.scriptFile, npc);
                                dialog.create();
                                fieldScene.dialog.add(dialog);
                                pc.autoRunFlag = 1;
                                pc.pursuitTarget = null;
                                pc.actionTarget = null;
                                pc.isPursuitActionTarget = false;
                                pc.degree = com.garnorex.ellicia.util.VectorUtil.get2DDegree(pc.position, npc.position);
                                MainPlayerCharacter.navi.Talk(((NonPlayerCharacter)target.character).master.scriptFile, pc);
                                target.character = null;
                            }
                            else
                            {
                                // Out of range, mode 2 sets the NPC as the pursuit target instead;
                                // modes 0 and 1 only post a system chat message, and only when
                                // system messages pass the filter.
                                if (2 == mode)
                                {
                                    pc.pursuitTarget = target.character;
                                    pc.autoRunFlag = 1;
                                    pc.isPursuitActionTarget = false;
                                    if (pc.action == null && pc.reserveAction != null && Action.TYPE_PURSUIT == pc.reserveAction.type)
                                    {
                                        pc.reserveAction = null;
                                    }
                                    target.isAuto = false;
                                }
                                else
                                {
                                    if (com.garnorex.ellicia.chat.Chat.isFilter(ChatLog.TYPE_SYSTEM))
                                    {
                                        FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "距離が離れているため話しかけられない", ChatLog.TYPE_SYSTEM));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Every other target type loses auto-targeting. Mode 1 always opens the
                        // battle dialog straight at the skill step; modes 0 and 2 choose by
                        // subType below.
                        target.isAuto = false;
                        if (1 == mode)
                        {
                            if (fieldScene.fieldMacroBox.isActive)
                            {
                                fieldScene.fieldMacroBox.isActive = false;
                            }
                            FieldBattleDialog fieldBattleDialog = new FieldBattleDialog(fieldScene, target.character);
                            fieldBattleDialog.mSkipToSkill = true;
                            fieldBattleDialog.create();
                            fieldScene.dialog.add(fieldBattleDialog);
                        }
                        else
                        {
                            // Each dialog branch first closes an open macro box. subType 1 and the
                            // player's own summons open the battle dialog, and subType 2 opens the
                            // other-PC dialog with the target's name.
                            if (1 == target.character.subType)
                            {
                                if (fieldScene.fieldMacroBox.isActive)
                                {
                                    fieldScene.fieldMacroBox.isActive = false;
                                }
                                FieldBattleDialog fieldBattleDialog = new FieldBattleDialog(fieldScene, target.character);
                                fieldBattleDialog.create();
                                fieldScene.dialog.add(fieldBattleDialog);
                            }
                            else
                            {
                                if (2 == target.character.subType)
                                {
                                    if (fieldScene.fieldMacroBox.isActive)
                                    {
                                        fieldScene.fieldMacroBox.isActive = false;
                                    }
                                    FieldOtherPCDialog otherPCDialog = new FieldOtherPCDialog(fieldScene);
                                    otherPCDialog.create(target.character.name);
                                    fieldScene.dialog.add(otherPCDialog);
                                }
                                else
                                {
                                    if (target.character.isMySummonedMonster())
                                    {
                                        if (fieldScene.fieldMacroBox.isActive)
                                        {
                                            fieldScene.fieldMacroBox.isActive = false;
                                        }
                                        FieldBattleDialog fieldBattleDialog = new FieldBattleDialog(fieldScene, target.character);
                                        fieldBattleDialog.create();
                                        fieldScene.dialog.add(fieldBattleDialog);
                                    }
                                    else
                                    {
                                        // Any other target of type 2 whose subType is not 5 gets
                                        // the attack command run directly, without a dialog.
                                        if (5 != target.character.subType)
                                        {
                                            if (2 == target.character.type)
                                            {
                                                com.garnorex.ellicia.macro.FieldCommandExecute.execute(fieldScene, com.garnorex.ellicia.macro.FieldCommandExecute.ATTACK.command);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no target, an available fishing event starts fishing and stops movement.
                // Otherwise, if self-target is ON, the player targets itself with the player fog
                // colour.
                if (fieldScene.fieldEvent.isFishing())
                {
                    fieldScene.fieldEvent.startFishing();
                    pc.keyMove = 0;
                    pc.isMove = false;
                }
                else
                {
                    if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_SELF_TARGET - 1].value)
                    {
                        target.character = pc;
                        target.setFogColor(Target.PC_FOG_COLOR);
                        target.isAuto = false;
                    }
                }
            }
        }

        /// <summary>抜き手の時の決定 </summary>
        public void actionByTouch()
        {
            // Mode 2 differs from mode 0 only for a scripted NPC out of talking range, which it
            // pursues instead.
            actionStart(2);
        }
		
		private FieldScene fieldScene;
	}
}
