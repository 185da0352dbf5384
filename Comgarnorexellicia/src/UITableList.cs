/*
 * Lays out and draws a fixed-size grid of text cells, optionally with a title row, a selectable
 * cursor line and a scrolling window of visible lines. Each cell is a TableField. Column widths
 * are measured from cell text in the current font, and a width from setColmnWidth acts as a
 * minimum. calculateTableWidth and calculateTableHeight derive the outer size from these, rounded
 * up to 24-pixel tiles on parchment; many setters re-run them, but setBackgroundType and
 * setTitleStyle do not. Callers run control once per frame to move the cursor and receive a chosen
 * line, then draw to render the background, highlights, text, cursor icon and scroll bar.
 */
using com.garnorex.ellicia;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia
{
    public class UiTableList
    {
        public const int BACKGROUND_TYPE_PARCHMENT = 1;
        public const int BACKGROUND_TYPE_FRAME = 2;
        public const int BACKGROUND_MENU = BACKGROUND_TYPE_FRAME;
        /// <summary>
        /// Has value 0, the same as FRAME_TYPE_NORMAL, which draw fills as a solid blue rectangle.
        /// It is also the default background, because mBackgroundType starts at 0.
        /// </summary>
        public const int BACKGROUND_TYPE_DIRECT = FRAME_TYPE_NORMAL;
        public const int ANCHOR_LEFT = ANCHOR_TYPE_LEFT;
        public const int ANCHOR_HCENTER = ANCHOR_TYPE_CENTER;
        public const int ANCHOR_RIGHT = ANCHOR_TYPE_RIGHT;
        public const int TITLE_BOTTOM = TITLESTYLE_LINE;
        // control() returns this when nothing was chosen this frame.
        public const int CANCEL = -1;
        private TableField[] titleField;
        /// <summary>
        /// Indexed [line][column]; the constructor fixes both dimensions.
        /// </summary>
        private TableField[][] contentField;
        private bool[] lineBoxFlag;
        private int[] lineBoxColor;
        private bool useTitle;
        private int mLineMax;
        private int mColmnMax;
        /// <summary>
        /// Index of the first line shown when only mVisibleLineNum lines fit; moveCursor keeps the
        /// cursor inside this window.
        /// </summary>
        private int mVisibleHead;
        /// <summary>
        /// Pixel width of each column. It is recomputed from text, and a fixed width still grows to
        /// fit longer text.
        /// </summary>
        private int[] mEachColmnMaxLength;
        private bool[] mEachColmnFixedLengthFlag;
        private int[] mColmnAnchor;
        private int[] mTitleAnchor;
        private Font mFont;
        private int mBackgroundType;
        private int mTableWidth;
        private int mTableHeight;
        private int mFrameWidth = 8;
        private int mColmnSpace = 8;
        private int mLineSpace = 2;
        private bool mSelectableFlag = false;
        private int mCursorLine = 0;
        /// <summary>
        /// -1 means every line is shown and no scroll bar is used.
        /// </summary>
        private int mVisibleLineNum = -1;
        /// <summary>
        /// Created whenever setSelectableFlag(true) runs. That is also the only way control gets
        /// past its early return, so control always finds the icon set.
        /// </summary>
        private QuillPen cursorIcon;
        /// <summary>
        /// Set by control and cleared once draw paints the cursor icon, so the icon appears only in
        /// frames where control ran before draw.
        /// </summary>
        private bool cursorActiveFlag = false;
        private bool mTextBoxFlag = false;
        private int mTextBoxColor;
        private bool mContentAreaBoxFlag = false;
        private int mContentAreaBoxColor;
        private int SCROLLBAR_WIDTH = 4;

        public bool mPaintCursorLineFlag = true;

        public UiTableList(int lineMax, int colmnMax)
        {
            mFont = Font.getDefaultFont();
            prepareArray(lineMax, colmnMax);
        }

        /// <summary>
        /// Every per-line and per-column array is sized here and never resized. Anchors default to
        /// left, and each cell starts as a fresh TableField.
        /// </summary>
        private void prepareArray(int lineMax, int colmnMax)
        {
            mLineMax = lineMax;
            mColmnMax = colmnMax;
            mEachColmnMaxLength = new int[colmnMax];
            mEachColmnFixedLengthFlag = new bool[colmnMax];
            mColmnAnchor = new int[colmnMax];
            setColmnAnchor(-1, ANCHOR_TYPE_LEFT);
            mTitleAnchor = new int[colmnMax];
            setTitleAnchor(-1, ANCHOR_TYPE_LEFT);
            lineBoxFlag = new bool[lineMax];
            lineBoxColor = new int[lineMax];
            titleField = new TableField[colmnMax];
            for (int i = 0; i < colmnMax; ++i)
            {
                titleField[i] = new TableField();
            }
            contentField = new TableField[lineMax][];
            for (int i = 0; i < contentField.Length; ++i)
            {
                contentField[i] = new TableField[colmnMax];
                for (int j = 0; j < colmnMax; ++j)
                {
                    contentField[i][j] = new TableField();
                }
            }
            calculateTableHeight();
        }

        public int getColmnLength()
        {
            return mColmnMax;
        }

        public int getRowLength()
        {
            return mLineMax;
        }

        public TableField getTitleTableField(int colmn)
        {
            return titleField[colmn];
        }

        public TableField getContentTableField(int row, int colmn)
        {
            return contentField[row][colmn];
        }

        public void setFont(Font font)
        {
            mFont = font;
            calculateEachColmnMaxLength();
            calculateTableHeight();
        }

        public void setLineSpace(int lineSpace)
        {
            mLineSpace = lineSpace;
            calculateTableHeight();
        }

        public void setLineBoxColor(int line, int color)
        {
            lineBoxFlag[line] = true;
            lineBoxColor[line] = color;
        }

        /// <summary>
        /// Sets only the type and the title text colour: black on parchment, white otherwise. Width
        /// and height are not recalculated, so the parchment rounding applies only after the next
        /// setter that calls calculateTableWidth or calculateTableHeight.
        /// </summary>
        public void setBackgroundType(int frameType)
        {
            int titleForeground = 0;
            bool apply = false;
            mBackgroundType = frameType;
            switch (mBackgroundType)
            {
                case BACKGROUND_TYPE_PARCHMENT:
                    titleForeground = Graphics.getColorOfRGB(0, 0, 0);
                    apply = true;
                    break;

                default:
                    titleForeground = Graphics.getColorOfRGB(255, 255, 255);
                    apply = true;
                    break;
            }
            if (apply)
            {
                for (int i = 0; i < titleField.Length; ++i)
                {
                    titleField[i].textColor = titleForeground;
                }
            }
        }

        public const int FRAME_TYPE_NORMAL = 0;

        /// <summary>
        /// -1 drops the fixed flag but keeps the stored width until calculateEachColmnMaxLength
        /// next runs. Any other value becomes a minimum, since wider text still widens the column.
        /// </summary>
        public void setColmnWidth(int colmn, int width)
        {
            if (width != -1)
            {
                mEachColmnMaxLength[colmn] = width;
                mEachColmnFixedLengthFlag[colmn] = true;
            }
            else
            {
                mEachColmnFixedLengthFlag[colmn] = false;
            }
            calculateTableWidth();
        }

        public void setColmnWidth(int colmn, string str)
        {
            // Measures with the default font, not mFont, so after setFont the width may not match
            // the table's own text.
            setColmnWidth(colmn, Font.getDefaultFont().getBBoxWidth(str));
        }

        public void setVisibleLines(int visibleLineNum)
        {
            mVisibleLineNum = visibleLineNum;
            calculateTableWidth();
            calculateTableHeight();
        }

        public int getVisibleLineNum()
        {
            return mVisibleLineNum;
        }

        public void setTextBox(bool textBoxflag)
        {
            setTextBox(textBoxflag, Graphics.getColorOfRGB(0, 0, 0));
        }

        /// <summary>
        /// Forces the line space to at least 4. Each cell box spans mFont.mSize + 2 starting one
        /// pixel above the text, so at line space 2 boxes on adjacent lines touch; at 4 they leave
        /// a 2-pixel gap.
        /// </summary>
        public void setTextBox(bool textBoxflag, int color)
        {
            mTextBoxFlag = textBoxflag;
            mTextBoxColor = color;
            if (mLineSpace < 4)
            {
                setLineSpace(4);
                calculateTableHeight();
            }
        }

        public void setContentAreaBox(bool contentAreaBoxFlag)
        {
            setContentAreaBox(contentAreaBoxFlag, Graphics.getColorOfRGB(0, 0, 0));
        }

        public void setContentAreaBox(bool contentAreaBoxFlag, int color)
        {
            mContentAreaBoxFlag = contentAreaBoxFlag;
            mContentAreaBoxColor = color;
        }

        public const int ANCHOR_TYPE_LEFT = 0;
        public const int ANCHOR_TYPE_CENTER = 1;
        public const int ANCHOR_TYPE_RIGHT = 2;

        /// <summary>
        /// Passing -1 for colmn sets every column; setTitleAnchor treats -1 the same way for the
        /// title row.
        /// </summary>
        public void setColmnAnchor(int colmn, int anchorType)
        {
            if (colmn == -1)
            {
                for (int i = 0; i < mColmnAnchor.Length; ++i)
                {
                    mColmnAnchor[i] = anchorType;
                }
            }
            else
            {
                mColmnAnchor[colmn] = anchorType;
            }
        }

        public void setTitleAnchor(int colmn, int anchorType)
        {
            if (colmn == -1)
            {
                for (int i = 0; i < mTitleAnchor.Length; ++i)
                {
                    mTitleAnchor[i] = anchorType;
                }
            }
            else
            {
                mTitleAnchor[colmn] = anchorType;
            }
        }

        private int titleStyle = TITLESTYLE_NONE;
        public const int TITLESTYLE_NONE = 0;
        public const int TITLESTYLE_LINE = 1;
        public const int TITLESTYLE_LINE_NEEDED_HEIGHT = 3;

        /// <summary>
        /// The height is not recalculated here, so the 3 extra pixels for TITLESTYLE_LINE count
        /// only once a later setter calls calculateTableHeight.
        /// </summary>
        public void setTitleStyle(int style)
        {
            titleStyle = style;
        }

        /// <summary>
        /// Strings beyond the column count are ignored. Turning on useTitle brings the title row
        /// into both the width measurement and the height.
        /// </summary>
        public void setTitleStrings(params string[] str)
        {
            for (int i = 0; i < str.Length; ++i)
            {
                if (i < titleField.Length)
                {
                    titleField[i].text = str[i];
                }
            }
            useTitle = true;
            calculateEachColmnMaxLength();
            calculateTableHeight();
        }

        /// <summary>
        /// The line count is fixed, so only the column widths need recomputing here.
        /// </summary>
        public void setLineStrings(int line, params string[] str)
        {
            for (int i = 0; i < str.Length; ++i)
            {
                if (i < contentField[line].Length)
                {
                    contentField[line][i].text = str[i];
                }
            }
            calculateEachColmnMaxLength();
        }

        /// <summary>
        /// Each column takes the widest of its title text (when a title is used) and every non-null
        /// content text whose autoResizeFlag is set. Cells with the flag cleared never widen a
        /// column. A fixed column keeps its width unless the measured one is larger; for example,
        /// fixed 60 with an 80-pixel entry becomes 80.
        /// </summary>
        private void calculateEachColmnMaxLength()
        {
            for (int i = 0; i < mColmnMax; ++i)
            {
                int maxlength = 0;
                if (useTitle)
                {
                    maxlength = getPixcelLength(titleField[i].text);
                }
                for (int j = 0; j < mLineMax; ++j)
                {
                    TableField fld = contentField[j][i];
                    string str = fld.text;
                    if (null != str && fld.autoResizeFlag)
                    {
                        int length = getPixcelLength(str);
                        if (length > maxlength)
                        {
                            maxlength = length;
                        }
                    }
                }
                if (!mEachColmnFixedLengthFlag[i] || mEachColmnMaxLength[i] < maxlength)
                {
                    mEachColmnMaxLength[i] = maxlength;
                }
            }
            calculateTableWidth();
        }

        /// <summary>
        /// Adds the frame on both sides and the columns joined by mColmnSpace. For example, columns
        /// 40 and 60 with frame 8 and space 8 give 16 + 48 + 68 - 8 = 124. A scroll bar adds 4 to
        /// make 128, which parchment rounds up to 144, or 6 tiles.
        /// </summary>
        private void calculateTableWidth()
        {
            int width = mFrameWidth * 2;
            for (int i = 0; i < mColmnMax; ++i)
            {
                width += mEachColmnMaxLength[i] + mColmnSpace;
            }
            width -= mColmnSpace;

            if (checkUseScrollBar())
            {
                width += SCROLLBAR_WIDTH;
            }

            if (BACKGROUND_TYPE_PARCHMENT == mBackgroundType && width % 24 != 0)
            {
                width /= 24;
                width = width * 24 + 24;
            }
            mTableWidth = width;
        }

        /// <summary>
        /// Adds the frame top and bottom, the title row, 3 pixels for a title line, and either the
        /// visible lines or all lines, minus the trailing line space. For example, font size 16,
        /// line space 2, a title and 5 visible lines give 16 + 18 + 90 - 2 = 122, which parchment
        /// rounds up to 144.
        /// </summary>
        private void calculateTableHeight()
        {
            int height = mFrameWidth * 2;
            if (useTitle)
            {
                height += getOneLineHeightWidhSpace();
            }
            if (titleStyle == TITLESTYLE_LINE)
            {
                height += 3;
            }
            if (mVisibleLineNum != -1)
            {
                height += mVisibleLineNum * getOneLineHeightWidhSpace();
            }
            else
            {
                height += mLineMax * getOneLineHeightWidhSpace();
            }
            height -= mLineSpace;
            if (BACKGROUND_TYPE_PARCHMENT == mBackgroundType && height % 24 != 0)
            {
                height /= 24;
                height = height * 24 + 24;
            }
            Tools.trace("tableHeight=" + height);
            mTableHeight = height;
        }

        private int getPixcelLength(string str)
        {
            int l = mFont.getBBoxWidth(str);
            return l;
        }

        /// <summary>
        /// Returns the cursor line when key 20 is pushed; otherwise it moves the cursor by
        /// Key.stickY() and returns -1. A non-selectable table returns -1 without touching the
        /// cursor or the icon. Sound effects play only when a FieldScene is given.
        /// </summary>
        public int control(FieldScene fs)
        {
            if (!mSelectableFlag)
            {
                return -1;
            }
            cursorIcon.nextImage();
            cursorActiveFlag = true;
            int selected = -1;
            if (Key.isKeyPush(20))
            {
                if (fs != null)
                {
                    fs.sePlayer.play(config.SEConfig.MENU_SELECT);
                }
                selected = mCursorLine;
            }
            else
            {
                int moveY = Key.stickY();
                if (moveY != 0)
                {
                    if (fs != null)
                    {
                        fs.sePlayer.play(config.SEConfig.MENU_MOVE);
                    }
                    cursorIcon.change();
                }
                moveCursor(moveY);
            }
            return selected;
        }

        /// <summary>
        /// Wrapping goes to the opposite end rather than wrapping by modulo. Stepping past the last
        /// line lands on 0, and stepping before the first lands on the last line, whatever the size
        /// of moveY.
        /// </summary>
        public void moveCursor(int moveY)
        {
            mCursorLine += moveY;
            if (mCursorLine >= mLineMax)
            {
                mCursorLine = 0;
            }
            if (mCursorLine < 0)
            {
                mCursorLine = mLineMax - 1;
            }

            // 可視部分のカーソルチェック
            if (mVisibleLineNum != -1)
            {
                if (mCursorLine < mVisibleHead || mCursorLine >= mVisibleHead + mVisibleLineNum)
                {
                    if (moveY < 0)
                    {
                        if (mCursorLine >= mLineMax - mVisibleLineNum)
                        {
                            mVisibleHead = mLineMax - mVisibleLineNum;
                        }
                        else
                        {
                            mVisibleHead = mCursorLine;
                        }
                    }
                    else if (moveY > 0)
                    {
                        if (mCursorLine >= mVisibleLineNum)
                        {
                            mVisibleHead = mCursorLine - mVisibleLineNum + 1;
                        }
                        else
                        {
                            mVisibleHead = 0;
                        }
                    }
                }
            }
        }

        public int getCursorLine()
        {
            return mCursorLine;
        }

        public int getVisibleHead()
        {
            return mVisibleHead;
        }

        /// <summary>
        /// Draws at the given top-left corner using the sizes last computed by the calculate
        /// methods.
        /// </summary>
        public void draw(Graphics g, int bgPanelX, int bgPanelY)
        {
            int x;
            int y = bgPanelY;
            switch (mBackgroundType)
            {
                case FRAME_TYPE_NORMAL:
                    g.setColor(Graphics.getColorOfRGB(0, 0, 255));
                    g.fillRect(bgPanelX, bgPanelY, mTableWidth, mTableHeight);
                    break;

                case BACKGROUND_TYPE_PARCHMENT:
                    ImageParchment.drawParchment(g, bgPanelX, bgPanelY, mTableWidth / 24, mTableHeight / 24);
                    break;

                case BACKGROUND_TYPE_FRAME:
                    ImagePanel.drawPanel(g, bgPanelX, bgPanelY, mTableWidth, mTableHeight,
                            ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
                    break;
            }

            if (mContentAreaBoxFlag)
            {
                g.setColor(mContentAreaBoxColor);
                // bx holds the box's top y, placed below the title row when a title is used. The
                // height is mVisibleLineNum lines minus the trailing line space.
                int bx, bsize;
                if (useTitle)
                {
                    bx = bgPanelY + mFrameWidth + getOneLineHeightWidhSpace();
                    bsize = getOneLineHeightWidhSpace() * mVisibleLineNum - mLineSpace;
                }
                else
                {
                    bx = bgPanelY + mFrameWidth;
                    bsize = getOneLineHeightWidhSpace() * mVisibleLineNum - mLineSpace;
                }
                g.fillRect(bgPanelX + mFrameWidth - 1, bx - 1, mTableWidth - mFrameWidth * 2 + 2, bsize + 2);
            }

            y += mFrameWidth;

            int drawLines; // 描画する行数
            int drawHead;// 描画で使用する先頭行
            if (mVisibleLineNum != -1 && mLineMax > mVisibleLineNum)
            {
                drawLines = mVisibleLineNum;
                drawHead = mVisibleHead;
            }
            else
            {
                drawLines = mLineMax;
                drawHead = 0;
            }

            // i = -1 is the title row, which is skipped when no title is set.
            for (int i = -1; i < drawLines; ++i)
            {
                bool drawCursor = false; // カーソルがこの行にあればtrue

                int curLine;
                if (i == -1)
                {
                    curLine = i;// タイトル行のときは-1
                    if (!useTitle)
                    {
                        continue;
                    }
                }
                else
                {
                    curLine = (drawHead + i) % mLineMax;
                }

                if (mSelectableFlag && mCursorLine == curLine)
                {
                    drawCursor = true;
                }

                x = bgPanelX + mFrameWidth;
                int lineWidth = mTableWidth - mFrameWidth * 2 + 2;
                if (checkUseScrollBar())
                {
                    lineWidth -= SCROLLBAR_WIDTH;
                }

                // The per-line box is painted first, so on the cursor line the highlight below
                // paints over it.
                if (i != -1 && lineBoxFlag[curLine])
                {
                    g.setColor(lineBoxColor[curLine]);
                    g.fillRect(bgPanelX + mFrameWidth - 1, y - 1, lineWidth, mFont.mSize + 2);
                }

                // In plain mode the whole row gets a grey highlight. With text boxes, the cursor
                // shows instead by greying each cell box on its line.
                if (mPaintCursorLineFlag && !mTextBoxFlag)
                {
                    if (drawCursor)
                    {
                        g.setColor(Graphics.getColorOfRGB(80, 80, 80));

                        g.fillRect(bgPanelX + mFrameWidth - 1, y - 1, lineWidth, mFont.mSize + 2);
                    }
                }

                for (int j = 0; j < mColmnMax; ++j)
                {
                    int maxlen = mEachColmnMaxLength[j];
                    if (mTextBoxFlag && i != -1)
                    {
                        if (drawCursor)
                        {
                            g.setColor(Graphics.getColorOfRGB(80, 80, 80));
                        }
                        else
                        {
                            g.setColor(mTextBoxColor);
                        }
                        g.fillRect(x - 1, y - 1, maxlen + 2, mFont.mSize + 2);
                    }

                    TableField fld;
                    int anchor;
                    if (curLine == -1)
                    {
                        anchor = mTitleAnchor[j];
                        fld = titleField[j];
                    }
                    else
                    {
                        anchor = mColmnAnchor[j];
                        fld = contentField[curLine][j];
                    }
                    string str = fld.text;
                    g.setColor(fld.textColor);
                    if (null != str)
                    {
                        switch (anchor)
                        {
                            case ANCHOR_TYPE_LEFT:
                                g.drawStringTop(str, x, y);
                                break;

                            case ANCHOR_TYPE_CENTER:
                                // For example, in a column 60 wide, text 20 wide is centred at x +
                                // 20; a right anchor would put it at x + 40.
                                g.drawStringTop(str, x + maxlen / 2 - getPixcelLength(str) / 2, y);
                                break;

                            case ANCHOR_TYPE_RIGHT:
                                g.drawStringTop(str, x + maxlen - getPixcelLength(str), y);
                                break;
                        }
                    }
                    x += maxlen + mColmnSpace;
                }

                // The icon is drawn 18 pixels left of the content edge and 8 pixels up, once for
                // each control call.
                if (drawCursor && cursorActiveFlag)
                {
                    cursorActiveFlag = false;
                        cursorIcon.drawMoveImage(g, bgPanelX + mFrameWidth - 18, y - 8);
                }

                // Drawn once, on the first content row, spanning the height of the visible lines
                // and set inside the right edge.
                if (i == 0 && checkUseScrollBar())
                {
                    int barX = bgPanelX + mTableWidth - 4 - SCROLLBAR_WIDTH;
                    ScrollBar.draw(g, barX, y, getOneLineHeightWidhSpace() * mVisibleLineNum - mLineSpace, mVisibleHead, mVisibleLineNum, mLineMax);
                }

                y += getOneLineHeightWidhSpace();

                // A white 1-pixel rule under the title, then 3 extra pixels, which match the 3
                // added by calculateTableHeight.
                if (i == -1 && titleStyle == TITLESTYLE_LINE)
                {
                    g.setColor(Graphics.getColorOfRGB(255, 255, 255));
                    int titleLineWidth = mTableWidth - mFrameWidth * 2 + 2;
                    if (checkUseScrollBar())
                    {
                        titleLineWidth -= SCROLLBAR_WIDTH;
                    }
                    g.fillRect(bgPanelX + mFrameWidth - 1, y + 1, titleLineWidth, 1);
                    y += 3;
                }
            }
        }

        /// <summary>
        /// True only when a visible-line limit is set and there are more lines than that limit.
        /// </summary>
        private bool checkUseScrollBar()
        {
            if (mVisibleLineNum != -1 && mLineMax > mVisibleLineNum)
            {
                return true;
            }
            return false;
        }

        public int getOneLineHeightWidhSpace()
        {
            return mFont.mSize + mLineSpace;
        }

        public int getTableWidth()
        {
            return mTableWidth;
        }

        public int getTableWidthWithoutFrame()
        {
            return mTableWidth - mFrameWidth * 2;
        }

        public int getTableHeight()
        {
            return mTableHeight;
        }

        public void setSelectableFlag(bool flag)
        {
            mSelectableFlag = flag;
            // Each call with true creates a new cursor icon; false keeps the existing one.
            if (flag == true)
            {
                cursorIcon = new QuillPen();
                cursorIcon.create();
            }
        }

        public void setCursorLine(int line)
        {
            // Only the cursor moves: mVisibleHead stays as it is, so the line may lie outside the
            // drawn window until moveCursor runs.
            mCursorLine = line;
        }
    }

    /// <summary>
    /// One table cell. It starts with white text, a black background value and no text, with
    /// autoResizeFlag set so its text can widen its column.
    /// </summary>
    public class TableField
    {
        public int textColor;
        public int backgroundColor;
        public string text;
        public bool autoResizeFlag;

        public TableField()
        {
            textColor = Graphics.getColorOfRGB(255, 255, 255);
            backgroundColor = Graphics.getColorOfRGB(0, 0, 0);
            text = null;
            autoResizeFlag = true;
        }

    }
}
