/*
 * Lets the title screen set MasterData.GUID by key or by text input. Digit keys set an ID from 20
 * to 29, keys 16 and 18 step it within that range, and key 22 opens text input whose result
 * replaces the ID. Constructing the job sets the ID to "1". Each frame also draws the current ID
 * in black near the top left.
 */
using System;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.ui.dialog;
using com.tordetra.ui;
using ICSharpCode.SharpZipLib.Zip;

namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>GUID選択ジョブです。</summary>
    public class GUIDSelect : Job,IMEEventJob
    {
        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "GUIDSelect";
        }
        /// <summary>
        /// 初期化処理です。
        /// </summary>
        public GUIDSelect()
        {
            // Every new instance overwrites any ID chosen earlier.
            MasterData.GUID = "1";
        }

        /// <summary>
        /// 機能を実行します。
        /// </summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // Only the first digit found pushed in this chain is used; key 1 gives "21", and key 0
            // at the end gives "20".
            if (Key.isKeyPush(1))
            {
                MasterData.GUID = "21";
            }
            else if (Key.isKeyPush(2))
            {
                MasterData.GUID = "22";
            }
            else if (Key.isKeyPush(3))
            {
                MasterData.GUID = "23";
            }
            else if (Key.isKeyPush(4))
            {
                MasterData.GUID = "24";
            }
            else if (Key.isKeyPush(5))
            {
                MasterData.GUID = "25";
            }
            else if (Key.isKeyPush(6))
            {
                MasterData.GUID = "26";
            }
            else if (Key.isKeyPush(7))
            {
                MasterData.GUID = "27";
            }
            else if (Key.isKeyPush(8))
            {
                MasterData.GUID = "28";
            }
            else if (Key.isKeyPush(9))
            {
                MasterData.GUID = "29";
            }
            else if (Key.isKeyPush(0))
            {
                MasterData.GUID = "20";
            }
            else if (Key.isKeyPush(22))
            {
                // Any exception while text input is being opened is swallowed, and the ID stays as
                // it was.
                try
                {
                    Ellicia.gameThread.canvas.imeOn("", 0, 2);
                    // This job is an IMEEventJob and is set as the canvas job, so the entered text
                    // can come back through IMEEvent.
                    Ellicia.gameThread.canvas.job = this;
                }
                catch (Exception)
                {
                    //Do Nothing.
                }
            }



            // Keys 16 and 18 step the ID down or up, clamped to 20–29. An ID that is not numeric
            // counts as 0. For example, 25 becomes 24 on key 16, and 20 stays 20.
            if (Key.isKeyPush(16))
            {
                int wID;
                int.TryParse(MasterData.GUID, out wID);
                wID--;
                if (wID < 20)
                {
                    wID = 20;
                }
                // The clamp also brings typed IDs back into range: "100" steps down to 99 and then
                // clamps to 29.
                if (wID > 29)
                {
                    wID = 29;
                }
                MasterData.GUID = "" + wID;
            }
            // This check is not chained to the key 16 check, so if both keys read as pushed in one
            // frame, both steps apply: 25 becomes 24 and then 25 again.
            if (Key.isKeyPush(18))
            {
                int wID;
                int.TryParse(MasterData.GUID, out wID);
                wID++;
                if (wID < 20)
                {
                    wID = 20;
                }
                if (wID > 29)
                {
                    wID = 29;
                }
                MasterData.GUID = "" + wID;
            }

            // Drawn directly on the game thread's Graphics here, at y 12, on every frame.
            gt.g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            gt.g.drawString("Select GUID : " + MasterData.GUID, 0, 12);
            return true;
        }

        #endregion メソッド

        #region /* IMEEventJob */ メソッド

        public void IMEEvent(int type, string text)
        {
            // Only event type 3 changes the ID; every other type is ignored.
            if (type == 3)
            {
                text = Tools_common.deleteEmoji(text);
                // Text that is empty once emoji are removed leaves the ID unchanged; any other
                // text is stored as it is, with no range check.
                if(text.Length > 0)
                {
                    MasterData.GUID = text;
                }
            }
        }
        #endregion /* IMEEventJob */ メソッド
    }
}
