/*
 * Draws debug overlays from the DebugInfo singleton, each behind its own flag: a list of player
 * and camera values, the flag values of one quest, and the usage counts of the RefBaseContainer
 * pools. The value list is rebuilt with addLog on every pass, drawn up to the first null slot in
 * logs, then cleared with dispose so the next pass starts empty. The quest and pool panels start
 * from an x of minus mOffsetX of the coordinate system.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.debug;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.quest;

using com.tordetra.ui;

namespace com.garnorex.ellicia.framework.job.field
{
    /**
	 * デバック用の情報の描画.
	 */
    public class DebugInfoView : Job
    {
        private FieldScene fieldScene;

        public string errorName()
        {
            return "DebugInfoView";
        }

        /**
		 * コンストラクタ.
		 * @param	fieldScene フィールドシーン
         */
        public DebugInfoView(FieldScene fs)
        {
            fieldScene = fs;
        }

        /**
		 * メイン処理.
		 * @param	gt ゲームスレッド
		 * @return	継続するなら true / 継続しないなら false
		 */
        public bool onExecute(GameThread gt)
        {
            Graphics g = gt.g;
            DebugInfo debugInfo = DebugInfo.getInstance();

            if (debugInfo.isView)
            {
                //--- 情報セット
                debugInfo.addLog("X : " + fieldScene.pc.position.getX());
                debugInfo.addLog("Y : " + fieldScene.pc.position.getY());
                debugInfo.addLog("Z : " + fieldScene.pc.position.getZ());
                debugInfo.addLog("degree : " + fieldScene.pc.degree);
                // Position is cast to int before the heightmap lookup, so x 12.7 and z -3.2 query
                // (12, -3).
                debugInfo.addLog("heightmap Y : " + fieldScene.field.hmap.getHeight((int)fieldScene.pc.position.getX(), (int)fieldScene.pc.position.getZ()));
                debugInfo.addLog("next height : " + DebugInfo.getInstance().nextHeight);
                debugInfo.addLog("注視位置 Y: " + fieldScene.fieldCamera.lookAt.getY());
                debugInfo.addLog("Camera X : " + fieldScene.fieldCamera.position.getX());
                debugInfo.addLog("Camera Y : " + fieldScene.fieldCamera.position.getY());
                debugInfo.addLog("Camera Z : " + fieldScene.fieldCamera.position.getZ());
                debugInfo.addLog("Camera PICH : " + fieldScene.fieldCamera.pitch);
                debugInfo.addLog("Camera HEAD : " + fieldScene.fieldCamera.heading);

                //--- 描画
                g.setColor(Graphics.getColorOfRGB(255, 70, 70));
                // Lines step down 12 pixels from y 24, so entry 0 is at 24 and entry 3 at 60; the
                // loop stops at the first null, so entries must be filled contiguously from index
                // 0.
                for (int i = 0; i < debugInfo.logs.Length; i++)
                {
                    if (debugInfo.logs[i] == null)
                    {
                        break;
                    }
                    g.drawString(debugInfo.logs[i], 5, i * 12 + 24);
                }
                // クリア.
                debugInfo.dispose();
            }

            if (debugInfo.isFlagView)
            {
                // flagQuestId is 1-based: id 5 reads FieldData.QUESTS[4].
                int questId = debugInfo.flagQuestId;
                int localX = -GLView1.coordinateSystemDocomo.mOffsetX;

                // An id of 0 or past the end, or a null quest or flags array, throws inside the
                // try; the exception is only traced and drawing of this panel stops.
                try
                {
                    QuestFlag[] flags = FieldData.QUESTS[questId - 1].flags;

                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    // Flags start at y 70 and step 12 pixels, each labelled with a 1-based flag
                    // number.
                    int localY = 70;
                    for (int i = 0; i < flags.Length; i++)
                    {
                        g.drawStringTop("flag " + questId + " - " + (i + 1) + " = " + flags[i].value, localX, localY);
                        localY += 12;
                    }
                }
                catch (System.Exception)
                {
                    Tools.trace("exception");
                }
            }

            // MO管理テーブルの座標のデバッグ表示.
            if (debugInfo.isRefBaseContainerView)
            {
                g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                int localX = 0 - GLView1.coordinateSystemDocomo.mOffsetX;
                // localY is advanced once before the first line, so the six pool lines sit at y
                // 126, 140, 154, 168, 182 and 196.
                int localY = 112;
                int lineHeight = 14;    // 1行の高さ
                localY += lineHeight;
                g.drawString("texture " + RefBaseContainer.texture.getUsingSize() + "/" + RefBaseContainer.texture.getMaxSize(), localX, localY);
                localY += lineHeight;
                g.drawString("mbac " + RefBaseContainer.mbac.getUsingSize() + "/" + RefBaseContainer.mbac.getMaxSize(), localX, localY);
                localY += lineHeight;
                g.drawString("figure " + RefBaseContainer.figure.getUsingSize() + "/" + RefBaseContainer.figure.getMaxSize(), localX, localY);
                localY += lineHeight;
                g.drawString("at " + RefBaseContainer.at.getUsingSize() + "/" + RefBaseContainer.at.getMaxSize(), localX, localY);
                localY += lineHeight;
                g.drawString("mt " + RefBaseContainer.mt.getUsingSize() + "/" + RefBaseContainer.mt.getMaxSize(), localX, localY);
                localY += lineHeight;
                g.drawString("script " + RefBaseContainer.script.getUsingSize() + "/" + RefBaseContainer.script.getMaxSize(), localX, localY);
                localY += lineHeight;
            }

            return true;
        }
    }
}
