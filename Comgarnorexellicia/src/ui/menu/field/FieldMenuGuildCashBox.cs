/*
 * Shows a full-screen guild vault menu where the player types an amount of money to send and
 * confirms it. control runs a two-mode state machine: in the normal mode the stick moves the
 * cursor between the amount row and the confirm row, and in the amount mode the digit keys build
 * up sendingMoney, which is capped at the smaller of the money held and inputNumberMax. draw
 * paints the vault panel every frame and, in amount mode, lays the number-entry panel over it.
 * Confirming an amount of at least 1 queues a confirm dialog on the scene. While the guild data is
 * null, control closes the menu and draw paints nothing.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.tordetra.ui;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.set.player;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.ui.dialog;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;
using com.garnorex.ellicia.config;

namespace com.garnorex.ellicia.ui.menu.field
{
    /// <summary>
    /// Confirm dialog for a vault deposit; yes only closes the dialog.
    /// </summary>
    public class GuildCashBoxSendMoneyConfirmDialog : DialogYesNoCancel
    {
        private FieldMenuGuildCashBox mFieldMenuGuildCashBox;
        private FieldScene mFs;
        public GuildCashBoxSendMoneyConfirmDialog(FieldMenuGuildCashBox fieldMenuGuildCashBox, FieldScene fs)
        {
            this.mFieldMenuGuildCashBox = fieldMenuGuildCashBox;
            this.mFs = fs;
        }

        public override void yes()
        {
            isActive = false;
        }

    }
    /// <summary>
    /// Guild vault menu with two cursor rows: the amount field and the confirm entry.
    /// </summary>
    public class FieldMenuGuildCashBox : MenuJob
    {
        private QuillPen cursorIcon;

        //選択ポジション
        private int mCursorPos;

        //振込額。金額(無い場合はほとんど使わない)
        private int sendingMoney;

        //モードＩＤ
        private const int MODE_NORMAL = 0;
        private const int MODE_SETTING_AMOUNT_MONEY = 1;
        /// <summary>
        /// Chooses which branch control runs and whether draw adds the number panel; open resets it
        /// to MODE_NORMAL.
        /// </summary>
        private int mode;

        private const int PANEL_WIDTH = 192;
        private const int PANEL_HEIGHT = 120;

        //カーソル位置
        private const int CURSORPOS_SELECT_SENDING_MONEY = 0;
        private const int CURSORPOS_DONE = 1;
        /// <summary>
        /// Upper wrap bound for the cursor, matching the two slots of cursorPosX and cursorPosY
        /// that mCursorPos indexes.
        /// </summary>
        private const int CURSORPOS_MAX = 2;

        //振込額入力最大値
        private int inputNumberMax = 999999999;

        //振込額文字列
        private String inputPointStr = "i";


        //座標
        private int[] cursorPosX = new int[2];
        /// <summary>
        /// Both coordinate arrays are filled by drawCashBoxInfo and read there too, when the cursor
        /// is drawn.
        /// </summary>
        private int[] cursorPosY = new int[2];


        /// <summary>
        ///  コンストラクタ
        /// </summary>
        public FieldMenuGuildCashBox()
        {
            isFullScreen = true;
        }

        /**
         * 生成.
         */
        public override void create()
        {
            cursorIcon = new QuillPen();
            // The cursor icon must exist before update calls nextImage on it, so create has to run
            // before the first update.
            cursorIcon.create();
            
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
            // Only the mode and the amount are reset here; mCursorPos is left alone, so the cursor
            // keeps the row it was on when the menu last closed.
            base.open(prev);

            //最初ギルド金庫のトップ
	    mode = MODE_NORMAL;

	    // 振込み額０で初期化
            sendingMoney = 0;

        }



        /**
         * 更新.
         */
        public override void update(FieldScene fs)
        {
            cursorIcon.nextImage();
        }

        public override void control(FieldScene fs)
        {
            // Leaving as soon as the guild data is gone stops input from acting on a vault that no
            // longer exists; draw makes the same check.
            if (FieldData.GUILD.data == null)
            {
                close(fs);
                return;
            }else{
		switch (mode)
		{
		    case MODE_NORMAL:
		        // Backing out in the normal mode closes the menu and throws away any amount that
		        // was typed.
		        if (Key.isKeyPush(Key.BUTTON4))
		        {
		            fs.sePlayer.play(SEConfig.MENU_SELECT);
		            close(fs);
		            return;
		        }
		        else if (Key.isKeyPush(Key.BUTTON1))
		        {
		            switch (mCursorPos)
		            {
		                // Entering amount mode keeps the current sendingMoney, so new digits are
		                // added to the end of the amount already shown.
		                case 0:
		                    {
		                        mode = MODE_SETTING_AMOUNT_MONEY;
		                        break;
		                    }
		                case 1:
				    // 振込額が決まってたら確認ダイアログに移行する
		                    fs.sePlayer.play(SEConfig.MENU_SELECT);
		                    // With an amount of at least 1 a confirm dialog opens; with zero the
		                    // menu just closes.
		                    if (sendingMoney >= 1)
		                    {
		                        GuildCashBoxSendMoneyConfirmDialog dialog = new GuildCashBoxSendMoneyConfirmDialog(this, fs);
		                        dialog.create(sendingMoney + "iを\nｷﾞﾙﾄﾞ金庫に送りますか？");
		                        // The dialog is added to the scene's dialog list while this menu
		                        // stays open underneath it.
		                        fs.dialog.add(dialog);
		                    }
				    // 振込額決まってなかったら終わるだけ
		                    else
		                    {
		                        fs.sePlayer.play(SEConfig.MENU_SELECT);
		                        close(fs);
		                    }
		                    break;
		            }


		        }
		        else
		        {

		            // The stick value is added directly to mCursorPos, so a zero value leaves the
		            // row unchanged.
		            int stickY = Key.stickY();

		            // Stick movement wraps within the two rows: up from 0 goes to 1, and down from
		            // 1 goes to 0.
		            mCursorPos += stickY;

		            if (mCursorPos < 0)
		            {
		                mCursorPos = 1;
		            }
		            if (mCursorPos >= CURSORPOS_MAX)
		            {
		                mCursorPos = 0;
		            }

		        }
		        break;
		    case MODE_SETTING_AMOUNT_MONEY:

			// 数字入力パネル表示
		        Tools_common.show_number_buttons();
		        // Set again on every frame spent in amount mode, so the number pad stays visible
		        // as long as input is taken.
		        SmartphoneUIFlag.show(SmartphoneUIFlag.FLAG_NUM_PAD);

		        // 入力上限は所持金と振込額入力最大値の小さい方
		        int limitInput;

		        // The input limit is the smaller of money held and inputNumberMax.
		        if (FieldData.PLAYER_MONEY.money < inputNumberMax)
		            limitInput = FieldData.PLAYER_MONEY.money;
		        else
		            limitInput = inputNumberMax;

		        // Digits are built up in a long so that n * 10 + 9 cannot overflow int before the
		        // clamp; 999999999 * 10 + 9 still fits in long.
		        long n = sendingMoney;

		        // The key tests form one else-if chain, so at most one key is handled per frame;
		        // BUTTON1 keeps the amount typed so far.
		        if (Key.isKeyPush(Key.BUTTON1))
		        {
		            mode = MODE_NORMAL;
		        }
		        else if (Key.isKeyLongDown(Key.BUTTON4, 5))
		        {
		            n = 0;
		        }
		        else if (Key.isKeyPush(Key.BUTTON4))
		        {
		            // Back on an empty amount leaves input mode, and otherwise it drops the last
		            // digit: 1234 becomes 123.
		            if (n == 0)
		            {
		                mode = MODE_NORMAL;
		            }
		            else
		            {
		                n = n / 10;
		            }
		        }
		        else if (Key.isKeyPush(Key.NUM0))
		        {
		            // Zero pressed on an empty amount gives 0 again, so leading zeros never build
		            // up.
		            n = n * 10;
		        }
		        else if (Key.isKeyPush(Key.NUM1))
		        {
		            n = n * 10 + 1;
		        }
		        else if (Key.isKeyPush(Key.NUM2))
		        {
		            n = n * 10 + 2;
		        }
		        else if (Key.isKeyPush(Key.NUM3))
		        {
		            n = n * 10 + 3;
		        }
		        else if (Key.isKeyPush(Key.NUM4))
		        {
		            n = n * 10 + 4;
		        }
		        else if (Key.isKeyPush(Key.NUM5))
		        {
		            n = n * 10 + 5;
		        }
		        else if (Key.isKeyPush(Key.NUM6))
		        {
		            n = n * 10 + 6;
		        }
		        else if (Key.isKeyPush(Key.NUM7))
		        {
		            n = n * 10 + 7;
		        }
		        else if (Key.isKeyPush(Key.NUM8))
		        {
		            n = n * 10 + 8;
		        }
		        else if (Key.isKeyPush(Key.NUM9))
		        {
		            n = n * 10 + 9;
		        }

		        // Clamping here keeps the cast to int below within range.
		        if (n > limitInput)
		        {
		            // Worked case: cap 5000, amount 1234, key 9 gives 12349, which is clamped to
		            // 5000.
		            n = limitInput;                 // 入力数値が大きすぎた場合上限値に
		        }

		        // Runs every frame in amount mode, even when no key was pressed, and writes back n
		        // unchanged.
		        sendingMoney = (int)n;

		        break;
		}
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
            drawMenuTitle(g, "ｷﾞﾙﾄﾞ金庫");

            // The vault panel is drawn in both modes, so the number panel drawn after it appears
            // on top.
            drawCashBoxInfo(g);


            switch (mode)
            {
                case MODE_NORMAL:
                    break;
                case MODE_SETTING_AMOUNT_MONEY:
                    drawInputNumberPanel(g);
                    break;
            }


        }

        /// <summary>
        /// ギルド金庫のトップ
        /// </summary>
        /// <param name="g"></param>
        private void drawCashBoxInfo(Graphics g)
        {

            int panelLeft = 24;
            int panelTop = 32;
            int panelWidth = PANEL_WIDTH;
            int panelHeight = PANEL_HEIGHT;

            int lineSpaceing = 20;

            int stringPosX;
            // Text on the left and the right edges is inset by one panel border width from the
            // parchment edge.
            int stringOfLeftPosX = panelLeft + ImageUI.PANEL_SIZE;
            int tmpTextTop = panelTop + ImageUI.PANEL_SIZE;

            // The parchment is sized in tiles of 24 pixels: 192 / 24 gives 8 across and 120 / 24
            // gives 5 down.
            ImageParchment.drawParchment(g, panelLeft, panelTop, 
                (short)((panelWidth / 24)), (short)((panelHeight / 24)));

            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            String str = "ｷﾞﾙﾄﾞ金庫";

            // The title and confirm entry are centred on x = panelHeight (120), which is half of
            // the 240 screen width.
            g.drawStringTop(str, panelHeight - Font.getDefaultFont().getBBoxWidth(str) / 2, tmpTextTop);
            tmpTextTop += lineSpaceing;

            g.drawStringTop("金庫総額"
                , stringOfLeftPosX, tmpTextTop);
            str = StringUtil.numFormat(4294967296L) + "i";
            // Right-aligns the value: the text's right edge ends one border width inside the right
            // side of the panel.
            stringPosX = panelLeft + panelWidth - ImageUI.PANEL_SIZE -
                Font.getDefaultFont().getBBoxWidth(str);
            g.drawStringTop(str, stringPosX, tmpTextTop);

            tmpTextTop += lineSpaceing;


            g.drawStringTop("所持金",
                stringOfLeftPosX, tmpTextTop);
            str = StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
            stringPosX = panelLeft + panelWidth - ImageUI.PANEL_SIZE - Font.getDefaultFont().getBBoxWidth(str);
            g.drawStringTop(str, stringPosX, tmpTextTop);

            tmpTextTop += lineSpaceing;
            g.drawStringTop("振込額",
                stringOfLeftPosX, tmpTextTop);

            // The black box is sized to the widest amount so that it stays the same size while
            // digits are typed.
            str = StringUtil.numFormat(inputNumberMax) + "i";

            stringPosX = panelLeft + panelWidth -
                ImageUI.PANEL_SIZE - Font.getDefaultFont().getBBoxWidth(str);
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            // The box extends 2 pixels past the widest amount on every side, so it is 4 pixels
            // wider and 4 pixels taller than that text.
            g.fillRect(stringPosX - 2, tmpTextTop - 2,
                Font.getDefaultFont().getBBoxWidth(str) + 4,
                Font.getDefaultFont().mSize + 4);

            str = StringUtil.numFormat(sendingMoney) + "i";

            // The real amount is right-aligned inside the box, so its digits grow leftward as the
            // value gets longer.
            stringPosX = panelLeft + panelWidth -
                ImageUI.PANEL_SIZE - Font.getDefaultFont().getBBoxWidth(str);
            // White is used so the amount stands out against the black box drawn just before it.
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            g.drawStringTop(str, stringPosX,
                tmpTextTop);

            // Positions drawn here are stored for the cursor, so the cursor is drawn last and uses
            // coordinates from this same frame.
            cursorPosX[0] = stringPosX;
            cursorPosY[0] = tmpTextTop;

            tmpTextTop += lineSpaceing;


            str = "確定";
            stringPosX = panelHeight - Font.getDefaultFont().getBBoxWidth(str) / 2;
            g.setColor(Graphics.getColorOfRGB(0, 0, 0));
            g.drawStringTop(str, stringPosX, tmpTextTop);
            // The confirm row's position is kept as slot 1, matching CURSORPOS_DONE; the cursor is
            // later drawn PANEL_SIZE + 2 pixels to the left of the chosen slot.
            cursorPosX[1] = stringPosX;
            cursorPosY[1] = tmpTextTop;


            //カーソル
            cursorIcon.drawMoveImage(g,
            cursorPosX[mCursorPos] - (ImageUI.PANEL_SIZE + 2), cursorPosY[mCursorPos] - 8);

        }

        /// <summary>
        /// 振込額入力画面。
        /// </summary>
        /// <param name="g"></param>
        private void drawInputNumberPanel(Graphics g)
        {
            int b;
            // Same cap as in control, so the panel shows the same upper limit that clamps the
            // typed amount.
            if (FieldData.PLAYER_MONEY.money < inputNumberMax)
            {
                b = FieldData.PLAYER_MONEY.money;
            }
            else
            {
                b = inputNumberMax;
            }

            UiDrawer.drawSettingMoneyAmount(g, "振込額", sendingMoney, b);
        }
    }


}
