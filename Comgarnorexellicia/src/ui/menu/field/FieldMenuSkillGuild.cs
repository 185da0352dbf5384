/*
 * Full-screen menu for choosing which skills are registered in the guild state. open counts the
 * guild-state skills, builds the list from the skill inventory's guild id array and marks which
 * ids the player's society level allows. control moves the cursor, toggles the selected skill on
 * button 1, opens an Info overlay on the left soft key and closes on button 4. update recounts the
 * registered skills every frame, and draw shows that count against the job level's guild slot
 * limit, the visible rows, the selected skill's comment and, on top, the overlay. create must run
 * before open, because setMenu uses the cursor that create builds.
 */
using System;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.master.skill;
using com.garnorex.ellicia.skill;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

// ギルドスキルメニュー
namespace com.garnorex.ellicia.ui.menu.field
{
    public class FieldMenuSkillGuild : MenuJob
    {
        private int colorWhite = Graphics.getColorOfRGB(255, 255, 255);
        private int colorBlack = Graphics.getColorOfRGB(0, 0, 0);
        private int colorRed = Graphics.getColorOfRGB(255, 0, 0);
        private int colorSkillBack = Graphics.getColorOfRGB(48, 28, 7);

        private String title = "ｷﾞﾙﾄﾞｽｷﾙ設定";

        private QuillPen cursorIcon; // カーソルアイコン
        /// <summary>
        /// This many 16-pixel rows fit from y 70; create copies the value into the cursor's
        /// viewNum.
        /// </summary>
        private int menuViewNum = 11; // 見えてるメニューの数

        /// <summary>
        /// Limits drawComment to three wrapped lines inside the 48-pixel message panel.
        /// </summary>
        private int captionLineNum = 3; // 見えてる技紹介文の行数

        private Info info; // info

        /// <summary>
        /// Skill ids are 1-based: the inventory's skills array and MASTER_SKILLS are both indexed
        /// with id - 1.
        /// </summary>
        private int[] menuIds; // メニューID
        /// <summary>
        /// Runs parallel to menuIds; rows marked false are greyed out and cannot be toggled.
        /// </summary>
        private bool[] enoughLevelFlag; // 必要レベルを満たしているか

        private Skill selectSkill; // 選んだスキル
        private int guildSkillCount; // ギルドスキルにしているスキルの数

        private String[] mesInfo; // 情報

        private MenuCursor menuCursor; // メニューカーソル

        public FieldMenuSkillGuild()
        {
            this.isFullScreen = true;
        }

        /**
         * 生成.
         */
        public override void create()
        {
            this.menuCursor = new MenuCursor();
            this.menuCursor.viewNum = this.menuViewNum;
            this.cursorIcon = new QuillPen();
            this.cursorIcon.create();
            this.info = new Info();
            this.info.create();
        }

        /**
         * 破棄.
         */
        public override void dispose()
        {
            this.cursorIcon.dispose();
            this.cursorIcon = null;
            this.info.dispose();
            this.info = null;
        }

        /**
         * 開く時.
         */
        public override void open(MenuJob prev)
        {
            base.open(prev);

            this.selectSkill = null;

            this.guildSkillCount = FieldData.PLAYER_SKILL_INVENTORY.
                getRegisteredSkillCount(Skill.STATE_GUILD);

            this.setMenu();

            this.menuCursor.point = 0;
        }

        /// <summary>
        /// メニューをセットします。
        /// </summary>
        private void setMenu()
        {
            this.menuIds = FieldData.PLAYER_SKILL_INVENTORY.getGuildListIdArray();
            this.enoughLevelFlag = new bool[this.menuIds.Length];
            for (int i = 0; i < this.menuIds.Length; i++)
            {
                if (FieldData.PLAYER_SKILL_INVENTORY.
                    checkPlayerSocietyLvToUseTheGuildSkill(this.menuIds[i], 0))
                {
                    this.enoughLevelFlag[i] = true;
                }
                else
                {
                    Tools.trace("skillid " + this.menuIds[i] + "can't be use. player's society lv is not enough to use this skill");

                    this.enoughLevelFlag[i] = false;
                }
            }
            if (this.menuIds != null)
            {
                // Keeps the cursor inside a list that has shrunk, e.g. a point of 7 with 5 ids
                // becomes 4; open then sets it to 0.
                this.menuCursor.menuListNum = this.menuIds.Length;
                this.menuCursor.point = Tools_common.checkLimit(this.menuCursor.point, 0, this.menuIds.Length - 1);
            }
            else
            {
                this.menuCursor.menuListNum = 0;
                this.menuCursor.point = 0;
            }
        }

        public override void control(FieldScene fs)
        {
            // While the overlay is shown it takes all input; button 4 or the left soft key only
            // hides it and does not close the menu.
            if (this.info.isDraw)
            {
                if (Key.isKeyPush(Key.BUTTON4) || Key.isKeyPush(Key.BUTTON_LEFT_SOFT))
                {
                    this.info.isDraw = false;
                }
                else
                {
                    this.info.control();
                }
            }
            else
            {
                if (Key.isKeyPush(Key.BUTTON1))
                {
                    if (this.menuIds != null && this.menuIds.Length != 0)
                    {
                        Skill selectSkill = FieldData.PLAYER_SKILL_INVENTORY.skills[
                            this.menuIds[this.menuCursor.point] - 1];

                        // Nothing happens, and no sound plays, for an id with no skill entry in
                        // the inventory or with too low a society level.
                        if (selectSkill != null
                            && this.enoughLevelFlag[this.menuCursor.point])
                        {

                            // Toggles the skill: a skill already in the guild state is set back to
                            // STATE_NO_USE and the guild list is sent; otherwise setSkill
                            // registers it as STATE_GUILD.
                            if (Skill.STATE_GUILD == selectSkill.state)
                            {
                                // チェックをはずす
				selectSkill.state = Skill.STATE_NO_USE;
                                FieldData.PLAYER_SKILL_INVENTORY.send(fs, Skill.STATE_GUILD);
                            }
                            else
                            {
                                // チェックする
                                FieldData.PLAYER_SKILL_INVENTORY.setSkill(
                                    fs, selectSkill, Skill.STATE_GUILD);
                            }
                            fs.sePlayer.play(SEConfig.MENU_SELECT);
                        }
                    }
                }
                else if (Key.isKeyPush(Key.BUTTON4))
                {
                    close(fs);
                }
                else if (Key.isKeyPush(Key.BUTTON_LEFT_SOFT)
                    && this.menuIds != null && this.menuIds.Length != 0)
                {
                    // Like BUTTON1, this path does nothing when the list is empty.
                    this.info.setSkill(this.menuIds[this.menuCursor.point]);
                    this.info.isDraw = true;
                }
                else if (Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
                {
                    this.menuCursor.upLoop();
                    this.cursorIcon.change();
                    fs.sePlayer.play(SEConfig.MENU_MOVE);
                }
                else if (Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
                {
                    this.menuCursor.downLoop();
                    this.cursorIcon.change();
                    fs.sePlayer.play(SEConfig.MENU_MOVE);
                }
            }
        }

        public override void update(FieldScene fs)
        {
            this.cursorIcon.nextImage();

            // Recounted every frame, so the n/max counter reflects the setSkill and send calls
            // made in control.
            this.guildSkillCount = FieldData.PLAYER_SKILL_INVENTORY.
                getRegisteredSkillCount(Skill.STATE_GUILD);
        }

        public override void draw(Graphics g)
        {
            String wkStr = null;

            Tools_common.drawMenuBack();

            drawMenuTitle(g, "ｷﾞﾙﾄﾞｽｷﾙ設定");

            // The counter turns red once the registered count reaches the current job level's
            // skillSlotGuild, e.g. 3/3.
            if (this.guildSkillCount >= FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotGuild)
            {
                g.setColor(this.colorRed);
            }
            else
            {
                g.setColor(this.colorWhite);
            }

            wkStr = this.guildSkillCount + "/" + FieldData.PLAYER_JOBLEVEL.getCurrent().skillSlotGuild;

            // Right-aligned so that its right edge sits at x 225.
            g.drawString(wkStr,
                225 - Font.getDefaultFont().getBBoxWidth(wkStr),
                6 + Font.getDefaultFont().getAscent());

            //背景リボン
            ImageParchment.drawParchment(g, 12, 40, 9, 9);

            g.setColor(this.colorBlack);

            g.drawString("ｽｷﾙ名", 63, 55 + Font.getDefaultFont().getAscent());
            g.drawString("熟練度", 121, 55 + Font.getDefaultFont().getAscent());
            g.drawString("称号", 173, 55 + Font.getDefaultFont().getAscent());

            //メッセージ部分
            ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL,
                Graphics.getColorOfRGB(0, 0, 0));

            // メニュー部分
            if (this.menuIds != null && this.menuIds.Length != 0)
            {

                // Draws at most viewNum rows starting at viewPoint, 16 pixels apart from y 70;
                // with 4 ids and viewPoint 0 the loop stops after i = 3. An empty list skips this
                // whole block, including the scroll bar, the explanation and the overlay.
                for (int i = 0; i < this.menuCursor.viewNum; i++)
                {
                    if (this.menuCursor.menuListNum <= this.menuCursor.viewPoint + i)
                        break;

                    MasterSkill masterSkill = MasterData.MASTER_SKILLS[this.menuIds[this.menuCursor.viewPoint + i] - 1];
                    Skill skill = FieldData.PLAYER_SKILL_INVENTORY.skills[
                        this.menuIds[this.menuCursor.viewPoint + i] - 1];

                    g.setColor(this.colorSkillBack);
                    g.fillRect(22, 70 + 16 * i, 8, 14);     // チェックボックス
                    g.fillRect(32, 70 + 16 * i, 92, 14);    // 技名
                    g.fillRect(126, 70 + 16 * i, 26, 14);   // 点数
                    g.fillRect(154, 70 + 16 * i, 62, 14);   // 熟練度

                    // Text is white only for a skill that has an inventory entry and meets the
                    // level requirement; otherwise it is grey, but the name is still drawn.
                    if (skill != null
                        && this.enoughLevelFlag[this.menuCursor.viewPoint + i])
                    {
                        g.setColor(this.colorWhite);
                    }
                    else
                    {
                        g.setColor(Graphics.getColorOfRGB(180, 180, 180));
                    }

                    // An O in the check box marks a skill that is currently in the guild state.
                    if (skill != null
                        && Skill.STATE_GUILD == skill.state)
                    {
                        g.drawString("O", 23, 71 + 16 * i + Font.getDefaultFont().getAscent());
                    }
                    g.drawString(masterSkill.name,
                        33,
                        71 + 16 * i + Font.getDefaultFont().getAscent());
                    if (skill != null)
                    {
                        wkStr = skill.point + "";
                        // The point value is right-aligned to end at x 151, inside the 26-pixel
                        // cell that starts at 126.
                        g.drawStringNumber(wkStr, 151 - g.getWidthDrawStringNumber(wkStr), 71 + 16 * i + Font.getDefaultFont().getAscent());
                    }
                    if (skill != null)
                    {
                        // The title depends on the skill's current level: levels[level - 1] gives
                        // a 1-based skillPointId into MASTER_SKILL_PROFICIENCIES.
                        g.drawString(MasterData.MASTER_SKILL_PROFICIENCIES[
                            masterSkill.levels[skill.level - 1].skillPointId - 1].name,
                            155,
                            71 + 16 * i + Font.getDefaultFont().getAscent(), false);
                    }

                    // Only the cursor row draws the pen icon and puts its skill's comment in the
                    // message panel.
                    if (this.menuCursor.viewPoint + i == this.menuCursor.point)
                    {
                        this.cursorIcon.drawMoveImage(g,
                            5,
                            61 + 16 * i);

                        this.drawComment(g, masterSkill.getComment());
                    }
                }
                // The scroll bar sits at x 218 beside the rows, starts at y 70 and is 174 pixels
                // high.
                if (this.menuCursor.isViewOver())
                {
                    ScrollBar.draw(g,
                        218,
                        70,
                        174,
                        this.menuCursor.viewPoint, this.menuCursor.viewNum, this.menuCursor.menuListNum);
                }
                SmartphoneUIFlag.show(SmartphoneUIFlag.FLAG_BUTTON_L_SOFT);

                FieldMenuSkillCurrent.drawSkillSetExplain(g);

                // The overlay is drawn last so that it covers the list.
                if (this.info.isDraw)
                {
                    this.info.draw(g);
                }
            }
        }

        /// <summary>
        /// Wraps comment into at most captionLineNum lines, each no wider than 240 minus two font
        /// heights, drawn 14 pixels apart from y 277 inside the message panel that starts at y 272.
        /// </summary>
        public void drawComment(Graphics g, String comment)
        {
            int fromPoint = 0;
            int toPoint = 0;
            for (int i = 0; i < this.captionLineNum; i++)
            {
                toPoint = Font.getDefaultFont().getLineBreak(comment, fromPoint,
                    comment.Length - fromPoint, 240 - Font.getDefaultFont().getHeight() * 2);
                // When getLineBreak returns fromPoint, no characters were taken, so the loop stops
                // and the remaining lines stay blank.
                if (fromPoint == toPoint)
                {
                    break;
                }
                g.setColor(this.colorWhite);
                g.drawString(ExMethod.substring(comment, fromPoint, toPoint), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
                // Each line starts where the previous one broke.
                fromPoint = toPoint;
            }
        }

    }
}
