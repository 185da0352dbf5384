/*
 * Shows one category's message board as a full-screen dialog. create queues a request for the
 * board's messages. Each frame, control sends the keys to the handler for the current mode: the
 * list, the per-message popup, the footprint list, the menu or a new post. update then polls the
 * pending network objects and folds their results into fields. While a post, delete or footprint
 * request is outstanding, or an info box is open, the info box takes the keys or input is blocked,
 * and draw layers the matching panels on top. New text comes in through IMEEvent, and a static
 * timestamp spaces successful posts 60 seconds apart.
 */
namespace com.garnorex.ellicia.ui.dialog.field
{
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;
	using Message = com.garnorex.ellicia.messageboard.Message;
	using MessageSearchCondition = com.garnorex.ellicia.messageboard.MessageSearchCondition;
	using MessageAddSet = com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet;
	using MessageDeleteSet = com.garnorex.ellicia.network.protocol.set.messageboard.MessageDeleteSet;
	using FootPrintRequest = com.garnorex.ellicia.network.protocol.request.messageboard.FootPrintRequest;
	using MessageRequest = com.garnorex.ellicia.network.protocol.request.messageboard.MessageRequest;
	using ImageUI = com.garnorex.ellicia.ui.image.ImageUI;
	using ImagePanel = com.garnorex.ellicia.ui.image.ImagePanel;
	using ImageParchment = com.garnorex.ellicia.ui.image.ImageParchment;
	using Font = com.tordetra.ui.Font;
	using Graphics = com.tordetra.ui.Graphics;
	using IMEEventJob = com.garnorex.ellicia.IMEEventJob;
	using StringInfo = System.Globalization.StringInfo;

	public class FieldMessageBoardEditDialog : DialogBoxJob, IMEEventJob
	{
		/// <summary>
		/// Only stores its arguments. The cursors and request objects are built by create and the
		/// icon by createImage, so both must run before control or draw.
		/// </summary>
		public FieldMessageBoardEditDialog(FieldScene fs, string categoryName, MessageSearchCondition msc)
		{
			this.isFullScreen = true;
			this.fieldScene = fs;
			this.categoryName = categoryName;
			this.messageSearchCondition = msc;
		}

		private FieldScene fieldScene;
		private string categoryName;
		/// <summary>
		/// Holds one of the MODE_ constants. It picks which control method handles keys and which
		/// popup draw adds over the list.
		/// </summary>
		private int mode;
		private int messageViewNum = 11;
		private int footPrintViewNum = 8;
		private QuillPen cursorIcon;

		/// <summary>
		/// Null until the first MessageRequest answers. Draw and the menu treat null as still
		/// loading, which is distinct from an empty array.
		/// </summary>
		private Message[] messages;
		private MenuCursor messageCursor;
		private MenuCursor selectCursor;
		private string[] footPrintNames;
		private MenuCursor footPrintCursor;
		private MenuCursor menuCursor;
		private MenuCursor newCursor;
		private string newMessage;
		/// <summary>
		/// While non-null, an info box is modal: control sends every key to controlMesInfo, and
		/// draw paints the box over everything except the connect panels. The delete confirmation
		/// is recognised by reference, so it only behaves as one when this field holds the exact
		/// MES_DELETE array.
		/// </summary>
		private string[] mesInfo;
		/// <summary>
		/// On the delete confirmation, true means the left choice is selected and false the right
		/// one. controlSelect resets it to false each time the confirmation opens.
		/// </summary>
		private bool isMesInfo;

		/// <summary>
		/// The millisecond time before which a new post is refused; 0 means no post has succeeded
		/// yet. Being static, it is shared by every instance, so the cooldown carries over when the
		/// dialog is closed and opened again.
		/// </summary>
		private static long EDIT_TIME = 0;

		private static int MESSAGE_MAX = 30;
		/// <summary>
		/// Passed to the IME as its length limit, while IMEEvent accepts only half of it (30
		/// characters).
		/// </summary>
		private static int MESSAGE_LENGTH = 60;
		private static long MESSAGE_INTERVAL = 60 * 1000;

		private static int MODE_NORMAL = 0;
		private static int MODE_SELECT = 1;
		private static int MODE_FOOTPRINT = 2;
		private static int MODE_MENU = 3;
		private static int MODE_NEW = 4;

		/// <summary>
		/// The SELECT_, MENU_ and NEW_ values are row indexes of their popups; the _NUM values are
		/// the row counts given to the matching cursors.
		/// </summary>
		private static int SELECT_FOOTPRINT = 0;
		private static int SELECT_DELETE = 1;
		private static int SELECT_NUM = 2;

		private static int MENU_NEW = 0;
		private static int MENU_CLOSE = 1;
		private static int MENU_NUM = 2;

		private static int NEW_EDIT = 0;
		private static int NEW_OK = 1;
		private static int NEW_NUM = 2;

		private static string[] MES_DELETE = new string[] {"本当に削除しますか？"};
		private static string[] MES_MESSAGE_GET = new string[] {"ﾒｯｾｰｼﾞを取得中です。", "しばらくお待ちください。"};
		private static string[] MES_MESSAGE_MAX = new string[] {"ﾒｯｾｰｼﾞが一杯です。"};
		private static string[] MES_NON_MESSAGE = new string[] {"ﾒｯｾｰｼﾞが入力されていませ", "ん。"};
		private static string[] MES_ERROR = new string[] {"投稿に失敗しました。"};
		private static string[] MES_ERROR_NG_WORD = new string[] {"投稿に失敗しました。", "NGﾜｰﾄﾞが含まれています。"};
		private static string[] MES_ERROR_OVER_CATEGORY = new string[] {"投稿に失敗しました。", "ﾒｯｾｰｼﾞが一杯です。"};
		private static string[] MES_ERROR_CONTRIBUTION = new string[] {"投稿に失敗しました。", "連続で投稿できません。"};
		private static string[] MES_ERROR_NON_MESSAGE = new string[] {"投稿に失敗しました。", "ﾒｯｾｰｼﾞが入力されていませ", "ん。"};
		private static string[] MES_ERROR_PENALTY = new string[] {"投稿に失敗しました。", "ﾍﾟﾅﾙﾃｨにより制限されてい", "ます。"};
		private static string[] MES_ERROR_NON_GUILD = new string[] {"投稿に失敗しました。", "ｷﾞﾙﾄﾞに所属していません。"};

		/// <summary>
		/// Each request field is non-null while outstanding, and update nulls it once its result is
		/// consumed. The add, delete and footprint objects also make isConnect true.
		/// </summary>
		private MessageSearchCondition messageSearchCondition;
		private MessageRequest messageReq;
		private MessageAddSet messageAddSet;
		private MessageDeleteSet messageDeleteSet;
		private FootPrintRequest footPrintReq;

		/// <summary>
		/// Resets every state field and queues the first MessageRequest at once, so the list starts
		/// loading as soon as the dialog exists. The popup cursors get fixed row counts here;
		/// messageCursor gets its count only when update receives the messages.
		/// </summary>
		public void create()
		{
			ErrorCode.setErrorPoint(100);
			this.mode = MODE_NORMAL;
			this.messageCursor = new MenuCursor();
			this.messageCursor.viewNum = this.messageViewNum;
			this.messages = null;
			this.selectCursor = new MenuCursor();
			this.selectCursor.menuListNum = SELECT_NUM;
			this.footPrintCursor = new MenuCursor();
			this.footPrintCursor.viewNum = this.footPrintViewNum;
			this.footPrintNames = null;
			this.menuCursor = new MenuCursor();
			this.menuCursor.menuListNum = MENU_NUM;
			this.newCursor = new MenuCursor();
			this.newCursor.menuListNum = NEW_NUM;
			this.newMessage = null;
			this.mesInfo = null;
			this.messageReq = new MessageRequest(this.messageSearchCondition);
			NetworkThread.gameServerTCPConnector.add(this.messageReq);
			this.messageAddSet = null;
			this.messageDeleteSet = null;
			this.footPrintReq = null;
		}

		/// <summary>
		/// Builds the quill cursor icon. update calls its nextImage on every processed frame and
		/// the draw methods paint it, so this must run before the first frame.
		/// </summary>
		public override void createImage()
		{
			ErrorCode.setErrorPoint(200);
			this.cursorIcon = new QuillPen();
			this.cursorIcon.create();

			this.isCreateImage = false;
		}

		public override void dispose()
		{
		}

		/// <summary>
		/// Releases and nulls the icon; control and the cursor drawing need createImage to run
		/// again before they can be used.
		/// </summary>
		public override void disposeImage()
		{
			ErrorCode.setErrorPoint(300);
			this.cursorIcon.dispose();
			this.cursorIcon = null;

			this.isCreateImage = true;
		}

		/// <summary>
		/// Soft key 1 gets a label only in list or menu mode, with no info box open and no add,
		/// delete or footprint request pending. Soft key 2 is cleared in every case.
		/// </summary>
		public override void setSoftLabel(com.tordetra.ui.Canvas canvas)
		{
			ErrorCode.setErrorPoint(500);
			if((this.mesInfo != null) || this.isConnect())
			{
				canvas.setSoftLabel(com.tordetra.ui.Canvas.SOFT_KEY_1, null);
			}
			else if(MODE_NORMAL == this.mode)
			{
				canvas.setSoftLabel(com.tordetra.ui.Canvas.SOFT_KEY_1, "ﾒﾆｭｰ");
			}
			else if(MODE_MENU == this.mode)
			{
				canvas.setSoftLabel(com.tordetra.ui.Canvas.SOFT_KEY_1, "ﾒﾆｭｰ");
			}
			else
			{
				canvas.setSoftLabel(com.tordetra.ui.Canvas.SOFT_KEY_1, null);
			}
			canvas.setSoftLabel(com.tordetra.ui.Canvas.SOFT_KEY_2, null);
		}

		/// <summary>
		/// True while a post, delete or footprint request is outstanding. The MessageRequest is not
		/// checked, so reloading the list alone does not block input.
		/// </summary>
		private bool isConnect()
		{
			ErrorCode.setErrorPoint(600);
			if(this.messageAddSet != null)
			{
				return true;
			}
			if(this.messageDeleteSet != null)
			{
				return true;
			}
			if(this.footPrintReq != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// When isKeyFlg is false (its default, and after any IME event), the call only sets the
		/// flag and returns, so that frame's keys are ignored and update does not run. Otherwise,
		/// unless a request is pending, keys go to the info box if one is open, or else to the
		/// current mode's handler.
		/// </summary>
		public override void control()
		{
			ErrorCode.setErrorPoint(700);
			if(!this.isKeyFlg)
			{
				this.isKeyFlg = true;
				return;
			}
			// The cursors move on the phone keys 2, 8, 4 and 6, which the number pad gives.
			SmartphoneUIFlag.show(SmartphoneUIFlag.FLAG_NUM_PAD);
			if(!this.isConnect())
			{
				if(this.mesInfo != null)
				{
					this.controlMesInfo();
				}
				else if(MODE_NORMAL == this.mode)
				{
					this.controlNormal();
				}
				else if(MODE_SELECT == this.mode)
				{
					this.controlSelect();
				}
				else if(MODE_FOOTPRINT == this.mode)
				{
					this.controlFootPrint();
				}
				else if(MODE_MENU == this.mode)
				{
					this.controlMenu();
				}
				else if(MODE_NEW == this.mode)
				{
					this.controlNew();
				}
			}

			// Runs even while input is blocked, because this is the only place pending requests
			// are checked and cleared; without it isConnect would stay true.
			this.update();
		}

		/// <summary>
		/// RSIDE opens the popup for the highlighted message, and LSIDE opens the menu. NUM2 and
		/// NUM8 move the highlight with wrap-around. With no messages (null or empty) only LSIDE
		/// works, so the popup never opens on a missing message.
		/// </summary>
		private void controlNormal()
		{
			ErrorCode.setErrorPoint(800);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_MENU);
			if((this.messages != null) && (0 < this.messages.Length))
			{
				if(Key.isKeyPush(Key.RSIDE))
				{
					this.mode = MODE_SELECT;
					// The popup opens with the footprint row chosen every time.
					selectCursor.point = SELECT_FOOTPRINT;
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
				}
				else if(Key.isKeyPush(Key.LSIDE))
				{
					this.mode = MODE_MENU;
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
				}
				else if(Key.isKeyLongDown(Key.NUM2, 5) || Key.isKeyPush(Key.NUM2))
				{
					this.messageCursor.upLoop();
					this.cursorIcon.change();
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
				}
				else if(Key.isKeyLongDown(Key.NUM8, 5) || Key.isKeyPush(Key.NUM8))
				{
					this.messageCursor.downLoop();
					this.cursorIcon.change();
					fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
				}
			}
			else if(Key.isKeyPush(Key.LSIDE))
			{
				this.mode = MODE_MENU;
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
		}

		/// <summary>
		/// Choosing footprints switches mode at once and queues the request for the highlighted
		/// message's id. The list stays blank until update delivers the names, and isConnect blocks
		/// keys meanwhile. Choosing delete opens the confirmation with the right choice preselected
		/// and returns to list mode; the deletion itself happens in controlMesInfo.
		/// </summary>
		private void controlSelect()
		{
			ErrorCode.setErrorPoint(900);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			if(Key.isKeyPush(Key.RSIDE))
			{
				if(SELECT_FOOTPRINT == this.selectCursor.point)
				{
					this.mode = MODE_FOOTPRINT;
					this.footPrintReq = new FootPrintRequest(this.messages[this.messageCursor.point].id);
					NetworkThread.gameServerTCPConnector.add(this.footPrintReq);
				}
				else if(SELECT_DELETE == this.selectCursor.point)
				{
					this.mesInfo = MES_DELETE;
					this.isMesInfo = false;
					this.mode = MODE_NORMAL;
				}
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
			else if(Key.isKeyPush(Key.BACK))
			{
				this.mode = MODE_NORMAL;
			}
			else if(Key.isKeyLongDown(Key.NUM2, 5) || Key.isKeyPush(Key.NUM2))
			{
				this.selectCursor.upLoop();
				this.cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.NUM8, 5) || Key.isKeyPush(Key.NUM8))
			{
				this.selectCursor.downLoop();
				this.cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// Does nothing until names arrive. footPrintCursor.point is the index of the first visible
		/// name, not a selected entry, so NUM2 and NUM8 scroll the view. With an empty list only
		/// BACK works. BACK clears the names and the request, so a later visit starts fresh.
		/// </summary>
		private void controlFootPrint()
		{
			ErrorCode.setErrorPoint(1000);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			if(this.footPrintNames != null)
			{
				if(0 < this.footPrintNames.Length)
				{
					if(Key.isKeyPush(Key.BACK))
					{
						this.mode = MODE_NORMAL;
						this.footPrintNames = null;
						this.footPrintReq = null;
					}
					else if(Key.isKeyLongDown(Key.NUM2, 5) || Key.isKeyPush(Key.NUM2))
					{
						this.footPrintCursor.upLoop();
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
					}
					else if(Key.isKeyLongDown(Key.NUM8, 5) || Key.isKeyPush(Key.NUM8))
					{
						this.footPrintCursor.downLoop();
						fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
					}
				}
				else if(Key.isKeyPush(Key.BACK))
				{
					this.mode = MODE_NORMAL;
					this.footPrintNames = null;
					this.footPrintReq = null;
				}
			}
		}

		/// <summary>
		/// The new-post choice is checked in order: list not loaded, board at 30 or more messages,
		/// then cooldown still running. Each of these shows an info box and returns to list mode;
		/// otherwise the dialog enters new-post mode with the cursor on the edit row. Close clears
		/// isActive, and BACK or LSIDE leaves the menu.
		/// </summary>
		private void controlMenu()
		{
			ErrorCode.setErrorPoint(1100);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			if(Key.isKeyPush(Key.RSIDE))
			{
				if(MENU_NEW == this.menuCursor.point)
				{
					// Remaining cooldown in milliseconds; it is negative once the cooldown has
					// passed.
					long time = EDIT_TIME - SystemTool.currentTimeMillis();
					if(this.messages == null)
					{
						this.mesInfo = MES_MESSAGE_GET;
						this.mode = MODE_NORMAL;
					}
					else if(MESSAGE_MAX <= this.messages.Length)
					{
						this.mesInfo = MES_MESSAGE_MAX;
						this.mode = MODE_NORMAL;
					}
					else if((EDIT_TIME != 0) && (0 < time))
					{
						// Seconds are rounded up by adding one to the integer division: 59,500 ms
						// left gives 59 + 1 = 60, and 1 ms left gives 0 + 1 = 1.
						this.mesInfo = new string[] {"連続投稿できません。", "残り" + (time / 1000 + 1) + "秒です。"};
						this.mode = MODE_NORMAL;
					}
					else
					{
						this.mode = MODE_NEW;
						this.newCursor.point = NEW_EDIT;
					}
				}
				else if(MENU_CLOSE == this.menuCursor.point)
				{
					this.isActive = false;
				}
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
			else if(Key.isKeyPush(Key.BACK) || Key.isKeyPush(Key.LSIDE))
			{
				this.mode = MODE_NORMAL;
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
			else if(Key.isKeyLongDown(Key.NUM2, 5) || Key.isKeyPush(Key.NUM2))
			{
				this.menuCursor.upLoop();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.NUM8, 5) || Key.isKeyPush(Key.NUM8))
			{
				this.menuCursor.downLoop();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// The edit row opens the IME prefilled with the current text; if the call with a length
		/// limit throws, it is retried without one. Setting the canvas job routes the IME's events
		/// to IMEEvent. OK with no text shows an info box and stays in new-post mode.
		/// </summary>
		private void controlNew()
		{
			ErrorCode.setErrorPoint(1200);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			if(Key.isKeyPush(Key.RSIDE))
			{
				if(NEW_EDIT == this.newCursor.point)
				{
					try
					{
						Ellicia.gameThread.canvas.imeOn(this.newMessage, 0, Font.ALPHA_SINGLE, MESSAGE_LENGTH);
					}
					catch(System.Exception)
					{
						Ellicia.gameThread.canvas.imeOn(this.newMessage, 0, Font.ALPHA_SINGLE);
					}
					Ellicia.gameThread.canvas.job = this;
				}
				else if(NEW_OK == this.newCursor.point)
				{
					if(this.newMessage == null)
					{
						this.mesInfo = MES_NON_MESSAGE;
					}
					else
					{
						// The post is queued first, followed by a fresh list request, and the
						// dialog returns to list mode while drawConnect shows the posting panel.
						// newMessage is kept until update sees success, so a failed post can be
						// edited and sent again.
						this.messageAddSet = new MessageAddSet(this.messageSearchCondition.category, this.newMessage);
						NetworkThread.gameServerTCPConnector.add(this.messageAddSet);

						this.messageReq = new MessageRequest(this.messageSearchCondition);
						NetworkThread.gameServerTCPConnector.add(this.messageReq);

						this.mode = MODE_NORMAL;
					}
				}
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
			}
			else if(Key.isKeyPush(Key.BACK))
			{
				this.mode = MODE_NORMAL;
			}
			else if(Key.isKeyLongDown(Key.NUM2, 5) || Key.isKeyPush(Key.NUM2))
			{
				this.newCursor.upLoop();
				this.cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.NUM8, 5) || Key.isKeyPush(Key.NUM8))
			{
				this.newCursor.downLoop();
				this.cursorIcon.change();
				fieldScene.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
			}
		}

		/// <summary>
		/// RSIDE closes the box. For the delete confirmation with the left choice selected, it
		/// first queues the deletion of the highlighted message and a list reload. NUM4 selects the
		/// left choice, NUM6 the right, and BACK closes without acting.
		/// </summary>
		private void controlMesInfo()
		{
			ErrorCode.setErrorPoint(1300);
			SmartphoneUIFlag.show(SmartphoneUIStrings.IMAGE_BACK);
			if(Key.isKeyPush(Key.RSIDE))
			{
				if((MES_DELETE == this.mesInfo) && this.isMesInfo)
				{
					// messageCursor.point still marks the message whose popup started the delete,
					// because list input is suspended while the box is open.
					this.messageDeleteSet = new MessageDeleteSet(this.messages[this.messageCursor.point].id);
					NetworkThread.gameServerTCPConnector.add(this.messageDeleteSet);

					this.messageReq = new MessageRequest(this.messageSearchCondition);
					NetworkThread.gameServerTCPConnector.add(this.messageReq);
				}
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.BACK))
			{
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.NUM4))
			{
				this.isMesInfo = true;
			}
			else if(Key.isKeyPush(Key.NUM6))
			{
				this.isMesInfo = false;
			}
		}

		/// <summary>
		/// Polls each pending object once per processed frame, consumes its result and nulls it.
		/// </summary>
		private void update()
		{
			ErrorCode.setErrorPoint(1400);
			this.cursorIcon.nextImage();

			if((this.messageReq != null) && (this.messageReq.datas != null))
			{
				this.messages = (Message[])this.messageReq.datas;
				this.messageReq = null;
				// A new list always puts the highlight back on the first message, which keeps the
				// point inside an array that may have shrunk after a deletion.
				this.messageCursor.point = 0;
				this.messageCursor.menuListNum = this.messages.Length;
			}

			if((this.messageAddSet != null) && this.messageAddSet.isEnd)
			{
				// On success the text is cleared and the cooldown starts: at time T ms, EDIT_TIME
				// becomes T + 60,000. Each known server error maps to its own info box, and any
				// other code maps to the generic one.
				if(this.messageAddSet.result)
				{
					this.newMessage = null;
					EDIT_TIME = SystemTool.currentTimeMillis() + MESSAGE_INTERVAL;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_NG_WORD == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_NG_WORD;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_OVER_CATEGORY == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_OVER_CATEGORY;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_CONTRIBUTION == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_CONTRIBUTION;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_NON_MESSAGE == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_NON_MESSAGE;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_PENALTY == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_PENALTY;
				}
				else if(com.garnorex.ellicia.network.protocol.set.messageboard.MessageAddSet.ERROR_NON_GUILD == this.messageAddSet.error)
				{
					this.mesInfo = MES_ERROR_NON_GUILD;
				}
				else
				{
					this.mesInfo = MES_ERROR;
				}
				this.messageAddSet = null;
			}

			// Only completion is checked here; the list reload queued with the delete shows the
			// outcome.
			if((this.messageDeleteSet != null) && this.messageDeleteSet.isEnd)
			{
				this.messageDeleteSet = null;
			}

			// menuListNum here counts scroll positions: names minus visible rows plus one, or 1
			// when every name fits. For example, 12 names and 8 rows give 12 − 8 + 1 = 5 positions
			// (first visible index 0 to 4), and 5 names give 1.
			if((this.footPrintReq != null) && (this.footPrintReq.datas != null))
			{
				this.footPrintNames = (string[])this.footPrintReq.datas;
				this.footPrintReq = null;
				this.footPrintCursor.point = 0;
				if(this.footPrintViewNum >= this.footPrintNames.Length)
				{
					this.footPrintCursor.menuListNum = 1;
				}
				else
				{
					this.footPrintCursor.menuListNum = this.footPrintNames.Length - this.footPrintViewNum + 1;
				}
			}
		}

		/// <summary>
		/// Layers from back to front: title bar, list, detail panel and count, then the mode's
		/// popup, then any info box, then the panels for pending requests on top.
		/// </summary>
		public override void draw(Graphics g)
		{
			ErrorCode.setErrorPoint(1500);
			Tools_common.drawMenuBack();

			ErrorCode.setErrorPoint(1501);
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			string textTitle = "ﾒｯｾｰｼﾞﾎﾞｰﾄﾞ < " + this.categoryName + " >";
			// Centres the title on the 240-pixel-wide screen by subtracting half its width from x
			// 120.
			g.drawString(textTitle, 120 - Font.getDefaultFont().getBBoxWidth(textTitle) / 2, 6 + Font.getDefaultFont().getAscent());

			this.drawNormal(g);
			this.drawMessage(g);
			this.drawInfo(g);

			if(MODE_SELECT == this.mode)
			{
				this.drawSelect(g);
			}
			else if(MODE_FOOTPRINT == this.mode)
			{
				this.drawFootPrint(g);
			}
			else if(MODE_MENU == this.mode)
			{
				this.drawMenu(g);
			}
			else if(MODE_NEW == this.mode)
			{
				this.drawNew(g);
			}
			this.drawMesInfo(g);
			this.drawConnect(g);
		}

		/// <summary>
		/// Rows are numbered counting down from the total: with 5 messages, the top row shows 5 and
		/// the last row shows 1. The guild board splits each row into a number cell and a
		/// guild-name cell, with the cursor and scroll bar shifted to match.
		/// </summary>
		private void drawNormal(Graphics g)
		{
			ErrorCode.setErrorPoint(1600);
			ImageParchment.drawParchment(g, 36, 40, 7, 9);

			ErrorCode.setErrorPoint(1601);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("ﾒｯｾｰｼﾞ一覧", 90, 53 + Font.getDefaultFont().getAscent());

			if(this.messages == null)
			{
				return;
			}
			this.messageCursor.checkView();
			for(int i = 0; i < this.messageCursor.viewNum; i++)
			{
				// Stops early when fewer messages remain than there are visible rows.
				if(this.messageCursor.menuListNum <= (this.messageCursor.viewPoint + i))
				{
					break;
				}
				if(MessageSearchCondition.CATEGORY_GUILD_BOARD != this.messageSearchCondition.category)
				{
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 69 + 16 * i, 142, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("ﾒｯｾｰｼﾞ" + (this.messageCursor.menuListNum - (this.messageCursor.viewPoint + i)), 50, 70 + 16 * i + Font.getDefaultFont().getAscent());
					// The cursor is painted only in list mode with no info box and no pending
					// request, matching when controlNormal is allowed to run.
					if((MODE_NORMAL == this.mode) && (this.messageCursor.viewPoint + i == this.messageCursor.point) && (this.mesInfo == null) && !this.isConnect())
					{
						this.cursorIcon.drawMoveImage(g, 26, 60 + 16 * i);
					}
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(45, 69 + 16 * i, 50, 14);
					g.fillRect(96, 69 + 16 * i, 98, 14);
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("ﾒｯｾｰｼﾞ" + (this.messageCursor.menuListNum - (this.messageCursor.viewPoint + i)), 46, 70 + 16 * i + Font.getDefaultFont().getAscent());
					g.drawString(messages[this.messageCursor.viewPoint + i].guildName, 97, 70 + 16 * i + Font.getDefaultFont().getAscent());
					if((MODE_NORMAL == this.mode) && (this.messageCursor.viewPoint + i == this.messageCursor.point) && (this.mesInfo == null) && !this.isConnect())
					{
						this.cursorIcon.drawMoveImage(g, 22, 60 + 16 * i);
					}
				}
			}
			if(this.messageCursor.isViewOver())
			{
				if(MessageSearchCondition.CATEGORY_GUILD_BOARD != this.messageSearchCondition.category)
				{
					ScrollBar.draw(g, 193, 69, 174, this.messageCursor.viewPoint, this.messageCursor.viewNum, this.messageCursor.menuListNum);
				}
				else
				{
					ScrollBar.draw(g, 195, 69, 174, this.messageCursor.viewPoint, this.messageCursor.viewNum, this.messageCursor.menuListNum);
				}
			}
		}

		/// <summary>
		/// Places the popup just under the highlighted row. Rows start at y 69 with a 16-pixel
		/// pitch, so y = 83 + 16 × (point − viewPoint); point 3 with viewPoint 1 gives 115. The
		/// highlight bar moves 14 pixels per option.
		/// </summary>
		private void drawSelect(Graphics g)
		{
			ErrorCode.setErrorPoint(1700);
			int x = 49;
			int y = 83 + 16 * (this.messageCursor.point - this.messageCursor.viewPoint);
			ImagePanel.drawPanel(g, x, y, 58, 36, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(x + 4, y + 4 + 14 * this.selectCursor.point, 50, 14);

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("足跡確認", x + 5, y + 5 + Font.getDefaultFont().getAscent());
			g.drawString("削除", x + 5, y + 19 + Font.getDefaultFont().getAscent());
			if((MODE_SELECT == this.mode) && (this.mesInfo == null) && !this.isConnect())
			{
				this.cursorIcon.drawMoveImage(g, x - 18, y + 14 * this.selectCursor.point - 6);
			}
		}

		/// <summary>
		/// Shows up to 8 names starting at footPrintCursor.point. A thumb is drawn only when the
		/// names exceed the visible rows, on a track 13 × 8 − 1 = 103 pixels long. Its length is
		/// 103 × 8 / names, and its offset scales point over menuListNum − 1. For 12 names the
		/// length is 68, and at point 4 of 5 positions y = (103 − 68) × 4 / 4 = 35.
		/// </summary>
		private void drawFootPrint(Graphics g)
		{
			ErrorCode.setErrorPoint(1800);
			ImagePanel.drawPanel(g, 79, 97, 82, 126, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("足跡", 108, 101 + Font.getDefaultFont().getAscent());
			g.drawLine(83, 114, 156, 114);

			if(this.footPrintNames == null)
			{
				return;
			}
			for(int i = 0; i < this.footPrintViewNum; i++)
			{
				if((this.footPrintCursor.point + i) >= this.footPrintNames.Length)
				{
					break;
				}
				g.drawString(this.footPrintNames[this.footPrintCursor.point + i], 83, 116 + 13 * i + Font.getDefaultFont().getAscent());
			}

			if((1 <= this.footPrintCursor.menuListNum) && (this.footPrintViewNum < this.footPrintNames.Length))
			{
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				int length = (13 * footPrintViewNum - 1) * this.footPrintViewNum / footPrintNames.Length;
				int y = (13 * footPrintViewNum - 1 - length) * this.footPrintCursor.point / (this.footPrintCursor.menuListNum - 1);
				g.fillRect(156, 116 + y, 1, length);
			}
		}

		/// <summary>
		/// A fixed panel at the bottom left whose grey bar follows menuCursor.
		/// </summary>
		private void drawMenu(Graphics g)
		{
			ErrorCode.setErrorPoint(1900);
			ImagePanel.drawPanel(g, 0, 284, 58, 36, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(70, 70, 70));
			g.fillRect(4, 288 + 14 * this.menuCursor.point, 50, 14);
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString("新規投稿", 5, 289 + Font.getDefaultFont().getAscent());
			g.drawString("終了", 5, 303 + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Wraps the draft at 126 pixels into at most 3 lines. getLineBreak gives the end index of
		/// each line, and the loop stops when it makes no progress. A substring exception is traced
		/// and that line is skipped.
		/// </summary>
		private void drawNew(Graphics g)
		{
			ErrorCode.setErrorPoint(2000);
			ImageParchment.drawParchment(g, 48, 100, 6, 5);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("新規投稿", 96, 113 + Font.getDefaultFont().getAscent());

			g.drawRect(55, 129, 129, 39);
			if(this.newMessage != null)
			{
				int index1 = 0;
				int index2 = 0;
				for(int i = 0; i < 3; i++)
				{
					index2 = Font.getDefaultFont().getLineBreak(this.newMessage, index1, this.newMessage.Length - index1, 126);
					if(index1 == index2)
					{
						break;
					}
					try
					{
						string text = this.newMessage.Substring(index1, index2 - index1);
						g.drawString(text, 57, 131 + 12 * i + Font.getDefaultFont().getAscent());
					}
					catch(System.Exception)
					{
						Tools.trace("exception :index1=" + index1 + " index2=" + index2);
					}
					index1 = index2;
				}
			}

			string textChar = "※30文字まで";
			g.drawString(textChar, 120 - Font.getDefaultFont().getBBoxWidth(textChar) / 2, 172 + Font.getDefaultFont().getAscent());

			g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent() + 12);

			if((MODE_NEW == this.mode) && (this.mesInfo == null) && !this.isConnect())
			{
				if(NEW_EDIT == this.newCursor.point)
				{
					this.cursorIcon.drawMoveImage(g, 33, 119);
				}
				else if(NEW_OK == this.newCursor.point)
				{
					this.cursorIcon.drawMoveImage(g, 90, 177);
				}
			}
		}

		/// <summary>
		/// Shows the highlighted message's text in the bottom panel, wrapped with getLineBreak at
		/// 216 pixels over at most two passes, followed by its posting time right-aligned at x 228.
		/// Nothing is drawn while the list is null or empty.
		/// </summary>
		private void drawMessage(Graphics g)
		{
			ErrorCode.setErrorPoint(2100);
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics.getColorOfRGB(0, 0, 0));

			Message mes = null;
			if((this.messages != null) && (0 < this.messages.Length))
			{
				mes = this.messages[this.messageCursor.point];
			}
			if(mes == null)
			{
				return;
			}
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// Picto colour is enabled for the message text only and turned off before the date is
			// drawn.
			g.setPictoColorEnabled(true);

			int index1 = 0;
			int index2 = 0;
			for(int i = 0; i < 2; i++)
			{
				index2 = Font.getDefaultFont().getLineBreak(mes.text, index1, mes.text.Length - index1, 216);
				if(index1 == index2)
				{
					break;
				}
				try
				{
					g.drawString(mes.text.substring(index1, index2 - index1), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
				}
				catch(System.Exception)
				{
					Tools.trace("exception :index1=" + index1 + " index2=" + index2);
				}
				index2 = Font.getDefaultFont().getLineBreak(mes.text, index1, mes.text.Length - index1, 216);
				if(index1 == index2)
				{
					break;
				}
				g.drawString(mes.text.substring(index1, index2), 12, 277 + 14 * i + Font.getDefaultFont().getAscent());
				index1 = index2;
			}

			g.setPictoColorEnabled(false);

			string textTime = "投稿日 " + mes.getTimeText(true);
			g.drawString(textTime, 228 - Font.getDefaultFont().getBBoxWidth(textTime), 305 + Font.getDefaultFont().getAscent());
		}

		private void drawInfo(Graphics g)
		{
			ErrorCode.setErrorPoint(2200);
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			string text = null;
			if(this.messages == null)
			{
				text = "ﾒｯｾｰｼﾞ取得中…";
			}
			else
			{
				// Produces a count such as 12/30, right-aligned at x 234.
				text = this.messages.Length + "/" + MESSAGE_MAX;
			}
			if(text != null)
			{
				g.drawString(text, 234 - Font.getDefaultFont().getBBoxWidth(text), 259 + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Draws the lines at a 14-pixel pitch. The delete confirmation gets two choices, with the
		/// cursor on the left one while isMesInfo is true; every other box gets a single OK.
		/// </summary>
		private void drawMesInfo(Graphics g)
		{
			ErrorCode.setErrorPoint(2300);
			if(this.mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for(int i = 0; i < this.mesInfo.Length; i++)
			{
				g.drawString(this.mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
			}
			if(MES_DELETE == this.mesInfo)
			{
				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
				if(this.isMesInfo)
				{
					this.cursorIcon.drawMoveImage(g, 48, 165);
				}
				else
				{
					this.cursorIcon.drawMoveImage(g, 108, 165);
				}
			}
			else
			{
				g.drawString("OK", 114, 175 + Font.getDefaultFont().getAscent());
				this.cursorIcon.drawMoveImage(g, 90, 165);
			}
		}

		/// <summary>
		/// Draws one panel for each pending request; the post and delete panels share the same
		/// spot.
		/// </summary>
		private void drawConnect(Graphics g)
		{
			ErrorCode.setErrorPoint(2400);
			if(this.messageAddSet != null)
			{
				ImagePanel.drawPanel(g, 92, 150, 56, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString("投稿中…", 96, 154 + Font.getDefaultFont().getAscent());
			}
			if(this.messageDeleteSet != null)
			{
				ImagePanel.drawPanel(g, 92, 150, 56, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString("削除中…", 96, 154 + Font.getDefaultFont().getAscent());
			}
			if(this.footPrintReq != null)
			{
				ImagePanel.drawPanel(g, 80, 150, 80, 20, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				g.drawString("足跡取得中…", 84, 154 + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Takes only committed text, after emoji and surrogates are removed. An empty result
		/// clears newMessage, so OK then shows the no-message box; text of up to 30 characters
		/// replaces the draft, and longer text is dropped, keeping the previous draft. Every event
		/// clears isKeyFlg, so control ignores the next frame's keys.
		/// </summary>
		public void IMEEvent(int type, string text)
		{
			ErrorCode.setErrorPoint(2500);
			if(com.tordetra.ui.Canvas.IME_COMMITTED == type)
			{
				text = Tools_common.deleteEmoji(text);
				text = Tools_common.deleteSurrogate(text);
				if(text.Length == 0)
				{
					this.newMessage = null;
				}
				else if(text.Length <= MESSAGE_LENGTH / 2)
				{
					this.newMessage = text;
				}
			}
			this.isKeyFlg = false;
		}
	}

}
