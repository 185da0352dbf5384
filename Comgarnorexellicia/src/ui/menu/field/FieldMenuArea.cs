/*
 * Lets the player pick another area of the current field and confirm moving there. open sends a
 * FieldAreaRequest on the game server connection, and update polls it each frame. Once datas
 * arrives, update takes the areas into mstAreas and sets up the cursor; until then the list is
 * empty and only key 32 does anything. control moves through the list and opens a yes/no
 * confirmation for a selectable area; on yes it hands the area number to the scene's sitdownJob
 * and closes the whole field menu. draw shows the previous MenuNormal underneath, the area list
 * with status and a scrollbar, and the confirmation on top.
 */
namespace com.garnorex.ellicia.ui.menu.@field
{
	using Graphics = com.tordetra.ui.Graphics;
using Font = com.tordetra.ui.Font;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using MasterArea = com.garnorex.ellicia.master.world.MasterArea;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using FieldAreaRequest = com.garnorex.ellicia.network.protocol.request.FieldAreaRequest;
	using FieldScene = com.garnorex.ellicia.framework.scene.FieldScene;

	/// <summary>
	/// エリア
	/// </summary>
	public class FieldMenuArea : MenuJob
	{
		private MasterArea[] mstAreas;
		private MenuCursor cursor;
		/// <summary>
		/// Non-null while the confirmation is shown; each element is drawn as one line.
		/// </summary>
		private string[] mesInfo;
		/// <summary>
		/// Confirmation choice: true draws the cursor by はい and confirms the move, while false
		/// draws it by いいえ.
		/// </summary>
		private bool isMesInfo;
		private QuillPen cursorIcon;

		private com.garnorex.ellicia.network.protocol.request.FieldAreaRequest fieldAreaReq = null;

		/// <summary>
		/// Shared static lines; the first one is rewritten with the chosen area number each time a
		/// confirmation opens.
		/// </summary>
		private static string[] MES_SELECT = new string[] { null, "よろしいですか？" };

		private MenuNormal menuNomal;

		/// <summary>
		/// Number of list rows shown at once, passed to the cursor as viewNum.
		/// </summary>
		private int viewArea = 4;


		public override void create()
		{
			cursor = new MenuCursor();
			cursor.viewNum = viewArea;

			cursorIcon = new QuillPen();
			cursorIcon.create();
		}


		public override void dispose()
		{
			cursorIcon.dispose();
			cursorIcon = null;
		}

		/// <summary>
		/// A request still waiting for its reply is reused rather than sent again. One that has
		/// replied but was never consumed is dropped and a fresh request is sent. mstAreas is
		/// cleared, so each open reloads the list.
		/// </summary>
		public override void open(MenuJob prev)
		{
			base.open(prev);
			mesInfo = null;
			mstAreas = null;
			if (fieldAreaReq != null)
			{
				if (fieldAreaReq.datas != null)
				{
					fieldAreaReq = null;
				}
			}
			if (fieldAreaReq == null)
			{
				fieldAreaReq = new com.garnorex.ellicia.network.protocol.request.FieldAreaRequest();
				NetworkThread.gameServerTCPConnector.add(fieldAreaReq);
			}
			// Keeps the previous menu only when it is a MenuNormal, so draw can paint it behind
			// this panel.
			if (prev is MenuNormal)
			{
				menuNomal = (MenuNormal)prev;
			}
			else
			{
				menuNomal = null;
			}
		}

		/// <summary>
		/// An area is selectable unless it is the player's current area, stopped or full; draw
		/// greys out the others.
		/// </summary>
		private bool isCheck(MasterArea area)
		{
			if (area.num == FieldData.PLAYER_POSITION.area)
			{
				return false;
			}
			if (MasterArea.STATE_STOP == area.state)
			{
				return false;
			}
			if (MasterArea.STATE_FULL == area.state)
			{
				return false;
			}
			return true;
		}

		public override void control(FieldScene fs)
		{
			if (mesInfo == null)
			{
				if (mstAreas == null)
				{
					if (Key.isKeyPush(32))
					{
						close(fs);
					}
				}
				else
				{
					if (Key.isKeyPush(20))
					{
						// The confirmation starts with isMesInfo false, so confirming right away,
						// without pressing key 16, leaves the player where they are.
						if (isCheck(mstAreas[cursor.point]))
						{
							mesInfo = MES_SELECT;
							MES_SELECT[0] = "ｴﾘｱ" + mstAreas[cursor.point].num + "へ移動しますが";
							isMesInfo = false;
							fs.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_SELECT);
						}
					}
					else if (Key.isKeyPush(32))
					{
						close(fs);
					}
					else if (Key.isKeyLongDown(17, 5) || Key.isKeyPush(17))
					{
						cursor.upLoop();
						fs.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
					}
					else if (Key.isKeyLongDown(19, 5) || Key.isKeyPush(19))
					{
						cursor.downLoop();
						fs.sePlayer.play(com.garnorex.ellicia.config.SEConfig.MENU_MOVE);
					}
				}
			}
			else
			{
				// Key 20 closes the confirmation either way; the move happens only when the choice
				// is true.
				if (Key.isKeyPush(20))
				{
					if (isMesInfo)
					{
						fs.sitdownJob.setAreaChange(mstAreas[cursor.point].num);
						fs.fieldMenu.close(fs);
					}
					mesInfo = null;
				}
				else if (Key.isKeyPush(32))
				{
					mesInfo = null;
				}
				else if (Key.isKeyPush(16))
				{
					isMesInfo = true;
					cursorIcon.change();
				}
				else if (Key.isKeyPush(18))
				{
					isMesInfo = false;
					cursorIcon.change();
				}
			}
		}

		public override void update(FieldScene fs)
		{
			if (mstAreas == null)
			{
				// Polled every frame until the reply arrives. The request is then dropped, so the
				// next open sends a new one, and the cursor restarts at the first area.
				if (fieldAreaReq.datas != null)
				{
					mstAreas = (MasterArea[])fieldAreaReq.datas;
					cursor.point = 0;
					cursor.menuListNum = mstAreas.Length;
					fieldAreaReq = null;
				}
			}
			// Advances the cursor icon's animation every frame, including while waiting for the
			// reply.
			cursorIcon.nextImage();
		}


		public override void draw(Graphics g)
		{
			if (menuNomal != null)
			{
				menuNomal.draw(g, false);
			}


			com.garnorex.ellicia.ui.image.ImagePanel.drawPanel(g, 47, 110, 145, 99, com.garnorex.ellicia.ui.image.ImageUI.panelCornerM, Graphics.getColorOfRGB(0, 0, 0));
			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			// Field IDs count from 1, hence the minus one. The name is centred on x 120 by
			// subtracting half its width.
			string str = MasterData.MASTER_FIELDS[FieldData.PLAYER_POSITION.mstFieldId - 1].name;
			g.drawString(str, 120 - Font.getDefaultFont().getBBoxWidth(str) / 2, 115 + Font.getDefaultFont().getAscent());

			g.drawString("ｴﾘｱ名", 79, 129 + Font.getDefaultFont().getAscent());
			g.drawString("状況", 126, 129 + Font.getDefaultFont().getAscent());
			g.drawString("PTM", 161, 129 + Font.getDefaultFont().getAscent());
			g.drawLine(53, 142, 185, 142);

			if (mstAreas == null)
			{
				g.drawString("ｴﾘｱ取得中…", 87, 168 + Font.getDefaultFont().getAscent());
			}
			else
			{
				cursor.checkView();
				for (int i = 0; i < cursor.viewNum; i++)
				{
					// Stops early when fewer areas remain than there are visible rows.
					if (mstAreas.Length <= cursor.viewPoint + i)
					{
						break;
					}
					MasterArea area = mstAreas[cursor.viewPoint + i];

					if (cursor.point == cursor.viewPoint + i)
					{
						g.setColor(Graphics.getColorOfRGB(60, 60, 60));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(30, 30, 30));
					}
					g.fillRect(53, 144 + i * 15, 14, 14);
					g.fillRect(68, 144 + i * 15, 52, 14);
					g.fillRect(121, 144 + i * 15, 34, 14);
					g.fillRect(156, 144 + i * 15, 28, 14);

					if (area.num == FieldData.PLAYER_POSITION.area)
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
						g.drawString("○", 54, 145 + i * 15 + Font.getDefaultFont().getAscent());
					}

					str = "ｴﾘｱ" + area.num;
					if (isCheck(area))
					{
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else
					{
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					g.drawString(str, 70, 145 + i * 15 + Font.getDefaultFont().getAscent());

					if (MasterArea.STATE_GOOD == area.state)
					{
						g.setColor(Graphics.getColorOfRGB(128, 192, 255));
						str = "快適";
					}
					else if (MasterArea.STATE_GREAT == area.state)
					{
						g.setColor(Graphics.getColorOfRGB(255, 128, 0));
						str = "盛況";
					}
					else if (MasterArea.STATE_FULL == area.state)
					{
						g.setColor(Graphics.getColorOfRGB(255, 0, 0));
						str = "満員";
					}
					else if (MasterArea.STATE_STOP == area.state)
					{
						g.setColor(Graphics.getColorOfRGB(128, 128, 128));
						str = "停止";
					}
					else
					{
						str = "";
					}
					g.drawString(str, 126, 145 + i * 15 + Font.getDefaultFont().getAscent());

					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					str = area.countPartyMember + "";
					g.drawString(str, 167, 145 + i * 15 + Font.getDefaultFont().getAscent());
				}

				if (cursor.isViewOver())
				{
					g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					// Example: 10 areas in a 4-row window give barH = 236 / 10 = 23. At viewPoint
					// 3, barY = 36 * 3 / 6 = 18, and at the last viewPoint, 6, the bar reaches 36,
					// the bottom of the 59-pixel track.
					int barH = 59 * cursor.viewNum / cursor.menuListNum;
					int barY = (59 - barH) * cursor.viewPoint / (cursor.menuListNum - cursor.viewNum);
					g.fillRect(185, 144 + barY, 1, barH);
				}
			}

			if (mesInfo != null)
			{
				com.garnorex.ellicia.ui.image.ImageParchment.drawParchment(g, 36, 124, 7, 3);

				g.setColor(Graphics.getColorOfRGB(0, 0, 0));
				for (int i = 0; i < mesInfo.Length; i++)
				{
					g.drawString(mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
				}

				g.drawString("はい", 72, 175 + Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + Font.getDefaultFont().getAscent());

				if (isMesInfo)
				{
					cursorIcon.drawMoveImage(g, 48, 165);
				}
				else
				{
					cursorIcon.drawMoveImage(g, 108, 165);
				}
			}
		}
	}
}
