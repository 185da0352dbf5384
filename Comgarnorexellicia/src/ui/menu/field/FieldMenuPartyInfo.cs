/*
 * Shows the party roster as a six-row panel. When the local player is the party leader, they can
 * pick a row, open a small action menu for it and confirm an action, which is queued to the game
 * server. Input runs as a small state machine: while mesInfo is set it goes to the yes/no dialog,
 * and otherwise mode chooses between moving over the roster and moving over the action menu.
 * getMenu fills menus and selectMember together, and controlMenu, drawMenu and controlMesInfo all
 * read them later, so getMenu must run before menu mode is entered. Drawing follows the same
 * layers: roster, then menu, then dialog on top.
 */
using com.garnorex.ellicia.configuration;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.protocol.request.player;
using com.garnorex.ellicia.network.protocol.set;
using com.garnorex.ellicia.party;
using com.garnorex.ellicia.quest;
using com.garnorex.ellicia.ui.image;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.menu.field
{
  public class FieldMenuPartyInfo : MenuJob
  {
    /// <summary>
    /// Row count: row 0 is the player's own data and rows 1 to 5 show members[row - 1].
    /// </summary>
    private int characterMax = 6;
    private static int MODE_NORMAL = 1;
    private static int MODE_MENU = 2;
    private static int MENU_DELETE = 0;
    private static int MENU_CHANGE_LEADER = 1;
    private static int MENU_SYNCHRONIZE = 2;
    private static int MENU_SYNCHRONIZE_CANCEL = 3;
    /// <summary>
    /// The four message arrays also act as action tags. controlMesInfo and isMesInfoSelect compare
    /// mesInfo against them by reference, so mesInfo must hold one of these exact instances, never
    /// a copy with equal text.
    /// </summary>
    private static string[] MES_DELETE = new string[] { "本当に除名しますか？" };
    private static string[] MES_CHANGE_LEADER = new string[] { "ﾘｰﾀﾞｰ権限を委譲しますか？" };
    /// <summary>
    /// controlMenu fills element 0 with the selected member's name before the array is shown, so
    /// drawMesInfo draws a two-line prompt.
    /// </summary>
    private static string[] MES_SYNCHRONIZE = new string[] { null, "ﾚﾍﾞﾙをｼﾝｸﾛしますか？" };
    private static string[] MES_SYNCHRONIZE_CANCEL = new string[] { "ｼﾝｸﾛ状態を解除しますか？" };
    private int mode;
    private MenuCursor characterCursor;
    private PartyMember selectMember;
    private MenuCursor menuCursor;
    private int[] menus;
    /// <summary>
    /// Non-null while a confirmation dialog is open; control checks it before mode, so the dialog
    /// takes all input.
    /// </summary>
    private string[] mesInfo;
    /// <summary>
    /// Current dialog choice: true when the cursor sits at the left option (x 48), false at the
    /// right one (x 108); only true sends a request.
    /// </summary>
    private bool isMesInfo;
    private QuillPen cursorIcon;
    /// <summary>
    /// Previous menu, kept only when it is a MenuNormal, so draw can render it underneath this
    /// panel.
    /// </summary>
    private MenuNormal menuNomal;

    public FieldMenuPartyInfo()
    {
    }

    public override void create()
    {
      this.characterCursor = new MenuCursor();
      // The cursor covers six rows: the own row plus up to five member slots.
      this.characterCursor.menuListNum = this.characterMax;
      this.menuCursor = new MenuCursor();
      this.cursorIcon = new QuillPen();
      this.cursorIcon.create();
    }

    public override void dispose()
    {
      this.cursorIcon.dispose();
      this.cursorIcon = null;
      Tools_common.SystemGCCollect();
    }

    /// <summary>
    /// Each open starts on the player's own row in normal mode with no dialog. menus and menuCursor
    /// keep their old values until getMenu runs again.
    /// </summary>
    public override void open(MenuJob prev)
    {
      base.open(prev);
      this.mode = FieldMenuPartyInfo.MODE_NORMAL;
      this.mesInfo = null;
      this.characterCursor.point = 0;
      if (prev is MenuNormal)
        this.menuNomal = (MenuNormal) prev;
      else
        this.menuNomal = null;
    }

    /// <summary>
    /// Builds the action list for the highlighted row and sets selectMember as a side effect. The
    /// own row offers only a synchronize toggle, chosen by the party's current state. A member row
    /// offers leader change, the toggle and expel, or nothing when the member list or that slot is
    /// null. Example: with the cursor at row 2, members[1] is read.
    /// </summary>
    private int[] getMenu()
    {
      if (this.characterCursor.point == 0)
      {
        this.selectMember = FieldData.PARTY.data.myData;
        if (FieldData.PARTY.isSynchronize())
          return new int[1]
          {
            FieldMenuPartyInfo.MENU_SYNCHRONIZE_CANCEL
          };
        return new int[1]{ FieldMenuPartyInfo.MENU_SYNCHRONIZE };
      }
      if (FieldData.PARTY.data.members == null)
        return new int[0];
      this.selectMember = FieldData.PARTY.data.members[this.characterCursor.point - 1];
      if (this.selectMember == null)
        return new int[0];
      if (FieldData.PARTY.isSynchronize())
        return new int[3]
        {
          FieldMenuPartyInfo.MENU_CHANGE_LEADER,
          FieldMenuPartyInfo.MENU_SYNCHRONIZE_CANCEL,
          FieldMenuPartyInfo.MENU_DELETE
        };
      return new int[3]
      {
        FieldMenuPartyInfo.MENU_CHANGE_LEADER,
        FieldMenuPartyInfo.MENU_SYNCHRONIZE,
        FieldMenuPartyInfo.MENU_DELETE
      };
    }

    /// <summary>
    /// Missing party data closes the panel. A non-leader can only view: any dialog or menu state is
    /// dropped every frame and only key 32 closes, which also covers a player who loses leadership
    /// while a menu is open.
    /// </summary>
    public override void control(FieldScene fs)
    {
      if (FieldData.PARTY.data != null)
      {
        if (PartyMember.TYPE_LEADER == FieldData.PARTY.data.myData.type)
        {
          if (this.mesInfo != null)
          {
            this.controlMesInfo(fs);
            return;
          }
          if (FieldMenuPartyInfo.MODE_NORMAL == this.mode)
          {
            this.controlNormal(fs);
            return;
          }
          if (FieldMenuPartyInfo.MODE_MENU == this.mode)
          {
            this.controlMenu(fs);
            return;
          }
        }
        else
        {
          this.mesInfo = null;
          this.mode = FieldMenuPartyInfo.MODE_NORMAL;
          if (Key.isKeyPush(32))
          {
            this.close(fs);
            return;
          }
        }
      }
      else
        this.close(fs);
    }

    /// <summary>
    /// Key 20 answers the dialog. The request for the shown array is queued only if isMesInfo is
    /// true, and in both cases the dialog closes and control returns to the roster. Key 32 closes
    /// only the dialog and leaves mode at MODE_MENU, so the action menu shows again; keys 16 and 18
    /// move the choice.
    /// </summary>
    private void controlMesInfo(FieldScene fs)
    {
      if (Key.isKeyPush(20))
      {
        if (FieldMenuPartyInfo.MES_DELETE == this.mesInfo)
        {
          if (this.isMesInfo)
            NetworkThread.gameServerTCPConnector.add(new PartyExpelSet(this.selectMember.id));
        }
        else if (FieldMenuPartyInfo.MES_CHANGE_LEADER == this.mesInfo)
        {
          if (this.isMesInfo)
            NetworkThread.gameServerTCPConnector.add(new PartyLeaderChangeSet(this.selectMember.id));
        }
        else if (FieldMenuPartyInfo.MES_SYNCHRONIZE == this.mesInfo)
        {
          if (this.isMesInfo)
            NetworkThread.gameServerTCPConnector.add(new PartySynchronizeSet(true, this.selectMember.id));
        }
        else if (FieldMenuPartyInfo.MES_SYNCHRONIZE_CANCEL == this.mesInfo && this.isMesInfo)
          NetworkThread.gameServerTCPConnector.add(new PartySynchronizeSet(false, null));
        // Reached for both answers, so answering no also leaves the action menu.
        this.mode = FieldMenuPartyInfo.MODE_NORMAL;
        this.mesInfo = null;
      }
      else
      {
        if (Key.isKeyPush(32))
        {
          this.mesInfo = null;
          return;
        }
        if (Key.isKeyPush(16))
        {
          this.isMesInfo = true;
          return;
        }
        if (!Key.isKeyPush(18))
          return;
        this.isMesInfo = false;
      }
    }

    private void controlNormal(FieldScene fs)
    {
      if (Key.isKeyPush(20))
      {
        // An empty list (null member list or slot) keeps roster mode and plays no sound.
        this.menus = this.getMenu();
        if (this.menus.Length == 0)
          return;
        this.mode = FieldMenuPartyInfo.MODE_MENU;
        // menuCursor is resized for each row because the own row has one entry and member rows
        // have three.
        this.menuCursor.menuListNum = this.menus.Length;
        this.menuCursor.point = 0;
        fs.sePlayer.play(SEConfig.MENU_SELECT);
      }
      else if (Key.isKeyPush(32))
      {
        this.close(fs);
      }
      else
      {
        // Key 17 moves up and key 19 moves down, on a push or while held (isKeyLongDown with 5).
        // Key 17 is tested first, so it wins when both are pressed.
        if (!Key.isKeyLongDown(17, 5) && !Key.isKeyPush(17))
        {
          if (!Key.isKeyLongDown(19, 5) && !Key.isKeyPush(19))
            return;
          this.characterCursor.downLoop();
          fs.sePlayer.play(SEConfig.MENU_MOVE);
        }
        else
        {
          this.characterCursor.upLoop();
          fs.sePlayer.play(SEConfig.MENU_MOVE);
        }
      }
    }

    /// <summary>
    /// Key 20 turns the highlighted action into its message array and opens the dialog. Key 32
    /// returns to the roster and leaves menus as it is.
    /// </summary>
    private void controlMenu(FieldScene fs)
    {
      if (Key.isKeyPush(20))
      {
        if (FieldMenuPartyInfo.MENU_DELETE == this.menus[this.menuCursor.point])
          this.mesInfo = FieldMenuPartyInfo.MES_DELETE;
        else if (FieldMenuPartyInfo.MENU_CHANGE_LEADER == this.menus[this.menuCursor.point])
          this.mesInfo = FieldMenuPartyInfo.MES_CHANGE_LEADER;
        else if (FieldMenuPartyInfo.MENU_SYNCHRONIZE == this.menus[this.menuCursor.point])
        {
          // Element 0 is replaced on every synchronize choice, so the prompt names the member
          // selected now.
          FieldMenuPartyInfo.MES_SYNCHRONIZE[0] = this.selectMember.name + "さんに";
          this.mesInfo = FieldMenuPartyInfo.MES_SYNCHRONIZE;
        }
        else if (FieldMenuPartyInfo.MENU_SYNCHRONIZE_CANCEL == this.menus[this.menuCursor.point])
        {
          this.mesInfo = FieldMenuPartyInfo.MES_SYNCHRONIZE_CANCEL;
        }
        // Each dialog opens on the right option, so pressing key 20 straight away sends nothing.
        this.isMesInfo = false;
      }
      else if (Key.isKeyPush(32))
      {
        this.mode = FieldMenuPartyInfo.MODE_NORMAL;
      }
      else
      {
        if (!Key.isKeyLongDown(17, 5) && !Key.isKeyPush(17))
        {
          if (!Key.isKeyLongDown(19, 5) && !Key.isKeyPush(19))
            return;
          this.menuCursor.downLoop();
          fs.sePlayer.play(SEConfig.MENU_MOVE);
        }
        else
        {
          this.menuCursor.upLoop();
          fs.sePlayer.play(SEConfig.MENU_MOVE);
        }
      }
    }

    public override void update(FieldScene fs)
    {
      this.cursorIcon.nextImage();
    }

    /// <summary>
    /// Layers from back to front: the previous menu, the roster, the action menu in MODE_MENU, then
    /// the dialog when mesInfo is set. With no party data only the previous menu is drawn.
    /// </summary>
    public override void draw(Graphics g)
    {
      if (this.menuNomal != null)
        this.menuNomal.draw(g, false);
      if (FieldData.PARTY.data == null)
        return;
      this.drawNormal(g);
      if (FieldMenuPartyInfo.MODE_MENU == this.mode)
        this.drawMenu(g);
      if (this.mesInfo == null)
        return;
      this.drawMesInfo(g);
    }

    private void drawNormal(Graphics g)
    {
      // Rows are 15 px tall starting at y 123, so row 5 starts at y 198. The cells hold the leader
      // mark, number and name, level/job level, and job name.
      ImagePanel.drawPanel(g, 17, 101, 239, 117, ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0));
      g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
      g.drawString("ﾊﾟｰﾃｨｰﾒﾝﾊﾞｰ情報", 23, 107 + Font.getDefaultFont().getAscent());
      if (FieldData.PARTY.isSynchronize())
      {
        g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, 0));
        g.drawString("ｼﾝｸﾛ中", 178, 107 + Font.getDefaultFont().getAscent());
        g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
      }
      g.drawLine(23, 121, 249, 121);
      for (int index = 0; index < this.characterMax; ++index)
      {
        PartyMember partyMember = null;
        if (index == 0)
          partyMember = FieldData.PARTY.data.myData;
        else if (FieldData.PARTY.data.members == null)
          partyMember = null;
        else
          partyMember = FieldData.PARTY.data.members[index - 1];
        // The row highlight appears only for the leader in roster mode with no dialog, which is
        // exactly when controlNormal takes input.
        if (PartyMember.TYPE_LEADER == FieldData.PARTY.data.myData.type && this.characterCursor.point == index && (FieldMenuPartyInfo.MODE_NORMAL == this.mode && this.mesInfo == null))
          g.setColor(Graphics.getColorOfRGB(60, 60, 60));
        else
          g.setColor(Graphics.getColorOfRGB(30, 30, 30));
        g.fillRect(23, 123 + index * 15, 14, 14);
        g.fillRect(38, 123 + index * 15, 86, 14);
        g.fillRect(125, 123 + index * 15, 38, 14);
        g.fillRect(164, 123 + index * 15, 86, 14);
        // An empty slot shows only its number, for example "3.".
        if (partyMember == null)
        {
          g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          g.drawString(index.ToString() + ".", 39, 124 + index * 15 + Font.getDefaultFont().getAscent());
        }
        else
        {
          if (partyMember.isSynchronize)
            g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, 0));
          else
            g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          if (PartyMember.TYPE_LEADER == partyMember.type)
            g.drawString("○", 24, 124 + index * 15 + Font.getDefaultFont().getAscent());
          string s;
          // The own row gets two spaces in place of a number.
          if (index == 0)
            s = "  " + partyMember.name;
          else
            s = index.ToString() + "." + partyMember.name;
          g.drawString(s, 39, 124 + index * 15 + Font.getDefaultFont().getAscent());
          string str = partyMember.level.ToString() ?? "";
          // A level of the synchronize type is drawn in a separate colour; the colour is reset
          // before the slash.
          if (PartyMember.LEVEL_TYPE_SYNCHRONIZE == partyMember.levelType)
            g.setColor(Graphics.getColorOfRGB(135, 206, 250));
          // Level is right-aligned to end at x 144, where the slash starts; job level ends at x
          // 162. Example: a level 12 px wide is drawn at x 132.
          g.drawString(str, 144 - Font.getDefaultFont().getBBoxWidth(str), 124 + index * 15 + Font.getDefaultFont().getAscent());
          if (partyMember.isSynchronize)
            g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, 0));
          else
            g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          g.drawString("/", 144, 124 + index * 15 + Font.getDefaultFont().getAscent());
          string text = partyMember.jobLevel.ToString() ?? "";
          g.drawString(text, 162 - Font.getDefaultFont().getBBoxWidth(text), 124 + index * 15 + Font.getDefaultFont().getAscent());
          // The clip keeps long job names inside a 50 px wide area starting at x 164; clearClip
          // restores full drawing for the next row.
          g.setClip(164, 123 + index * 15, 50, 14);
          g.drawString(partyMember.getMstJob().name, 165, 124 + index * 15 + Font.getDefaultFont().getAscent());
          g.clearClip();
        }
      }
    }

    /// <summary>
    /// The panel is 92 px wide and 23 + 14 per entry tall, centred on (120, 160) with integer
    /// halving. Example: three entries give height 65 at x 74, y 128. The name is centred in the
    /// inner 84 px, and the highlight bar moves 14 px per entry below the separator.
    /// </summary>
    private void drawMenu(Graphics g)
    {
      int num1 = 92;
      int num2 = 23 + 14 * this.menus.Length;
      int num3 = 120 - num1 / 2;
      int num4 = 160 - num2 / 2;
      ImagePanel.drawPanel(g, num3, num4, num1, num2, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
      g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
      g.drawString(this.selectMember.name, num3 + 4 + (num1 - 8 - Font.getDefaultFont().getBBoxWidth(this.selectMember.name)) / 2, num4 + 4 + Font.getDefaultFont().getAscent());
      g.drawLine(num3 + 4, num4 + 17, num3 + num1 - 5, num4 + 17);
      g.setColor(Graphics.getColorOfRGB(70, 70, 70));
      g.fillRect(num3 + 4, num4 + 19 + 14 * this.menuCursor.point, num1 - 8, 14);
      g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
      for (int index = 0; index < this.menus.Length; ++index)
      {
        if (FieldMenuPartyInfo.MENU_DELETE == this.menus[index])
          g.drawString("除名", num3 + 5, num4 + 20 + 14 * index + Font.getDefaultFont().getAscent());
        else if (FieldMenuPartyInfo.MENU_CHANGE_LEADER == this.menus[index])
        {
          g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          g.drawString("ﾘｰﾀﾞｰ委譲", num3 + 5, num4 + 20 + 14 * index + Font.getDefaultFont().getAscent());
        }
        else if (FieldMenuPartyInfo.MENU_SYNCHRONIZE == this.menus[index])
        {
          g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          g.drawString("ﾚﾍﾞﾙをｼﾝｸﾛする", num3 + 5, num4 + 20 + 14 * index + Font.getDefaultFont().getAscent());
        }
        else if (FieldMenuPartyInfo.MENU_SYNCHRONIZE_CANCEL == this.menus[index])
        {
          g.setColor(Graphics.getColorOfRGB(byte.MaxValue, byte.MaxValue, byte.MaxValue));
          g.drawString("ｼﾝｸﾛを解除する", num3 + 5, num4 + 20 + 14 * index + Font.getDefaultFont().getAscent());
        }
      }
    }

    /// <summary>
    /// True for the four confirmation arrays, which get a yes/no choice; any other mesInfo gets a
    /// single OK.
    /// </summary>
    private bool isMesInfoSelect()
    {
      if (FieldMenuPartyInfo.MES_DELETE == this.mesInfo)
        return true;
      if (FieldMenuPartyInfo.MES_CHANGE_LEADER == this.mesInfo)
        return true;
      if (FieldMenuPartyInfo.MES_SYNCHRONIZE == this.mesInfo)
        return true;
      if (FieldMenuPartyInfo.MES_SYNCHRONIZE_CANCEL == this.mesInfo)
        return true;
      return false;
    }

    private void drawMesInfo(Graphics g)
    {
      if (this.mesInfo == null)
        return;
      // Each mesInfo element is drawn 14 px below the previous one, starting at y 136.
      ImageParchment.drawParchment(g, 36, 124, 7, 3);
      g.setColor(Graphics.getColorOfRGB(0, 0, 0));
      for (int index = 0; index < this.mesInfo.Length; ++index)
        g.drawString(this.mesInfo[index], 48, 136 + 14 * index + Font.getDefaultFont().getAscent());
      if (!this.isMesInfoSelect())
      {
        g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
        this.cursorIcon.drawMoveImage(g, 90, 165);
      }
      else
      {
        g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
        g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
        if (this.isMesInfo)
          this.cursorIcon.drawMoveImage(g, 48, 165);
        else
          this.cursorIcon.drawMoveImage(g, 108, 165);
      }
    }
  }
}
