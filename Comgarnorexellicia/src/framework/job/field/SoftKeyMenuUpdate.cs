/*
 * Chooses the soft key labels on each frame. An active dialog sets them first; otherwise an active
 * field menu does. Only when neither is active does the field show its own menu and chat labels.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

    /// <summary>
    /// ソフトキーメニューの更新処理
    /// </summary>
    public class SoftKeyMenuUpdate : Job
    {
        private static string CHAT_LABEL = "ﾁｬｯﾄ";
        private static string MENU_LABEL = "ﾒﾆｭｰ";

        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        public virtual string errorName()
        {
            return "SoftKeyMenuUpdate";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SoftKeyMenuUpdate(FieldScene fs)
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
            if (fieldScene.dialog.isActive())
            {
                fieldScene.dialog.setSoftLabel(gt.canvas);
            }
            else if (fieldScene.fieldMenu.isActive)
            {
                fieldScene.fieldMenu.setSoftLabel(gt.canvas);
            }
            else
            {
                // Slot 1 offers the menu unless the PC's condition is 3 or fishing is active, in
                // which case null clears it; slot 2 always shows chat.
                if (3 != fieldScene.pc.condition && !fieldScene.fieldFishing.isActive)
                {
                    gt.canvas.setSoftLabel(1, MENU_LABEL);
                }
                else
                {
                    gt.canvas.setSoftLabel(1, null);
                }
                gt.canvas.setSoftLabel(2, CHAT_LABEL);
            }
            return true;
        }
    }
}
