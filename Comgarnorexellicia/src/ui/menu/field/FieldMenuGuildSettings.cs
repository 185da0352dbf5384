/*
 * Full-screen menu for changing the guild's dedication experience rate. open copies the current
 * rate from FieldData.GUILD into an editable value and a saved original. control steps the value
 * with left and right within 0 to DEDICATION_EXP_MAX. On button 1 it queues a
 * GuildDedicationExpSet on the game server TCP connector, but only if the value differs from the
 * original. While that request object is held, control waits until its isSet flag is false, then
 * releases it and closes the menu, and draw overlays a connecting image; button 4 closes without
 * sending.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.menu.field
{
    public class FieldMenuGuildSettings : MenuJob
    {
        //上納経験率の最大値
        private const int DEDICATION_EXP_MAX = 20;


        //モードＩＤ
        private int mode;
        /// <summary>
        /// This is the only mode: control and draw switch on it, and open always sets it.
        /// </summary>
        private const int MODE_SETTING_TAKING_EXP = 1; //設定

        /// <summary>
        /// 接続直前時の上納経験率
        /// </summary>
        private int mDedicationExpBefore;

        /// <summary>
        /// 上納経験率
        /// </summary>
        private int mDedicationExp;

        /// <summary>
        /// Non-null while a rate change is queued on the network; control and draw both use it as
        /// the connecting state.
        /// </summary>
        private GuildDedicationExpSet guildDedicationExpSet;
	
        // ギルド会の上納経験率を設定
        private int taking_exp;

        /// <summary>
	///  コンストラクタ
        /// </summary>
        public FieldMenuGuildSettings()
        {
            isFullScreen = true;
        }

        /**
         * 生成.
         */
        public override void create()
        {
        }

        /**
         * 破棄.
         */
        public override void dispose()
        {
        }

        /**
         * 開く時.
         */
        public override void open(MenuJob prev)
        {
            base.open(prev);

            mode = MODE_SETTING_TAKING_EXP;

            mDedicationExp = FieldData.GUILD.getDedicationExp();
            // Kept so that a confirm with no change sends nothing.
            mDedicationExpBefore = mDedicationExp;

        }

        /**
         * 更新.
         */
        public override void update(FieldScene fs)
        {
        }

        public override void control(FieldScene fs)
        {
	    if (guildDedicationExpSet != null)
	    {
                // Once the request no longer reports isSet, it is dropped and the menu closes;
                // until then all input is ignored.
                if (!guildDedicationExpSet.isSet)
                {
                    guildDedicationExpSet = null;
                    //XALのみGC対応
               	    Tools_common.SystemGCCollect();
                    close(fs);
                }
            }
	    else
	    {
		// Without guild data there is nothing to edit, so the menu closes at once; draw also
		// returns early in that case.
		if(null == FieldData.GUILD.data){
		    close(fs);
		}else{
		    switch (mode)
		    {
			case MODE_SETTING_TAKING_EXP :	// 上納経験率の設定
				control_setting_taking_exp(fs);
				break;
            	   }
	    	}

	    }
        }

 
        /// <summary>
        /// 上納経験の設定
        /// </summary>
        private void control_setting_taking_exp(FieldScene fs)
        {
            if (Key.isKeyPush(Key.KEY_LEFT))
            {
                fs.sePlayer.play(SEConfig.MENU_MOVE);
                mDedicationExp--;
            }
            else if (Key.isKeyPush(Key.KEY_RIGHT))
            {
                fs.sePlayer.play(SEConfig.MENU_MOVE);
                mDedicationExp++;
            }
            // The clamp runs after the step, so pressing left at 0 still plays the move sound but
            // leaves the value at 0, and pressing right at 20 leaves it at 20.
            if (mDedicationExp < 0)
            {
                mDedicationExp = 0;
            }
            if (mDedicationExp > DEDICATION_EXP_MAX)
            {
                mDedicationExp = DEDICATION_EXP_MAX;
            }

            // Confirm plays the select sound even when nothing is sent; the menu only closes after
            // a queued request, through the isSet check in control.
            if (Key.isKeyPush(Key.BUTTON1))
            {
                fs.sePlayer.play(SEConfig.MENU_SELECT);

                checkAndSendTakingExpSetting(fs);

            }
            else if (Key.isKeyPush(Key.BUTTON4))
            {
                close(fs);
            }
        }

        private void checkAndSendTakingExpSetting(FieldScene fs)
        {
            // If the value equals the one read on open, no request is created and the menu stays
            // open.
            if (mDedicationExp != mDedicationExpBefore)
            {
                Tools.trace("dedication exp is changed");

                guildDedicationExpSet =
                    new GuildDedicationExpSet(mDedicationExp, FieldData.GUILD.data);
                NetworkThread.gameServerTCPConnector.add(guildDedicationExpSet);

                fs.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
            }
        }


        /**
         * 描画.
         */
        public override void draw(Graphics g)
        {
            if (FieldData.GUILD.data == null)
            {
                return;
            }


            Tools_common.drawMenuBack();
            drawMenuTitle(g, "ｷﾞﾙﾄﾞ設定");

            int positionFrameTop = 0;
            positionFrameTop = FieldMenuGuildInfo.drawGuildSocietyInformation(g);


            switch (mode)
            {
                case MODE_SETTING_TAKING_EXP:
                    // The panel starts 40 pixels below the y value returned by
                    // drawGuildSocietyInformation.
                    positionFrameTop += 40;
                    draw_setting_taking_exp(g, positionFrameTop);
                    break;
            }

            if (guildDedicationExpSet != null)
            {
                Tools_common.drawConnectingImage(g);
            }
        }

        /// <summary>
        /// 上納経験を設定している姿の描画
        /// </summary>
        /// <param name="g"></param>
        /// <param name="frameTop"></param>
        private void draw_setting_taking_exp(Graphics g,int frameTop)
        {

            // 上部窓
            int panelWidth = 160;
            int panelHeight = 48;

            // Centres the 160-wide panel on a 240-wide layout: (240 - 160) / 2 = 40.
            int panelLeft = (240 - panelWidth) / 2;
            int panelTop = frameTop;
            ImagePanel.drawPanel(g, panelLeft, frameTop,
                panelWidth, panelHeight, ImageUI.panelCornerM,
                Graphics.getColorOfRGB(0, 0, 0));

            g.setColor(Graphics.getColorOfRGB(255, 255, 255));

            panelTop += 12;
            String str = "上納経験率(%)";
            g.drawStringTop(str,
                240 / 2 - Font.getDefaultFont().getBBoxWidth(str) / 2,
                panelTop);

            panelTop += 12;
            str = "<  ";
            String number_str = ("" + mDedicationExp);


            // Pads the number on the left with zeros to three digits, so a rate of 5 shows as "<
            // 005%  >" and 20 shows as "020".
            for (int i = 0; i < 3 - number_str.Length; ++i)
            {
                str += "0";
            }

	    str += number_str;
            str += "%  >";

            g.drawStringTop(str,
                240 / 2 - Font.getDefaultFont().getBBoxWidth(str) / 2,
                panelTop);


            // 下部窓 

            panelTop = frameTop + panelHeight + 12;
            // The hint goes below the panel, at frameTop + 48 + 12, in black.
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            str = "※左右キーで数値変更";
            g.drawStringTop(str, 240 / 2 - Font.getDefaultFont().getBBoxWidth(str) / 2, panelTop);
        }

    }
}
