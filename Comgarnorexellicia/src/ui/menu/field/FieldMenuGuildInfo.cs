/*
 * Shows the guild's society levels and member roster full screen over the previous menu, and lets
 * a master or sub-master act on another member. Input goes to the first of three states that
 * applies: a pending message (mesInfo), then the action popup (MODE_MENU), then list browsing
 * (MODE_NORMAL). A confirmed left choice queues a guild packet on the game server connection and
 * puts the guild data request counter at its maximum. Static fields hold a master-shift notice and
 * a countdown run by CheckCountDown. draw moves that notice into the message box whenever no other
 * message is showing.
 */
namespace com.garnorex.ellicia.ui.menu.field
{
	using com.garnorex.ellicia;
	using com.garnorex.ellicia.util;
	using com.garnorex.ellicia.network.protocol.request;
	using com.garnorex.ellicia.network.protocol.set;
	using com.garnorex.ellicia.framework.scene;
	using com.garnorex.ellicia.data.field;
	using com.garnorex.ellicia.config;
	using com.tordetra.ui;
	using com.garnorex.ellicia.ui.image;
	using com.garnorex.ellicia.guild;

	public class FieldMenuGuildInfo : MenuJob {
		/// <summary>
		/// Inner padding of the society panel, in pixels.
		/// </summary>
		private const int MENU_FRAME_WIDTH = 6;
		/// <summary>
		/// Row height of the society panel; the member list uses 14 px rows instead.
		/// </summary>
		private const int oneLineHeight = 13;

		/// <summary>
		/// List browsing versus the action popup; control ignores both while a message is shown.
		/// </summary>
		private static int MODE_NORMAL = 1;
		private static int MODE_MENU = 2;

		/// <summary>
		/// Action ids stored in menus. A master gets all four, a sub-master only MENU_DELETE.
		/// </summary>
		private static int MENU_SUB = 0;
		private static int MENU_SUB_DELETE = 1;
		private static int MENU_DELETE = 2;
		private static int MENU_MATER_SHIFT = 3;

		/// <summary>
		/// The confirmation texts are identified by reference: controlMesInfo and drawMesInfo
		/// compare mesInfo with ==, so any other array, even with equal text, is handled as a plain
		/// notice.
		/// </summary>
		private static string[] MES_SUB_ADD = new string[] {"\uFF7B\uFF9E\uFF99\uFF84\uFF8F\uFF7C\uFF70\uFF95\u306B\u4EFB\u547D\u3057\u307E\u3059\u304B\uFF1F"};
		private static string[] MES_SUB_DELETE = new string[] {"\uFF7B\uFF9E\uFF99\uFF84\uFF8F\uFF7C\uFF70\uFF95\u304B\u3089\u89E3\u4EFB\u3057\u307E\u3059\u304B\uFF1F"};
		private static string[] MES_DELETE = new string[] {"\u672C\u5F53\u306B\u9664\u540D\u3057\u307E\u3059\u304B\uFF1F"};
		private static string[] MES_MATER_SHIFT = new string[] {"\uFF77\uFF9E\uFF99\uFF84\uFF8F\uFF7C\uFF70\u306E\u6A29\u9650\u3092", "\u8B72\u6E21\u3057\u307E\u3059\u304B\uFF1F"};

		private int mode;

		/// <summary>
		/// Cursor over the roster. update sets menuListNum from the member count, and viewNum is
		/// the number of rows per page.
		/// </summary>
		private MenuCursor characterCursor;
		/// <summary>
		/// Member captured when the popup opens; the popup title and the packet ids come from it.
		/// </summary>
		private GuildMember selectMember;

		private MenuCursor menuCursor;
		/// <summary>
		/// Action ids of the open popup, rebuilt in controlNormal each time the popup opens.
		/// </summary>
		private int[] menus;

		private int characterViewNum = 10;

		/// <summary>
		/// Lines of the message box. Null means no message; while it is set, the box takes all
		/// input.
		/// </summary>
		private string[] mesInfo;
		/// <summary>
		/// True when the cursor is on the left choice. Only the left choice acts, and each new
		/// confirmation starts at false, the right choice.
		/// </summary>
		private bool isMesInfo;

		/// <summary>
		/// Notice shown in the message box when nothing else is. open clears it, and closing the
		/// box with circle clears it as well.
		/// </summary>
		public static string[] GuildMasterShiftString = null;
		/// <summary> ギルド権限譲渡開始チェック時間 </summary>
		public const int MASTER_SHIFT_CHECK_STRAT = 1;
		/// <summary> マスター権限移譲開始チェックタイマー(0=停止中) </summary>
		public static int MasterShiftCheckInterval = 0;

		/// <summary>
		/// Animated cursor made in create and released in dispose; update steps its frame and
		/// drawMesInfo draws it.
		/// </summary>
		private QuillPen cursorIcon;
		/// <summary>
		/// Previous menu, kept only if it is a MenuNormal, so it can be drawn beneath this screen.
		/// </summary>
		private MenuNormal menuNormal;

		public FieldMenuGuildInfo() {
			this.isFullScreen=true;
		}

		/// <summary>
		/// Must run before update or draw, which both use cursorIcon. Setting the countdown to 0
		/// leaves it stopped.
		/// </summary>
		public override void create() {
			characterCursor = new MenuCursor();
			characterCursor.viewNum = characterViewNum;
			menuCursor = new MenuCursor();

			// カウントダウン初期化
			MasterShiftCheckInterval = 0;

			cursorIcon = new QuillPen();
			cursorIcon.create();
		}

		/// <summary>
		/// After this call cursorIcon is null, so create has to run again before the screen is
		/// used.
		/// </summary>
		public override void dispose() {
			cursorIcon.dispose();
			cursorIcon = null;

			Tools_common.SystemGCCollect();
		}

		/// <summary>
		/// Every opening starts in list mode at the first member with no message. Because the
		/// notice is cleared here, only a notice set after opening can appear.
		/// </summary>
		public override void open(MenuJob prev) {
			base.open(prev);

			mode = MODE_NORMAL;
			this.mesInfo = null;
			if(prev is MenuNormal)
				this.menuNormal = (MenuNormal)prev;
			else
				this.menuNormal = null;

			// ギルドの権限譲渡メッセージのクリア
			GuildMasterShiftString = null;
			this.characterCursor.point = 0;

		}

		/// <summary>
		/// Decides whether confirm opens the popup for the member under the cursor. It returns
		/// false for a plain member, for the player's own row, and for a sub-master pointing at
		/// anyone but a plain member. A master may therefore act on any other member, and a
		/// sub-master only on plain members. It needs guild data and a cursor inside the roster,
		/// which control and update provide.
		/// </summary>
		private bool isCheckMenu() {
			// メンバー操作
			if (FieldData.GUILD.data.myData.type == GuildMember.TYPE_MEMBER) {
				return false;
			}

			if (FieldData.GUILD.data.members[this.characterCursor.point].id.Equals(
					FieldData.ACCOUNT_PLAYER.id)) {
				return false;
			}

			if (FieldData.GUILD.data.myData.type == GuildMember.TYPE_SUB_MASTER
					&& FieldData.GUILD.data.members[this.characterCursor.point].type != GuildMember.TYPE_MEMBER) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Losing the guild data closes the screen.
		/// </summary>
		public override void control(FieldScene fs) {
			if(FieldData.GUILD.data != null) {
				if(mesInfo != null) {
					this.controlMesInfo(fs);
				}
				else if(MODE_NORMAL == mode) {
					this.controlNormal(fs);
				}
				else if(MODE_MENU == mode) {
					this.controlMenu(fs);
				}
			}
			else {
				this.close(fs);
			}
		}

		private void controlMesInfo(FieldScene fs) {
		
			if(Key.isKeyPush(Key.KEY_CIRCLE)) {
				// The packet is picked by which confirmation array is showing. Any other message
				// is the master-shift notice, which is dropped.
				if(isMesInfo) {
					if(MES_SUB_ADD == mesInfo){
						NetworkThread.gameServerTCPConnector.add(new GuildSubMasterAddSet(selectMember.id));
					}
					else if(MES_SUB_DELETE == mesInfo) {
						NetworkThread.gameServerTCPConnector.add(new GuildSubMasterDeleteSet(selectMember.id));
					}
					else if(MES_DELETE == mesInfo) {
						NetworkThread.gameServerTCPConnector.add(new GuildExpelSet(selectMember.id));
					}
					else if(MES_MATER_SHIFT == mesInfo) {
						// 権限譲渡に応答
						NetworkThread.gameServerTCPConnector.add(
							new com.garnorex.ellicia.network.protocol.set.GuildMasterShiftPacket(this.selectMember));
					}
						else
					{
						// ギルドの権限譲渡メッセージのクリア
						GuildMasterShiftString = null;
					}

					// ギルドの権限譲渡
					mode = MODE_NORMAL;
					// update counts up again from this maximum.
					fs.periodicConnect.guildDataRequest.updateCount = GuildDataRequest.UPDATE_COUNT_MAX;
				}
				else {
					// ギルドの権限譲渡メッセージのクリア
					GuildMasterShiftString = null;
				}
					
				// Circle closes the box with either choice; with the right choice the notice is
				// dropped too, so it does not come back.
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.KEY_TRIANGLE)) {
				// Triangle closes the box but leaves GuildMasterShiftString set, so the next draw
				// puts that notice back.
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.KEY_LEFT)) {
				this.isMesInfo = true;
			}
			else if (Key.isKeyPush(Key.KEY_RIGHT)) {
				this.isMesInfo = false;
			}
		}

		private void controlNormal(FieldScene fs) {

			if(Key.isKeyPush(Key.KEY_CIRCLE)) {

				if(isCheckMenu()) {

					// menus is rebuilt only for a master or sub-master, and its length sets the
					// popup cursor range.
					this.mode = MODE_MENU;
					this.selectMember = FieldData.GUILD.data.members[this.characterCursor.point];
					if(FieldData.GUILD.data.myData.type == GuildMember.TYPE_MASTER) {
						this.menus = new int[] {MENU_SUB, MENU_SUB_DELETE, MENU_DELETE, MENU_MATER_SHIFT};
					}
					else if(FieldData.GUILD.data.myData.type == GuildMember.TYPE_SUB_MASTER) {
						this.menus = new int[] {MENU_DELETE};
					}
					this.menuCursor.menuListNum = this.menus.Length;
					this.menuCursor.point = 0;

					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if(Key.isKeyPush(Key.KEY_TRIANGLE)) {
				this.close(fs);
			}
			else if(Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP)) {
				this.characterCursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN)) {
				this.characterCursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyPush(Key.KEY_LEFT)) {
				// Paging moves by characterViewNum rows and clamps point to the roster. viewPoint
				// is shifted without a clamp here. With 23 members and point 17, right gives 27,
				// clamped to 22; left from 4 gives -6, clamped to 0.
				this.characterCursor.point -= this.characterViewNum;
				this.characterCursor.viewPoint -= this.characterViewNum;
				if(this.characterCursor.point < 0) {
					this.characterCursor.point = 0;
				}
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyPush(Key.KEY_RIGHT)) {
				this.characterCursor.point += this.characterViewNum;
				this.characterCursor.viewPoint += this.characterViewNum;
				if(this.characterCursor.point >= this.characterCursor.menuListNum) {
					this.characterCursor.point = this.characterCursor.menuListNum - 1;
				}
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		private void controlMenu(FieldScene fs) {

			if(Key.isKeyPush(Key.KEY_CIRCLE)) {

				// Appointing needs a plain member and dismissing needs a sub-master; otherwise
				// confirm does nothing. Expel and master shift always ask. The popup stays behind
				// the message: a left-choice confirm returns to list mode, while a right choice
				// keeps the popup.
				if(MENU_SUB == this.menus[this.menuCursor.point]) {
					if(GuildMember.TYPE_MEMBER == this.selectMember.type) {
						mesInfo = MES_SUB_ADD;
						isMesInfo = false;
					}
				}
				else if(MENU_SUB_DELETE == this.menus[this.menuCursor.point]) {
					if(GuildMember.TYPE_SUB_MASTER == this.selectMember.type) {
						mesInfo = MES_SUB_DELETE;
						isMesInfo = false;
					}
				}
				else if(MENU_DELETE == this.menus[this.menuCursor.point]) {
					mesInfo = MES_DELETE;
					isMesInfo = false;
				}
				else if(MENU_MATER_SHIFT == this.menus[this.menuCursor.point]) {
					mesInfo = MES_MATER_SHIFT;
					isMesInfo = false;
				}

			}
			else if(Key.isKeyPush(Key.KEY_TRIANGLE)) {
				this.mode = MODE_NORMAL;
			}
			else if(Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP)) {
				this.menuCursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN)) {
				this.menuCursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
		}

		public override void update(FieldScene fs) {
			// Counts up every frame while this screen is shown; a confirmed action puts it back at
			// UPDATE_COUNT_MAX.
			fs.periodicConnect.guildDataRequest.updateCount++;

			if(FieldData.GUILD.data != null) {
				// Pulls the cursor back inside the roster when it shrinks between updates.
				this.characterCursor.menuListNum = FieldData.GUILD.data.members.Length;
				if(this.characterCursor.point >= this.characterCursor.menuListNum) {
					this.characterCursor.point = this.characterCursor.menuListNum - 1;
				}
			}

			cursorIcon.nextImage();
		}

		/// <summary>
		/// Layers are drawn back to front: the previous menu, the background, the society panel,
		/// the member list below it, the popup and then the message box.
		/// </summary>
		public override void draw(Graphics g) {
			if(menuNormal!=null)
				this.menuNormal.draw(g,false);

			Tools_common.drawMenuBack();

			if(FieldData.GUILD.data == null) {
				return;
			}

			drawMenuTitle(g, "\uFF77\uFF9E\uFF99\uFF84\u60C5\u5831");

			int nextY = drawGuildSocietyInformation(g);

			this.drawGuildMemberList(g, -9, nextY);

			if(MODE_MENU == this.mode) {
				this.drawMenu(g);
			}

			Set_GuildMasterShiftString_to_mesInfo();	// 権限譲渡情報のセット
			this.drawMesInfo(g);
		}

		/// <summary>
		/// ギルドソサエティ情報を描画する
		/// </summary>
		public static int drawGuildSocietyInformation(Graphics g) {

			// Returns the Y where the member list starts: 24 when the guild has no society,
			// otherwise the panel bottom.
			int frameX = 0;
			int frameY = 24;

			// 所属ソサエティが無ければ描画終了
			if (!FieldData.GUILD.isInAnySociety()) {
				return frameY;
			}

			int line = 3;	// (Lv, Exp) のライン数
			line += 2;	// ギルド経験値宣言
			// The height is fixed at 13 * 5 + 12 = 77 px, so the list starts at 24 + 77 = 101
			// whether or not the second slot is filled.
			int frameH = oneLineHeight * line + 12;
			ImagePanel.drawPanel(g, frameX, frameY,
					240, frameH, ImageUI.panelCornerM,
					Graphics.getColorOfRGB(0, 0, 0));

			int printX = frameX + MENU_FRAME_WIDTH;
			int printY = frameY + MENU_FRAME_WIDTH;

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));

			// ギルドの各ソサエティ個別データスロット部
			printY = drawSocietyData(g, 0, printX, printY);
			printY = drawSocietyData(g, 1, printX, printY);

			// The rate is read from slot 0 only.
			g.drawStringTop("上納経験率 " + FieldData.GUILD.data.society[0].dedicationExp + "%", printX, printY);
			printY += oneLineHeight;

			// 空行表示
			printY += oneLineHeight;

			return frameY + frameH;
		}

		/// <summary>
		/// ギルドソサエティのスロット情報を描画する
		/// スロットに何か登録されていた場合には、その個別スロット部は 2 行を占め、次のスロットのタイトル文字列の Y 位置を返す
		/// スロットが空だった場合には、Y 位置は次のスロットを描画するまでの間隔
		/// </summary>
		private static int drawSocietyData(Graphics g, int societyNumber, int x, int y) {
			int printX = x;
			int printY = y;

			GuildSociety guildSociety = FieldData.GUILD.data.society[societyNumber];

			int id = guildSociety.id;
			// An empty slot (id below 1), or an id with no master entry, draws nothing and returns
			// y unchanged. A filled slot takes two rows and returns y + 26.
			if(id < 1) {
				return printY;
			}

			com.garnorex.ellicia.master.MasterSociety masterSociety = FieldData.GUILD.getMasterSociety(societyNumber);

			if(masterSociety == null)
			{
				Tools.trace("wrong society ID is registered. the ID="+id);
				return printY;
			}

			string str = "";
			// Slot 0 gets one prefix and every other slot gets the other.
			if( 0 == societyNumber ) {
				str += "ﾒｲﾝ ";
			}
			else {
				str += "ｻﾌﾞ ";
			}
			string name = masterSociety.name;
			str += name;
			str += " Lv"+guildSociety.lv;
			g.drawStringTop(str, printX, printY);
			printY += oneLineHeight;

			// Exp
			long needExp = -1;
			bool isNextLV = true;
			int nowLvId = masterSociety.lvId;
			int nowLv = guildSociety.lv;
			for( int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV.Length; i ++ ) {
				if( com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV[i].lv == nowLv &&
						com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV[i].lvId == nowLvId ) {
					needExp = com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV[i].neededExp;
					break;
				}
			}
			// isNextLV stays true unless a row exists for the next level under the same lvId, so
			// true marks the top level.
			for( int i = 0; i < com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV.Length; i ++ ) {
				if( com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV[i].lv == ( nowLv + 1 ) &&
						com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV[i].lvId == nowLvId ) {
					isNextLV = false;
					break;
				}
			}

			string exp;
			// Shows --/-- when the current row is missing, when the level is not below the table
			// length, or when no next level exists. Otherwise it shows exp and needExp, each
			// passed through StringUtil.numFormat and joined by a slash.
			if( needExp == -1 || nowLv >= com.garnorex.ellicia.master.MasterData.MASTER_SOCIETIES_LV.Length || isNextLV ) {
				exp = "--/--";
			}
			else {
				exp = StringUtil.numFormat(guildSociety.exp)+"/"+StringUtil.numFormat(needExp);
			}

			g.drawFixedWidthString(" exp " + exp, printX, printY + com.tordetra.ui.Font.getDefaultFont().getAscent());

			printY += oneLineHeight;
			return printY;
		}

		/// <summary>
		/// ギルドメンバーのリストを表示
		/// Y = drawGuildSocietyInformationの戻り値
		/// </summary>
		private void drawGuildMemberList(Graphics g, int frameX, int frameY) {
			if(FieldData.GUILD.data == null) {
				return;
			}

			this.characterCursor.checkView();

			int frameW = 258;
			int frameH = 190;
			int printX = frameX + 6;
			int printY = frameY + 6;

			ImagePanel.drawPanel(g, frameX, frameY,
					frameW, frameH, ImageUI.panelCornerM,
					Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawStringTop(FieldData.GUILD.data.name, printX, printY);
			printY += 14;

			g.drawLine(frameX + 6, printY, frameX + frameW - 6 - 1, printY);
			printY += 2;

			string str;
			// Draws at most characterViewNum rows, 14 px each, starting at viewPoint and stopping
			// at the end of the roster.
			for(int i = 0; i < characterViewNum; i ++) {

				if(characterCursor.viewPoint + i >= FieldData.GUILD.data.members.Length) {
					break;
				}

				GuildMember member = FieldData.GUILD.data.members[characterCursor.viewPoint + i];

				// The cursor row is lit only while browsing with no message, so it dims while the
				// popup or a message holds input.
				if(characterCursor.viewPoint + i == characterCursor.point &&
						MODE_NORMAL == mode && this.mesInfo == null) {
					g.setColor(Graphics.getColorOfRGB(60, 60, 60));
				}
				else {
					g.setColor(Graphics.getColorOfRGB(30, 30, 30));
				}
				g.fillRect(frameX + 6, printY, 20, 14);
				g.fillRect(frameX + 27, printY, 10, 14);
				g.fillRect(frameX + 36 + 2, printY, 74, 14);
				g.fillRect(frameX + 111 + 2, printY, 50, 14);
				g.fillRect(frameX + 150 + 12 + 2, printY, 86, 14);

				printY ++;

				if(member.isLogin) {
					g.setColor(Graphics.getColorOfRGB(0, 128, 255));
					g.drawFixedWidthStringTop("ON ", frameX + 7, printY);
				}
				else {
					g.setColor(Graphics.getColorOfRGB(255, 128, 0));
					g.drawFixedWidthStringTop("OFF", frameX + 7, printY);
				}

				g.setColor(Graphics.getColorOfRGB(255, 255, 255));

				str = "";
				// Role letter: M for master, S for sub-master, blank for anyone else.
				if(GuildMember.TYPE_MASTER == member.type) {
					str = "M";
				}
				else if(GuildMember.TYPE_SUB_MASTER == member.type) {
					str = "S";
				}
				g.drawStringTop(str, frameX + 28, printY);

				g.drawStringTop(member.name, frameX + 37 + 2, printY);

				// Level and job level joined by a slash, with the job level padded to three
				// characters: level 45 and job level 7 give "45/  7", drawn right-aligned.
				str = member.jobLevel + "";
				str = str.PadLeft(3,' ');
				str = member.level + "/" + str;

				g.drawFixedWidthStringRight(str, frameX + 148 + 12 + 2, printY + com.tordetra.ui.Font.getDefaultFont().getAscent());
				// The job name is clipped to a 50 px cell.
				g.setClip(frameX + 151 + 12 + 2, printY - 1, 50, 14);
				g.drawStringTop(member.getMstJob().name,
						frameX + 151 + 12 + 2, printY);
				g.clearClip();

				printY += 14;
			}

			if(characterCursor.isViewOver()) {
				g.setColor(Graphics.getColorOfRGB(180, 180, 180));
				// The track is 190 - 41 = 149 px. With 25 members and 10 rows the bar is 149 * 10
				// / 25 = 59 px long. Its offset is (149 - 59) * viewPoint / 15, which is 90 px at
				// viewPoint 15.
				int scrollbar = (frameH - 25 - 4 - 12) * characterCursor.viewNum / characterCursor.menuListNum;
				int scrollPosY = (frameH - 25 - 4 - 12 - scrollbar) * characterCursor.viewPoint / (characterCursor.menuListNum - characterCursor.viewNum);
				g.fillRect(frameX + frameW - 21 + 12 + 2, frameY + 22 + scrollPosY, 1, scrollbar);
			}

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawLine(frameX + 6, frameY + frameH - 18, frameX + frameW - 6 - 1, frameY + frameH - 18);

			// Roster size over Guild.MAX_MEMBER, right-aligned 8 px inside the frame edge.
			str = FieldData.GUILD.data.members.Length + "/" + Guild.MAX_MEMBER;
			g.drawStringTop(str, frameX + frameW - 8 - com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(str), frameY + frameH - 16);
		}

		private void drawMenu(Graphics g) {

			int frameW = 80;
			// Centred on (120, 160), with a 23 px header and 14 px per action: four actions give
			// 79 px.
			int frameH = 8 + 15 + 14 * this.menus.Length;

			int frameX = 120 - frameW / 2;
			int frameY = 160 - frameH / 2;

			ImagePanel.drawPanel(g, frameX, frameY, frameW, frameH, ImageUI.panelCornerS, Graphics.getColorOfRGB(0, 0, 0));

			g.setColor(Graphics.getColorOfRGB(255, 255, 255));
			g.drawString(selectMember.name, frameX+4+(frameW-8-com.tordetra.ui.Font.getDefaultFont().getBBoxWidth(selectMember.name))/2, frameY+4+com.tordetra.ui.Font.getDefaultFont().getAscent());
			g.drawLine(frameX + 4, frameY + 17, frameX + frameW - 5, frameY + 17);
			g.setColor(Graphics.getColorOfRGB(70, 70, 70));
			g.fillRect(frameX + 4, frameY + 19 + 14 * this.menuCursor.point, frameW - 8, 14);

			for(int i = 0; i < this.menus.Length; i ++) {
				// Labels are greyed by the same rules controlMenu uses to ignore a confirm.
				if(MENU_SUB == this.menus[i]) {
					if(GuildMember.TYPE_MEMBER == selectMember.type) {
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else {
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					g.drawString("ｻﾌﾞﾏｽﾀｰ任命", frameX + 5, frameY + 20 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if(MENU_SUB_DELETE == this.menus[i]) {
					if(GuildMember.TYPE_SUB_MASTER == selectMember.type) {
						g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					}
					else {
						g.setColor(Graphics.getColorOfRGB(180, 180, 180));
					}
					g.drawString("ｻﾌﾞﾏｽﾀｰ解任", frameX + 5, frameY + 20 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if(MENU_DELETE == this.menus[i]) {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("除名", frameX + 5, frameY + 20 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
				else if(MENU_MATER_SHIFT == this.menus[i]) {
					g.setColor(Graphics.getColorOfRGB(255, 255, 255));
					g.drawString("ﾏｽﾀｰ権限譲渡", frameX + 5, frameY + 20 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
				}
			}
		}

		private void drawMesInfo(Graphics g) {

			if(this.mesInfo == null) {
				return;
			}

			ImageParchment.drawParchment(g, 0, 124, 10, 3);

			g.setColor(Graphics.getColorOfRGB(0, 0, 0));
			for(int i = 0; i < this.mesInfo.Length; i ++) {
				g.drawString(this.mesInfo[i], 12, 136 + 14 * i + com.tordetra.ui.Font.getDefaultFont().getAscent());
			}
			// A confirmation gets two choices, with the cursor at x 48 for the left one and x 108
			// for the right. Any other message, such as the master-shift notice, gets a single OK
			// whatever isMesInfo holds.
			if(MES_SUB_ADD == mesInfo || MES_SUB_DELETE == mesInfo || MES_DELETE == mesInfo || MES_MATER_SHIFT == mesInfo) {
				g.drawString("はい", 72, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				g.drawString("いいえ", 132, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				if(this.isMesInfo) {
					cursorIcon.drawMoveImage(g, 48, 165);
				}
				else {
					cursorIcon.drawMoveImage(g, 108, 165);
				}
			}
			else {
				g.drawString("OK", 114, 175 + com.tordetra.ui.Font.getDefaultFont().getAscent());
				cursorIcon.drawMoveImage(g, 90, 165);
			}
		}

		/// <summary>
		/// ギルドの権限譲渡開始のカウントダウン処理
		/// </summary>
		public static void CheckCountDown(FieldScene fs){
			// Zero means stopped. Once the countdown runs, each call adds one, and at 500 the
			// value returns to MASTER_SHIFT_CHECK_STRAT and a GuildMasterShiftCheck is queued.
			// Starting from 1, a check goes out every 499 calls.
			if(MasterShiftCheckInterval != 0){
				MasterShiftCheckInterval += 1;

				// インターバル秒数超え
				if(MasterShiftCheckInterval >= 500){

					MasterShiftCheckInterval = MASTER_SHIFT_CHECK_STRAT;

					NetworkThread.gameServerTCPConnector.add(new com.garnorex.ellicia.network.protocol.set.player.GuildMasterShiftCheck(fs));
				}
			}
		}

		/// <summary>
		/// 権限譲渡情報をメッセージ欄に描画
		/// </summary>
		private void Set_GuildMasterShiftString_to_mesInfo(){
			// Runs on every draw and copies the notice only into an empty box, so a pending
			// confirmation is never replaced. The notice appears once the box is closed.
			if(this.mesInfo == null
				&& GuildMasterShiftString != null){
				this.mesInfo = GuildMasterShiftString;
			}
		}
	}
}
