/*
 * Runs the full-screen status menu opened from the field scene, with three modes: base-status
 * allocation, a job list with per-job help pages, and paged status help. The menu copies the
 * player's saved base status into a working copy, and the player spends points on that copy. Each
 * update recalculates the remaining points and a preview ActionStatus from the copy. Changes reach
 * FieldData and the periodic connection only after the player answers yes in the confirmation box.
 * Help text that has not been loaded yet is fetched on a background thread, and the job and help
 * modes wait on the loaded flags before taking input.
 */
using System.Threading;
using com.tordetra.ui;
using com.garnorex.ellicia.character.model;
using com.garnorex.ellicia.character.status;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.data.field;
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.job;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.ui.image;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.ui.menu.field
{
    public class FieldMenuStatus : MenuJob
    {
        /// <summary>
        /// Set by the background loader or by controlStatus once MASTER_STATUS_HELPS is ready;
        /// controlHelp and drawHelp do nothing but wait until it is true.
        /// </summary>
        private bool statusHelpFileLoadedFlag = false;

        /// <summary>
        /// Set once MASTER_JOB_HELPS is ready; until then controlJob ignores input and drawJobHelp
        /// shows the connecting image.
        /// </summary>
        private bool jobHelpFileLoadedFlag = false;

        private FieldScene fieldScene;

		/// <summary>
		/// Values for mode; control and draw dispatch on them, and open always resets to
		/// MODE_STATUS.
		/// </summary>
		private static int MODE_STATUS = 1;
        private static int MODE_JOB = 2;
        private static int MODE_HELP = 3;

		/// <summary>
		/// Row indices for baseStatusCursor; rows 0 to 5 are the six stats and row 6 is the confirm
		/// button, so the order here must match the drawing order in drawBaseStatus.
		/// </summary>
		private static int MENU_STR = 0;
        private static int MENU_DEX = 1;
        private static int MENU_INT = 2;
        private static int MENU_VIT = 3;
        private static int MENU_AGI = 4;
        private static int MENU_LUK = 5;
        private static int MENU_OK = 6;

        /// <summary>
        /// Row count for the cyclic base-status cursor: six stats plus the confirm button.
        /// </summary>
        private static int MENU_NUM = 7;

		private int mode;

		/// <summary>
		/// statusMax and statusNow hold HP/SP copied and clamped from the live player each update;
		/// only hp and sp are used.
		/// </summary>
		private Status statusMax;
        private Status statusNow;
        /// <summary>
        /// Preview of derived stats computed from the edited baseStatus, compared against the
        /// player's live actionStatus when drawn.
        /// </summary>
        private ActionStatus actionStatus;
        /// <summary>
        /// Working copy of the base stats being edited; FieldData.PLAYER_BASE_STATUS stays
        /// unchanged until the confirmation box is answered yes.
        /// </summary>
        private BaseStatus baseStatus;
        private int statusPoint;
        private MenuCursor baseStatusCursor;

		/// <summary>
		/// Non-null, non-intern jobs from MasterData.MASTER_JOBS in master order, built once in
		/// create.
		/// </summary>
		private MasterJob[] jobs;
        private MenuCursor jobCursor;
        /// <summary>
        /// Number of job rows shown at once; also the minimum list length given to jobCursor.
        /// </summary>
        private int viewJobNum = 18;
		/// <summary>
		/// True while one job's help page replaces the job list inside MODE_JOB.
		/// </summary>
		private bool isViewHelp;

        private MenuCursor helpCursor;

		private QuillPen cursorIcon;
        private ImagePageCursor pageIcon;

		/// <summary>
		/// The confirmation prompt. Code elsewhere checks it by reference (==) against mesInfo to
		/// decide whether a yes/no choice is shown and whether confirming commits.
		/// </summary>
		private static string[] MES_OK_STATUS = new string[]{ "ｽﾃｰﾀｽを確定しますか？" };
        /// <summary>
        /// Message currently shown over the menu; while non-null it takes all input and is drawn on
        /// top of every mode.
        /// </summary>
        private string[] mesInfo;
        /// <summary>
        /// Yes/no choice in the confirmation box: true means yes (left), false means no (right). It
        /// starts as false each time the box opens.
        /// </summary>
        private bool isMesInfo;

		/// <summary>
		/// Used as the 13-pixel row pitch for stat rows, parameter rows and help text lines.
		/// </summary>
		private const int loginBonusHeight = 13;

		/// <summary>
		/// Origin of the base-status panel, set on each draw in drawBaseStatus and read by the
		/// per-row overload that follows it.
		/// </summary>
		private int baseStatusWindowX;
        private int baseStatusWindowY;

		private int parameterWindowX = 120;
        private int parameterWindowY = 170;

		/// <summary>
		/// Keeps the scene so setStatus and the draw methods can read the player model, buffs and
		/// live action status.
		/// </summary>
		public FieldMenuStatus(FieldScene fs)
		{
			this.fieldScene = fs;
			this.isFullScreen = true;
		}

		/// <summary>
		/// Builds the cursors, status holders and icons, and filters the job list. It counts the
		/// matching jobs first and then fills an array of exactly that size.
		/// </summary>
		public override void create()
		{
			this.baseStatusCursor = new MenuCursor();
			this.baseStatusCursor.menuListNum = FieldMenuStatus.MENU_NUM;

			this.statusMax = new Status(Status.TYPE_ADD);
            this.statusNow = new Status(Status.TYPE_ADD);
            this.actionStatus = new ActionStatus();
            this.baseStatus = new BaseStatus(BaseStatus.TYPE_ADD);

			this.cursorIcon = new QuillPen();
            this.cursorIcon.create();
            int count = 0;
			
			// First pass only counts entries that are non-null and not CATEGORY_INTERN; the second
			// pass must use the same test or the array would be the wrong size.
			for(int i = 0; i < MasterData.MASTER_JOBS.Length; i++)
			{
				if(MasterData.MASTER_JOBS[i] != null && MasterJob.CATEGORY_INTERN != MasterData.MASTER_JOBS[i].category)
				{
					count++;
				}
			}
			
			this.jobs = new MasterJob[count];
			count = 0;
			
			for(int j = 0; j < MasterData.MASTER_JOBS.Length; j++)
			{
				if(MasterData.MASTER_JOBS[j] != null && MasterJob.CATEGORY_INTERN != MasterData.MASTER_JOBS[j].category)
				{
					this.jobs[count] = MasterData.MASTER_JOBS[j];
					count++;
				}
			}
			this.jobCursor = new MenuCursor();
            this.jobCursor.viewNum = viewJobNum;
			// Sets menuListNum to the larger of viewJobNum and jobs.Length. For example, 12 jobs
			// give 18 and 25 jobs give 25. This lets the cursor move onto empty rows when the list
			// is shorter than the view, which is why other code checks jobCursor.point against
			// jobs.Length.
			if(viewJobNum >= this.jobs.Length)
			{
				this.jobCursor.menuListNum = viewJobNum;
			}
			else
			{
				this.jobCursor.menuListNum = this.jobs.Length;
			}
			this.helpCursor = new MenuCursor();

			this.pageIcon = new ImagePageCursor();
            // The page cursor colour is fixed here at creation.
            this.pageIcon.create(Graphics.getColorOfRGB(0xc5, 0x47, 0x17));
		}
		
		public override void dispose()
		{
			this.cursorIcon.dispose();
            this.cursorIcon = null;
            this.pageIcon.dispose();
            this.pageIcon = null;
            Tools_common.SystemGCCollect();//ﾃﾞｨｽﾎﾟｰｻﾞﾌﾞﾙを生成物管理しているオブジェクトでは、使い捨てタイミングで強制GC処理を行う
		}

		/// <summary>
		/// Each opening discards any edits from a previous visit. It reloads the saved base status,
		/// recalculates the available points and rebuilds the preview before the first draw.
		/// </summary>
		public override void open(MenuJob prev)
		{
			base.open(prev);
			this.baseStatusCursor.point = 0;
			this.mode = MODE_STATUS;
			this.isViewHelp = false;
			this.baseStatus.set(FieldData.PLAYER_BASE_STATUS);
			this.statusPoint = StatusUtil.calcStatusPoint(this.baseStatus, FieldData.PLAYER_BASELEVEL.level, FieldData.PLAYER_BASELEVEL.transmigrationCount);
            this.setStatus();
			this.mesInfo = null;
		}
		
		/// <summary>
		/// Runs on a worker thread started by controlStatus. On success it sizes the help cursor to
		/// the number of help pages. On failure it drops back to status mode so the menu does not
		/// wait forever.
		/// </summary>
		private void downloadStatusHelpDataFile(){
			bool result = LoadMasterDataScene.loadStatusHelp(true);
            if (result)
            {
                this.helpCursor.menuListNum = MasterData.MASTER_STATUS_HELPS.Length;
                this.statusHelpFileLoadedFlag = true;
            }
            else
            {
                Tools.trace("failed to read statusHelp");
                this.mode = MODE_STATUS;
            }
		}

		/// <summary>
		/// Worker-thread counterpart for job help; on failure it returns to status mode instead of
		/// setting the flag.
		/// </summary>
		private void downloadJobHelpDataFile()
		{
			bool result = LoadMasterDataScene.loadJobHelp(true);
            if (result)
            {
                this.jobHelpFileLoadedFlag = true;
            }
            else
            {
                Tools.trace("failed to read jobHelp");
                this.mode = MODE_STATUS;
            }
		}

		/// <summary>
		/// Slot 1 always closes. Slot 2 offers a switch label only in the status or job-list views
		/// and is cleared in status help and job help.
		/// </summary>
		public override void setSoftLabel(Canvas canvas)
		{
			canvas.setSoftLabel(1, "閉じる");
			if (MODE_HELP != this.mode && !isViewHelp)
            {
                canvas.setSoftLabel(2, "切替");
            }
            else
            {
                canvas.setSoftLabel(2, null);
            }
		}

		/// <summary>
		/// An open message box takes priority over every mode, so mode handlers never see input
		/// while a prompt is shown.
		/// </summary>
		public override void control(FieldScene fs)
		{
			if(this.mesInfo != null)
			{
				this.controlMesInfo(fs);
			}
			else if(MODE_STATUS == this.mode)
			{
				this.controlStatus(fs);
			}
			else if(MODE_JOB == this.mode)
			{
				this.controlJob(fs);
			}
			else if(MODE_HELP == this.mode)
			{
				this.controlHelp(fs);
			}
		}

		/// <summary>
		/// Confirm writes the edited stats only when the prompt is the status confirmation and yes
		/// is selected. Otherwise confirm just closes the box, the same as cancel.
		/// </summary>
		private void controlMesInfo(FieldScene fs)
		{
			if(Key.isKeyPush(Key.KEY_CONFIRM))
			{
				if(FieldMenuStatus.MES_OK_STATUS == this.mesInfo && this.isMesInfo)
				{
					// Copies the edited stats into the saved player status, then passes that saved
					// object on to the periodic connection's status set.
					FieldData.PLAYER_BASE_STATUS.set(this.baseStatus);
					fs.periodicConnect.playerBaseStatusSet.set(FieldData.PLAYER_BASE_STATUS);
				}
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.KEY_CANCEL))
			{
				this.mesInfo = null;
			}
			else if(Key.isKeyPush(Key.KEY_LEFT))
			{
				this.isMesInfo = true;
			}
			else if(Key.isKeyPush(Key.KEY_RIGHT))
			{
				this.isMesInfo = false;
			}
		}

		/// <summary>
		/// Only one key is handled per frame, in the order confirm, cancel, mode switches, then
		/// cursor movement and stat changes. Holding up/down/left/right for 5 repeats the action
		/// like a fresh press.
		/// </summary>
		private void controlStatus(FieldScene fs)
		{
			SmartphoneUIFlag.show(42);
			if(Key.isKeyPush(Key.KEY_CONFIRM))
			{
				// Confirm only opens the yes/no box when the cursor is on the OK row; on a stat
				// row it does nothing.
				if(FieldMenuStatus.MENU_OK == this.baseStatusCursor.point)
				{
					this.mesInfo = FieldMenuStatus.MES_OK_STATUS;
					this.isMesInfo = false;
					fs.sePlayer.play(SEConfig.MENU_SELECT);
				}
			}
			else if(Key.isKeyPush(Key.KEY_CANCEL))
			{
				this.close(fs);
			}
			else if(Key.isKeyPush(22))
			{
				this.mode = MODE_JOB;
				if(MasterData.MASTER_JOB_HELPS == null)
				{
					Thread thread = new Thread(new ThreadStart(this.downloadJobHelpDataFile));
					thread.Start();
				}
				else
				{
					this.jobHelpFileLoadedFlag = true;
				}
			}
			else if(Key.isKeyPush(10))
			{
				this.mode = MODE_HELP;
				this.helpCursor.point = 0;
				if(MasterData.MASTER_STATUS_HELPS == null)
				{
					Thread thread = new Thread(new ThreadStart(this.downloadStatusHelpDataFile));
					thread.Start();
				}
				else
				{
					this.helpCursor.menuListNum = MasterData.MASTER_STATUS_HELPS.Length;
					this.statusHelpFileLoadedFlag = true;
				}
			}
			else if(Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
			{
				this.baseStatusCursor.upLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
			{
				this.baseStatusCursor.downLoop();
				fs.sePlayer.play(SEConfig.MENU_MOVE);
			}
			else if(Key.isKeyLongDown(Key.KEY_RIGHT, 5) || Key.isKeyPush(Key.KEY_RIGHT))
			{
				if(FieldMenuStatus.MENU_STR == this.baseStatusCursor.point)
				{
					if(0 < this.statusPoint && this.baseStatus.str < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.str++;
					}
				}
				else if(FieldMenuStatus.MENU_DEX == this.baseStatusCursor.point)
				{
					if(0 < this.statusPoint && this.baseStatus.dex < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.dex++;
					}
				}
				else if(FieldMenuStatus.MENU_INT == this.baseStatusCursor.point)
				{
					if(0 < this.statusPoint && this.baseStatus.inte < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.inte++;
					}
				}
				else if(FieldMenuStatus.MENU_VIT == this.baseStatusCursor.point)
				{
					if(0 < this.statusPoint && this.baseStatus.vit < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.vit++;
					}
				}
				else if(FieldMenuStatus.MENU_AGI == this.baseStatusCursor.point)
				{	
					if(0 < this.statusPoint && this.baseStatus.agi < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.agi++;
					}
				}
				else if(FieldMenuStatus.MENU_LUK == this.baseStatusCursor.point)
				{
					if(0 < this.statusPoint && this.baseStatus.luk < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
					{
						this.baseStatus.luk++;
					}
				}
			}
			else if(Key.isKeyLongDown(Key.KEY_LEFT, 5) || Key.isKeyPush(Key.KEY_LEFT))
			{
				if(FieldMenuStatus.MENU_STR == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.str < this.baseStatus.str)
					{
						this.baseStatus.str--;
					}
				}
				else if(FieldMenuStatus.MENU_DEX == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.dex < this.baseStatus.dex)
					{
						this.baseStatus.dex--;
					}
				}
				else if(FieldMenuStatus.MENU_INT == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.inte < this.baseStatus.inte)
					{
						this.baseStatus.inte--;
					}
				}
				else if(FieldMenuStatus.MENU_VIT == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.vit < this.baseStatus.vit)
					{
						this.baseStatus.vit--;
					}
				}
				else if(FieldMenuStatus.MENU_AGI == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.agi < this.baseStatus.agi)
					{
						this.baseStatus.agi--;
					}
				}
				else if(FieldMenuStatus.MENU_LUK == this.baseStatusCursor.point)
				{
					if(FieldData.PLAYER_BASE_STATUS.luk < this.baseStatus.luk)
					{
						this.baseStatus.luk--;
					}
				}
			}
		}

		/// <summary>
		/// Job mode takes no input until job help is loaded. Inside it, the help view pages through
		/// jobs with left/right, and the list view moves with up/down.
		/// </summary>
		private void controlJob(FieldScene fs)
		{
			if(!this.jobHelpFileLoadedFlag)
			{
				return;
			}
			SmartphoneUIFlag.show(1);
			if(this.isViewHelp)
			{
				if(Key.isKeyPush(Key.KEY_CANCEL))
				{
					this.isViewHelp = false;

				}
				else if(Key.isKeyPush(Key.KEY_LEFT))
				{
					// The cursor can reach the padding rows when jobs.Length is below viewJobNum.
					// Paging back onto one snaps to the last real job, and paging forward wraps to
					// job 0.
					jobCursor.upLoop();
					if (jobs.Length <= jobCursor.point)
					{
						jobCursor.point = jobs.Length - 1;
					}
				}
				else if(Key.isKeyPush(Key.KEY_RIGHT))
				{
					jobCursor.downLoop();
					if(jobs.Length <= jobCursor.point)
					{
						jobCursor.point = 0;
					}
				}
			}
			else
			{
				if(Key.isKeyPush(Key.KEY_CONFIRM))
				{
					// Help opens only for a row that holds a real job, not a padding row.
					if(jobs.Length > jobCursor.point)
					{
						this.isViewHelp = true;
					}
				}
				else if(Key.isKeyPush(Key.KEY_CANCEL))
				{
					this.mode = MODE_STATUS;
				}
				else if(Key.isKeyLongDown(Key.KEY_UP, 5) || Key.isKeyPush(Key.KEY_UP))
				{
					this.jobCursor.upLoop();
				}
				else if(Key.isKeyLongDown(Key.KEY_DOWN, 5) || Key.isKeyPush(Key.KEY_DOWN))
				{
					this.jobCursor.downLoop();
				}
			}
		}

		/// <summary>
		/// Key code 10 leaves help as well as cancel; left/right turn pages cyclically over
		/// helpCursor.menuListNum pages.
		/// </summary>
		private void controlHelp(FieldScene fs)
		{
			if(!this.statusHelpFileLoadedFlag)
			{
				return;
			}
			if(Key.isKeyPush(Key.KEY_CANCEL))
			{
				this.mode = MODE_STATUS;
			}
			else if(Key.isKeyPush(10))
			{
				this.mode = MODE_STATUS;
			}
			else if(Key.isKeyPush(Key.KEY_LEFT))
			{
				this.helpCursor.upLoop();
			}
			else if(Key.isKeyPush(Key.KEY_RIGHT))
			{
				this.helpCursor.downLoop();
			}
		}

		/// <summary>
		/// Rebuilds the preview in a fixed order: clear first, then add equipment, avatar, riding,
		/// job, passive skill and buff corrections, and finally calculate from the edited
		/// baseStatus. Skipping clear would pile corrections up from earlier frames.
		/// </summary>
		private void setStatus()
		{
			this.actionStatus.clear();
			this.actionStatus.setEquipmentCorrection(((PCModel) fieldScene.pc.model).getEquipments());
			this.actionStatus.setAvatarCorrection(((PCModel) fieldScene.pc.model).getAvatars());
			this.actionStatus.setRidingCorrection(this.fieldScene);
			this.actionStatus.setJobCorrection(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob());
			this.actionStatus.setPassiveSkillCorrection(FieldData.PLAYER_SKILL_INVENTORY.skills, ((PCModel) fieldScene.pc.model).getWeaponId());
			this.actionStatus.setBuffCorrection(this.fieldScene.pc.buffs);
			this.actionStatus.calcStatus(this.baseStatus, FieldData.PLAYER_BASELEVEL.realLevel, ((PCModel) fieldScene.pc.model).getWeaponId());
		}

		/// <summary>
		/// Runs every frame. It copies and clamps HP/SP, recalculates points and the preview from
		/// the working stats, keeps the job list scroll in view and advances the icon animations.
		/// </summary>
		public override void update(FieldScene fs)
		{
			this.statusMax.hp = fs.pc.statusMax.hp;
			this.statusMax.sp = fs.pc.statusMax.sp;
			// Current HP is clamped to 0..max for display. For example, a live value of -5 shows
			// 0, and 120 with a max of 100 shows 100. SP below is clamped the same way.
			if(fs.pc.statusNow.hp < 0)
			{
				this.statusNow.hp = 0;
			}
			else if(fs.pc.statusNow.hp > this.statusMax.hp)
			{
				this.statusNow.hp = this.statusMax.hp;
			}
			else
			{
				this.statusNow.hp = fs.pc.statusNow.hp;
			}
			if(fs.pc.statusNow.sp < 0)
			{
				this.statusNow.sp = 0;
			}
			else if(fs.pc.statusNow.sp > this.statusMax.sp)
			{
				this.statusNow.sp = this.statusMax.sp;
			}
			else
			{
				this.statusNow.sp = fs.pc.statusNow.sp;
			}
			this.statusPoint = StatusUtil.calcStatusPoint(this.baseStatus, FieldData.PLAYER_BASELEVEL.level, FieldData.PLAYER_BASELEVEL.transmigrationCount);
			this.setStatus();
			this.jobCursor.checkView();
			this.cursorIcon.nextImage();
			this.pageIcon.next();
		}

		/// <summary>
		/// Clears the screen and draws the title bar, then the panels for the current mode. The
		/// message box is drawn last so it sits over everything.
		/// </summary>
		public override void draw(Graphics g)
		{
			Tools_common.drawMenuBack();
			
			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			g.fillRect(0, 0, 240, 320);
			ImagePanel.drawFrame(g, 0, 0, 240, 24, ImageUI.panelCornerL);

			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString("ｽﾃｰﾀｽ", 105, 6 + Font.getDefaultFont().getAscent());

			if(FieldMenuStatus.MODE_STATUS == this.mode)
			{
				this.drawBaseInfo(g);
				this.drawBaseStatus(g);
				this.drawParameter(g);
				this.drawUnderBar(g);
			}
			else if(FieldMenuStatus.MODE_JOB == this.mode)
			{
				if(this.isViewHelp)
				{
					this.drawJobHelp(g);
				}
				else
				{
					this.drawJob(g);
				}
			}
			else if(FieldMenuStatus.MODE_HELP == this.mode)
			{
				this.drawHelp(g);
				this.drawUnderBar(g);
			}

			this.drawMesInfo(g);
		}

		/// <summary>
		/// Draws the upper info panel with name, levels, experience, HP/SP, guild, money and the
		/// login-bonus day.
		/// </summary>
		private void drawBaseInfo(Graphics g)
		{
			string str = null;

			ImagePanel.drawFrame(g, 0, 23, 240, 148, ImageUI.panelCornerS);

			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString(FieldData.ACCOUNT_PLAYER.name, 4, 27 + Font.getDefaultFont().getAscent());

			str = "BaseLv " + FieldData.PLAYER_BASELEVEL.level.ToString();
			// realLevel is added in parentheses only when it differs from level.
			if(FieldData.PLAYER_BASELEVEL.level != FieldData.PLAYER_BASELEVEL.realLevel)
			{
				str = str + "(" + FieldData.PLAYER_BASELEVEL.realLevel.ToString() + ")";
			}
			if(0 < FieldData.PLAYER_BASELEVEL.transmigrationCount)
			{
				// The maximum transmigration count shown is the table length minus one, so a table
				// of 4 entries shows n/3.
				str = str + "  転生 " + FieldData.PLAYER_BASELEVEL.transmigrationCount.ToString() + "/" + (MasterData.MASTER_BASE_TRANSMIGRATIONS.Length - 1).ToString() + "回";
			}
			g.drawString(str, 4, 40 + Font.getDefaultFont().getAscent());
			// The next-level experience is MASTER_BASELEVELS[level-1] scaled by the tier's
			// experience multiplier. It is shown only below the tier's maxLevel; otherwise
			// "--/--".
			if(FieldData.PLAYER_BASELEVEL.level < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxLevel)
			{
				str = "  exp " + StringUtil.numFormat(FieldData.PLAYER_BASELEVEL.experience) + "/" + StringUtil.numFormat(StatusUtil.multiExperience(MasterData.MASTER_BASELEVELS[FieldData.PLAYER_BASELEVEL.level - 1].experience, MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].multiExperience));
			}
			else
			{
				str = "  exp --/--";
			}
			g.drawString(str, 4, 52 + Font.getDefaultFont().getAscent());
			if (null != FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob())
			{
				g.drawString(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJob().name, 4, 65 + Font.getDefaultFont().getAscent());
			}
			str = "JobLv " + FieldData.PLAYER_JOBLEVEL.getCurrent().level.ToString();
			g.drawString(str, 4, 78 + Font.getDefaultFont().getAscent());
			// Job experience shows a target only while the job level is below the number of
			// entries in MASTER_JOBLEVELS.
			if(FieldData.PLAYER_JOBLEVEL.getCurrent().level < MasterData.MASTER_JOBLEVELS.Length)
			{
				str = "  exp " + StringUtil.numFormat(FieldData.PLAYER_JOBLEVEL.getCurrent().experience) + "/" + StringUtil.numFormat(FieldData.PLAYER_JOBLEVEL.getCurrent().getMasterJobLevel().experience);
			}
			else
			{
				str = "  exp --/--";
			}
			g.drawString(str, 4, 90 + Font.getDefaultFont().getAscent());

			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			str = "HP " + this.statusNow.hp.ToString() + " / ";
			g.drawString(str, 4, 103 + Font.getDefaultFont().getAscent());
			// The preview max HP is drawn in blue when it exceeds the live max, so a gain from the
			// edited stats stands out. SP uses the same rule.
			if(this.statusMax.hp < this.actionStatus.status.hp)
			{
				g.setColor(Graphics.getColorOfRGB(0x80, 0x80, 0xff));
			}
			g.drawString(this.actionStatus.status.hp.ToString() ?? "", 4 + Font.getDefaultFont().getBBoxWidth(str), 103 + Font.getDefaultFont().getAscent());
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			str = "SP " + this.statusNow.sp.ToString() + " / ";
			g.drawString(str, 4, 116 + Font.getDefaultFont().getAscent());
			if(this.statusMax.sp < this.actionStatus.status.sp)
			{
				g.setColor(Graphics.getColorOfRGB(0x80, 0x80, 0xff));
			}
			g.drawString(this.actionStatus.status.sp.ToString() ?? "", 4 + Font.getDefaultFont().getBBoxWidth(str), 116 + Font.getDefaultFont().getAscent());
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));

			if(FieldData.GUILD.data == null)
			{
				str = "所属ギルド : 無し";
			}
			else
			{
				str = "所属ギルド : " + FieldData.GUILD.data.name;
			}
			g.drawString(str, 4, 129 + Font.getDefaultFont().getAscent());
			str = "所持金 " + StringUtil.numFormat(FieldData.PLAYER_MONEY.money) + "i";
			g.drawString(str, 4, 142 + Font.getDefaultFont().getAscent());
			// The login day line appears only when the bonus job and its data exist and the point
			// count is at least 1.
			if(this.fieldScene.playerLoginBonusJob != null && this.fieldScene.playerLoginBonusJob.playerLoginBonus != null &&
            this.fieldScene.playerLoginBonusJob.playerLoginBonus.currentPoint >= 1)
			{
				str = "ログイン " + StringUtil.numFormat(fieldScene.playerLoginBonusJob.playerLoginBonus.currentPoint) + "日目";
				g.drawString(str, 4, 155 + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Draws the stat editor panel at a fixed origin. Stat rows sit 13 pixels apart, so the
		/// highlight for row 2 starts at y 170+4+26. The confirm button has its own highlight box.
		/// </summary>
		private void drawBaseStatus(Graphics g)
		{
			this.baseStatusWindowX = 0;
			this.baseStatusWindowY = 170;
			ImagePanel.drawFrame(g, this.baseStatusWindowX, this.baseStatusWindowY, 121, 131, ImageUI.panelCornerS);
			g.setColor(Graphics.getColorOfRGB(0x50, 0x50, 0x50));
			if(0 <= this.baseStatusCursor.point && FieldMenuStatus.MENU_OK > this.baseStatusCursor.point)
			{
				g.fillRect(this.baseStatusWindowX + 27, this.baseStatusWindowY + 4 + loginBonusHeight * this.baseStatusCursor.point, 38, 12);
			}
			else if(FieldMenuStatus.MENU_OK == this.baseStatusCursor.point)
			{
				g.fillRect(this.baseStatusWindowX + 85, this.baseStatusWindowY + 94, 30, 14);
			}
			this.drawBaseStatus(g, FieldMenuStatus.MENU_STR, "STR", this.baseStatus.str, FieldData.PLAYER_BASE_STATUS.str, this.actionStatus.baseStatus.str, this.fieldScene.pc.actionStatus.baseStatus.str);
			this.drawBaseStatus(g, FieldMenuStatus.MENU_DEX, "DEX", this.baseStatus.dex, FieldData.PLAYER_BASE_STATUS.dex, this.actionStatus.baseStatus.dex, this.fieldScene.pc.actionStatus.baseStatus.dex);
			this.drawBaseStatus(g, FieldMenuStatus.MENU_INT, "INT", this.baseStatus.inte, FieldData.PLAYER_BASE_STATUS.inte, this.actionStatus.baseStatus.inte, this.fieldScene.pc.actionStatus.baseStatus.inte);
			this.drawBaseStatus(g, FieldMenuStatus.MENU_VIT, "VIT", this.baseStatus.vit, FieldData.PLAYER_BASE_STATUS.vit, this.actionStatus.baseStatus.vit, this.fieldScene.pc.actionStatus.baseStatus.vit);
			this.drawBaseStatus(g, FieldMenuStatus.MENU_AGI, "AGI", this.baseStatus.agi, FieldData.PLAYER_BASE_STATUS.agi, this.actionStatus.baseStatus.agi, this.fieldScene.pc.actionStatus.baseStatus.agi);
			this.drawBaseStatus(g, FieldMenuStatus.MENU_LUK, "LUK", this.baseStatus.luk, FieldData.PLAYER_BASE_STATUS.luk, this.actionStatus.baseStatus.luk, this.fieldScene.pc.actionStatus.baseStatus.luk);
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString("残りﾎﾟｲﾝﾄ", this.baseStatusWindowX + 4, this.baseStatusWindowY + 82 + Font.getDefaultFont().getAscent());
			string str = this.statusPoint.ToString() ?? "";
			g.drawString(str, this.baseStatusWindowX + 112 - Font.getDefaultFont().getBBoxWidth(str), this.baseStatusWindowY + 82 + Font.getDefaultFont().getAscent());
			g.drawString("確定", this.baseStatusWindowX + 88, this.baseStatusWindowY + 95 + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Draws one stat row from four values: the edited and saved base values, and the preview
		/// and live totals after corrections. "&lt;" appears while the stat is above its saved
		/// value, and "&gt;" while points remain and the tier cap is not reached. Each arrow turns
		/// white while its key is held on this row.
		/// </summary>
		private void drawBaseStatus(Graphics g, int line, string name, int afterBase, int beforeBase, int afterAction, int beforeAction)
		{
			string str = null;
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString(name, this.baseStatusWindowX + 4, this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			if(afterBase > beforeBase)
            {
                if(line == this.baseStatusCursor.point && Key.isKeyDown(Key.KEY_LEFT))
                {
                    g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(0xb4, 0xb4, 0xb4));
                }
				g.drawString("<", this.baseStatusWindowX + 28, this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			}
			if(afterBase > beforeBase)
			{
				g.setColor(Graphics.getColorOfRGB(0x80, 0x80, 0xff));
			}
			else
			{
				g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			}
			str = afterBase.ToString() ?? "";
			g.drawString(str, this.baseStatusWindowX + 55 - Font.getDefaultFont().getBBoxWidth(str), this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			if(this.statusPoint > 0 && afterBase < MasterData.MASTER_BASE_TRANSMIGRATIONS[FieldData.PLAYER_BASELEVEL.transmigrationCount].maxStatus)
			{
				if(line == this.baseStatusCursor.point && Key.isKeyDown(Key.KEY_RIGHT))
                {
                    g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
                }
                else
                {
                    g.setColor(Graphics.getColorOfRGB(0xb4, 0xb4, 0xb4));
                }
				g.drawString(">", this.baseStatusWindowX + 58, this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			}
			// The bonus column shows the correction, which is the total minus the base value. For
			// example, base 10 with a preview of 14 shows "+4". That is drawn in blue when it
			// beats the live correction, such as a saved 10 with a live total of 12, giving 2.
			if(afterAction != afterBase)
			{
				if(afterAction > afterBase)
				{
					str = "+";
				}
				else
				{
					str = "-";
				}
				g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
				g.drawString(str, this.baseStatusWindowX + 73, this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
				if(afterAction - afterBase > beforeAction - beforeBase)
				{
					g.setColor(Graphics.getColorOfRGB(0x80, 0x80, 0xff));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
				}
				if(afterAction > afterBase)
				{
					str = (afterAction - afterBase).ToString() ?? "";
				}
				else
				{
					str = (afterBase - afterAction).ToString() ?? "";
				}
				g.drawString(str, this.baseStatusWindowX + 100 - Font.getDefaultFont().getBBoxWidth(str), this.baseStatusWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Lists nine battle values from the preview next to the live ones, using the 13-pixel row
		/// pitch.
		/// </summary>
		private void drawParameter(Graphics g)
		{
			ImagePanel.drawFrame(g, this.parameterWindowX, this.parameterWindowY, 120, 131, ImageUI.panelCornerS);
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			this.drawParameter(g, 0, "ATK", this.actionStatus.battleStatus.atk, this.fieldScene.pc.actionStatus.battleStatus.atk);
			this.drawParameter(g, 1, "MATK", this.actionStatus.battleStatus.matk, this.fieldScene.pc.actionStatus.battleStatus.matk);
			this.drawParameter(g, 2, "DEF", this.actionStatus.battleStatus.def, this.fieldScene.pc.actionStatus.battleStatus.def);
			this.drawParameter(g, 3, "MDEF", this.actionStatus.battleStatus.mdef, this.fieldScene.pc.actionStatus.battleStatus.mdef);
			this.drawParameter(g, 4, "HIT", this.actionStatus.battleStatus.hit, this.fieldScene.pc.actionStatus.battleStatus.hit);
			this.drawParameter(g, 5, "AVOID", this.actionStatus.battleStatus.avoid, this.fieldScene.pc.actionStatus.battleStatus.avoid);
			this.drawParameter(g, 6, "ASPD", this.actionStatus.battleStatus.aspd, this.fieldScene.pc.actionStatus.battleStatus.aspd);
			this.drawParameter(g, 7, "SSPD", this.actionStatus.battleStatus.sspd, this.fieldScene.pc.actionStatus.battleStatus.sspd);
			this.drawParameter(g, 8, "CRI", this.actionStatus.battleStatus.cri, this.fieldScene.pc.actionStatus.battleStatus.cri);
		}

		/// <summary>
		/// A value is blue when the preview beats the live value. The colour is reset to white at
		/// the start of each row, so it does not carry over.
		/// </summary>
		private void drawParameter(Graphics g, int line, string name, int after, int before)
		{
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString(name, this.parameterWindowX + 4, this.parameterWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
			if(after > before)
			{
				g.setColor(Graphics.getColorOfRGB(0x80, 0x80, 0xff));
			}
			string str = after.ToString() ?? "";
			g.drawString(str, this.parameterWindowX + 70 - Font.getDefaultFont().getBBoxWidth(str), this.parameterWindowY + 4 + loginBonusHeight * line + Font.getDefaultFont().getAscent());
		}

		/// <summary>
		/// Always draws viewJobNum row frames at a 15-pixel pitch, and fills in text only for rows
		/// that map to a real job. "○" marks the current job. The job level is looked up by id-1
		/// and shows "--" when that slot is null.
		/// </summary>
		private void drawJob(Graphics g)
		{
			ImagePanel.drawFrame(g, 0, 23, 240, 297, ImageUI.panelCornerS);
				
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			g.drawString("ｼﾞｮﾌﾞ", 96, 29 + Font.getDefaultFont().getAscent());
			g.drawString("JobLv", 203, 29 + Font.getDefaultFont().getAscent());

			for(int i = 0; i < this.viewJobNum; i++)
			{
				if(this.jobCursor.viewPoint + i == this.jobCursor.point)
				{
					g.setColor(Graphics.getColorOfRGB(0x3c, 0x3c, 0x3c));
				}
				else
				{
					g.setColor(Graphics.getColorOfRGB(0x1e, 0x1e, 0x1e));
				}
				g.fillRect(6, 45 + 15 * i, 14, 14);
				g.fillRect(21, 45 + 15 * i, 180, 14);
				g.fillRect(202, 45 + 15 * i, 32, 14);
				if(this.jobCursor.viewPoint + i < this.jobs.Length)
				{
					g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
					if(FieldData.PLAYER_JOBLEVEL.getCurrent().id == this.jobs[this.jobCursor.viewPoint + i].id)
					{
						g.drawString("○", 7, 46 + 15 * i + Font.getDefaultFont().getAscent());
					}
					g.drawString(this.jobs[this.jobCursor.viewPoint + i].name, 22, 46 + 15 * i + Font.getDefaultFont().getAscent());
					string str;
					if (null != FieldData.PLAYER_JOBLEVEL.jobs[this.jobs[this.jobCursor.viewPoint + i].id - 1])
					{
						str = FieldData.PLAYER_JOBLEVEL.jobs[this.jobs[this.jobCursor.viewPoint + i].id - 1].level.ToString() ?? "";
					}
					else
					{
						str = "--";
					}
					g.drawString(str, 224 - Font.getDefaultFont().getBBoxWidth(str), 46 + 15 * i + Font.getDefaultFont().getAscent());
				}
			}
			// The scrollbar is drawn only when there are more jobs than rows, which keeps the
			// divisor positive. With 18 rows and 25 jobs, bar = 269*18/25 = 193 and offset =
			// (269-193)*viewPoint/7, so a viewPoint of 7 puts the bar 76 pixels down.
			if(this.viewJobNum < this.jobs.Length)
			{
				g.setColor(Graphics.getColorOfRGB(0xb4, 0xb4, 0xb4));
				int bar = (15 * this.jobCursor.viewNum - 1) * this.jobCursor.viewNum / this.jobCursor.menuListNum;
				int offset = (15 * this.jobCursor.viewNum - 1 - bar) * this.jobCursor.viewPoint / (this.jobCursor.menuListNum - this.jobCursor.viewNum);
				g.fillRect(235, 45 + offset, 1, bar);
			}
		}

		/// <summary>
		/// Shows the selected job's name centred at x 120, the page cursor and the job's help
		/// lines, or the connecting image until job help is loaded.
		/// </summary>
		private void drawJobHelp(Graphics g)
		{
			ImagePanel.drawFrame(g, 0, 23, 240, 297, ImageUI.panelCornerS);
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));

			if(!this.jobHelpFileLoadedFlag)
			{
				Tools_common.drawConnectingImage(g);
				return;
			}

			g.drawString(this.jobs[this.jobCursor.point].name, 120 - Font.getDefaultFont().getBBoxWidth(this.jobs[this.jobCursor.point].name) / 2, 30 + Font.getDefaultFont().getAscent());
			this.pageIcon.draw(g, 120, 32, 70);
			string[] jobHelp = this.jobs[this.jobCursor.point].getHelp();
			for (int i = 0; i < jobHelp.Length; i++)
			{
				g.drawString(jobHelp[i], 6, 48 + i * loginBonusHeight + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Shows the current help page with a 1-based page number in its title, or the connecting
		/// image until status help has loaded.
		/// </summary>
		private void drawHelp(Graphics g)
		{
			ImagePanel.drawFrame(g, 0, 23, 240, 278, ImageUI.panelCornerS);
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));

			if(!this.statusHelpFileLoadedFlag)
			{
				Tools_common.drawConnectingImage(g);
				return;
			}

			g.drawString("ｽﾃｰﾀｽについて" + (this.helpCursor.point + 1).ToString(), 78, 30 + Font.getDefaultFont().getAscent());
			this.pageIcon.draw(g, 120, 32, 70);

			for (int i = 0; i < MasterData.MASTER_STATUS_HELPS[this.helpCursor.point].Length; i++)
			{
				g.drawString(MasterData.MASTER_STATUS_HELPS[this.helpCursor.point][i], 12, 48 + i * loginBonusHeight + Font.getDefaultFont().getAscent());
			}
		}

		/// <summary>
		/// Both status and help modes request the same smartphone UI flag 32 while the bottom bar
		/// is drawn.
		/// </summary>
		private void drawUnderBar(Graphics g)
		{
			ImagePanel.drawFrame(g, 0, 300, 240, 20, ImageUI.panelCornerS);
			g.setColor(Graphics.getColorOfRGB(0xff, 0xff, 0xff));
			if(FieldMenuStatus.MODE_STATUS == this.mode)
			{
				SmartphoneUIFlag.show(32);
			}
			else if(FieldMenuStatus.MODE_HELP == this.mode)
			{
				SmartphoneUIFlag.show(32);
			}
		}

		/// <summary>
		/// Draws the message box over any mode. The status confirmation shows yes at x 72 and no at
		/// x 132, with the cursor drawn 24 pixels to the left of whichever one isMesInfo selects.
		/// Any other message gets a single OK with a fixed cursor.
		/// </summary>
		private void drawMesInfo(Graphics g)
		{
			if(this.mesInfo == null)
			{
				return;
			}
			ImageParchment.drawParchment(g, 36, 124, 7, 3);
			g.setColor(Graphics.getColorOfRGB(0x00, 0x00, 0x00));
			for(int i = 0; i < this.mesInfo.Length; i++)
			{
				g.drawString(this.mesInfo[i], 48, 136 + 14 * i + Font.getDefaultFont().getAscent());
			}
			if(FieldMenuStatus.MES_OK_STATUS == this.mesInfo)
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
    }
}
