/*
 * Applies pending moves to another field and reacts to the player reaching event places. Each
 * pass, onExecute first looks for a moveFootstep in the periodic connection's save-position data
 * and, if no block applies, copies it into FieldData.PLAYER_POSITION and the save and summon
 * position sets. Otherwise, while the player moves, it measures the distance to each place in
 * eventPlaces. Inside a place's range it opens a script dialog (type 1) or a warp dialog (type 2),
 * or marks a fishing place (type 3). isFishing and startFishing read that isBoot mark to find
 * where fishing can start.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.events;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.item;
using com.garnorex.ellicia.fieldwork;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.dialog.field;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.character.log;
using com.garnorex.ellicia.network.protocol.@set.player;

using com.tordetra.ui.util3d;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * 指定の位置に到達したらor特定のイベント中のスクリプト等の処理.
	 */
    public class FieldEventPlace : Job
    {
        private FieldScene fieldScene;

        /// <summary>
        /// Places checked by onExecute and the fishing methods; null means no places, so onExecute
        /// skips the distance checks and neither fishing method finds a spot.
        /// </summary>
        public MasterEventPlace[] eventPlaces;
        
        /// <summary>
        /// Set by moveLock and cleared by moveUnlock; while set, a pending moveFootstep stays in
        /// place instead of being applied, so it is picked up after unlock.
        /// </summary>
        private bool moveLockFlag;

        public string errorName()
        {
            return "FieldEventPlace";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
		 */
        public FieldEventPlace(FieldScene fs)
        {
            fieldScene = fs;
            eventPlaces = null;
            moveLockFlag = false;
        }

        /**
		 * LockFLAGを立てる.
		 */
        public void moveLock()
        {
            moveLockFlag = true;
        }

        /**
		 * LockFLAGを落とす.
		 */
        public void moveUnlock()
        {
            moveLockFlag = false;
        }

        /**
		 * 釣りを開始してよい場所かどうかを返す.
		 * @return 釣りを開始してよいなら true / 釣りを開始しては駄目な場所なら false
		 */
        public bool isFishing()
        {
            // Checks run from player condition, to running or reserved action, to equipped weapon,
            // to learned skill, to place; the first one that fails returns false.
            if (1 != fieldScene.pc.condition)
            {
                // 釣りが出来る状態になっていない.
                return false;
            }

            if (null != fieldScene.pc.action
                || null != fieldScene.pc.reserveAction)
            {
                // アクションが動いている、又はアクションが予約されているならだめ.
                return false;
            }

			if (MasterWeapon.FISHING != fieldScene.pc.model.getWeaponId())
			{
				// 釣竿を持っていないのなら駄目.
				return false;
			}

            // Skill slots are indexed by SKILL_ID - 1, so skill ids are 1-based.
            Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[FishingConfig.SKILL_ID - 1];
            if (skill == null || Skill.STATE_NO_USE == skill.state)
            {
                // 釣りの技を習得していない.
                return false;
            }

            if (null == eventPlaces)
            {
                return false;
            }
            for (int i = 0; i < eventPlaces.Length; i++)
            {
                // A type 3 place counts only while its isBoot is set; onExecute sets it when the
                // moving player enters the range and clears it on leaving. The cast relies on type
                // 3 places being MasterFishingPlace.
                if (3 == eventPlaces[i].type
                    && ((MasterFishingPlace)eventPlaces[i]).isBoot)
                {
                    return true;
                }
            }

            return false;
        }

        /**
		 * 釣りを開始する.
		 */
        public void startFishing()
        {
            // An itemId of 0 means no bait is set; the message reaches the log only when
            // Chat.isFilter passes system messages.
            if (0 == FieldData.FIELD_WORK.fishing.itemId)
            {
                // 餌が設定されていない.
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
					FieldData.CHAT.addLog( fieldScene, ChatLog.createMessageLog( null, "餌が設定されていません。", ChatLog.TYPE_SYSTEM ) );
                }
                return;
            }

            // The bait is looked up in the bag by master id on each call, so a set bait that has
            // run out ends here with the shortage message.
            Item item = FieldData.PLAYER_ITEMBAG.findMasterId(FieldData.FIELD_WORK.fishing.itemId);

            if (null == item)
            {
                // 設定されていた餌を使い切った.
                if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                {
					FieldData.CHAT.addLog( fieldScene, ChatLog.createMessageLog( null, "餌が足りません。", ChatLog.TYPE_SYSTEM ) );
                }
                return;
            }

            if (null == eventPlaces)
            {
                return;
            }
            for (int i = 0; i < eventPlaces.Length; i++)
            {
                if (3 == eventPlaces[i].type
                    && ((MasterFishingPlace)eventPlaces[i]).isBoot)
                {
                    // Only the first matching place in array order is passed to
                    // fieldFishing.start.
                    fieldScene.fieldFishing.start((MasterFishingPlace)eventPlaces[i]);

                    break;
                }
            }
        }

        /**
		 * メイン処理.
		 * @param	gt ゲームスレッド
		 * @return	継続するなら true / 継続しないなら false
		 */
        public bool onExecute(GameThread gt)
        {
            MainPlayerCharacter pc = fieldScene.pc;
            PlayerSavePosition playerSavePosition = fieldScene.periodicConnect.playerSavePosition;
            bool moveFlag = false;

            // フィールドIDの移動があった時

            if (playerSavePosition.moveFootstep != null)
            {
                // A pending move is applied when no dialog is active, or during a fort battle even
                // with a dialog open; condition 3 or moveLockFlag holds it back.
                if (!fieldScene.dialog.isActive() || fieldScene.fieldFortBattle.isActive)
                {
                    if (3 != pc.condition)
                    {
                        if (!moveLockFlag)
                        {
                            moveFlag = true;
                        }
                    }   
                }
            }

            if (moveFlag)
            {
                // フィールドエリアの移動に対するマスターと端末データの更新を行う

                if (fieldScene.fieldFortBattle.isActive && !fieldScene.fieldFortBattle.gameSetPacketReceivedFlag)
                {
                    // A move during a fort battle whose game-set packet has not arrived ends the
                    // battle with gameQuit.
                    Tools.trace("FieldEventPlace.onExecute");
                    Tools.trace("Player character is moved absolutely, in playing fortbattle");
                    fieldScene.fieldFortBattle.gameQuit();
                }

                // The target field id goes to the scene in the same pass that rewrites the player
                // position data below.
                fieldScene.reservedMasterFieldId = playerSavePosition.moveFieldId;
                Footstep footstep = playerSavePosition.moveFootstep;
                // Clearing moveFootstep consumes the move so it is applied once; the local copy
                // keeps its coordinates for the writes below.
                playerSavePosition.moveFootstep = null;

                FieldData.PLAYER_POSITION.mstFieldId = playerSavePosition.moveFieldId;
                FieldData.PLAYER_POSITION.x = footstep.x;
                FieldData.PLAYER_POSITION.y = footstep.y;
                FieldData.PLAYER_POSITION.z = footstep.z;
                FieldData.PLAYER_POSITION.degree = footstep.degree;

                // 位置の移動に対してプレイヤーの位置保存用のパケットにもセット

                fieldScene.periodicConnect.playerSavePosition.setFieldChange(footstep);

                // サモン用データのキューにセット

                fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(footstep);

                // Returns before the place checks, so no event place fires on the pass that
                // applies a move.
                return true;
            }

            // Place checks run only while the player moves and is not in condition 3, so isBoot
            // marks keep their values while the player stands still.
            if (!pc.isMove || null == eventPlaces || 3 == pc.condition)
            {
                return true;
            }

            for (int i = 0; i < eventPlaces.Length; i++)
            {
                // 判定座標と所定の範囲内であるかどうか.
                Vector3D distanceVector = VectorUtil.vector3D;
                // Reuses VectorUtil.vector3D for each place; the test is a sphere with a strict
                // bound: a place 3 units away with range 5 hits, one exactly 5 away does not.
                VectorUtil.sub(distanceVector, pc.position, eventPlaces[i].x, eventPlaces[i].y, eventPlaces[i].z);
                bool hit = (VectorUtil.get3DLength(distanceVector) < eventPlaces[i].range);

                if (hit)
                {
                    // Types 1 and 2 fire once per entry: isBoot is set when their dialog opens and
                    // is cleared only by leaving the range, so staying inside does not fire them
                    // again.
                    if (1 == eventPlaces[i].type)
                    {
                        // ｽｸﾘﾌﾟﾄｲﾍﾞﾝﾄ.
                        if (!eventPlaces[i].isBoot && !fieldScene.dialog.isScript())
                        {
                            // A script place also waits while another script dialog runs, and
                            // fires on a later moving pass if the player is still inside.
                            MasterScriptPlace scriptPlace = (MasterScriptPlace)eventPlaces[i];
                            ScriptDialog scriptDialog = new ScriptDialog(fieldScene, scriptPlace.fileName, null);
                            scriptDialog.create();
                            fieldScene.dialog.add(scriptDialog);

                            // 条件が合うのならフィールドを移動開始.
                            pc.autoRunFlag = 1;

                            // Drops any pursuit or action target the player had when the dialog
                            // opens.
                            pc.pursuitTarget = null;
                            pc.actionTarget = null;
                            pc.isPursuitActionTarget = false;

                            scriptPlace.isBoot = true;

                            // Returning after the first place that fires leaves later places
                            // unchecked this pass, including their isBoot reset.
                            return true;
                        }
                    }
                    else if (2 == eventPlaces[i].type)
                    {
                        // ﾜｰﾌﾟﾄﾘｶﾞｰｲﾍﾞﾝﾄ.
                        if (!eventPlaces[i].isBoot)
                        {
                            // 画面を暗くしてからﾜｰﾌﾟ選択ﾀﾞｲｱﾛｸﾞを開く。
							fieldScene.displayFadeInOut.set( 0, 0, 0, 255, 10 );
                            // The warp path sets allCharacterList.isLock along with the fade, and
                            // puts the warp dialog at the front of the dialog list.
                            fieldScene.allCharacterList.isLock = true;
                            FieldWarpDialog warpDialog = new FieldWarpDialog(fieldScene, (MasterWarpPlace)eventPlaces[i]);
                            fieldScene.dialog.addFront(warpDialog);

                            // 条件が合うのならフィールドを移動開始.
                            pc.autoRunFlag = 1;

                            pc.pursuitTarget = null;
                            pc.actionTarget = null;
                            pc.isPursuitActionTarget = false;

                            eventPlaces[i].isBoot = true;

                            return true;
                        }
                    }
                    else if (3 == eventPlaces[i].type)
                    {
                        // 釣りｲﾍﾞﾝﾄ.
                        eventPlaces[i].isBoot = true;
                    }
                }
                else
                {
                    // 所定の距離から離れたので、再度アクションができるように戻す.
                    eventPlaces[i].isBoot = false;
                }
            }

            return true;
        }
    }
}
