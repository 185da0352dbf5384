/*
 * Draws the text "DebugMode" every frame in black on a white box at x 128, y 308, as a marker on
 * the title screen.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.media;


namespace com.garnorex.ellicia.framework.job.title
{
    /// <summary>タイトル画面のデバッグ情報表示クラスです。</summary>
    public class TitleDebugInfo : Job
    {
        #region メソッド
        /// <summary>
        /// エラー番号を返します。
        /// </summary>
        public string errorName()
        {
            return "TitleDebugInfo";
        }
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public TitleDebugInfo()
        {
        }
        /// <summary>
        /// 描画するテキストです。
        /// </summary>
        /// <param name="g">Graphicsオブジェクト</param>
        /// <param name="text">テキスト</param>
        /// <param name="y">Y座標</param>
        private void draw(Graphics g, String text, int y)
        {
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            // The box is as wide as the text's bounding box and 12 high; the text's baseline is
            // one font ascent below y.
            g.fillRect(128, y, Font.getDefaultFont().getBBoxWidth(text), 12);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawString(text, 128, y + Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// 機能を実行します。
        /// </summary>
        /// <param name="gt">ゲームスレッド</param>
        public bool onExecute(GameThread gt)
        {
            // The Y position is fixed; the text is drawn again on every frame.
            int height = 308;
            draw(gt.g, "DebugMode", height);
            return true;
        }

        #endregion メソッド
    }
}
