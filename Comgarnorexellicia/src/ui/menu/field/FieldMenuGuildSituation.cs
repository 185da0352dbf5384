/*
 * Full-screen menu that shows a guild situation table with columns for level, society, guild name
 * and dedication rate. open sets the column anchors, titles, the name column width and the text
 * box and selection flags, then fills rows 0 to 9 with fixed strings. control passes input to the
 * table and closes on button 4 when the table returns CANCEL. draw centres the table under the
 * menu title.
 */
using System;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.config;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field
{
    public class FieldMenuGuildSituation : MenuJob
    {
	    //ｷﾞﾙﾄﾞ情勢のテーブル生成
        private UiTableList guildTable = 
            new UiTableList(10, 4);

        public FieldMenuGuildSituation()
        //ﾌﾟﾚｲﾔｰﾒﾆｭｰにいる場合と同じ状態
        {
            this.isFullScreen = true;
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

            //タイトル編集
            String[] strTitle = {"ﾚﾍﾞﾙ", "ｿｻｴﾃｨ", "ｷﾞﾙﾄﾞ名", "上納率"};
            //各カラム業の幅やﾃｷｽﾄ表示位置調整
            guildTable.setColmnAnchor(0, UiTableList.ANCHOR_RIGHT);
            guildTable.setColmnAnchor(1, UiTableList.ANCHOR_LEFT);
            guildTable.setColmnAnchor(2, UiTableList.ANCHOR_LEFT);
            guildTable.setColmnAnchor(3, UiTableList.ANCHOR_RIGHT);
            guildTable.setTitleStrings(strTitle);
            // Column 2 holds the guild name and is given a width of 200.
            guildTable.setColmnWidth(2, 200);
            guildTable.setTextBox(true);
            guildTable.setSelectableFlag(true);

            //とりあえず入力
            String[] infomation = strTitle;
            // infomation refers to the same array object as strTitle. Each row overwrites its four
            // entries and passes it to setLineStrings, filling line indices 0 to 9 of the ten the
            // table was built with.
            infomation[0] = "5";
            infomation[1] = "傭兵団";
            infomation[2] = "チームエリシア";
            infomation[3] = "30%";

            guildTable.setLineStrings(0, infomation);

            infomation[0] = "1";
            infomation[1] = "傭兵団";
            infomation[2] = "イズモ旅団";
            infomation[3] = "15%";

            guildTable.setLineStrings(1, infomation);

            infomation[0] = "7";
            infomation[1] = "魔術結社";
            infomation[2] = "ハヤーマイルド";
            infomation[3] = "90%";

            guildTable.setLineStrings(2, infomation);

            infomation[0] = "3";
            infomation[1] = "盗賊団";
            infomation[2] = "撃滅イブライ隊";
            infomation[3] = "50%";

            guildTable.setLineStrings(3, infomation);

            infomation[0] = "30";
            infomation[1] = "傭兵団";
            infomation[2] = "テストギルド名";
            infomation[3] = "3%";

            guildTable.setLineStrings(4, infomation);

            infomation[0] = "99";
            infomation[1] = "傭兵団";
            infomation[2] = "名無しギルド";
            infomation[3] = "100%";

            guildTable.setLineStrings(5, infomation);

            infomation[0] = "80";
            infomation[1] = "魔術結社";
            infomation[2] = "(´・ω・｀)";
            infomation[3] = "50%";

            guildTable.setLineStrings(6, infomation);

            infomation[0] = "3";
            infomation[1] = "盗賊団";
            infomation[2] = "fuckers";
            infomation[3] = "5%";

            guildTable.setLineStrings(7, infomation);

            infomation[0] = "80";
            infomation[1] = "盗賊団";
            infomation[2] = "テストギルド７";
            infomation[3] = "60%";

            guildTable.setLineStrings(8, infomation);

            infomation[0] = "999";
            infomation[1] = "傭兵団";
            infomation[2] = "テストギルド８";
            infomation[3] = "80%";

            guildTable.setLineStrings(9, infomation);


        }

        /**
         * 更新.
         */
        public override void update(FieldScene fs)
        {
        }

        public override void control(FieldScene fs)
        {
            // Only a CANCEL result leads to the button 4 check, and the menu closes only when
            // button 4 is pushed in that same frame; any other id from the table does nothing
            // here.
            int id = guildTable.control(fs);
            if (id == UiTableList.CANCEL)
            {
                if (Key.isKeyPush(Key.BUTTON4))
                {
                    fs.sePlayer.play(SEConfig.MENU_SELECT);
                    this.close(fs);
                }
            }
        }

        /**
         * 描画.
         */
        public override void draw(Graphics g)
        {
            Tools_common.drawMenuBack();

            drawMenuTitle(g, "ｷﾞﾙﾄﾞ情勢");

            // 120 is half of the 240-pixel width, so subtracting half the table width centres the
            // table; its top is fixed at y 32, under the title.
            guildTable.draw(g, 120 - guildTable.getTableWidth() / 2,
                32);
        }


    }
}
