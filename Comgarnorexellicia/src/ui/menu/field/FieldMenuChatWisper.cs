/*
 * Runs the whisper target menu, which keeps a short list of recently whispered names and can
 * switch to picking a name from the friend list. In normal mode the list is menus, and in select
 * mode it is FieldData.FRIEND.friends; mode decides which one control, update and draw use.
 * Choosing a name stores it in selectName and starts text input with this object as the canvas
 * job, so IMEEvent later receives the typed text. IMEEvent builds the whisper log, queues it for
 * sending and moves the name to the top of the recent list.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
	using Graphics = com.tordetra.ui.Graphics;

	public class FieldMenuChatWisper : MenuJob, IMEEventJob
	{

	  private FieldScene fieldScene;

	  /// <summary>
	  /// Values held in mode: MODE_NORMAL shows the recent-name list and MODE_SELECT shows the
	  /// friend list.
	  /// </summary>
	  private static int MODE_NORMAL = 0;
	  private static int MODE_SELECT = 1;
	  private int mode;

	  private MenuCursor cursor;
	  private static int VIEW_NUM = 5;

	  private int colorSelectBox = Graphics.getColorOfRGB(120, 120, 120);
	  private int colorName = Graphics.getColorOfRGB(255, 255, 255);
	  private int colorScrollBar = Graphics.getColorOfRGB(230, 230, 230);

	  /// <summary>
	  /// Slot 0 is the fixed entry that enters select mode, and slots 1 to 4 hold recent names,
	  /// newest first; null marks an empty slot.
	  /// </summary>
	  private string[] menus = new string[] {"ﾌﾚﾝﾄﾞから選ぶ", null, null, null, null};
	  private string selectName;

	  private FieldMenuChatLog fieldMenuChatLog;

	  public FieldMenuChatWisper(FieldScene fs) : base()
	  {
		fieldScene = fs;
	  }
	  public override void create()
	  {
		cursor = new MenuCursor();
		cursor.viewNum = VIEW_NUM;
	  }

	  public override void dispose()
	  {

	  }

	  /// <summary>
	  /// Puts the cursor on the newest recent name if one exists, otherwise on slot 0, and resets
	  /// to normal mode with the five-slot list length.
	  /// </summary>
	  private void open()
	  {
		if (this.menus[1] == null)
		{
		  this.cursor.point = 0;
		}
		else
		{
		  this.cursor.point = 1;
		}
		this.mode = MODE_NORMAL;
		this.cursor.menuListNum = this.menus.Length;
	  }
	  public override void open(MenuJob prev)
	  {
		base.open(prev);
		open();
		this.fieldMenuChatLog = null;
		this.isFullScreen = false;
	  }
	  /// <summary>
	  /// Given a chat log menu, keeps it so draw renders it underneath and marks the menu full
	  /// screen. Given null, it falls back to open(prev), which clears both.
	  /// </summary>
	  public void open(MenuJob prev, FieldMenuChatLog fieldMenuChatLog)
	  {
		if (fieldMenuChatLog != null)
		{
		  this.fieldMenuChatLog = fieldMenuChatLog;
		  this.isFullScreen = true;

		  base.open(prev);
		  open();
		}
		else
		{
		  open(prev);
		}
	  }
	  /// <summary>
	  /// Moves name to slot 1 and shifts the older names down, removing a duplicate where it was
	  /// found. For example, [F, A, B, null, null] plus C gives [F, C, A, B, null], and plus B
	  /// gives [F, B, A, null, null]. When every slot is full, the oldest name drops off the end.
	  /// </summary>
	  public void addName(string name)
	  {
		if (this.menus[1] == null)
		{
		  this.menus[1] = name;
		}
		else
		{
		  if (!this.menus[1].Equals(name))
		  {
			string temp = this.menus[1];
			this.menus[1] = name;
			for (int i = 2;i < this.menus.Length;++i)
			{
			  if (this.menus[i] == null)
			  {
				this.menus[i] = temp;
				return;
			  }

			  else if (this.menus[i].Equals(name))
			  {
				this.menus[i] = temp;
				return;
			  }
			  string temp2 = this.menus[i];
			  this.menus[i] = temp;
			  temp = temp2;
			}
		  }
		}
	  }

	  private void controlNormal(FieldScene fs)
	  {
		if (Key.isKeyPush(KeyEvent.VK_ENTER))
		{
		  // Enter on slot 0 opens the friend list from its first entry; Enter on an empty slot
		  // does nothing.
		  if (this.cursor.point == 0)
		  {
			this.cursor.point = 0;
			this.mode = MODE_SELECT;
		  }
		  else
		  {
			if (this.menus[this.cursor.point] != null)
			{
			  this.selectName = this.menus[this.cursor.point];

			  try
			  {
				Ellicia.gameThread.canvas.imeOn("", 0, 1);
				// Registering this menu as the canvas job is what routes the end of input to
				// IMEEvent.
				Ellicia.gameThread.canvas.job = this;
			  }
			  catch (System.Exception)
			  {

			  }
			}
		  }
		}
		else if (Key.isKeyPush(KeyEvent.VK_ESC))
		{
		  this.close(fs);
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_UP, 5) || Key.isKeyPush(KeyEvent.VK_UP))
		{
		  this.cursor.upLoop();
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_DOWN, 5) || Key.isKeyPush(KeyEvent.VK_DOWN))
		{
		  this.cursor.downLoop();
		}
	  }

	  private void controlSelect(FieldScene fs)
	  {
		if (Key.isKeyPush(KeyEvent.VK_ENTER))
		{
		  // With no friends there is no entry to read, so Enter is ignored.
		  if (FieldData.FRIEND.friends.Length != 0)
		  {
			this.selectName = FieldData.FRIEND.friends[cursor.point].name;

			try
			{
			  Ellicia.gameThread.canvas.imeOn("", 0, 1);
			  Ellicia.gameThread.canvas.job = this;
			}
			catch (System.Exception)
			{

			}
		  }
		}
		else if (Key.isKeyPush(KeyEvent.VK_ESC))
		{
		  // Returning to normal mode restores the five-slot list length and scroll offset, because
		  // select mode overwrote them.
		  this.mode = MODE_NORMAL;
		  this.cursor.menuListNum = this.menus.Length;
		  this.cursor.point = 0;
		  this.cursor.viewPoint = 0;
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_UP, 5))
		{
		  this.cursor.up();
		}
		else if (Key.isKeyPush(KeyEvent.VK_UP))
		{
		  this.cursor.upLoop();
		}
		else if (Key.isKeyPush(KeyEvent.VK_CLEAR))
		{
		  // Page jumps move both point and viewPoint by a full view. update clamps point back into
		  // range on the next frame.
		  this.cursor.point -= cursor.viewNum;
		  this.cursor.viewPoint -= cursor.viewNum;
		}
		else if (Key.isKeyLongDown(KeyEvent.VK_DOWN, 5))
		{
		  this.cursor.down();
		}
		else if (Key.isKeyPush(KeyEvent.VK_DOWN))
		{
		  this.cursor.downLoop();
		}
		else if (Key.isKeyPush(KeyEvent.VK_COMMAND))
		{
		  this.cursor.point += cursor.viewNum;
		  this.cursor.viewPoint += cursor.viewNum;
		}
	  }

	  public override void control(FieldScene fs)
	  {
		if (this.mode == MODE_SELECT)
		{
		  controlSelect(fs);
		}
		else
		{
		  controlNormal(fs);
		}
	  }
	  public override void update(FieldScene fs)
	  {
		// Raises the friend list request flag every frame while this menu runs.
		fs.periodicConnect.friendListRequest.isUpdate = true;

		if (fs.periodicConnect.friendListRequest.datas != null)
		{
		  FieldData.FRIEND.merge((com.garnorex.ellicia.friend.Friend[])fs.periodicConnect.friendListRequest.datas);
		  // Clearing datas after the merge keeps the same response from being merged twice.
		  fs.periodicConnect.friendListRequest.datas = null;
		}

		if (this.mode == MODE_SELECT)
		{
		  // The friend count can change after a merge, so the cursor range is recomputed each
		  // frame. With no friends, point first becomes -1 and then 0.
		  this.cursor.menuListNum = FieldData.FRIEND.friends.Length;

		  if (this.cursor.point >= this.cursor.menuListNum)
		  {
			this.cursor.point = this.cursor.menuListNum - 1;
		  }

		  if (this.cursor.point < 0)
		  {
			this.cursor.point = 0;
		  }

		  this.cursor.checkView();
		}
	  }

	  /// <summary>
	  /// Each row is 14 pixels high, and the highlight box is drawn before the text so the name
	  /// stays on top.
	  /// </summary>
	  private void drawNormal(Graphics g, int x, int y)
	  {
		for (int i = 0;i < this.menus.Length;++i)
		{
		  if (i == this.cursor.point)
		  {
			g.setColor(this.colorSelectBox);
			g.fillRect(x + 4, y + 4 + 14 * i, 80, 14);
		  }

		  if (this.menus[i] != null)
		  {
			g.setColor(this.colorName);
			g.setPictoColorEnabled(true);
			g.drawString(this.menus[i], x + 5, y + 5 + com.tordetra.ui.Font.getDefaultFont().getAscent() + 14 * i);
			g.setPictoColorEnabled(false);
		  }
		}
	  }

	  private void drawSelect(Graphics g, int x, int y)
	  {
		for (int i = 0;i < this.cursor.viewNum;++i)
		{
		  if (this.cursor.viewPoint + i >= this.cursor.menuListNum)
		  {
			break;
		  }

		  if (this.cursor.viewPoint + i == this.cursor.point)
		  {
			g.setColor(this.colorSelectBox);
			g.fillRect(x + 4, y + 4 + 14 * i, 80, 14);
		  }

		  g.setColor(this.colorName);
		  g.drawString(FieldData.FRIEND.friends[this.cursor.viewPoint + i].name, x + 5, y + 5 + com.tordetra.ui.Font.getDefaultFont().getAscent() + 14 * i);
		}

		if (this.cursor.isViewOver())
		{
		  g.setColor(this.colorScrollBar);
		  // The thumb height is the visible share of the 14-pixel-row track. With 5 rows and 10
		  // friends, the height is 14*5*5/10 = 35, and at viewPoint 5 the offset is
		  // (70-35)*5/(10-5) = 35.
		  int height = 14 * this.cursor.viewNum * this.cursor.viewNum / this.cursor.menuListNum;
		  g.fillRect(x + 85, y + 4 + (14 * this.cursor.viewNum - height) * this.cursor.viewPoint / (this.cursor.menuListNum - this.cursor.viewNum), 1, height);
		}
	  }

	  public override void draw(Graphics g)
	  {
		// When the menu is opened from the chat log, that log is drawn first, behind the 90x78
		// panel.
		if (this.fieldMenuChatLog != null)
		{
		  this.fieldMenuChatLog.draw(g);
		}

		int x = 150;
		int y = 200;

		ImagePanel.drawPanel(g, x, y, 90, 78, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

		if (this.mode == MODE_NORMAL)
		{
		  drawNormal(g, x, y);
		}
		else
		{
		  drawSelect(g, x, y);
		}
	  }

	  public void IMEEvent(int type, string text)
	  {
		// Only the end-of-input event is handled. Text that is empty after emoji removal leaves
		// the menu open.
		if (type == IMEEventJob.IMEEND_INPUT)
		{
		  text = Tools_common.deleteEmoji(text);
		  if (text.Length > 0)
		  {
			ChatLog chatLog = new ChatLog(ChatLog.TYPE_WISPER, text, this.selectName);
			FieldData.CHAT.addLog(this.fieldScene, chatLog.toMessageLog());

			// The log is shown locally and also handed to the periodic connection for sending.
			fieldScene.periodicConnect.playerChatLogSet.set(chatLog);

			this.addName(this.selectName);

			this.close(this.fieldScene);
		  }
		}
	  }
	}
}
