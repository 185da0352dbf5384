/*
 * Runs a seated countdown before an area change, a logout or an escape. setAreaChange, setLogout
 * and setEscape each arm one request and reserve a PCSitdownAction for the PC; none of them does
 * anything while fishing. onExecute adds elapsed seconds only while the PC's current action is a
 * SitdownAction. It draws the remaining seconds in a black band and carries out the request once
 * time passes its limit. If the PC is neither sitting nor about to sit, every pending request is
 * dropped, so standing up cancels the countdown.
 */
namespace com.garnorex.ellicia.framework.job.field
{

    using SitdownAction = com.garnorex.ellicia.character.action.SitdownAction;
    using PCSitdownAction = com.garnorex.ellicia.character.action.PCSitdownAction;
    using Footstep = com.garnorex.ellicia.character.log.Footstep;
    using Configuration = com.garnorex.ellicia.configuration.Configuration;
    using ImmediateEffectConfig = com.garnorex.ellicia.ImmediateEffectConfig;
    using FieldData = com.garnorex.ellicia.data.field.FieldData;
    using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
    using LogOutScene = com.garnorex.ellicia.framework.scene.LogOutScene;
    using Font = com.tordetra.ui.Font;
    using Graphics = com.tordetra.ui.Graphics;

    /// <summary>
    /// 座り処理
    /// </summary>
    public class SitdownJob : Job
    {
        /// <summary>
    /// 画面情報
    /// </summary>
        private FieldScene fieldScene;

        /// <summary>
    /// 変数 時間
    /// </summary>
        private float time;


        /// <summary>
        /// Countdown lengths are in seconds. COUNT_LOGOUT is static, and each constructor
        /// overwrites it with ImmediateEffectConfig.getLogoutTime(), so its initial value holds
        /// only until the first SitdownJob is built.
        /// </summary>
        private static int COUNT_AREA_CHANGE = 10;
        private static int COUNT_LOGOUT = 10; // 期間（秒）
        private static int COUNT_ESCAPE = 300;

        // エリアチェンジフラグ
        private sbyte changeArea;

        /// <summary>
    /// ログアウトフラグ
    /// </summary>
        private bool isLogout;

        /// <summary>
    /// エスケープフラグ
    /// </summary>
        private bool isEscape;

        public virtual string errorName()
        {
            return "SitdownJob";
        }

        /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="fs"> 画面情報 </param>
        public SitdownJob(FieldScene fs)
        {
            fieldScene = fs;

            time = 0;
            changeArea = 0;
            isLogout = false;
            isEscape = false;
            COUNT_LOGOUT = ImmediateEffectConfig.getLogoutTime();
        }

        /// <summary>
    /// 座るチェック
    /// </summary>
    /// <returns> OK(true)/NG(false) </returns>
        private bool isCheck()
        {
            // 釣り中はNG
            if (fieldScene.fieldFishing.isActive)
            {
                return false;
            }
            return true;
        }

        /// <summary>
    /// エリアを変える
    /// </summary>
    /// <param name="area"> エリア番号 </param>
        public virtual void setAreaChange(sbyte area)
        {
            if (!isCheck())
            {
                return ;
            }
            // The timer restarts only when no area change is pending; a repeated call switches the
            // target area but keeps the seconds already waited.
            if (changeArea == 0)
            {
                time = 0;
            }
            changeArea = area;
            isLogout = false;
            isEscape = false;
            fieldScene.pc.reserveAction = new PCSitdownAction(fieldScene.pc);
        }

        /// <summary>
    /// ログアウト
    /// @page_27
    /// </summary>
        public virtual void setLogout()
        {
            if (!isCheck())
            {
                return ;
            }
            // A second call cancels the logout, without resetting time or touching the reserved
            // action.
            isLogout = !isLogout;
            if (isLogout)
            {
                time = 0;
                changeArea = 0;
                isEscape = false;
                fieldScene.pc.reserveAction = new PCSitdownAction(fieldScene.pc);
            }
        }

        /// <summary>
    /// 逃走する
    /// @pageff
    /// </summary>
        public virtual void setEscape()
        {
            if (!isCheck())
            {
                return ;
            }
            // すでにエリア切り替え中の場合は、何もしない
            if (changeArea != 0)
            {
                // Escape is refused while an area change or logout is pending; setting an area
                // change or a logout, by contrast, clears the other flags.
                return ;
            }

            // すでにログアウト中の場合は、何もしない
            if (isLogout)
            {
                return ;
            }

            // Toggles like setLogout: calling again while an escape is pending cancels it.
            isEscape = !isEscape;

            if (isEscape)
            {
                time = 0;
                fieldScene.pc.reserveAction = new PCSitdownAction(fieldScene.pc);
            }
        }

        /// <summary>
    /// 実行
    /// @pageff
    /// ログアウト
    /// </summary>
    /// <param name="gt"> スレッド  </param>
    /// <returns> true: 連続実行  /  false: 終了 </returns>
        public virtual bool onExecute(GameThread gt)
        {
            // With no request pending the job is idle and draws nothing.
            if ((changeArea == 0) && !isLogout && !isEscape)
            {
                return true;
            }

                // 座る処理を行う
            if (fieldScene.pc.action is SitdownAction)
            {
                // 時間を取得する
                time += Ellicia.gameThread.elapseTimeBySec;

                // 文字の背景を黒くする
                gt.g.setColor(Graphics.getColorOfRGB(0, 0, 0));
                // The band is 240 pixels wide and 14 high, starting at y = 153 (180 - 12 - 15);
                // the text is drawn at 154 plus the font ascent, inside the band.
                gt.g.fillRect(0, 180 - 12 - 15, 240, 14);

                gt.g.setColor(Graphics.getColorOfRGB(255, 255, 255));

                string timeText;
                // エリアチェンジ更新と終了判定を行う
                if (changeArea != 0)
                {
                    // Remaining seconds are truncated: after 3.7 of 10 seconds the text shows 6.
                    // At exactly 10.0 it shows 0 and fires one frame later, because the test is
                    // strictly greater.
                    timeText = "ｴﾘｱ移動まで " + ((int)(COUNT_AREA_CHANGE - time)) + " 秒";

                    if (time > COUNT_AREA_CHANGE)
                    {
                        // After the area is handed to the position sender, changeArea is back to
                        // 0, so the next setAreaChange call restarts time from zero.
                        fieldScene.periodicConnect.playerSavePosition.setArea(changeArea);
                        changeArea = 0;
                    }
                }
                else if (isLogout)
                {
                    timeText = "ﾛｸﾞｱｳﾄまで " + ((int)(COUNT_LOGOUT - time)) + " 秒";

                    if (time > COUNT_LOGOUT)
                    {
                        // Clearing isLogout right after reserving the scene keeps later frames
                        // from reserving it again.
                        Ellicia.gameThread.reserveScene = new LogOutScene();
                        isLogout = false;
                    }
                }
                else if (isEscape)
                {
                    timeText = "ｴｽｹｰﾌﾟまで " + ((int)(COUNT_ESCAPE - time)) + " 秒";

                    if (time > COUNT_ESCAPE)
                    {
                        // In a fort battle the PC warps to the battle start point; elsewhere both
                        // the field to load and the stored player position are set from the save
                        // point.
                        if (fieldScene.fieldFortBattle.isActive)
                        {
                            fieldScene.fieldFortBattle.warpToStartPoint();
                        }
                        else
                        {
                            fieldScene.reservedMasterFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;

                            FieldData.PLAYER_POSITION.mstFieldId = FieldData.PLAYER_SAVE_POINT.masterFieldId;
                            FieldData.PLAYER_POSITION.x = FieldData.PLAYER_SAVE_POINT.position.getX();
                            FieldData.PLAYER_POSITION.y = FieldData.PLAYER_SAVE_POINT.position.getY();
                            FieldData.PLAYER_POSITION.z = FieldData.PLAYER_SAVE_POINT.position.getZ();
                        }
                        // The footstep copies whatever PLAYER_POSITION holds after either branch
                        // and is marked as a warp before the position sender and the summon
                        // position sender receive it.
                        Footstep footstep = new Footstep();
                        footstep.x = FieldData.PLAYER_POSITION.x;
                        footstep.y = FieldData.PLAYER_POSITION.y;
                        footstep.z = FieldData.PLAYER_POSITION.z;
                        footstep.degree = FieldData.PLAYER_POSITION.degree;
                        footstep.isWarp = true;
                        fieldScene.periodicConnect.playerSavePosition.setFieldChange(footstep);
                        fieldScene.periodicConnect.playerSummonPositionSet.setFieldChange(footstep);
                        isEscape = false;
                    }
                }
                else
                {
                    timeText = "";
                }
                gt.g.drawString(timeText, 60, 180 - 11 - 15 + Font.getDefaultFont().getAscent());
            }
            else if (fieldScene.pc.reserveAction is SitdownAction)
            {
                // While the sit is only reserved, time is held at zero, so the countdown starts
                // once the PC actually sits.
                time = 0;
            }
            else
            {
                // The PC is neither sitting nor about to sit, for example after standing up or
                // taking another action, so all requests are cancelled.
                changeArea = 0;
                isLogout = false;
                isEscape = false;
            }
            return true;
        }
    }
}
