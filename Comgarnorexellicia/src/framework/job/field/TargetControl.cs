/*
 * Keeps the field's current target up to date on each frame through a fixed series of steps,
 * several of which end the frame early. It first drops targets that lost their position or are
 * type 2 with condition 3, then handles the cancel input and releases the camera lock beyond a
 * distance of 30. It stops there while a menu, dialog, macro box or fishing is active. Next come
 * mode cycling, touch selection of the character nearest the release point, PC and party selection
 * through HP/SP buttons, and key-1 cycling with an optional front-only filter. Last, auto
 * targeting searches again about once a second.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using OpenTK;
    using Target = com.garnorex.ellicia.character.Target;
    using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
    using Chat = com.garnorex.ellicia.chat.Chat;
    using ChatLog = com.garnorex.ellicia.chat.ChatLog;
    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using FieldData = com.garnorex.ellicia.data.field.FieldData;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using Party = com.garnorex.ellicia.party.Party;
    using PartyMember = com.garnorex.ellicia.party.PartyMember;

    /// <summary>
    /// ターゲット更新
    /// </summary>
    public class TargetControl : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        /// <summary>
    /// 最後にタッチ選択した時間
    /// </summary>
        private long lastTouchSelectTime = 0;

        public virtual string errorName()
        {
            return "TargetControl";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public TargetControl(FieldScene fs)
        {
            fieldScene = fs;
        }

        /// <summary>
    /// 実行
    /// </summary>
    /// <param name="gt"> スレッド  </param>
    /// <returns> true: 連続実行  /  false: 終了 </returns>
        public virtual bool onExecute(GameThread gt)
        {
            Target target = fieldScene.target;
            if (target.character != null)
            {
                if (target.character.position == null)
                {
                    target.character = null;
                    target.isLock = false;
                }
                else
                {
                    // Type 2 characters in condition 3 are dropped as targets; the touch search
                    // below passes over them with the same test.
                    if (target.character.type == 2 && target.character.condition == 3)
                    {
                        target.character = null;
                        target.isLock = false;
                    }
                }
                // The cancel input counts only when no menu, dialog or macro box is open. It also
                // turns off auto targeting and ends the frame, so no new target is chosen until
                // the next frame.
                if (!fieldScene.fieldMenu.isActive && !fieldScene.dialog.isActive() && !fieldScene.fieldMacroBox.isActive)
                {
                    if (Key.isKeyPush(32) || Key.isLongKeyDownSmartphone(1))
                    {
                        target.character = null;
                        target.isLock = false;
                        target.isAuto = false;
                        return true;
                    }
                }
                if (target.isLock)
                {
                    // Past a lock distance of 30 the lock is released and the distance reset to 0;
                    // the chat notice is posted only if system messages pass the filter.
                    if (target.lockDistance > 30f)
                    {
                        target.isLock = false;
                        target.lockDistance = 0f;
                        if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
                        {
                            FieldData.CHAT.addLog(fieldScene, ChatLog.createMessageLog(null, "距離が離れたためｶﾒﾗﾛｯｸが解除されました", ChatLog.TYPE_SYSTEM));
                        }
                    }
                }
            }
            // The selection steps below are blocked while any of these UI states or fishing is
            // active; the checks above still run.
            if (fieldScene.fieldMenu.isActive || fieldScene.dialog.isActive() || fieldScene.fieldMacroBox.isActive || fieldScene.fieldFishing.isActive)
            {
                return true;
            }
            if (Key.isKeyPush(Configuration.KEY_TARGET_MODE))
            {
                // Modes cycle from 0 to 5, so pushing the key at mode 5 wraps to 0; changing mode
                // also drops the current target.
                target.mode = target.mode + 1;
                if (target.mode >= 6)
                {
                    target.mode = 0;
                }
                target.character = null;
                target.isLock = false;
            }

            if (TouchManager.getTouchNonButton())
            {
                int tx = TouchManager.getTouchNonButtonReleaseX();
                int ty = TouchManager.getTouchNonButtonReleaseY();
                // The release point is converted to buffer coordinates before it is compared with
                // the projected character points below.
                tx = TouchManager.convert_to_buffer_point_x(GLView1.coordinateSystemDocomo, tx);
                ty = TouchManager.convert_to_buffer_point_y(GLView1.coordinateSystemDocomo, ty);

                CharacterBase nearCharacter = null;
                // Starting at int.MaxValue lets the first character in range become the nearest.
                int nearLength = int.MaxValue;
                for (CharacterBase chara = fieldScene.allCharacterList.character; chara != null; chara = chara.next)
                {
                    // Characters without a position, beyond the view limit, type 2 without a name,
                    // or type 2 with subType 5 cannot be picked by touch.
                    if (chara.position == null)
                    {
                        continue;
                    }
                    if (chara.distance > Configuration.CHARACTER_VIEW_LIMIT[Configuration.PARAMETERS[Configuration.ID_VIEW_LIMIT - 1].value])
                    {
                        continue;
                    }
                    // マスタ無し、強制盾玉、隠NPCは除去
                    if (chara.type == 2 && (chara.name == "" || chara.name == null))
                    {
                        continue;
                    }
                    if (chara.type == 2 && chara.subType == 5)
                    {
                        continue;
                    }

                    int[] vec;
                    int[] lower_vec;

                    // Both the character's center (position plus getCenter) and its feet are
                    // projected. A null center skips the character, while null feet only change
                    // how the hit radius is worked out.
                    vec = GameThread.screenTransform.transScreenCoord(chara.position + chara.getCenter(), fieldScene.fieldCamera.viewTransform, 0);

                    lower_vec = GameThread.screenTransform.transScreenCoord(chara.position, fieldScene.fieldCamera.viewTransform, 0);

                    if (vec == null)
                    {
                        continue;
                    }

                    // キャラの中心と、キャラの足元の画面距離
                    float length = 0.0f;

                    // キャラまでの位置から適当に
                    float length2 = 400 / (chara.position - fieldScene.fieldCamera.position).vector3.Length;

                    // The hit radius starts as the screen gap between feet and center plus 3. If
                    // that is under 20, or the feet are off screen, it becomes 400 divided by the
                    // camera distance. The larger of that and length2, which is also 400 over the
                    // camera distance, is kept, then raised to at least 20. Example: a gap of 25
                    // gives 28; at camera distance 10, 400/10 = 40 wins; at distance 50, 8 loses
                    // and 28 stays.
                    if (lower_vec != null)
                    {
                        length = (lower_vec[1] - vec[1] + 3);
                    }
                    if (length < 20.0f || lower_vec == null)
                    {
                        length = 400 / (chara.position - fieldScene.fieldCamera.position).vector3.Length;
                    }

                    // どちらか長いほう
                    if (length2 > length)
                    {
                        length = length2;
                    }

                    // 範囲を不寸法
                    if (length < 20.0f)
                    {
                        length = 20.0f;
                    }

                    // A touch hits when its pixel distance to the projected center is below the
                    // radius and strictly below the best so far, so on a tie the earlier character
                    // in the list wins.
                    Vector2 tmp = new Vector2((vec[0] - tx), (vec[1] - ty));
                    int len = (int) tmp.Length;
                    if (len < nearLength)
                    {
                        if (len < length)
                        {
                            // マスタなし強制盾玉
                            if (chara.type == 2 && chara.condition == 3)
                            {
                                // A type 2 character in condition 3 is passed over even when it is
                                // the closest hit, and the search goes on.
                                continue;
                            }
                            nearCharacter = chara;
                            nearLength = len;
                        }
                    }
                }
                if (nearCharacter != null)
                {
                    // 二重選択でダブルタップとして扱う為確認判定
                    bool isExplicit = false;
                    long newTime = SystemTool.currentTimeMillis();
                    long intervalTime = newTime - lastTouchSelectTime;
                    // Tapping the current target again within Key.DOUBLE_INTERVAL milliseconds of
                    // the previous selection counts as an explicit action, unless
                    // checkLockingControl returns true.
                    if ((intervalTime < Key.DOUBLE_INTERVAL) && (target.character == nearCharacter) && !fieldScene.checkLockingControl())
                    {
                        isExplicit = true;
                    }

                    if (isExplicit)
                    {
                        fieldScene.pcControl.actionByTouch();
                    }
                    else
                    {
                        // A different character becomes the target with its fog set and auto
                        // targeting off; tapping the current target again outside the interval
                        // changes nothing.
                        if (target.character != nearCharacter)
                        {
                            target.character = nearCharacter;
                            target.setFog(nearCharacter);
                            target.isAuto = false;
                        }
                    }
                    // The time is recorded after every hit, double taps included, so three quick
                    // taps on one target count as two double taps.
                    lastTouchSelectTime = SystemTool.currentTimeMillis();

                }
            }

            // These buttons work only with the HP/SP number option on: virtual key 22 targets the
            // PC, and keys from 23 upward target the matching party slot.
            if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_UI_HPSP_NUM - 1].value)
            {
                // PCを選択する
                if (ButtonManager.mVirtualKey.getPushState(22))
                {
                    target.character = fieldScene.pc;
                    target.setFogColor(Target.PC_FOG_COLOR);
                    target.isAuto = false;
                }

                // パーティメンバーを選択する
                for (int i = 0; i < Party.MAX_PARTY_MEMBER; i++)
                {
                    if (ButtonManager.mVirtualKey.getPushState(23 + i))
                    {
                        PartyMember member = FieldData.PARTY.data.members[i];
                        if (member != null)
                        {
                            target.character = member.character;
                            // target.change is called with the member name and 3, and the mode
                            // saved here is written back afterwards, so choosing a party member
                            // leaves the target mode unchanged.
                            int currentMode = fieldScene.target.mode;
                            target.change(fieldScene.allCharacterList, member.name, 3);
                            fieldScene.target.mode = currentMode;
                            target.isAuto = false;
                        }
                    }
                }
            }

            if (Key.isKeyPush(1))
            {
                target.isAuto = false;
                // With no target, cycling starts from the PC.
                if (target.character == null)
                {
                    target.character = fieldScene.pc;
                }

                target.change(fieldScene.allCharacterList, "", -1);

                // 設定　前のみターゲット検索がONの場合は、ターゲットの前かどうか判定する
                if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_TARGET_FRONT - 1].value)
                {
                    // name holds the id of the first candidate. The loop keeps advancing while
                    // candidates are neither the PC nor in front, and ends without a find once it
                    // returns to that id. Example: with A behind and B in front, starting at A it
                    // moves to B, which passes and stays targeted.
                    string name = null;
                    if (target.character != null)
                    {
                        name = target.character.id;
                    }
                    bool isFound = false;
                    do
                    {
                        // ターゲットがnull
                        if (target.character == null)
                        {
                            // A null target ends the search as found, leaving no target and no
                            // lock; this is also why name is never compared while it is null.
                            target.isLock = false;
                            isFound = true;
                            break;
                        }
                        // 自分か、前にいる場合はOK
                        if (fieldScene.pc.id.Equals(target.character.id) || target.CheckFront(target.character))
                        {
                            isFound = true;
                            break;
                        }

                        target.change(fieldScene.allCharacterList, "", -1);
                    } while (target.character == null || !name.Equals(target.character.id)); // 2周目の場合は終了、ロック解除も
                    // Returning to the first id without any candidate passing clears the target
                    // and the lock.
                    if (!isFound)
                    {
                        target.character = null;
                        target.isLock = false;
                    }
                }
            }

            // Everything below is auto targeting and runs only with the auto target option on.
            if (Configuration.ON != Configuration.getValue(Configuration.ID_TARGET_AUTO))
            {
                return true;
            }
            if (!target.isAuto)
            {
                // Auto targeting switches itself on only when there is no target, and waits a full
                // second before its first search.
                if (target.character == null)
                {
                    target.isAuto = true;
                    target.autoDelay = 1.0f;
                }
            }

            if (target.isAuto)
            {
                // autoDelay drops by each frame's elapsed seconds and is reset to 1.0 whenever it
                // runs out; at 0.05 seconds per frame the search runs every 20 frames.
                target.autoDelay -= Ellicia.gameThread.elapseTimeBySec;
                if (0.0f >= target.autoDelay)
                {
                    target.autoDelay = 1.0f;
                    // 15mを超えたら解除
                    if (target.character != null && 15.0f < target.character.distance)
                    {
                        target.character = null;
                        target.isLock = false;
                    }
                    // In mode 1 auto targeting always picks the PC; in every other mode the target
                    // is cleared and target.change searches again, so the auto target is chosen
                    // anew every second.
                    if (target.mode == 1)
                    {
                        target.character = fieldScene.pc;
                        target.setFogColor(Target.PC_FOG_COLOR);
                    }
                    else
                    {
                        target.character = null;
                        target.change(fieldScene.allCharacterList, "", -1);
                    }
                }
            }
            return true;
        }
    }
}
