/*
 * Draws the player's status panel in the field's upper-left corner: a translucent 118x68
 * background, the level and name line, HP and SP gauges, and numeric HP/SP readouts, followed by
 * the status-change icons. create builds the background image and dispose releases it. draw reads
 * live values from the scene's player character on every call and lays rows out top to bottom with
 * a running y. Which parts appear is decided on each call by two configuration switches: one for
 * the gauges, and one for the background, name and numbers.
 */
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia;

namespace com.garnorex.ellicia.ui.field
{
    public class HpSp
    {
        public HpSp(FieldScene fs)
        {
            this.fieldScene = fs;
        }

        public void create()
        {
            this.mImagePanel = com.garnorex.ellicia.ui.image.ImagePanel.create(118, 68, com.garnorex.ellicia.ui.image.ImageUI.panelCornerS, com.tordetra.ui.Graphics.getColorOfRGB(0, 0, 0, 80));
        }

        public void dispose()
        {
            if (this.mImagePanel != null)
            {
                this.mImagePanel.dispose();
                this.mImagePanel = null;
            }
        }

        // 描画
        public void draw(com.tordetra.ui.Graphics g)
        {
            // Only the horizontal origin moves, by the screen offsets held in GLView1; it is reset
            // to 0,0 at the end so later drawers are not shifted.
            g.setOrigin(-GLView1.coordinateSystemDocomo.mOffsetX + GLView1.mOffsetLeftDocomo, 0);
            if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_HPSP_NUM - 1].value)
            {
                g.drawImage(this.mImagePanel, 0, 0);
                SmartphoneUIFlag.show(51);
            }
            int textX = 4;
            // Row layout: the name line sits at y=3 and the gauges start at y=16 (3+12+1),
            // followed by the HP and SP number lines; y advances even when a row is switched off,
            // so the rows keep their places.
            int y = 3;
            int lineHeight = 12;
            if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_HPSP_NUM - 1].value)
            {
                int level = FieldData.PLAYER_BASELEVEL.level;
                HpSp.drawLvAndName(g, level, this.fieldScene.pc.name, textX, y);
            }
            y += lineHeight + 1;
            if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_HPSP - 1].value)
            {
                // Bar length is now/max of gaugeW with integer truncation, e.g. 250 of 1000 HP
                // gives 102*250/1000 = 25 px; the clamp keeps values above max or below zero
                // within 0..102, and statusMax.hp must be nonzero for the division.
                int hpWidth = this.gaugeW * this.fieldScene.pc.statusNow.hp / this.fieldScene.pc.statusMax.hp;
                if (hpWidth > this.gaugeW)
                {
                    hpWidth = this.gaugeW;
                }
                else if (hpWidth < 0)
                {
                    hpWidth = 0;
                }
                // The whole gauge image is stretched horizontally to the bar length, at y 21
                // (5+16) for HP and 32 for SP; this works because gaugeHp is an ImageSingle, since
                // ImageSinglePalette ignores drawScaled.
                com.garnorex.ellicia.ui.image.ImageUI.gaugeHp.drawScaled(g, this.gaugeX, this.gaugeHPY + y, hpWidth, com.garnorex.ellicia.ui.image.ImageUI.gaugeHp.getHeight() + 1, 0, 0, com.garnorex.ellicia.ui.image.ImageUI.gaugeHp.getWidth(), com.garnorex.ellicia.ui.image.ImageUI.gaugeHp.getHeight());
                int spWidth = this.gaugeW * this.fieldScene.pc.statusNow.sp / this.fieldScene.pc.statusMax.sp;
                if (spWidth > this.gaugeW)
                {
                    spWidth = this.gaugeW;
                }
                else if (spWidth < 0)
                {
                    spWidth = 0;
                }
                com.garnorex.ellicia.ui.image.ImageUI.gaugeSp.drawScaled(g, this.gaugeX, this.gaugeSPY + y, spWidth, com.garnorex.ellicia.ui.image.ImageUI.gaugeSp.getHeight() + 1, 0, 0, com.garnorex.ellicia.ui.image.ImageUI.gaugeSp.getWidth(), com.garnorex.ellicia.ui.image.ImageUI.gaugeSp.getHeight());
                // The frame is drawn in two pieces so that it spans 118 px: the left piece comes
                // from source x 0 and is placed at x 0, and the right piece comes from source x 20
                // and is placed to end at 118; for a 100 px frame the pieces cover 0..80 and
                // 38..118.
                com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.draw(g, 0, y, 0, 0, com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getWidth() - 20, com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getHeight());
                com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.draw(g, 118 - (com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getWidth() - 20), y, 20, 0, com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getWidth() - 20, com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getHeight());
            }
            y += com.garnorex.ellicia.ui.image.ImageUI.gaugeFrame.getHeight();
            string maxValue = "999999";
            // Columns are sized for six-digit values: current values are right-aligned against the
            // slash, and maxima are right-aligned at the end of a full "HP999999/999999" string.
            int slashX = textX + com.tordetra.ui.Font.getDefaultFont().getBBoxWidth("HP" + maxValue);
            int maxRightX = textX + com.tordetra.ui.Font.getDefaultFont().getBBoxWidth("HP" + maxValue + "/" + maxValue);
            if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_HPSP_NUM - 1].value)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 128));
                g.drawString("HP", textX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawString("/", slashX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawStringRight(this.fieldScene.pc.statusNow.hp + "", slashX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawStringRight(this.fieldScene.pc.statusMax.hp + "", maxRightX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            y += lineHeight;
            if (com.garnorex.ellicia.configuration.Configuration.ON == com.garnorex.ellicia.configuration.Configuration.PARAMETERS[com.garnorex.ellicia.configuration.Configuration.ID_UI_HPSP_NUM - 1].value)
            {
                g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(128, 255, 255));
                g.drawString("SP ", textX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawString("/", slashX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawStringRight(this.fieldScene.pc.statusNow.sp + "", slashX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
                g.drawStringRight(this.fieldScene.pc.statusMax.sp + "", maxRightX, y + com.tordetra.ui.Font.getDefaultFont().getAscent());
            }
            // Status icons are drawn regardless of either configuration switch.
            this.fieldScene.pc.changeStatus.DrawIcon(g, 110, 6, 8, 8);
            g.setOrigin(0, 0);
        }

        /// <summary>
        /// The level is right-aligned within the width of "Lv999" and the name starts after "Lv999
        /// ", so names line up for levels of up to three digits.
        /// </summary>
        public static void drawLvAndName(com.tordetra.ui.Graphics g, int lv, string name, int drawX, int drawY)
        {
            g.setColor(com.tordetra.ui.Graphics.getColorOfRGB(255, 255, 255));
            g.drawFixedWidthString("Lv", drawX, drawY + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawFixedWidthStringRight(lv + "", drawX + com.tordetra.ui.Font.getDefaultFont().getBBoxWidthFixed("Lv999"), drawY + com.tordetra.ui.Font.getDefaultFont().getAscent());
            g.drawString(name, drawX + com.tordetra.ui.Font.getDefaultFont().getBBoxWidthFixed("Lv999 "), drawY + com.tordetra.ui.Font.getDefaultFont().getAscent());
        }

        /// <summary>
        /// Same values as the literals passed to ImagePanel.create in create.
        /// </summary>
        public const int PANEL_X = 0;
        public const int PANEL_Y = 0;
        public const int PANEL_WIDTH = 118;
        public const int PANEL_HEIGHT = 68;
        public const int PANEL_ALPHA = 80;

        private com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
        private com.tordetra.ui.Image mImagePanel;
        /// <summary>
        /// Gauge offsets are relative to the running y in draw; gaugeW is the full bar length in
        /// pixels.
        /// </summary>
        private int gaugeX = 8;
        private int gaugeHPY = 5;
        private int gaugeSPY = 16;
        private int gaugeW = 102;
    }
}
