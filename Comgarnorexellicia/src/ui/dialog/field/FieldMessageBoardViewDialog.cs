/*
 * Shows a full-screen message board, fetches its posts from the game server and lets the player
 * page through them, search them, leave a footprint, whisper the poster or delete a post. A
 * caller-supplied MessageSearchCondition is the shared query. Every MessageRequest is built from
 * it, and paging and search write back into it. Each frame, control() sends input to one handler
 * chosen by mode, with an open mesInfo overlay taking priority, and then update() polls pending
 * requests; draw() renders the same state. A refetch is triggered by setting messages to null, and
 * update() sends it once the static GET_TIME has passed. create() and createImage() must run
 * before control() or draw(), because both use the cursors and icons unconditionally.
 */
using System;
using System.Globalization;

using com.tordetra.ui;

using com.garnorex.ellicia.chat;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.messageboard;
using com.garnorex.ellicia.network.protocol.request.messageboard;
using com.garnorex.ellicia.network.protocol.set.messageboard;
using com.garnorex.ellicia.ui.image;

namespace com.garnorex.ellicia.ui.dialog.field
{
	/// <summary>
	/// Implements IMEEventJob so that IMEEvent receives the keyboard text after imeOn has pointed
	/// canvas.job at this dialog.
	/// </summary>
	public class FieldMessageBoardViewDialog : DialogBoxJob, IMEEventJob
	{
		/// <summary>
		/// Shared across every instance of the dialog, so the wait before a refresh carries over
		/// when the board is closed and reopened. A value of 0 means no fetch has been scheduled
		/// yet.
		/// </summary>
		private static long GET_TIME = 0;
		/// <summary>
		/// Milliseconds added to the current time to set GET_TIME after a completed fetch. drawInfo
		/// counts down what is left of this wait in seconds.
		/// </summary>
		private static long GET_INTERVAL = 5000;
	
		/// <summary>
		/// IMEEvent accepts a search name of at most SEARCH_NAME_LENGTH / 2 = 6 characters. Longer
		/// input is dropped and the previous name stays.
		/// </summary>
		private static int SEARCH_NAME_LENGTH = 12;
	
		/// <summary>
		/// Values for this.mode. control() and draw() each pick one handler by mode. The list or
		/// table underneath is drawn in every mode.
		/// </summary>
		private static int MODE_NORMAL = 0;
		private static int MODE_SELECT = 1;
		private static int MODE_MENU = 2;
		private static int MODE_SEARCH = 3;
		private static int MODE_WRITE_RESPONSE = 4;
	
		/// <summary>
		/// Action ids stored in selectMenus. selectCursor.point indexes selectMenus, and the value
		/// found there picks the action, so positions and ids differ once entries are left out.
		/// </summary>
		private static int SELECT_WRITE_RESPONSE = 0;
		private static int SELECT_FOOTPRINT = 1;
		private static int SELECT_WHISPER = 2;
		private static int SELECT_DELETE = 3;
	
		/// <summary>
		/// Row positions in the menu, in the order drawMenu lists them. MENU_NUM sets
		/// menuCursor.menuListNum.
		/// </summary>
		private static int MENU_SEARCH = 0;
		private static int MENU_CHANGE_TYPE_OLD_NEW = 1;
		private static int MENU_CLOSE = 2;
		private static int MENU_NUM = 3;
	
		/// <summary>
		/// Row positions in the search panel, top to bottom as drawSearch lays them out.
		/// </summary>
		private static int SEARCH_TYPE = 0;
		private static int SEARCH_NAME = 1;
		private static int SEARCH_OK = 2;
		private static int SEARCH_NUM = 3;
		/// <summary>
		/// Parallel to SEARCH_TYPE_NAMES. searchTypeCursor.point indexes both arrays, so they must
		/// keep the same order and length.
		/// </summary>
		private static sbyte[] SEARCH_TYPES = {
			MessageSearchCondition.TYPE_NON,
			MessageSearchCondition.TYPE_PARTY,
			MessageSearchCondition.TYPE_GUILD,
			MessageSearchCondition.TYPE_FRIEND,
		};
		private static string[] SEARCH_TYPE_NAMES = {
			"全て",
			"ﾊﾟｰﾃｨｰﾒﾝﾊﾞｰ",
			"ｷﾞﾙﾄﾞﾒﾝﾊﾞｰ",
			"ﾌﾚﾝﾄﾞ",
		};
	
		/// <summary>
		/// The overlay arrays are compared by reference in controlMesInfo and drawMesInfo. Each
		/// must stay a distinct instance, or a notice could be mistaken for a yes/no question.
		/// </summary>
		private static string[] MES_DELETE = {
			"本当に削除しますか？"
		};
		/// <summary>
		/// Shown when search settings are opened before any list has arrived. It has only an OK
		/// answer.
		/// </summary>
		private static string[] MES_MESSAGE_GET = {
			"ﾒｯｾｰｼﾞを取得中です。",
			"しばらくお待ちください。"
		};
		private static string[] MES_PAGE_LEFT = {
			"前ﾍﾟｰｼﾞへ移動しますか？"
		};
		private static string[] MES_PAGE_RIGHT = {
			"次ﾍﾟｰｼﾞへ移動しますか？"
		};
		/// <summary>
		/// Set by update() when a footprint request ends with the penalty error.
		/// </summary>
		private static string[] MES_ERROR_PENALTY = {
			"ﾍﾟﾅﾙﾃｨにより足跡をつけら",
			"れませんでした。",
		};
	
		/// <summary>
		/// Stored in imeMode when the keyboard opens, so IMEEvent knows whether the text is a
		/// whisper or a search name.
		/// </summary>
		private static int IME_WHISPER = 1;
		private static int IME_SEARCH = 2;
	
		/// <summary>
		/// Supplies sePlayer for sounds and periodicConnect for sending whispers.
		/// </summary>
		protected com.garnorex.ellicia.framework.scene.FieldScene fieldScene;
	
		protected String categoryName;

		protected int mode;
	
		/// <summary>
		/// Created in createImage and released in disposeImage. update() advances their animation
		/// every frame.
		/// </summary>
		protected QuillPen cursorIcon;
		protected ImagePageCursor arrowCursor;
	
		/// <summary>
		/// A null value means no list is loaded and a fetch is pending or scheduled. An empty array
		/// means the fetch finished with no posts. Input and drawing branch on the difference.
		/// </summary>
		protected com.garnorex.ellicia.messageboard.Message[] messages;
		/// <summary>
		/// Used by the old list layout. Its point is the selected post index there.
		/// </summary>
		protected MenuCursor messageCursor;
	
		/// <summary>
		/// Rebuilt each time select mode is entered. It holds two entries, or three when
		/// isDeleteMenu allows deletion.
		/// </summary>
		protected int[] selectMenus ;
		protected MenuCursor selectCursor;
	
		protected MenuCursor menuCursor;
	
		protected MenuCursor searchCursor;
		protected MenuCursor searchTypeCursor;
	
		/// <summary>
		/// Lines of the overlay dialog, or null when none is open. While set, it takes all input
		/// before the current mode does.
		/// </summary>
		protected String[] mesInfo;
		/// <summary>
		/// The answer under the cursor in a yes/no overlay: true is yes on the left, false is no on
		/// the right.
		/// </summary>
		protected Boolean isMesInfo;
	
		/// <summary>
		/// Shared with the caller. Page, type and name are changed here, and each new
		/// MessageRequest is built from this object, so the changes apply to the next fetch.
		/// </summary>
		protected MessageSearchCondition messageSearchCondition;
		/// <summary>
		/// Non-null from sending until update() sees datas filled. The fetch does not count in
		/// isConnect, so input stays live while it runs.
		/// </summary>
		protected MessageRequest messageReq;
		/// <summary>
		/// Non-null while the request is in flight. isConnect blocks input until update() sees
		/// isEnd.
		/// </summary>
		protected MessageDeleteSet messageDeleteSet;
		protected FootPrintAddSet footPrintAddSet;
	
		/// <summary>
		/// Which input the open keyboard is for, one of the IME_ values.
		/// </summary>
		protected int imeMode;

        /// <summary>
        /// True selects the expanded table layout, which is the default. False selects the compact
        /// name/login list with a two-line preview. The menu toggles it.
        /// </summary>
        protected bool messageListDrawNewTypeFlag = true;
        /// <summary>
        /// Replaced by createUiTableList after every completed fetch. It is null until the first
        /// one.
        /// </summary>
        protected UiTableList messageTable;
        /// <summary>
        /// Rows visible at once in the old list layout.
        /// </summary>
        protected int messageViewNum = 10;

        /// <summary>
        /// The table row of each post's header, indexed like messages. It is rebuilt along with
        /// messageTable.
        /// </summary>
        protected int[] eachMessageHeadLine;

		/// <summary>
		/// Only stores references; cursors, requests and images are set up later by create() and
		/// createImage().
		/// </summary>
		public FieldMessageBoardViewDialog(FieldScene fs, String categoryName, MessageSearchCondition msc):base()
		{
			isFullScreen = true;
	
			this.fieldScene = fs;
			this.categoryName = categoryName;
			this.messageSearchCondition = msc;
		}
	
		public void create()
		{
			// Resets the dialog to normal mode with no list loaded, so update() handles the first
			// fetch result from a clean state.
			this.mode = MODE_NORMAL;
	
			this.messageCursor = new  MenuCursor();
            this.messageCursor.viewNum = messageViewNum;
            this.messages = null ;
	
			this.selectCursor = new  MenuCursor();
			this.menuCursor = new  MenuCursor();
			this.menuCursor.menuListNum = MENU_NUM;
			this.searchCursor = new  MenuCursor();
			this.searchCursor.menuListNum  = SEARCH_NUM;
			this.searchTypeCursor = new  MenuCursor();
			this.searchTypeCursor.menuListNum = SEARCH_TYPES.Length;
	
			this.mesInfo = null ;

			// The first fetch goes out at once. After that, update() waits until GET_TIME has
			// passed, which spaces server requests at least GET_INTERVAL ms apart.
			if (GET_TIME == 0)
			{
				this.messageReq = new  MessageRequest(this.messageSearchCondition);
				NetworkThread.gameServerTCPConnector.add(this.messageReq);
			}
			else
			{
				// An earlier instance already scheduled GET_TIME. With messageReq and messages
				// both null, update() waits out the rest of that interval before fetching.
				this.messageReq = null ;
			}
			this.messageDeleteSet = null ;
			this.footPrintAddSet = null ;
		}
	
		public override void createImage()
		{
			this.cursorIcon = new  QuillPen();
			this.cursorIcon.create();
			this.arrowCursor = new  ImagePageCursor();
			this.arrowCursor.create(Graphics.getColorOfRGB(197, 71, 23));
            this.isCreateImage = false;
		}
	
		public override void dispose()
		{
	
		}
	
		/// <summary>
		/// Leaves cursorIcon and arrowCursor null, so control() and draw() must not run again until
		/// createImage has rebuilt them.
		/// </summary>
		public override void disposeImage()
		{
			this.cursorIcon.dispose();
			this.cursorIcon = null;
			this.arrowCursor.dispose();
			this.arrowCursor = null;
	
			Tools_common.SystemGCCollect();
            this.isCreateImage = true;
		}
	
		/// <summary>
		/// Soft key hints follow what the key does in the current state. Both labels are cleared
		/// while an overlay is open or a delete or footprint is pending, because those keys do
		/// nothing then.
		/// </summary>
		public override void setSoftLabel(Canvas canvas)
		{
			if (this.mesInfo != null || isConnect())
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, null);
			}
			else if (MODE_NORMAL == this.mode)
			{
				canvas.setSoftLabel(1, "ﾒﾆｭｰ");
				canvas.setSoftLabel(2, "更新");
			}
			else if (MODE_MENU == this.mode)
			{
				canvas.setSoftLabel(1, "ﾒﾆｭｰ");
				canvas.setSoftLabel(2, null);
			}
			else
			{
				canvas.setSoftLabel(1, null);
				canvas.setSoftLabel(2, null);
			}
		}
	
		/// <summary>
		/// True while a delete or footprint request is pending. The list fetch in messageReq is not
		/// counted, so paging and menus still work while it runs.
		/// </summary>
		private Boolean isConnect()
		{
			// 各通信のﾁｪｯｸ
			if (this.messageDeleteSet != null)
			{
				return true;
			}
			if (this.footPrintAddSet != null)
			{
				return true;
			}
	
			// 全ての通信が無かったとき
			return false;
		}
	
		private Boolean isDeleteMenu()
		{
			// A GM level above 0 can always delete. On the guild board, a member whose guild type
			// is not 1 can also delete.
			if (MasterData.GM_LEVEL > 0)
			{
				return true;
			}
			else if (MessageSearchCondition.CATEGORY_GUILD_BOARD == this.messageSearchCondition.category)
			{
				if (FieldData.GUILD.data == null)
				{
					return false;
				}
				if (1 != FieldData.GUILD.data.myData.type)
				{
					return true;
				}
			}
			return false;
		}
	
		public override void control()
		{
			SmartphoneUIFlag.show(1);
			// The first frame after opening, or after IME input returns, skips input handling.
			// This keeps the same key press from being handled twice.
			if (!this.isKeyFlg)
			{
				this.isKeyFlg = true;
				return;
			}
	
			// Ignore all input while a delete or footprint request is in flight. update() still
			// runs so that the request can finish.
			if (!this.isConnect())
			{
				// The mode is left unchanged while the overlay is handled, so the same mode
				// resumes when the overlay closes unless the overlay handler set it.
				if (this.mesInfo != null)
				{
					controlMesInfo();
				}
				else if (MODE_NORMAL == this.mode)
				{
					controlNormal();
				}
				else if (MODE_SELECT == this.mode)
				{
					controlSelect();
				}
				else if (MODE_MENU == this.mode)
				{
					controlMenu();
				}
				else if (MODE_SEARCH == this.mode)
				{
					controlSearch();
				}
				else if (MODE_WRITE_RESPONSE == this.mode)
				{
					controlWriteResponse();
				}
			}
	
			// 更新処理
			update();
		}
	
		/// <summary>
		/// Offers keys in three cases. Before any list only the menu opens. With an empty list,
		/// menu and refresh work. With posts, selection, paging and cursor movement are added.
		/// </summary>
		private void controlNormal()
		{
			SmartphoneUIFlag.show(2);
			SmartphoneUIFlag.show(43);
	
			if (this.messages != null)
			{
				if (this.messages.Length != 0)
				{
					if (Key.isKeyPush(Key.CENTER))
					{
						// ｾﾚｸﾄﾓｰﾄﾞへ
						this.mode = MODE_SELECT;
						// The select popup always opens on its first entry.
						this.selectCursor.point = 0;
						// Delete is appended only for players isDeleteMenu allows, so the popup
						// holds either 2 or 3 entries.
						if(isDeleteMenu())
						{
							this.selectMenus = new int[] {
								SELECT_FOOTPRINT,
								SELECT_WHISPER,
								SELECT_DELETE
							};
						}
						else
						{
							this.selectMenus = new int[] {
								SELECT_FOOTPRINT,
								SELECT_WHISPER
							};
						}
						this.selectCursor.menuListNum = this.selectMenus .Length;
						this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
					else if (Key.isKeyPush(Key.SOFT1))
					{
						// ﾒﾆｭｰﾓｰﾄﾞへ
						this.mode = MODE_MENU;
						this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
					else if (Key.isKeyPush(Key.SOFT2))
					{
						// 更新
						this.messages = null;
					}
					else if (Key.isKeyPush(Key.LEFT))
					{
						// ﾍﾟｰｼﾞ補正
						if (1 < this.messageSearchCondition.page)
						{
							// isMesInfo false puts the cursor on "no" by default. LEFT selects yes
							// and RIGHT selects no.
							this.mesInfo = MES_PAGE_LEFT;
							this.isMesInfo = false;
						}
					}
					else if (Key.isKeyPush(Key.RIGHT))
					{
						// ﾍﾟｰｼﾞ補正
						if ((this.messageSearchCondition.total - 1) / this.messageSearchCondition.length + 1 > this.messageSearchCondition.page)
						{
							this.mesInfo = MES_PAGE_RIGHT;
							this.isMesInfo = false;
						}
					}
					else if (!this.messageListDrawNewTypeFlag)
					{
						// 上移動
						if (Key.isKeyLongDown(Key.UP, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.UP))
						{
							this.messageCursor.upLoop();
							this.cursorIcon.change();
							this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
						}
						// 下移動
						else if (Key.isKeyLongDown(Key.DOWM, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.DOWM))
						{
							this.messageCursor.downLoop();
							this.cursorIcon.change();
							this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
						}
					}
                    else
                    {
                        // The row before the move is kept to find the current post and the
                        // direction, because the table moves its cursor inside control().
                        int preLine = this.messageTable.getCursorLine() ;
                        this.messageTable.control(fieldScene);
                        int movedLineNum = this.messageTable.getCursorLine() - preLine ;
                        // Moving up from the first line lands on the last line. The raw difference
                        // would then be large and positive, so it is forced to -1 to mean one step
                        // upward.
                        if (preLine == 0 && this.messageTable.getCursorLine() == this.messageTable.getRowLength() - 1)
                        {
                            movedLineNum = -1 ;
                        }
                        // Moving down from the last line wraps to line 0. The raw difference would
                        // be large and negative, so it is forced to 1 to mean one step downward.
                        if (preLine == this.messageTable.getRowLength() - 1 && this.messageTable.getCursorLine() == 0)
                        {
                            movedLineNum = 1 ;
                        }

                        if (movedLineNum != 0)
                        {
                            // The post is found from the line before the move. The table has
                            // already moved the cursor, and that new line may be a body or blank
                            // line that is not a head line.
                            int currentMessage = getCurrentMessageFromLine(preLine);
                            int nextMessage;
                            int stepLine ;
                            if (movedLineNum > 0)
                            {
                                nextMessage = currentMessage + 1;
                                stepLine = 1;
                            }
                            else
                            {
                                nextMessage = currentMessage - 1;
                                stepLine = -1;
                            }
                            // Wrap the post index at both ends, so going down from the last post
                            // selects the first and going up from the first selects the last.
                            if (nextMessage < 0)
                            {
                                nextMessage = this.eachMessageHeadLine.Length - 1;
                            } else if (nextMessage >= this.eachMessageHeadLine.Length) {
                                nextMessage = 0 ;
                            }

                            // Walk the table cursor one line at a time until it sits on the head
                            // line of the target post, so the cursor only ever rests on a post's
                            // header row. The loop relies on that head line being reachable with
                            // steps of stepLine.
                            while (this.messageTable.getCursorLine() != eachMessageHeadLine[nextMessage])
                            {
                                this.messageTable.moveCursor(stepLine);
                            }
                        
                            if (stepLine > 0)
                            {
                                // Position of the cursor within the visible window, from 0 at the
                                // top row to getVisibleLineNum() - 1 at the bottom.
                                int newVisibleLine = this.messageTable.getCursorLine() - this.messageTable.getVisibleHead() ;
                                // The cursor has just reached the bottom visible row. Moving it
                                // down to the next post's blank separator line, or to the last
                                // table row, and then back again scrolls the view so that the body
                                // lines under this header come into sight.
                                if (newVisibleLine == this.messageTable.getVisibleLineNum() - 1)
                                {
                                    Tools.trace("cursor lien is most bottom line");
                                    // カーソルが画面の一番下に来ている場合の対処
                                    // これ以下なら見えない状態になる。

                                    int fixLine;
                                    // check next message
                                    if (nextMessage + 1 < this.eachMessageHeadLine.Length)
                                    {
                                        // The next head line minus 2 lands on the blank line just
                                        // before the next header. Each post is laid out as a
                                        // header, its body lines, and one blank line.
                                        fixLine = this.eachMessageHeadLine[nextMessage + 1] - 2;
                                    }
                                    else
                                    {
                                        // For the last post the view is pushed to the final table
                                        // row, so all of its body lines come into sight.
                                        fixLine = this.messageTable.getRowLength() - 1;
                                    }
                                    // Example with header rows 4 and 7: fixLine is 5 and fixMove
                                    // is 1. The cursor goes to row 5 and back to 4, scrolling the
                                    // view while the net cursor move is zero.
                                    int fixMove = fixLine - this.messageTable.getCursorLine() ;
                                    this.messageTable.moveCursor( fixMove );
                                    this.messageTable.moveCursor( -fixMove );
                                }
                            }
                        }
                    }
				}
				else
				{
					// An empty list has no post to select, so only the menu and refresh keys act.
					if (Key.isKeyPush(Key.SOFT1))
					{
						// ﾒﾆｭｰﾓｰﾄﾞへ
						this.mode = MODE_MENU;
						this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
					}
					else if (Key.isKeyPush(Key.SOFT2))
					{
						// 更新
						this.messages = null;
					}
				}
			}
			else
			{
				// While a fetch is pending or scheduled, refresh is not offered because it would
				// have no effect. Only the menu opens.
				if (Key.isKeyPush(Key.SOFT1))
				{
					// ﾒﾆｭｰﾓｰﾄﾞへ
					this.mode = MODE_MENU;
					this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
		}
	
		/// <summary>
		/// The action is the selectMenus value at the cursor. An action that is refused for the
		/// post leaves the popup open.
		/// </summary>
		private void controlSelect()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW);
	
			if (Key.isKeyPush(Key.CENTER))
			{
				if (SELECT_FOOTPRINT == this.selectMenus[this.selectCursor.point])
				{
					// 足跡をつける
					if (!this.messages[getCurrentMessageFromLine()].name.Equals(FieldData.ACCOUNT_PLAYER.name))
					{
						this.footPrintAddSet = new  FootPrintAddSet(
								this.messages[getCurrentMessageFromLine()].id);
						NetworkThread.gameServerTCPConnector.add(this.footPrintAddSet);
						// The popup closes at once. isConnect then blocks input until update()
						// sees the request end.
						this.mode = MODE_NORMAL;
					}
				}
				else if (SELECT_WHISPER == this.selectMenus[this.selectCursor.point])
				{
					// 「whisperを送る」
					if (this.messages[getCurrentMessageFromLine()].isLogin
							&& this.messages[getCurrentMessageFromLine()].isWhisper
							&& !this.messages[getCurrentMessageFromLine()].name.Equals(
									FieldData.ACCOUNT_PLAYER.name))
					{
						Ellicia.gameThread.canvas.imeOn(
								this.messageSearchCondition.name, 0, 1);
						// Pointing canvas.job at this dialog routes the keyboard result to
						// IMEEvent. The mode stays SELECT meanwhile, and the post under the cursor
						// is read again when the text arrives.
						Ellicia.gameThread.canvas.job = this;
						this.imeMode = IME_WHISPER;
					}
				}
				else if (SELECT_DELETE == this.selectMenus[this.selectCursor.point])
				{
					// 削除
					this.mesInfo = MES_DELETE;
					this.isMesInfo = false;
					this.mode = MODE_NORMAL;
				}
				else if (SELECT_WRITE_RESPONSE == this.selectMenus[this.selectCursor.point])
				{
					// 返信
					this.mode = MODE_WRITE_RESPONSE;
				}
				// The select sound plays for every press, including a refused action.
				this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(Key.CANCEL))
			{
				this.mode = MODE_NORMAL;
			}
			else if (Key.isKeyLongDown(Key.UP, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.UP))
			{
				// ｶｰｿﾙ移動
				this.selectCursor.upLoop();
				this.cursorIcon.change();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.DOWM, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.DOWM))
			{
				// ｶｰｿﾙ移動
				this.selectCursor.downLoop();
				this.cursorIcon.change();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
	
		private void controlMenu()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW);
	
			if (Key.isKeyPush(Key.CENTER))
			{
				if (MENU_SEARCH == this.menuCursor.point)
				{
					// Search settings need a loaded list, so before one arrives an OK notice opens
					// instead and the mode returns to normal.
					if (this.messages == null)
					{
						this.mesInfo = MES_MESSAGE_GET;
						this.mode = MODE_NORMAL;
					}
					else
					{
						this.mode = MODE_SEARCH;
						this.searchCursor.point = SEARCH_TYPE;
					}
				}
				else if (MENU_CHANGE_TYPE_OLD_NEW == this.menuCursor.point)
				{
					// Each layout keeps its own cursor, messageCursor or messageTable. Switching
					// changes which one getCurrentMessageFromLine reads, so the selected post can
					// differ after a toggle.
					this.messageListDrawNewTypeFlag = !this.messageListDrawNewTypeFlag;
					this.mode = MODE_NORMAL;
				}
				else if (MENU_CLOSE == this.menuCursor.point)
				{
					this.isActive = false;
				}
				this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyPush(Key.CANCEL) || Key.isKeyPush(Key.SOFT1))
			{
				this.mode = MODE_NORMAL;
				this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			else if (Key.isKeyLongDown(Key.UP, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.UP))
			{
				// ｶｰｿﾙ移動
				this.menuCursor.upLoop();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.DOWM, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.DOWM))
			{
				// ｶｰｿﾙ移動
				this.menuCursor.downLoop();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}
	
		private void controlSearch()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW);
	
			// 決定
			if (Key.isKeyPush(Key.CENTER))
			{
				// Opens the keyboard for the name filter. IMEEvent stores the result in
				// messageSearchCondition.name.
				if (SEARCH_NAME == this.searchCursor.point )
				{
					Ellicia.gameThread.canvas.imeOn(
							this.messageSearchCondition.name, 0, 1);
					Ellicia.gameThread.canvas.job = this;
					this.imeMode = IME_SEARCH;
				}
				else if (SEARCH_OK == this.searchCursor.point)
				{
					// Applies the conditions by clearing the list and returning to page 1. The
					// fetch still waits for GET_TIME.
					this.messages = null;
					this.messageSearchCondition.page = 1;
					this.mode = MODE_NORMAL;
				}
				this.fieldScene.sePlayer.play(SEConfig.MENU_SELECT);
			}
			// ｷｬﾝｾﾙ
			else if (Key.isKeyPush(Key.CANCEL))
			{
				// Cancel does not undo a type change, because LEFT and RIGHT write the type
				// straight into messageSearchCondition.
				this.mode = MODE_NORMAL;
			}
			// ｶｰｿﾙ移動
			else if (Key.isKeyLongDown(Key.UP, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.UP))
			{
				this.searchCursor.upLoop();
				this.cursorIcon.change();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if (Key.isKeyLongDown(Key.DOWM, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.DOWM))
			{
				this.searchCursor.downLoop();
				this.cursorIcon.change();
				this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
			}
			// 値の調整
			else if (Key.isKeyLongDown(Key.LEFT, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.LEFT))
			{
				// On the guild board the target group is fixed, so the type cannot be changed
				// there.
				if (SEARCH_TYPE == this.searchCursor.point
						&& MessageSearchCondition.CATEGORY_GUILD_BOARD != this.messageSearchCondition.category)
				{
					this.searchTypeCursor.upLoop();
					// Cycles through the four types in SEARCH_TYPES order, wrapping at both ends,
					// and applies each at once.
					this.messageSearchCondition.type = SEARCH_TYPES[this.searchTypeCursor.point];
					this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
				}
			}
			else if (Key.isKeyLongDown(Key.RIGHT, Key.LONG_KEY_INTERVAL) || Key.isKeyPush(Key.RIGHT))
			{
				if (SEARCH_TYPE == this.searchCursor.point
						&& MessageSearchCondition.CATEGORY_GUILD_BOARD != this.messageSearchCondition.category)
				{
					this.searchTypeCursor.downLoop();
					this.messageSearchCondition.type = SEARCH_TYPES[this.searchTypeCursor.point];
					this.fieldScene.sePlayer.play(SEConfig.MENU_MOVE);
				}
			}
		}
	
		private void controlWriteResponse()
		{
		}
	
		private void controlMesInfo()
		{
			SmartphoneUIFlag.show(SmartphoneUIFlag.BLIND_SHOW_VERTICALARROW);
	
			if (Key.isKeyPush(Key.CENTER))
			{
				// The dialogs are identified by reference against the static arrays, not by their
				// content. The answer only acts when isMesInfo is true, meaning "yes" was chosen.
				if (MES_DELETE == this.mesInfo)
				{
					// Only yes acts. A no answer, or pressing OK on a notice, just closes the
					// overlay at the end of this branch.
					if (this.isMesInfo)
					{
						// 削除(-簡易BM-) 送信
						this.messageDeleteSet = new  MessageDeleteSet(
								this.messages[getCurrentMessageFromLine()].id);
						NetworkThread.gameServerTCPConnector.add(this.messageDeleteSet);
					}
				}
				else if (MES_PAGE_LEFT == this.mesInfo)
				{
					if (this.isMesInfo)
					{
						this.messages = null;
						// Changes the page and clears the list. update() then fetches the new page
						// once GET_TIME has passed.
						this.messageSearchCondition.page--;
						this.mode = MODE_NORMAL;
					}
				}
				else if (MES_PAGE_RIGHT == this.mesInfo)
				{
					if (this.isMesInfo)
					{
						this.messages = null;
						this.messageSearchCondition.page++;
						this.mode = MODE_NORMAL;
					}
				}
				// Every CENTER press closes the overlay, whatever the answer.
				this.mesInfo = null;
			}
			else if (Key.isKeyPush(Key.CANCEL))
			{
				this.mesInfo = null;
			}
			else if (Key.isKeyPush(Key.LEFT))
			{
				// LEFT moves to yes and RIGHT to no, matching where drawMesInfo places the two
				// choices.
				this.isMesInfo = true;
			}
			else if (Key.isKeyPush(Key.RIGHT))
			{
				this.isMesInfo = false;
			}
		}
	
		private void update()
		{
			// ｶｰｿﾙ
			this.cursorIcon.nextImage();
			// The icon animations advance every frame, in every mode and even while input is
			// blocked.
			this.arrowCursor.next();
	
			// ﾒｯｾｰｼﾞ(-簡易BM-)
			if (this.messageReq != null && this.messageReq.datas != null)
			{
				// The request fills datas when it completes. Clearing messageReq afterwards keeps
				// this block from running again on later frames.
				this.messages = (com.garnorex.ellicia.messageboard.Message[])(object)this.messageReq.datas ;
				// 通信終了
				this.messageReq = null;
				// create message content
				createUiTableList();

				// ﾒｯｾｰｼﾞｶｰｿﾙ
				this.messageCursor.point = 0;
				// The old list cursor is reset to the first post and sized to the new list. The
				// table cursor starts from the new table built above.
				this.messageCursor.menuListNum = this.messages.Length;
	
				// ページの補正｡最大｡
				// ﾒｯｾｰｼﾞが表示された際にﾒｯｾｰｼﾞがなくて現在のﾍﾟｰｼﾞが1より大きいなら最大へ持っていく｡
				if (this.messages.Length == 0 && 1 < this.messageSearchCondition.page)
				{
					if (this.messageSearchCondition.total == 0)
					{
						// 最大0なら1に
						this.messageSearchCondition.page = 1;
						// Total 0 means the board is empty. The page falls back to 1 and the empty
						// array stays, so no refetch follows until the player asks for one.
						GET_TIME = SystemTool.currentTimeMillis() + GET_INTERVAL;
					}
					else
					{
						// 最大へﾗｳﾝﾄﾞ
						this.messages = null;
						// Example: page 4 requested with total 25 and length 10 gives page (24 /
						// 10) + 1 = 3. The request for it goes out at once, without waiting for
						// GET_TIME.
						this.messageSearchCondition.page
								= ((this.messageSearchCondition.total - 1)
										/ this.messageSearchCondition.length + 1);
						// ﾒｯｾｰｼﾞ通信
						this.messageReq = new  MessageRequest(
								this.messageSearchCondition);
						NetworkThread.gameServerTCPConnector.add(this.messageReq);
					}
				}
				else
				{
					// A normal completion starts the wait before the next allowed fetch.
					GET_TIME = SystemTool.currentTimeMillis() + GET_INTERVAL;
				}
			}
			else if (this.messages == null && this.messageReq == null)
			{
				// Refetch only when GET_TIME has passed. Clearing messages, as the refresh key and
				// page changes do, is what triggers this branch.
				if (0 <= SystemTool.currentTimeMillis() - GET_TIME)
				{
					// ﾒｯｾｰｼﾞ通信
					this.messageReq = new  MessageRequest(
							this.messageSearchCondition);
					NetworkThread.gameServerTCPConnector.add(this.messageReq);
				}
			}
	
			// 削除(-簡易BM-)
			if (this.messageDeleteSet != null)
			{
				// On completion only the pending marker is cleared. The shown list stays as it was
				// until the next fetch.
				if (this.messageDeleteSet.isEnd)
				{
					this.messageDeleteSet = null;
				}
			}
	
			// 足跡をつける
			if (this.footPrintAddSet != null)
			{
				if (this.footPrintAddSet.isEnd)
				{
					// Only the penalty error gets a message. Any other failure ends silently.
					if (!this.footPrintAddSet.result
							&& FootPrintAddSet.ERROR_PENALTY == this.footPrintAddSet.error)
					{
						this.mesInfo = MES_ERROR_PENALTY;
					}
					// Clearing the request after its result is read unblocks input through
					// isConnect.
					this.footPrintAddSet = null;
				}
			}
		}
	
		public override void draw(Graphics g)
		{
			// Later calls paint over earlier ones. The overlay and the pending-request panels are
			// drawn last so they sit on top.
			Tools_common.drawMenuBack();
	
			// 枠
			ImagePanel.drawPanel(g, 0, 0, 240, 24, ImageUI.panelCornerL, Graphics
					.getColorOfRGB(0, 0, 0));
            g.setColor(Graphics.getColorOfRGB(255, 255, 255));
            String title = "ﾒｯｾｰｼﾞﾎﾞｰﾄﾞ < "+ categoryName + " >";

			// Centers the title on the 240-pixel-wide screen: x is 120 minus half the text width.
			g.drawString(title, 120 - Font.getDefaultFont().getBBoxWidth(title) / 2, 6 + Font.getDefaultFont().getAscent());

			drawNormal(g);
            drawMessage(g);
			drawInfo(g);
	
			if (MODE_SELECT == this.mode)
			{
				drawSelect(g);
			}
			else if (MODE_MENU == this.mode)
			{
				drawMenu(g);
			}
			else if (MODE_SEARCH == this.mode)
			{
				drawSearch(g);
			}
			else if (MODE_WRITE_RESPONSE == this.mode)
			{
				drawWriteResponse(g);
			}
	
			drawMesInfo(g);
			drawConnect(g);
		}
	
		private void drawNormal(Graphics g)
		{
			// Old layout: a parchment with name and login columns, one post per 16-pixel row
			// starting at y 69.
			if (!this.messageListDrawNewTypeFlag)
			{
				// ﾅｶﾐ
				ImageParchment.drawParchment(g, 36, 40, 7, 9);
				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				g.drawString("名前", 74, 53 + Font.getDefaultFont().getAscent());
				g.drawString("ﾛｸﾞｲﾝ状態", 131, 53 + Font.getDefaultFont().getAscent());
				g.drawLine(47, 229, 193, 229);

				// 'ﾒｯｾｰｼﾞ'がないとき
				if (this.messages == null)
				{
					return;
				}
	
				this.messageCursor.checkView();
				// Draws at most viewNum rows, starting from viewPoint, and stops early at the end
				// of the list.
				for (int i = 0; i < this.messageCursor.viewNum; i++)
				{
					if (this.messageCursor.menuListNum <= this.messageCursor.viewPoint
							+ i)
					{
						break;
					}
	
					// ﾅﾏｴ, ﾛｸﾞｲﾝ ｼﾞｮｳﾀｲ の背景
					g.setColor(Graphics.getColorOfRGB(48, 28, 7));
					g.fillRect(49, 69 + 16 * i, 74, 14);
					g.fillRect(125, 69 + 16 * i, 66, 14);

					// ﾅﾏｴ
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString(this.messages[this.messageCursor.viewPoint + i].name,
							50,
							70 + 16 * i + Font.getDefaultFont().getAscent());
	
					// ﾛｸﾞｲﾝ ｼﾞｮｳﾀｲ
					String login = null;
					if (this.messages[this.messageCursor.viewPoint + i].isLogin)
					{
						g.setColor(Graphics.getColorOfRGB(0, 128, 255));
						login = "ON";
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(255, 128, 0));
						login = "OFF";
					}
					g.drawString(login, 158
							- Font.getDefaultFont().getBBoxWidth(login) / 2,
							70 + 16 * i + Font.getDefaultFont().getAscent());
	
					// ｶｰｿﾙ
					if (MODE_NORMAL == this.mode
							&& this.messageCursor.viewPoint + i == getCurrentMessageFromLine()
							&& this.mesInfo == null && !isConnect())
					{
						this.cursorIcon.drawMoveImage(g, 26, 60 + 16 * i);
					}
				}
	
				// ｽｸﾛｰﾙﾊﾞｰ
				if (this.messageCursor.isViewOver())
				{
					ScrollBar.draw(g, 193, 69, 158,
							this.messageCursor.viewPoint,
							this.messageCursor.viewNum,
							this.messageCursor.menuListNum);
				}
			}
			else
			{
				// In the expanded layout the rows come from the table in drawMessage. Only the
				// page label and arrows are drawn below.
				if (this.messages == null) return;
			}
	
			// ﾍﾟｰｼﾞ
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			String page = "ﾍﾟｰｼﾞ" + this.messageSearchCondition.page.ToString();
			// The page label sits under whichever layout is active: y 296 below the table, or y
			// 233 below the old list.
			int height = messageListDrawNewTypeFlag ? 296 : 233 ;
			g.drawString(page, 120 - Font.getDefaultFont().getBBoxWidth(page) / 2,
					height + Font.getDefaultFont().getAscent());

			// ｶｰｿﾙ
			if (MODE_NORMAL == this.mode
					&& this.mesInfo == null && !isConnect())
			{
				// The arrow tests repeat the LEFT and RIGHT tests in controlNormal, so an arrow
				// shows exactly when that page move is offered.
				if (1 < this.messageSearchCondition.page)
				{
					this.arrowCursor.setLeft(true);
				}
				else
				{
					this.arrowCursor.setLeft(false);
				}

				if ((this.messageSearchCondition.total - 1)
							/ this.messageSearchCondition.length + 1 > this.messageSearchCondition.page)
				{
					this.arrowCursor.setRight(true);
				}
				else
				{
					this.arrowCursor.setRight(false);
				}
				this.arrowCursor.draw(g, 120, height + 2, 60);
			
			}
		}
	
		private void drawSelect(Graphics g)
		{
			// 枠の位置
			int selectX = 49;
			int selectY;
            if (!messageListDrawNewTypeFlag)
            {
                // The popup is placed 14 pixels below the top of the selected row: rows start at
                // 69 + 16 * i, so 83 + 16 * i is their lower edge.
                selectY = 83 + 16 * (this.messageCursor.point - this.messageCursor.viewPoint);
            }
            else
            {
                if (this.messageTable != null)
                {
                    // In the table layout the popup's y is 60 plus one row height, spacing
                    // included, for each row between the visible head and the cursor.
                    selectY = 60 + this.messageTable.getOneLineHeightWidhSpace() * (this.messageTable.getCursorLine() - this.messageTable.getVisibleHead()) ;
                }
                else
                {
                    selectY = 0 ;
                }
            }
			Tools.trace("y=" + selectY.ToString());

			// 枠
			int selectWidth = 88;
			// Each entry is 14 pixels tall plus an 8-pixel margin, so 3 entries give a 50-pixel
			// box.
			int selectHeight = 8 + 14 * this.selectMenus.Length;
			ImagePanel.drawPanel(g, selectX, selectY, selectWidth, selectHeight, ImageUI.panelCornerS, Graphics
					.getColorOfRGB(0, 0, 0));

			// カーソル
			g.setColor(Graphics.getColorOfRGB(120, 120, 120));
			g.fillRect(selectX + 4, selectY + 4 + 14 * this.selectCursor.point, selectWidth - 8, 14);

			for (int i = 0; i < this.selectMenus.Length; i++)
			{
				// 足跡をつける
				if (SELECT_FOOTPRINT == this.selectMenus[i])
				{
					// Grey marks an entry that controlSelect will refuse, using the same test.
					if (!this.messages[getCurrentMessageFromLine()].name.Equals(FieldData.ACCOUNT_PLAYER.name))
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					g.drawString("足跡をつける", selectX + 5, selectY + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				// whisperを送る
				else if (SELECT_WHISPER == this.selectMenus[i])
				{
					if (this.messages[getCurrentMessageFromLine()].isLogin
							&& this.messages[getCurrentMessageFromLine()].isWhisper
							&& !this.messages[getCurrentMessageFromLine()].name.Equals(
									FieldData.ACCOUNT_PLAYER.name))
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					g.drawString("whisperを送る", selectX + 5, selectY + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				// 削除
				else if (SELECT_DELETE == this.selectMenus[i])
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("削除", selectX + 5, selectY + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				// 返信
				else if (SELECT_WRITE_RESPONSE == this.selectMenus[i])
				{
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("返信する", selectX + 5, selectY + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
			}
	
			// ｶｰｿﾙ
			if (MODE_SELECT == this.mode && this.mesInfo == null && !isConnect())
			{
				// The quill sits 18 pixels left of the box beside the highlighted entry.
				this.cursorIcon.drawMoveImage(g, selectX - 18, selectY + 14 * this.selectCursor.point - 6);
			}
		}
	
		private void drawMenu(Graphics g)
		{
			int menuBoxX = 0;
			int menuBoxY = 270;
			int menuBoxWidth = 106;
			int menuBoxHeight = 50;
	
			// 枠
        	ImagePanel.drawPanel(g, menuBoxX, menuBoxY, menuBoxWidth,
					menuBoxHeight, ImageUI.panelCornerS, Graphics
					.getColorOfRGB(0, 0, 0));
	
			// ｶｰｿﾙ
			g.setColor(Graphics.getColorOfRGB(70, 70, 70));
			// The highlight bar moves 14 pixels per entry, matching the 14-pixel steps used for
			// the labels below.
			g.fillRect(menuBoxX + 4, menuBoxY + 4 + 14 * this.menuCursor.point, menuBoxWidth - 8, 14);
	
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			menuBoxY += 5;
			g.drawString("検索設定", menuBoxX + 5, menuBoxY+ Font.getDefaultFont().getAscent());
			menuBoxY += 14;
            String menuTypeName ;
            // The label names the layout the entry would switch to, not the current one.
            if (!messageListDrawNewTypeFlag)
            {
                menuTypeName = "新表示形式にする" ;
            }
            else
            {
                menuTypeName = "旧表示形式にする" ;
            }
                g.drawString(menuTypeName, menuBoxX + 5, menuBoxY + Font.getDefaultFont().getAscent());
			menuBoxY += 14;
			g.drawString("終了", menuBoxX + 5, menuBoxY + Font.getDefaultFont().getAscent());
        }



		private void drawSearch(Graphics g)
		{
			// 枠内描画
			ImageParchment.drawParchment(g, 48, 100, 6, 4);
			// 文字
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			g.drawString("検索設定", 96, 113 + Font.getDefaultFont().getAscent());
			g.drawString("対象", 57, 131 + Font.getDefaultFont().getAscent());
			g.drawString("名前", 57, 150 + Font.getDefaultFont().getAscent());
			g.drawString("OK", 114, 175
					+ Font.getDefaultFont().getAscent());
	
			// 解析
			g.setColor(Graphics.getColorOfRGB(48, 28, 7));
			g.fillRect(87, 130, 96, 14);
			g.fillRect(87, 149, 96, 14);
			// The type is greyed on the guild board, where controlSearch does not let it change.
			if (MessageSearchCondition.CATEGORY_GUILD_BOARD != this.messageSearchCondition.category)
			{
				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
			}
			String typeName = SEARCH_TYPE_NAMES[this.searchTypeCursor.point];
			g.drawString(typeName, 135 - Font.getDefaultFont().getBBoxWidth(typeName) / 2,
					131 + Font.getDefaultFont().getAscent());
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// A null name means no name filter, and the field is left empty.
			if (this.messageSearchCondition.name != null)
			{
				g.drawString(this.messageSearchCondition.name, 135
						- Font.getDefaultFont().getBBoxWidth(this.messageSearchCondition.name) / 2,
						150 + Font.getDefaultFont().getAscent());
			}
	
			// ｶｰｿﾙ
			if (MODE_SEARCH == this.mode && this.mesInfo == null && !isConnect())
			{
				if (SEARCH_TYPE == this.searchCursor.point)
				{
					this.cursorIcon.drawMoveImage(g, 35, 121);
	
					// 矢印
					if (this.messageSearchCondition.category != MessageSearchCondition.CATEGORY_GUILD_BOARD )
					{
						this.arrowCursor.setLeft(true);
						this.arrowCursor.setRight(true);
						this.arrowCursor.draw(g, 135, 133, 35);
					}
				}
				else if (SEARCH_NAME == this.searchCursor.point)
				{
					this.cursorIcon.drawMoveImage(g, 35, 140);
				}
				else if (SEARCH_OK == this.searchCursor.point)
				{
					this.cursorIcon.drawMoveImage(g, 90, 165);
				}
			}
		}
	
		private void drawWriteResponse(Graphics g)
		{
		}

		private void drawMessage(Graphics g)
		{
			// Picks the renderer for the active layout. Both read the same messages array.
			if (!this.messageListDrawNewTypeFlag)
			{
				drawMessageOldType(g);
			}
			else
			{
				drawMessageNewType(g);
			}
		}

        /// <summary>
        /// Counts table rows: per post one header row, its wrapped body lines and one blank row,
        /// the same layout createUiTableList writes.
        /// </summary>
        private int calculateMaxLine(com.garnorex.ellicia.messageboard.Message[] messageList)
        {
            int maxLine = 0;
            for (int i = 0; i < messageList.Length; i++)
            {
                maxLine++;
                string[] divMessage = divideMessageContent(messageList[i].text);
                if (divMessage != null)
                {
                    maxLine += divMessage.Length;
                }
                maxLine++;
            }
            // The last post has no trailing blank line. For example, two posts with 2 and 1 body
            // lines give (1+2+1)+(1+1+1)-1 = 6 rows. With no posts the result is -1, and
            // createUiTableList clamps that to 0.
            maxLine--;
            return maxLine;
        }

        /// <summary>
        /// Splits a post's text into lines that fit a width of 180 (240 minus a margin of 30 on
        /// each side). buf has one entry per character, so it can hold every line the loop
        /// produces.
        /// </summary>
        private string[] divideMessageContent(String str)
        {
    
            // A post with empty text yields zero lines, so it takes only its header row and a
            // blank row.
            int width = 240 - 30 * 2;
            int line = 0;
            int index = 0;
            string[] buf = new string[str.Length];
            int index2 = 0;
            for (int i = 0; i < str.Length; i++)
            {
                // As used here, the return value is the index where the line that fits from index
                // ends. Each pass then continues from that point.
                index2 = Font.getDefaultFont().getLineBreak(str, index, str.Length - index, width);
                // getLineBreak returning the same start index means nothing more fits or the text
                // has ended. This break also stops the loop when the text is empty.
                if (index == index2)
                {
                    break;
                }

                string s = ExMethod.substring(str, index, index2);
                buf[line] = s;
                line++;
                index = index2;
            }
            // Copies just the filled entries, so callers get an array sized to the line count.
            String[] result = new string[line];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = buf[i];
            }
            return result;

        }

        private void drawMessageNewType(Graphics g)
        {
            if (this.messages == null) return ;

            if (this.messageTable != null)
            {
                // Centers the table horizontally and places it just under the 24-pixel title bar.
                this.messageTable.draw(g, 120 - this.messageTable.getTableWidth() / 2, 24);
            }
        }

        /// <summary>
        /// Runs once per completed fetch and replaces the previous table and header rows. Example:
        /// posts with 2 and 1 body lines give header rows [0, 4] in a 6-row table, rows 0 to 5.
        /// </summary>
        private void createUiTableList()
        {
            // Each entry records the table row where a post's header sits. The search from row to
            // post and the cursor snapping both depend on this array being filled in the same
            // order as messages.
            this.eachMessageHeadLine = new int[this.messages.Length];
            int lines = calculateMaxLine(this.messages);
            if (lines < 0)
            {
                lines = 0 ;
            }
            // Three columns: name, login/channel status and post time.
            this.messageTable = new UiTableList(lines, 3);

            this.messageTable.setBackgroundType(UiTableList.BACKGROUND_TYPE_DIRECT);
            // The table itself draws no cursor highlight. drawSelect places the selection box
            // using the cursor line and the visible head.
            this.messageTable.setSelectableFlag(true);
            this.messageTable.setVisibleLines(16);
            // Column widths are sized to sample strings: a six-character name, the channel label
            // and a full date and time.
            this.messageTable.setColmnWidth(0, "あいうえおか");
            this.messageTable.setColmnWidth(1, "同CH");
            this.messageTable.setColmnWidth(2, "12/31(月)24:24");
            this.messageTable.mPaintCursorLineFlag = false ;
            // This one array is refilled for every row before setLineStrings is called with it.
            string[] contents = new string[] { "名前", "状態", "書き込み時間" };
            this.messageTable.setTitleStrings(contents);
            int lineCount = 0;
            for (int messageIndex = 0; messageIndex < this.messages.Length; messageIndex++)
            {
                this.eachMessageHeadLine[messageIndex] = lineCount;
                com.garnorex.ellicia.messageboard.Message message = this.messages[messageIndex];
                contents[0] = message.name;
                if (message.isLogin)
                {
                    // A logged-in poster shows as in the same channel or in another channel.
                    // Anyone logged out shows OFF.
                    if (message.isSameChannel)
                    {
                        contents[1] = "同CH";
                    }
                    else
                    {
                        contents[1] = "他CH";
                    }
                }
                else
                {
                    contents[1] = "OFF";
                }

                contents[2] = message.getTimeText(false);

                this.messageTable.setLineStrings(lineCount, contents);
                // Name and time are yellow. Status is cyan when logged in and orange when logged
                // out.
                this.messageTable.getContentTableField(lineCount, 0).textColor = Graphics.getColorOfRGB(255, 255, 160);
                if (message.isLogin)
                {
                    this.messageTable.getContentTableField(lineCount, 1).textColor = Graphics.getColorOfRGB(128, 255, 255);
                }
                else
                {
                    this.messageTable.getContentTableField(lineCount, 1).textColor = Graphics.getColorOfRGB(255, 160, 128);
                }
                this.messageTable.getContentTableField(lineCount, 2).textColor = Graphics.getColorOfRGB(255, 255, 160);
                this.messageTable.setLineBoxColor(lineCount, Graphics.getColorOfRGB(0, 0, 0));
                lineCount++;
                String[] splittedMessage = divideMessageContent(message.text);
                for (int i = 0; i < splittedMessage.Length; i++)
                {
                    // Body lines are indented by four spaces under the name column, and the other
                    // two columns are left blank.
                    contents[0] = "    " + splittedMessage[i];
                    contents[1] = "";
                    contents[2] = "";
                    this.messageTable.getContentTableField(lineCount, 0).autoResizeFlag = false;
                    this.messageTable.setLineStrings(lineCount, contents);
                    this.messageTable.setLineBoxColor(lineCount, Graphics.getColorOfRGB(0, 0, 0));
                    lineCount++;

                }
                // Skip one row to leave a blank separator after each post. This has to match the
                // +1 per post in calculateMaxLine, or the rows will run past the table.
                lineCount++;
            }
        }

        /// <summary>
        /// Old layout: a bottom panel with the first two wrapped lines of the selected post and its
        /// post time.
        /// </summary>
        private void drawMessageOldType(Graphics g)
        {
            // 枠内描画
			ImagePanel.drawPanel(g, 0, 272, 240, 48, ImageUI.panelCornerL, Graphics
					.getColorOfRGB(0, 0, 0));
	
			// 対象ﾒｯｾｰｼﾞ
			com.garnorex.ellicia.messageboard.Message message = null;
			if (this.messages != null && this.messages.Length != 0)
			{
				message = this.messages[getCurrentMessageFromLine()];
			}
	
			// 'ﾒｯｾｰｼﾞ'がないとき
			if (message == null)
			{
				return;
			}
	
			// ﾒｯｾｰｼﾞ
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.setPictoColorEnabled(true);
			// 文字列操作用
			int start = 0;
			int last = 0;
			// 調整
			for (int i = 0; i < 2; i++)
			{
                // Lengths and substrings are counted in text elements, so that surrogate pairs and
                // combining marks are not split. Only the first two lines fit in the bottom panel.
                System.Globalization.StringInfo st_strings = new System.Globalization.StringInfo(message.text);

				// 改行位置(1行の長さ)
				last = Font.getDefaultFont().getLineBreak(message.text, start,
						st_strings.LengthInTextElements - start, 240 - 12 * 2);
				// 追加位置未変更(描画しない)なら
				if (start == last)
				{
					break;
				}
				// 描画
				try
				{
					String drawString = st_strings.SubstringByTextElements(start,last - start);
					g.drawString(drawString, 12, 272 + 5 + 14 * i + Font.getDefaultFont().getAscent());
				}
				catch (Exception)
				{
					Tools.trace("exception :index1=" + start.ToString() + " index2=" + last.ToString() );
				}

				// 位置更新
				start = last;
			}
			g.setPictoColorEnabled(false);
	
			// ﾒｯｾｰｼﾞ投稿日時
			String time = (message.isSameChannel ? "同CH " : "")
					+ "投稿日 " + message.getTimeText(true);
			g.drawString(time, 228 - Font.getDefaultFont().getBBoxWidth(time),305 + Font.getDefaultFont().getAscent());
        }

		private void drawInfo(Graphics g)
		{
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			string message = null;
			// Shows one of three states: the countdown to the next fetch, a fetch in progress, or
			// the total post count once a list is loaded.
			if (this.messages == null)
			{
				if (this.messageReq == null)
				{
					// The seconds left are rounded up, so 1 to 1000 ms shows as 1 second.
					long sa = GET_TIME - SystemTool.currentTimeMillis();
					// A fetch that is overdue shows 0 seconds. Otherwise 4200 ms left shows 5
					// seconds, and exactly 0 ms shows 1 second.
					if (0 > sa)
					{
						message = "ﾒｯｾｰｼﾞ取得まで0秒";
					}
					else
					{
						message = "ﾒｯｾｰｼﾞ取得まで" + (sa / 1000 + 1).ToString() + "秒";
					}
				}
				else
				{
					message = "ﾒｯｾｰｼﾞ取得中…";
				}
			}
			else
			{
				message = "全" + this.messageSearchCondition.total.ToString() + "件";
			}
			if (message != null)
			{
                // The status text follows the active layout: y 308 under the table, or y 259 above
                // the old preview panel.
                int height = messageListDrawNewTypeFlag ? 308 : 259 ;
				g.drawString(message, 234 - Font.getDefaultFont().getBBoxWidth(message), height + Font.getDefaultFont().getAscent());
			}
		}
	
		private void drawMesInfo(Graphics g)
		{
			if (this.mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);
	
			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for (int i = 0; i < this.mesInfo.Length; i++)
			{
				g.drawString(this.mesInfo[i], 48, 136 + 14 * i
						+ Font.getDefaultFont().getAscent());
			}

			// The three confirmations get yes/no choices. Any other overlay array is a notice with
			// a single OK.
			if (MES_DELETE == this.mesInfo || MES_PAGE_LEFT == this.mesInfo
					|| MES_PAGE_RIGHT == this.mesInfo)
			{
				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());
				
				// The quill sits by yes or by no according to isMesInfo. New confirmations start
				// on no.
				if (this.isMesInfo)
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
	
		private void drawConnect(Graphics g)
		{
			// ﾒｯｾｰｼﾞ(簡易BM)削除中
			if (this.messageDeleteSet != null)
			{
				ImagePanel.drawPanel(g, 92, 150, 56, 20, ImageUI.panelCornerS, Graphics
						.getColorOfRGB(0, 0, 0));

				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				string message = "削除中…";
				g.drawString(message, 92 + 4, 150 + 4 + Font.getDefaultFont().getAscent());
			}
	
			// 足跡
			if (this.footPrintAddSet != null)
			{
				ImagePanel.drawPanel(g, 80, 150, 80, 20, ImageUI.panelCornerS, Graphics
						.getColorOfRGB(0, 0, 0));

				g.setColor(Graphics.getColorOfRGB(255, 255, 255));
				string message = "足跡送信中…";
				g.drawString(message, 80 + 4, 150 + 4 + Font.getDefaultFont().getAscent());
			}
		}
	
		public void IMEEvent(int type, String text)
		{
			// Only type 3 carries confirmed text. Any other type ends IME without changing
			// anything, but still re-arms the key skip.
			if (type == 3)
			{
				// 絵文字は名前、コメント欄入力不可
				text = Tools_common.deleteEmoji(text);
	
				if (IME_WHISPER == this.imeMode)
				{
					// An empty whisper is dropped and nothing is sent.
					if (0 < text.Length)
					{
						// The recipient is read from the post under the cursor when the text
						// arrives. Select mode blocks cursor movement meanwhile, so it is the post
						// the player picked.
						ChatLog chatLog = new  ChatLog(
								ChatLog.TYPE_WISPER, 
								text,
								this.messages[this.getCurrentMessageFromLine()].name);
	
						// チャットログに表示
						FieldData.CHAT.addLog(this.fieldScene,
								chatLog.toMessageLog());
	
						// 送信
						this.fieldScene.periodicConnect.playerChatLogSet.set(chatLog);
					}
				}
				else if (IME_SEARCH == this.imeMode)
				{
					// Empty text clears the name filter. Text of up to 6 characters becomes the
					// filter. Anything longer is ignored and the old filter stays.
					if (0 == text.Length)
					{
						this.messageSearchCondition.name = null;
					}
					else if (text.Length <= SEARCH_NAME_LENGTH / 2)
					{
						this.messageSearchCondition.name = text;
					}
				}
			}
			this.isKeyFlg = false;
		}
	
		private int getCurrentMessageFromLine()
		{
            int result;
            // In the expanded layout the selected post comes from the table cursor row. When no
            // table exists yet, post 0 is used.
            if (this.messageListDrawNewTypeFlag)
            {
				if(this.messageTable != null)
				{
					result = getCurrentMessageFromLine(this.messageTable.getCursorLine());
				}
				else
				{
					result = 0;
				}
            }
            else
            {
                // In the old layout the list cursor is the post index directly.
                result = this.messageCursor.point;
            }
            return result;
        }

        /// <summary>
        /// Returns the index of the post whose header is on the given row. Any row that is not a
        /// header row maps to post 0, so callers must pass a head line.
        /// </summary>
        private int getCurrentMessageFromLine(int line)
        {
            if (!this.messageListDrawNewTypeFlag)
            {
                // This overload only makes sense for the table layout. In the old layout it only
                // logs before scanning.
                Tools.trace("error:getCurrentMessageFromLine is called with an argument on oldTypeDrawList mode");
            }
            int line2Message = 0;
            // Header rows are distinct and ascending, so at most one entry matches. With no posts
            // the loop does not run and 0 is returned.
            for (int i = 0; i < this.eachMessageHeadLine.Length; i++)
            {
                if (line == eachMessageHeadLine[i])
                {
                    line2Message = i;
                }
            }
            return line2Message ;
        }

    }
}
