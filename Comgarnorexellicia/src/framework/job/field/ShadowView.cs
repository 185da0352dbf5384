/*
 * Draws a ground shadow under the PC and under nearby characters, using the shared Shadow instance
 * on the game thread's Graphics3D. Nothing is drawn while the field menu or dialog is full screen.
 * The PC's shadow depends only on the PC shadow option and its script view flag. Every other
 * character must first pass checks for distance, missing name, visibility, script flag and the
 * shadow option of its category before it is rendered.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using Shadow = com.garnorex.ellicia.character.Shadow;
    using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using Graphics3D = com.tordetra.ui.graphics3d.Graphics3D;

    /// <summary>
    /// 影の描画処理
    /// </summary>
    public class ShadowView : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "ShadowView";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public ShadowView(FieldScene fs)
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
            if (fieldScene.fieldMenu.IsFullScreen() || fieldScene.dialog.isFullScreen())
            {
                return true;
            }


            Shadow shadow = Shadow.getInstance();
            Graphics3D g3d = (Graphics3D) gt.g;

            if (Configuration.ON == Configuration.PARAMETERS[Configuration.ID_SHADOW_PC - 1].value)
            {
                // If script data is present, the PC shadow follows its isView flag; without script
                // data it is always drawn.
                if (fieldScene.pc.scriptData == null || fieldScene.pc.scriptData.isView)
                {
                    shadow.render(g3d, fieldScene.pc.position, 1f);
                }
            }

            for (CharacterBase character = fieldScene.allCharacterList.character; character != null; character = character.next)
            {
                // The view limit option picks the maximum distance from CHARACTER_VIEW_LIMIT;
                // characters farther away get no shadow.
                if (Configuration.CHARACTER_VIEW_LIMIT[Configuration.getValue(Configuration.ID_VIEW_LIMIT)] < character.distance)
                {
                    continue;
                }
                // マスタ無し、強制盾玉
                if (character.type == 2 && (character.name == "" || character.name == null))
                {
                    continue;
                }
                if (!character.isVisible)
                {
                    continue;
                }
                // Script data can switch the shadow off through isShadowView; characters without
                // script data are not held back here.
                if (character.scriptData != null && !character.scriptData.isShadowView)
                {
                    // スクリプトフラグが禁止
                    continue;
                }
                // キャラクタのサブ区別でオプション設定による影の有無の設定
                // プレイヤー
                if (1 == character.subType)
                {
                    // Characters of subType 1 are skipped; the PC's own shadow is handled before
                    // the loop.
                    continue;
                }
                // OPC
                else if (2 == character.subType)
                {
                    // subType is tested before type, so a character with subType 2 follows the OPC
                    // option even when its type is 2.
                    if (Configuration.ON != Configuration.getValue(Configuration.ID_SHADOW_OPC))
                    {
                        continue;
                    }
                    // When OPCs are hidden in the list, only those with script data still get a
                    // shadow.
                    if (!fieldScene.allCharacterList.isViewOPC)
                    {
                        // セリフ表示中の場合は常時表示
                        if (character.scriptData == null)
                        {
                            continue;
                        }
                    }
                }
                // モンスター
                else if (2 == character.type)
                {
                    // Monsters choose their option by owner: the player's own summon follows the
                    // PC option, another player's minion follows the OPC option, and every other
                    // monster follows the mob option.
                    if (character.isMySummonedMonster())
                    {
                        if (Configuration.ON != Configuration.getValue(Configuration.ID_SHADOW_PC))
                        {
                            continue;
                        }
                    }
                    else if (character.isOtherMinion())
                    {
                        if (Configuration.ON != Configuration.getValue(Configuration.ID_SHADOW_OPC))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (Configuration.ON != Configuration.getValue(Configuration.ID_SHADOW_MOB))
                        {
                            continue;
                        }
                    }

                    // Same rule as for OPCs: while mobs are hidden, only monsters with script data
                    // keep a shadow.
                    if (!fieldScene.allCharacterList.isViewMob)
                    {
                        // セリフ表示中の場合は常時表示
                        if (character.scriptData == null)
                        {
                            continue;
                        }
                    }
                }
                // NPC
                else if (3 == character.type)
                {
                    // NPCs follow the NPC option; characters of any other type reach the render
                    // call with no option check.
                    if (Configuration.ON != Configuration.getValue(Configuration.ID_SHADOW_NPC))
                    {
                        continue;
                    }
                }
                shadow.render(g3d, character.position, 1f);
            }
            return true;
        }
    }
}
