/*
 * Shows a scrollable full-screen list of quest titles fetched from the game server, and opens a
 * detail menu for the chosen quest. open clears the list and queues the shared QuestTitleRequest
 * unless it is already queued. update then calls setMenu every frame; it does nothing until the
 * request holds data, and builds menus once per open. While menus is null, draw shows a waiting
 * text and control accepts only closing. Depending on a configuration parameter the list can hide
 * cleared quests, and it is ordered before the cursor is resized to it.
 */
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field
{
  public class FieldMenuQuest : MenuJob
  {
    private QuillPen cursorIcon;
    private MenuCursor menuCursor;
    private QuestTitle[] menus;
    private bool isSortID;
    private QuestTitleRequest questTitleReq;
    private string title;
    private int colorWhite;
    private int colorBlack;
    private int colorScrollBar;
    private int colorNameBack;
    private int colorYellow;
    /// <summary>
    /// Rows visible at once; it also sets the scroll bar thumb size.
    /// </summary>
    private int menuViewNum;
    /// <summary>
    /// Maximum number of lines of the selected quest's comment drawn in the bottom panel.
    /// </summary>
    private int captionLineNum;

    public FieldMenuQuest()
    {
      this.title = "ｸｴｽﾄ一覧";
      this.colorWhite = Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue);
      this.colorBlack = Graphics.getColorOfRGB(0, 0, 0);
      this.colorScrollBar = Graphics.getColorOfRGB(80, 80, 80);
      this.colorNameBack = Graphics.getColorOfRGB(48, 28, 7);
      this.colorYellow = Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, 0);
      this.menuViewNum = 11;
      this.captionLineNum = 3;
      this.isFullScreen = true;
      this.isSortID = true;
    }

    public override void create()
    {
      this.menuCursor = new MenuCursor();
      this.menuCursor.viewNum = this.menuViewNum;
      this.questTitleReq = new QuestTitleRequest();
      this.cursorIcon = new QuillPen();
      this.cursorIcon.create();
    }

    public override void dispose()
    {
      this.cursorIcon.dispose();
      this.cursorIcon = null;
    }

    public override void open(MenuJob prev)
    {
      base.open(prev);
      this.menus = null;
      // When the request is already queued, datas is left alone, so a reply still on its way is
      // kept.
      if (NetworkThread.gameServerTCPConnector.isExists(questTitleReq))
        return;
      this.questTitleReq.datas = null;
      NetworkThread.gameServerTCPConnector.add(questTitleReq);
    }

    /// <summary>
    /// Once data arrives, copies the titles into menus. All titles are kept when the clear-quest
    /// parameter is OFF; otherwise only uncleared ones, counted first to size the array. The
    /// parameter is looked up at its ID minus one.
    /// </summary>
    private void setMenu()
    {
      if (this.menus != null || this.questTitleReq.datas == null)
        return;
      QuestTitle[] questTitleArray = (QuestTitle[]) this.questTitleReq.datas;
      if (Configuration.OFF == Configuration.PARAMETERS[Configuration.ID_CLEAR_QUEST_NODRAW - 1].value)
      {
        this.menus = new QuestTitle[questTitleArray.Length];
        for (int index = 0; index < questTitleArray.Length; ++index)
          this.menus[index] = questTitleArray[index];
      }
      else
      {
        int num1 = 0;
        for (int index = 0; index < questTitleArray.Length; ++index)
        {
          if (!questTitleArray[index].isClear)
            ++num1;
        }
        this.menus = new QuestTitle[num1];
        int num2 = 0;
        for (int index = 0; index < questTitleArray.Length; ++index)
        {
          if (!questTitleArray[index].isClear)
          {
            this.menus[num2] = questTitleArray[index];
            ++num2;
          }
        }
      }
      // Order: id ascending, then uncleared before cleared, then within each group nonzero mainID
      // first, ascending. Example: uncleared A(id 1, mainID 0) and C(id 3, mainID 2) with cleared
      // B(id 2, mainID 5) go A,B,C, then A,C,B (index3 2), then C,A,B.
      if (this.isSortID)
      {
        // Insertion sort, so titles with equal ids keep their server order.
        for (int index1 = 1; index1 < this.menus.Length; ++index1)
        {
          for (int index2 = index1; index2 > 0 && this.menus[index2 - 1].id > this.menus[index2].id; --index2)
          {
            QuestTitle questTitle = this.menus[index2];
            this.menus[index2] = this.menus[index2 - 1];
            this.menus[index2 - 1] = questTitle;
          }
        }
        // index3 ends as the position after the last swap, which is the boundary between uncleared
        // and cleared titles. If no swap is needed it stays 0, and the later passes treat the
        // whole list as the second group.
        int index3 = 0;
        for (int index1 = 0; index1 < this.menus.Length - 1; ++index1)
        {
          for (int index2 = 0; index2 < this.menus.Length - 1; ++index2)
          {
            if (this.menus[index2].isClear && !this.menus[index2 + 1].isClear)
            {
              QuestTitle menu = this.menus[index2];
              this.menus[index2] = this.menus[index2 + 1];
              this.menus[index2 + 1] = menu;
              index3 = index2 + 1;
            }
          }
        }
        // Bubble passes limited to the uncleared range [0, index3): titles with a nonzero mainID
        // move ahead of those with zero.
        for (int index1 = 0; index1 < index3 - 1; ++index1)
        {
          for (int index2 = 0; index2 < index3 - 1; ++index2)
          {
            if (this.menus[index2].mainID == 0 && this.menus[index2 + 1].mainID != 0)
            {
              QuestTitle menu = this.menus[index2];
              this.menus[index2] = this.menus[index2 + 1];
              this.menus[index2 + 1] = menu;
            }
          }
        }
        // Only adjacent pairs that both have a nonzero mainID are compared and ordered ascending.
        for (int index1 = 0; index1 < index3 - 1; ++index1)
        {
          for (int index2 = 0; index2 < index3 - 1; ++index2)
          {
            if (this.menus[index2].mainID != 0 && this.menus[index2 + 1].mainID != 0 && menus[index2].mainID > menus[index2 + 1].mainID)
            {
              QuestTitle menu = this.menus[index2];
              this.menus[index2] = this.menus[index2 + 1];
              this.menus[index2 + 1] = menu;
            }
          }
        }
        // The same two passes over the cleared range, from index3 to the end.
        for (int index1 = index3; index1 < this.menus.Length - 1; ++index1)
        {
          for (int index2 = index3; index2 < this.menus.Length - 1; ++index2)
          {
            if (this.menus[index2].mainID == 0 && this.menus[index2 + 1].mainID != 0)
            {
              QuestTitle menu = this.menus[index2];
              this.menus[index2] = this.menus[index2 + 1];
              this.menus[index2 + 1] = menu;
            }
          }
        }
        for (int index1 = index3; index1 < this.menus.Length - 1; ++index1)
        {
          for (int index2 = index3; index2 < this.menus.Length - 1; ++index2)
          {
            if (this.menus[index2].mainID != 0 && this.menus[index2 + 1].mainID != 0 && menus[index2].mainID > menus[index2 + 1].mainID)
            {
              QuestTitle menu = this.menus[index2];
              this.menus[index2] = this.menus[index2 + 1];
              this.menus[index2 + 1] = menu;
            }
          }
        }
      }
      // Clamps the cursor to the list. With an empty list point becomes -1; control and draw both
      // check for an empty list before indexing.
      this.menuCursor.menuListNum = this.menus.Length;
      if (this.menuCursor.point < 0)
        this.menuCursor.point = 0;
      else if (this.menuCursor.point >= this.menus.Length)
        this.menuCursor.point = this.menus.Length - 1;
    }

    public override void setSoftLabel(Canvas canvas)
    {
      canvas.setSoftLabel(1, "閉じる");
      canvas.setSoftLabel(2, null);
    }

    /// <summary>
    /// Key 20 passes the selected title to fieldMenuQuestInfo.open and reserves that menu. A key 22
    /// push is swallowed. Key 32 closes, and keys 17 and 19 move the cursor and call
    /// cursorIcon.change.
    /// </summary>
    public override void control(FieldScene fs)
    {
      if (this.menus == null)
      {
        if (!Key.isKeyPush(32))
          return;
        this.close(fs);
      }
      else if (Key.isKeyPush(20))
      {
        if (this.menus.Length == 0)
          return;
        fs.fieldMenu.fieldMenuQuestInfo.open(this, this.menus[this.menuCursor.point]);
        fs.fieldMenu.setReserveMenu(fs.fieldMenu.fieldMenuQuestInfo);
      }
      else if (!Key.isKeyPush(22))
      {
        if (Key.isKeyPush(32))
        {
          this.close(fs);
        }
        else
        {
          if (!Key.isKeyLongDown(17, 5) && !Key.isKeyPush(17))
          {
            if (!Key.isKeyLongDown(19, 5) && !Key.isKeyPush(19))
              return;
            this.menuCursor.downLoop();
            this.cursorIcon.change();
            fs.sePlayer.play(SEConfig.MENU_MOVE);
          }
          else
          {
            this.menuCursor.upLoop();
            this.cursorIcon.change();
            fs.sePlayer.play(SEConfig.MENU_MOVE);
          }
        }
      }
    }

    public override void update(FieldScene fs)
    {
      // setMenu runs before checkView, so the view window uses the current list length.
      this.setMenu();
      this.menuCursor.checkView();
      this.cursorIcon.nextImage();
    }

    public override void draw(Graphics g)
    {
      Tools_common.drawMenuBack();
      ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
      g.setColor(this.colorWhite);
      g.drawString(this.title, 96, 6 + Font.getDefaultFont().getAscent());
      ImageParchment.drawParchment(g, 24, 40, 8, 9);
      g.setColor(this.colorBlack);
      g.drawString("ｸﾘｱ", 38, 53 + Font.getDefaultFont().getAscent());
      g.drawString("ｸｴｽﾄ名", 114, 53 + Font.getDefaultFont().getAscent());
      ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));
      if (this.menus != null)
      {
        if (this.menus.Length == 0)
          return;
        // Rows are 16 px apart from y 69. The loop stops after viewNum rows or at the end of the
        // list. Example: viewPoint 10 with 12 titles draws only titles 10 and 11.
        for (int index = 0; index < this.menuCursor.viewNum && this.menuCursor.menuListNum > this.menuCursor.viewPoint + index; ++index)
        {
          QuestTitle menu = this.menus[this.menuCursor.viewPoint + index];
          g.setColor(this.colorNameBack);
          g.fillRect(37, 69 + 16 * index, 20, 14);
          g.fillRect(61, 69 + 16 * index, 142, 14);
          if (menu.mainID != 0)
            g.setColor(this.colorYellow);
          else
            g.setColor(this.colorWhite);
          g.drawString(menu.name, 62, 70 + 16 * index + Font.getDefaultFont().getAscent());
          if (menu.isClear)
            g.drawString("ｸﾘｱ", 38, 70 + 16 * index + Font.getDefaultFont().getAscent());
          // The comment is drawn only for the selected row, and only while that row is visible.
          if (this.menuCursor.viewPoint + index == this.menuCursor.point)
          {
            this.cursorIcon.drawMoveImage(g, 14, 60 + 16 * index);
            this.drawComment(g, menu.comment);
          }
        }
        this.drawScrollBar(g);
      }
      else
      {
        g.setColor(this.colorBlack);
        g.drawString("リスト取得中…", 78, 150 + Font.getDefaultFont().getAscent());
      }
    }

    public void drawComment(Graphics g, string comment)
    {
      int beginIndex = 0;
      for (int index = 0; index < this.captionLineNum; ++index)
      {
        int lineBreak = Font.getDefaultFont().getLineBreak(comment, beginIndex, comment.Length - beginIndex, 240 - Font.getDefaultFont().getHeight() * 2);
        if (beginIndex == lineBreak)
          break;
        g.setColor(this.colorWhite);
        g.drawString(ExMethod.substring(comment, beginIndex, lineBreak), 12, 277 + 14 * index + Font.getDefaultFont().getAscent());
        beginIndex = lineBreak;
      }
    }

    /// <summary>
    /// Drawn only when the list is longer than the view. Thumb position and height scale 172 px by
    /// viewPoint and viewNum over the list length, multiplied before dividing. Example: 22 titles,
    /// viewNum 11 and viewPoint 11 give top y 156 and height 87.
    /// </summary>
    private void drawScrollBar(Graphics g)
    {
      if (!this.menuCursor.isViewOver())
        return;
      g.setColor(this.colorScrollBar);
      g.drawRect(207, 69, 2, 173);
      g.fillRect(208, 70 + 172 * this.menuCursor.viewPoint / this.menuCursor.menuListNum, 1, 172 * this.menuCursor.viewNum / this.menuCursor.menuListNum + 1);
    }
  }
}
