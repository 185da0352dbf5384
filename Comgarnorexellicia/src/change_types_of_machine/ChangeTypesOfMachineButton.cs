/*
 * Image button for the title screen that starts the device-migration flow. Tapping it calls Start
 * on the ChangeTypesOfMachine assigned through M_message.
 */
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.change_types_of_machine;

namespace com.garnorex.ellicia.change_types_of_machine
{

    /// <summary>
    /// 画面右上に配置する「機種移行」ボタンのクラス
    /// </summary>
    public class ChangeTypesOfMachineButton : ImageButton
    {
        private ChangeTypesOfMachine m_message;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChangeTypesOfMachineButton()
        {
            // ボタン画像の読み込み
            Load("smartphone_button/migration_icon.png");

            // ボタンの座標を指定
            m_Xpos = (GLView1.coordinateSystemUi.mWidth - 100) + GLView1.mOffsetRight;

            m_message = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ChangeTypesOfMachineButton()
        {
            m_message = null;
        }

        /// <summary>
        /// Write-only. The ChangeTypesOfMachine constructor assigns itself here right after
        /// creating the button.
        /// </summary>
        public ChangeTypesOfMachine M_message
        {
            set
            {
                m_message = value;
            }
        }

        /// <summary>
        /// m_message starts null, so M_message must be set before the first tap.
        /// </summary>
        protected override void TapReAction()
	    {
		    // 機種移行メッセージを表示
		    m_message.Start();
	    }
    }
}
