/*
 * Runs the in-field game scene. onCreate builds the player, UI, audio, the network thread and a
 * pipeline of per-frame jobs, then loads the first field; onExecute runs that pipeline each frame
 * under the graphics lock; onDispose tears everything down. A move to another field starts when
 * reservedMasterFieldId is set: onExecute hands it to a background thread running changeFieldImp
 * and skips frames through the static m_isChange flag. First load and later changes both go
 * through createField, which calls connectMaster to fetch monster and NPC master data from the
 * game server and loadFieldData to build every figure, texture, AT, MT and script reference,
 * trying the SD card before the network. The reference arrays are static, so the set held for one
 * field is released by the next createField call, even across scene instances.
 */
namespace com.garnorex.ellicia.framework.scene
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using CharacterBase = com.garnorex.ellicia.character.CharacterBase;
	using DeadAction = com.garnorex.ellicia.character.action.DeadAction;
	using FieldIcon = com.garnorex.ellicia.character.FieldIcon;
	using GuideArrow = com.garnorex.ellicia.character.GuideArrow;
	using MainPlayerCharacter = com.garnorex.ellicia.character.MainPlayerCharacter;
	using NonPlayerCharacter = com.garnorex.ellicia.character.NonPlayerCharacter;
	using SummonedMonster = com.garnorex.ellicia.character.SummonedMonster;
	using Target = com.garnorex.ellicia.character.Target;
	using AllCharacterList = com.garnorex.ellicia.character.AllCharacterList;
	using AllCharacterListUpdate = com.garnorex.ellicia.framework.job.@field.AllCharacterListUpdate;
	using AllCharacterListView = com.garnorex.ellicia.framework.job.@field.AllCharacterListView;
	using BGMControl = com.garnorex.ellicia.framework.job.@field.BGMControl;
	using BLandsUpdate = com.garnorex.ellicia.framework.job.@field.BLandsUpdate;
	using BLandsView = com.garnorex.ellicia.framework.job.@field.BLandsView;
	using CameraControl = com.garnorex.ellicia.framework.job.@field.CameraControl;
	using CameraUpdate = com.garnorex.ellicia.framework.job.@field.CameraUpdate;
	using ChatControl = com.garnorex.ellicia.framework.job.@field.ChatControl;
	using CleanStatus = com.garnorex.ellicia.framework.job.@field.CleanStatus;
	using DebugInfoView = com.garnorex.ellicia.framework.job.@field.DebugInfoView;
	using DelayUpdate = com.garnorex.ellicia.framework.job.@field.DelayUpdate;
	using DelayView = com.garnorex.ellicia.framework.job.@field.DelayView;
	using EffectUpdate = com.garnorex.ellicia.framework.job.@field.EffectUpdate;
	using EffectView = com.garnorex.ellicia.framework.job.@field.EffectView;
	using FieldDialogBoxControl = com.garnorex.ellicia.framework.job.@field.FieldDialogBoxControl;
	using FieldDialogBoxView = com.garnorex.ellicia.framework.job.@field.FieldDialogBoxView;
	using FieldEventPlace = com.garnorex.ellicia.framework.job.@field.FieldEventPlace;
	using FieldMenuControl = com.garnorex.ellicia.framework.job.@field.FieldMenuControl;
	using FieldMenuUpdate = com.garnorex.ellicia.framework.job.@field.FieldMenuUpdate;
	using FieldMenuView = com.garnorex.ellicia.framework.job.@field.FieldMenuView;
	using FieldUIControl = com.garnorex.ellicia.framework.job.@field.FieldUIControl;
	using FieldUIView = com.garnorex.ellicia.framework.job.@field.FieldUIView;
	using FishingControl = com.garnorex.ellicia.framework.job.@field.FishingControl;
	using FishingUpdate = com.garnorex.ellicia.framework.job.@field.FishingUpdate;
	using FishingView = com.garnorex.ellicia.framework.job.@field.FishingView;
	using FLandsUpdate = com.garnorex.ellicia.framework.job.@field.FLandsUpdate;
	using FLandsView = com.garnorex.ellicia.framework.job.@field.FLandsView;
	using FortBattleUpdate = com.garnorex.ellicia.framework.job.@field.FortBattleUpdate;
	using FPSUpdate = com.garnorex.ellicia.framework.job.@field.FPSUpdate;
	using FPSView = com.garnorex.ellicia.framework.job.@field.FPSView;
	using GmInfoView = com.garnorex.ellicia.framework.job.@field.GmInfoView;
	using GuideArrowUpdate = com.garnorex.ellicia.framework.job.@field.GuideArrowUpdate;
	using GuideArrowView = com.garnorex.ellicia.framework.job.@field.GuideArrowView;
	using MacroBoxControl = com.garnorex.ellicia.framework.job.@field.MacroBoxControl;
	using MacroBoxUpdate = com.garnorex.ellicia.framework.job.@field.MacroBoxUpdate;
	using MacroBoxView = com.garnorex.ellicia.framework.job.@field.MacroBoxView;
	using MiniGame = com.garnorex.ellicia.framework.job.@field.MiniGame;
	using NameView = com.garnorex.ellicia.framework.job.@field.NameView;
	using PartyView = com.garnorex.ellicia.framework.job.@field.PartyView;
	using PCControl = com.garnorex.ellicia.framework.job.@field.PCControl;
	using PCRecovery = com.garnorex.ellicia.framework.job.@field.PCRecovery;
	using PeriodicConnect = com.garnorex.ellicia.framework.job.@field.PeriodicConnect;
	using PlayerLoginBonusJob = com.garnorex.ellicia.framework.job.@field.PlayerLoginBonusJob;
	using PlayerLoginStatus = com.garnorex.ellicia.framework.job.@field.PlayerLoginStatus;
	using RentalItemCheck = com.garnorex.ellicia.framework.job.@field.RentalItemCheck;
	using SDThreadManager = com.garnorex.ellicia.framework.job.@field.SDThreadManager;
	using SEControl = com.garnorex.ellicia.framework.job.@field.SEControl;
	using ShadowView = com.garnorex.ellicia.framework.job.@field.ShadowView;
	using SitdownJob = com.garnorex.ellicia.framework.job.@field.SitdownJob;
	using SkydomeUpdate = com.garnorex.ellicia.framework.job.@field.SkydomeUpdate;
	using SkydomeView = com.garnorex.ellicia.framework.job.@field.SkydomeView;
	using SnapScreenShot = com.garnorex.ellicia.framework.job.@field.SnapScreenShot;
	using SnapScreenShotUiOff = com.garnorex.ellicia.framework.job.@field.SnapScreenShotUiOff;
	using SoftKeyMenuUpdate = com.garnorex.ellicia.framework.job.@field.SoftKeyMenuUpdate;
	using SummonedMonsterUpdate = com.garnorex.ellicia.framework.job.@field.SummonedMonsterUpdate;
	using SummonedMonsterView = com.garnorex.ellicia.framework.job.@field.SummonedMonsterView;
	using TargetControl = com.garnorex.ellicia.framework.job.@field.TargetControl;
	using TargetModeView = com.garnorex.ellicia.framework.job.@field.TargetModeView;
	using TargetView = com.garnorex.ellicia.framework.job.@field.TargetView;
	using revivalPointView = com.garnorex.ellicia.framework.job.@field.revivalPointView;
	using CleanDisplay = com.garnorex.ellicia.framework.job.CleanDisplay;
	using ClearResource = com.garnorex.ellicia.framework.job.ClearResource;
	using DisplayFadeInOut = com.garnorex.ellicia.framework.job.DisplayFadeInOut;
	using G3DFlush = com.garnorex.ellicia.framework.job.G3DFlush;
	using MemoryCheck = com.garnorex.ellicia.framework.job.MemoryCheck;
	using Chat = com.garnorex.ellicia.chat.Chat;
	using ChatLog = com.garnorex.ellicia.chat.ChatLog;
	using FPS = com.garnorex.ellicia.debug.FPS;
	using Field = com.garnorex.ellicia.field.Field;
	using FieldData = com.garnorex.ellicia.data.field.FieldData;
	using VectorUtil = com.garnorex.ellicia.util.VectorUtil;
	using BGM = com.garnorex.ellicia.media.BGM;
	using NetworkResouceManager = com.garnorex.ellicia.network.NetworkResouceManager;
	using ResourceList = com.garnorex.ellicia.data.ResourceList;
	using Extension = com.garnorex.ellicia.data.Extension;
	using EffectPlayer = com.garnorex.ellicia.effect.EffectPlayer;
	using MasterMonsterRequest = com.garnorex.ellicia.network.protocol.request.master.MasterMonsterRequest;
	using MasterNPCRequest = com.garnorex.ellicia.network.protocol.request.master.MasterNPCRequest;
	using FieldMonsterProtocol = com.garnorex.ellicia.network.protocol.push.@field.FieldMonsterProtocol;
	using FieldNPCProtocol = com.garnorex.ellicia.network.protocol.push.@field.FieldNPCProtocol;
	using FieldPlayerBuffStatus = com.garnorex.ellicia.network.protocol.push.@field.FieldPlayerBuffStatus;
	using FieldPlayerLoginStatus = com.garnorex.ellicia.network.protocol.push.@field.FieldPlayerLoginStatus;
	using FieldPlayerProtocol = com.garnorex.ellicia.network.protocol.push.@field.FieldPlayerProtocol;
	using MasterMonster = com.garnorex.ellicia.network.model.MasterMonster;
	using MasterField = com.garnorex.ellicia.network.model.MasterField;
	using MasterData = com.garnorex.ellicia.master.MasterData;
	using PCModel = com.garnorex.ellicia.character.model.PCModel;
	using IDResource = com.garnorex.ellicia.media.IDResource;
	using RefScript = com.garnorex.ellicia.media.reference.RefScript;
	using RefAT = com.garnorex.ellicia.media.reference.RefAT;
	using RefBase = com.garnorex.ellicia.media.reference.RefBase;
	using RefBaseContainer = com.garnorex.ellicia.media.reference.RefBaseContainer;
	using RefFigure = com.garnorex.ellicia.media.reference.RefFigure;
	using RefMT = com.garnorex.ellicia.media.reference.RefMT;
	using RefTexture = com.garnorex.ellicia.media.reference.RefTexture;
	using SDResourceManager = com.garnorex.ellicia.media.sd.SDResourceManager;
	using Configuration = com.garnorex.ellicia.configuration.Configuration;
	using SEPlayer = com.garnorex.ellicia.media.SEPlayer;
	using SEConfig = com.garnorex.ellicia.config.SEConfig;
	using DialogBox = com.garnorex.ellicia.ui.dialog.DialogBox;
	using ScriptDialog = com.garnorex.ellicia.ui.dialog.ScriptDialog;
	using FieldDeadDialog = com.garnorex.ellicia.ui.dialog.field.FieldDeadDialog;
	using FieldMenu = com.garnorex.ellicia.ui.menu.field.FieldMenu;
	using Tips = com.garnorex.ellicia.ui.Tips;
	using FieldUI = com.garnorex.ellicia.ui.field.FieldUI;
	using Vector3D = com.tordetra.ui.util3d.Vector3D;

	/// <summary>
	/// Most components are public fields, and the pipeline jobs receive the scene through their
	/// constructors.
	/// </summary>
	public class FieldScene : Scene
	{
		/// <summary>
		/// Passed to the NetworkThread constructor in onCreate as its connection interval; being
		/// static and mutable, a change affects every scene created afterwards.
		/// </summary>
		public static long HTTP_CONNECT_INTERVAL = 1000L;
		public NetworkThread httpThread;
		public SDThread sdThread;
		public PeriodicConnect periodicConnect;
		public SnapScreenShot snapScreenShot;
		public SnapScreenShotUiOff snapScreenShotUiOff;
		/// <summary>
		/// Checked at the top of onExecute to skip a frame, and reset to false in its finally block
		/// after every pipeline run.
		/// </summary>
		private bool isDrawing;
		private CleanDisplay cleanDisplay;
		public DisplayFadeInOut displayFadeInOut;
		public Field field;
		public FieldEventPlace fieldEvent;
		public MainPlayerCharacter pc;
		/// <summary>
		/// Summoned monsters that follow the player; changeFieldImp re-adds them to
		/// allCharacterList and repositions them next to the player, and connectMaster requests
		/// master data for the first pc.countMinion entries.
		/// </summary>
		public List<SummonedMonster> listSummonedMonster = new List<SummonedMonster>();
		public Target target;
		public FieldIcon fieldIcon;
		public com.garnorex.ellicia.camera.FieldCamera fieldCamera;
		public FieldUI fieldUI;
		public FieldMenu fieldMenu;
		public com.garnorex.ellicia.macro.FieldMacroBox fieldMacroBox;
		public com.garnorex.ellicia.fieldwork.FieldFishing fieldFishing;
		public com.garnorex.ellicia.fieldwork.FieldFortBattle fieldFortBattle;
		public SitdownJob sitdownJob;
		private Pipline pipeline;
		public static NonPlayerCharacter revivalPoint;
		public FPS fps;
		public GmInfoView gmInfoView;
		/// <summary>
		/// Measures the time spent in onCreate, traced once initialisation ends.
		/// </summary>
		private Stopwatch sw = new Stopwatch();
		public long prebgmcontrol;
		public long preupdateland;
		public long update_bland;
		public long update_fland;
		public long updatepc;
		public long updateother;
		public long renderland;
		public long renderpc;
		public long renderother;
		public int otherCount;
		public com.garnorex.ellicia.party.FieldParty fieldParty;
		public BGM bgm;
		public AllCharacterList allCharacterList;
		public DialogBox dialog;
		public EffectPlayer effectPlayer;
		public SEPlayer sePlayer;
		public MasterField masterField;
		/// <summary>
		/// One-based id of a field waiting to be entered; 0 means no change is pending. onExecute
		/// resolves it against MasterData.MASTER_FIELDS and clears it only when that entry exists.
		/// </summary>
		public int reservedMasterFieldId;
		/// <summary>
		/// When true, the next changeFieldImp places the player at the configured start position
		/// instead of the saved position, then clears the flag.
		/// </summary>
		public bool isFieldWarp;
		public PCControl pcControl;
		public ChatControl chatControl;
		/// <summary>
		/// These reference arrays are static, so they outlive a scene instance: each createField
		/// first releases every entry held here and then refills them for the new field.
		/// </summary>
		private static RefFigure[] DATA_FIGURES = null;
		/// <summary>
		/// The lists are scratch buffers filled by createField and emptied once copied into the
		/// matching array.
		/// </summary>
		private static List<RefFigure> figureList = new List<RefFigure>();
		private static RefTexture[] DATA_TEXTURES = null;
		private static List<RefAT> ATList = new List<RefAT>();
		private static RefAT[] DATA_ATS = null;
		private static List<RefTexture> TextureList = new List<RefTexture>();
		private static RefMT[] DATA_MTS = null;
		private static List<RefMT> MTList = new List<RefMT>();
		private static RefScript[] DATA_SCRIPTS = null;
		/// <summary>
		/// Script of the field itself, requested with script priority rather than the field-data
		/// priority used for monster and NPC scripts.
		/// </summary>
		private static RefScript FIELD_SCRIPT;
		private static List<RefScript> ScriptList = new List<RefScript>();
		/// <summary>
		/// Set while a field change thread runs, and onExecute skips frames while it is true.
		/// Static, so it is shared by every FieldScene and reset in onCreate.
		/// </summary>
		private static bool m_isChange = false;
		/// <summary>
		/// Records a failure in changeField, changeFieldImp or the wait loop in onDispose;
		/// onExecute turns it into a thrown exception.
		/// </summary>
		private bool errorChangeField;
		public PlayerLoginBonusJob playerLoginBonusJob;
		public TargetModeView targetModeView;
		/// <summary>
		/// Only stores the field to enter and resets flags; all setup happens in onCreate, which
		/// must run before onExecute.
		/// </summary>
		public FieldScene(MasterField mField)
		{
			this.masterField = mField;
			this.isDrawing = false;
			this.isFieldWarp = false;
			reservedMasterFieldId = 0;
			this.sdThread = null;
		}
		/// <summary>
		/// The finalizer releases static shake and damage-display state, so this happens when the
		/// collector finalizes the scene, not in onDispose.
		/// </summary>
		~FieldScene()
		{
			com.garnorex.ellicia.effect.Shake.ShakeManager.AllDispose();
			DamageView.Dispose();
		}
		/// <summary>
		/// Builds the scene in a fixed order. Objects that are added to the pipeline directly
		/// (cleanDisplay, fieldIcon, sitdownJob, displayFadeInOut, periodicConnect, both screenshot
		/// jobs) are created before the pipeline is assembled, and the field is loaded last because
		/// createField uses pc, httpThread and periodicConnect. Each step sits in a
		/// timeMeasurerStart/Stop pair whose results timeMeasureDrawResult prints at the end.
		/// </summary>
		public void onCreate()
		{
			// Stored in a static on CharacterBase before any character is created.
			CharacterBase.fieldScene = this;
			sw.Start();
			GLView1.mResumePoint = 3;
			errorChangeField = false;
			// Both flags are reset because m_isChange is static and a leftover errorChangeField
			// would make the first onExecute throw.
			m_isChange = false;
			Tools_common.timeMeasurerStart("preparing network thread");
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_FIELD);

			// フィールドのロードバーは10が開始。
			LoadingScreen.Instance.SetPercent(10);

			// The network thread starts in always-waiting mode; the flag is cleared near the end
			// of onCreate once the field is loaded, and connectMaster clears it for the time it
			// waits for master data.
			httpThread = new NetworkThread(HTTP_CONNECT_INTERVAL);
			httpThread.isAbsolutelyWaitingFlag = true;
			Tools.trace("old game server(before overwrite)" + FieldData.CHANNEL.tcpURL);
			Tools.trace("new game server(after overwrite)" + FieldData.CHANNEL.tcpURL);
			// The TCP connector takes its URL from the selected channel before the thread starts.
			NetworkThread.gameServerTCPConnector.setURL(FieldData.CHANNEL.tcpURL);
			httpThread.start();

			GameThread.screenTransform.isTantReCalc = true;

			periodicConnect = new PeriodicConnect(this);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldChat()");
			com.garnorex.ellicia.data.field.FieldData.CHAT = new com.garnorex.ellicia.chat.FieldChat(com.garnorex.ellicia.chat.FieldChat.LOG_NUM_FIELDSCENE);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("preparing screenshot");
			snapScreenShot = new SnapScreenShot(this);
			snapScreenShotUiOff = new SnapScreenShotUiOff(this);
            Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new DisplayFadeInOut()");
			cleanDisplay = new CleanDisplay(com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_R, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_G, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_B);
			displayFadeInOut = new DisplayFadeInOut();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new MainPlayerCharacter() and creating buff");
			pc = new MainPlayerCharacter();
			// Buffs received before the scene existed are applied once and then cleared, so a
			// later scene does not apply them again.
			if (FieldPlayerBuffStatus.buffs != null)
			{
				pc.setBuff(this,FieldPlayerBuffStatus.buffs);
				FieldPlayerBuffStatus.buffs = null;
			}

			LoadingScreen.Instance.SetPercent(20);

			pc.create();
			// Reads the equipment from the PC model, so it follows pc.create.
			periodicConnect.playerEquipSet.set((((PCModel)pc.model).getEquipments()));
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new target() and target.create()");
			// Each setNoGcPeriod call in this method is paired with an endNoGcPeroid once the
			// creation it brackets finishes.
			Tools_common.setNoGcPeriod(4000);
			target = new Target();
			target.create();
			Tools_common.endNoGcPeroid();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldIcon()");
			fieldIcon = new FieldIcon(this);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldCamera()");
			fieldCamera = new com.garnorex.ellicia.camera.FieldCamera();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new BGM() and create()");
			bgm = new BGM();
			bgm.create(masterField.bgmId);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldParty() and create()");
			Tools_common.setNoGcPeriod(4000);
			fieldParty = new com.garnorex.ellicia.party.FieldParty();
			fieldParty.create();
			Tools_common.endNoGcPeroid();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("SEConfig.load()");
			SEConfig.load();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldUI() and create()");
			Tools_common.setNoGcPeriod(4000);
			fieldUI = new FieldUI(this);
			fieldUI.create();
			Tools_common.endNoGcPeroid();
			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(30);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldMenu() and create()");
			fieldMenu = new FieldMenu(this);
			fieldMenu.create();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldMacroBox() and create()");
			fieldMacroBox = new com.garnorex.ellicia.macro.FieldMacroBox(this);
			fieldMacroBox.create();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new FieldFishing() and create()");
			fieldFishing = new com.garnorex.ellicia.fieldwork.FieldFishing(this);
			fieldFishing.create();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(40);
			Tools_common.timeMeasurerStop();

			fieldFortBattle = new com.garnorex.ellicia.fieldwork.FieldFortBattle(this);
			fieldFortBattle.create();

			Tools_common.timeMeasurerStart("new AllCharacterList() and create()");
			allCharacterList = new AllCharacterList();
			// The player is the first entry of the character list; changeFieldImp restores this
			// after clearing the list.
			allCharacterList.add(pc);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new DialogBox()");
			dialog = new DialogBox();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new EffectPlayer()");
			effectPlayer = new EffectPlayer();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new SEPlayer()");
			sePlayer = new SEPlayer();
			Tools_common.timeMeasurerStop();

			// A positive MasterData.GM_LEVEL or a debug build gets an FPS counter; the FPS, debug,
			// GM and memory-check jobs are added to the pipeline under the same test.
			if (0 < MasterData.GM_LEVEL || Ellicia.isDebug)
			{
				fps = new FPS();
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(50);

			Tools_common.timeMeasurerStart("new FieldEventPlace()");
			fieldEvent = new FieldEventPlace(this);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new SitdownJob()");
			sitdownJob = new SitdownJob(this);
			Tools_common.timeMeasurerStop();

			FieldPlayerLoginStatus.isLogin = true;

			Tools_common.timeMeasurerStart("readMenuBack()");
			Tools_common.readMenuBack();
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("new Pipelines()");
			// The order of add calls fixes the job order: input controls and update jobs first,
			// then world drawing, then UI, dialogs, debug overlays, and last the sound, network
			// and housekeeping jobs. Objects kept in fields (pcControl, chatControl,
			// targetModeView, gmInfoView) are the same instances that sit in the pipeline.
			pipeline = new Pipline();
			pipeline.add(cleanDisplay);
			pipeline.add(new TargetControl(this));
			pcControl = new PCControl(this);
			pipeline.add(pcControl);
			pipeline.add(new CameraControl(this));
			pipeline.add(new FieldMenuControl(this));
			pipeline.add(new FieldUIControl(this));
			chatControl = new ChatControl(this);
			pipeline.add(chatControl);
			pipeline.add(new MacroBoxControl(this));
			pipeline.add(new MacroBoxUpdate(this));
			pipeline.add(new FishingControl(this));
			pipeline.add(new FishingUpdate(this));
			pipeline.add(new FortBattleUpdate(this));
			pipeline.add(new DelayUpdate());
			pipeline.add(new SkydomeUpdate(this));
			pipeline.add(new BLandsUpdate(this));
			pipeline.add(new FLandsUpdate(this));
			pipeline.add(new SummonedMonsterUpdate(this));
			pipeline.add(new AllCharacterListUpdate(this));
			pipeline.add(new GuideArrowUpdate(this));
			pipeline.add(new FieldDialogBoxControl(this));
			pipeline.add(new CameraUpdate(this));
			pipeline.add(new EffectUpdate(this));
			pipeline.add(new FieldMenuUpdate(this));

			// UI以外(カメラ位置行動後)
			pipeline.add(new SkydomeView(this));
			pipeline.add(new BLandsView(this));
			// With light graphics, characters, summons and the revival point are drawn before the
			// front lands, plus an extra shadow pass when ENABLE_2_SHADOW_GRAPHICS is set;
			// otherwise only the character list goes here and the rest is added after TargetView
			// below.
			if (false != Global.ENABLE_LIGHT_GRAPHICS)
			{
				pipeline.add(new AllCharacterListView(this));
				pipeline.add(new SummonedMonsterView(this));
				pipeline.add(new revivalPointView(this));
				if (Global.ENABLE_2_SHADOW_GRAPHICS)
				{
					pipeline.add(new ShadowView(this));
				}
			}
			else
			{
				pipeline.add(new AllCharacterListView(this));
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(60);

			pipeline.add(new FLandsView(this));
			// This shadow pass is added in both graphics modes.
			pipeline.add(new ShadowView(this));
			pipeline.add(fieldIcon);
			pipeline.add(new TargetView(this));
			if (!Global.ENABLE_LIGHT_GRAPHICS)
			{
				pipeline.add(new SummonedMonsterView(this));
				pipeline.add(new revivalPointView(this));
				if (Global.ENABLE_2_SHADOW_GRAPHICS)
				{
					pipeline.add(new ShadowView(this));
				}
			}
			pipeline.add(new GuideArrowView(this));
			// A G3DFlush follows both the guide-arrow pass and the effect pass;
			// snapScreenShotUiOff sits after the world and before NameView and the UI, while
			// snapScreenShot is added after the UI and dialogs.
			pipeline.add(new G3DFlush());
			pipeline.add(new EffectView(this));
			pipeline.add(new G3DFlush());
			pipeline.add(snapScreenShotUiOff);
			pipeline.add(new NameView(this));

			// UI
			targetModeView = new TargetModeView(this);
			pipeline.add(new FieldUIView(this));
			pipeline.add(new DelayView(this));
			pipeline.add(new PartyView(this));
			pipeline.add(targetModeView);
			pipeline.add(new FishingView(this));
			pipeline.add(new FieldMenuView(this));
			pipeline.add(new MacroBoxView(this));
			pipeline.add(sitdownJob);
			pipeline.add(displayFadeInOut);

			// ダイアログ
			pipeline.add(new FieldDialogBoxView(this));

			if (0 < MasterData.GM_LEVEL || Ellicia.isDebug)
			{
				pipeline.add(new FPSUpdate(this));
				pipeline.add(new FPSView(this));
				pipeline.add(new DebugInfoView(this));

                gmInfoView = new GmInfoView(this);
				pipeline.add(gmInfoView);
			}

			pipeline.add(snapScreenShot);
			pipeline.add(new BGMControl(this));
			pipeline.add(new SEControl(this));
			pipeline.add(fieldEvent);
			pipeline.add(new CleanStatus(this));
			pipeline.add(periodicConnect);
			pipeline.add(new RentalItemCheck(this));
			pipeline.add(new PCRecovery(this));
			pipeline.add(new PlayerLoginStatus());
			pipeline.add(new SoftKeyMenuUpdate(this));

			// The SD thread manager is added only on SD-capable setups, the same test that guards
			// SD access in saveSDResource and loadFieldData.
			if (Ellicia.isSupportSD)
			{
				pipeline.add(new SDThreadManager(this));
			}

			pipeline.add(new ClearResource());
			if (0 < MasterData.GM_LEVEL || Ellicia.isDebug)
			{
				pipeline.add(new MemoryCheck());
			}
			// The login bonus job is reused if already set; createField calls its moveToNewField
			// with each new field id, this first load included.
			if (playerLoginBonusJob == null)
			{
				playerLoginBonusJob = new PlayerLoginBonusJob(this);
			}
			pipeline.add(playerLoginBonusJob);

			pipeline.add(new MiniGame(this));

			Tools_common.timeMeasurerStop();
			Tools_common.timeMeasurerStart("new createField()");
			Tools.trace("FieldScene:create() 100");

			// Times only the createField call and logs it in seconds, so 2500 ms is logged as 2.5.
			Stopwatch createFieldWatch = new Stopwatch();
			createFieldWatch.Start();
			field = createField(masterField);
			Tools.TraceLog("Ftime", "CreateField = " + (createFieldWatch.ElapsedMilliseconds / 1000.0f).ToString());

			// The UI minimap is taken from the newly loaded field; changeFieldImp re-links it only
			// when the Field object was replaced.
			fieldUI.miniMap = field.miniMap;
			cleanDisplay.setColor(com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_R, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_G, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_B);
			// The camera uses the field's height map, which exists only after createField.
			fieldCamera.setBehind(field.hmap, pc);

			Tools.trace("FieldScene:create() 200");
			// The fade is first set to its starting state; without a field script the second set
			// call below replaces it, while with a script a ScriptDialog is queued instead and
			// this first setting stays.
			displayFadeInOut.set(0, 0, 0, 255, 0);

			if (field.master.scriptPath == null)
			{
				displayFadeInOut.set(0, 0, 0, 0, 10);
			}
			else
			{
				ScriptDialog scriptDialog = new ScriptDialog(this, field.master.scriptPath, null);
				scriptDialog.create();
				dialog.add(scriptDialog);
			}

			Tools.trace("FieldScene:create() 300");
			Tools_common.timeMeasurerStop();

			// An isMemory of false is reported once as a system chat message when system messages
			// pass the chat filter, then set back to true so the notice is not repeated;
			// changeFieldImp runs the same check after each change.
			if (false == SDResourceManager.getInstance().isMemory)
			{
				if ((Chat.isFilter(ChatLog.TYPE_SYSTEM)))
				{
					FieldData.CHAT.addLog(this, ChatLog.createMessageLog(null, "SDｶｰﾄﾞの空き容量が不足しているため、保存に失敗しました。", ChatLog.TYPE_SYSTEM));
				}
				SDResourceManager.getInstance().isMemory = true;
			}
			// A player entering with no HP starts in DeadAction with condition 3 and the dead
			// dialog open; changeFieldImp later keeps the action of a player whose condition is 3.
			if (0 >= pc.statusNow.hp)
			{
				pc.action = new DeadAction(pc);
				pc.action.create();
				pc.condition = 3;
				FieldDeadDialog deadDialog = new FieldDeadDialog(this);
				deadDialog.create();
				this.dialog.add(deadDialog);
			}

			// Loading ends here: the load screen thread stops and the network thread leaves
			// always-waiting mode.
			LoadDisplayThread.getInstance().end();
			httpThread.isAbsolutelyWaitingFlag = false;

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(70);

			FieldData.PLAYER_SKILL_INVENTORY.checkUnusableGuildSkill(this);

			// Only the first society entry is reported, and only when its dedication rate is at
			// least 1.
			if ((FieldData.GUILD.isInAnySociety()) && (1 <= FieldData.GUILD.data.society[0].dedicationExp))
			{
				FieldData.CHAT.addLog(this, ChatLog.createMessageLog(null, "現在のｷﾞﾙﾄﾞ上納経験率は" + FieldData.GUILD.data.society[0].dedicationExp + "%です", ChatLog.TYPE_SYSTEM));
			}

			sw.Stop();
			Tools.trace("FieldScene init:time=" + sw.ElapsedMilliseconds);

			Tools_common.timeMeasureDrawResult();

			// GuideArrow works through statics, so the scene reference is set before create and
			// LoadGuidArrow; onDispose saves and deletes the arrows.
			com.garnorex.ellicia.character.GuideArrow.fieldScene = this;
			com.garnorex.ellicia.character.GuideArrow.create();
			com.garnorex.ellicia.character.GuideArrow.LoadGuidArrow();
		}

		/// <summary>
		/// Tears the scene down in a fixed order: stop route search, save guide arrows, show the
		/// loading screen, stop the network and SD threads, dispose each component with a forced
		/// collection after most of them, then wait for the network thread and flush pending SD
		/// writes. Afterwards pipeline, pc and most other fields are null, so onExecute must not
		/// run again.
		/// </summary>
		public void onDispose()
		{
			// マルチスレッドでコリジョン取得中にメモリを破棄するのを防止
			if (MainPlayerCharacter.navi != null)
			{
				// Polls every 100 ms until the route search thread finishes; unlike changeFieldImp
				// it does not set the abort flag, so it waits for the search to complete on its
				// own.
				while (MainPlayerCharacter.navi.checkRunningSearchThread())
				{
					Tools.trace("FieldScene:dispose() waiitng route search thread be finished");
					Tools_common.ThreadSleep(100);
				}

				MainPlayerCharacter.navi.Dispose();
				MainPlayerCharacter.navi = null;
			}

			GuideArrow.SaveGuideArrow();
			GuideArrow.Delete(-1);

			LoadingScreen.Instance.SetPercent(20);
			LoadDisplayThread.getInstance().setTips(Tips.getTips());
			LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
			LoadDisplayThread.getInstance().start();

			Tools_common.setNoGcPeriod(10000);
			// Asks the network thread to stop; the loop further down waits for it to report isEnd.
			httpThread.terminator = true;

			if (Ellicia.isSupportSD)
			{
				SDThread.sdResConnector.isStop = true;
			}

			Ellicia.gameThread.canvas.setSoftLabel(1, null);
			Ellicia.gameThread.canvas.setSoftLabel(2, null);

			// field is null here if disposeField was called before.
			if (field != null)
			{
				field.dispose();
				field = null;
				Tools_common.SystemGCCollect();
			}

			// Each component is dropped in turn with a forced collection in between, and
			// components that own resources are disposed before their reference is cleared.
			allCharacterList.clear();
			allCharacterList = null;
			Tools_common.SystemGCCollect();
			pc.dispose();
			pc = null;
			Tools_common.SystemGCCollect();
			target.dispose();
			target = null;
			Tools_common.SystemGCCollect();
			fieldCamera = null;
			Tools_common.SystemGCCollect();
			pipeline.dispose();
			pipeline = null;
			Tools_common.SystemGCCollect();
			fps = null;
			if (bgm != null)
			{
				bgm.dispose();
				bgm = null;
				Tools_common.SystemGCCollect();
			}
			effectPlayer.dispose();
			effectPlayer = null;
			Tools_common.SystemGCCollect();
			sePlayer.dispose();
			sePlayer = null;
			Tools_common.SystemGCCollect();
			fieldEvent = null;
			Tools_common.SystemGCCollect();
			fieldUI.dispose();
			fieldUI = null;
			Tools_common.SystemGCCollect();
			fieldMenu.dispose();
			fieldMenu = null;
			Tools_common.SystemGCCollect();
			fieldMacroBox.dispose();
			fieldMacroBox = null;
			Tools_common.SystemGCCollect();
			fieldFishing.dispose();
			fieldFishing = null;
			Tools_common.SystemGCCollect();
			fieldFortBattle.dispose();
			fieldFortBattle = null;
			fieldParty.dispose();
			fieldParty = null;
			Tools_common.SystemGCCollect();
			dialog = null;
			MiniGame.roulette = null;
			sitdownJob = null;
			FieldData.PLAYER_SAVE_POINT = null;

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(40);
			Tools_common.endNoGcPeroid();

			// Waits for the network thread to end in 100 ms steps and gives up after 50 tries,
			// about 5 seconds; an exception from the sleep sets errorChangeField and the loop goes
			// on.
			int i = 0;

			while (!httpThread.isEnd)
			{
				Thread.yield();
				try
				{
					Thread.sleep(100);
					i++;
					if (50 <= i)
					{
						break;
					}
				}
				catch (Exception e)
				{
					errorChangeField = true;
					e.printStackTrace();
				}
			}

			httpThread = null;

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(45);

			Tools_common.SystemGCCollect();

			// Pending SD writes are flushed last, after the field data has been released.
			saveSDResource();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(60);
		}

		/// <summary>
		/// Called once per frame. It either skips the frame, starts a field change, or runs the
		/// pipeline, and a recorded change failure is raised here as an exception.
		/// </summary>
		public void onExecute(GameThread gameThread)
		{
			if (isDrawing)
			{
				return;
			}
			// errorChangeField is checked before m_isChange, so a change thread that failed and
			// left m_isChange set still surfaces as an exception.
			if (errorChangeField)
			{
				throw new Exception();
			}
			if (m_isChange)
			{
				return;
			}

			//もし、ミニゲーム、スクリプトドーグがアクティブだったらSEを発生させない
			bool bMiniGame = false;
			if (dialog != null && dialog.isActive() && dialog.isScript())
			{
				bMiniGame = true;
			}

			if (!bMiniGame || MiniGame.isRunning())
			{
				AudioManager.CreateSE(-1);
			}

			// The id is one-based: reservedMasterFieldId 5 reads MASTER_FIELDS[4]. If that slot is
			// null the request is kept and retried next frame, and this frame runs normally.
			if (0 != reservedMasterFieldId)
			{
				// reserved field warp
				if (null != MasterData.MASTER_FIELDS[reservedMasterFieldId - 1])
				{
					FieldData.PLAYER_POSITION.mstFieldId = reservedMasterFieldId;
					reservedMasterFieldId = 0;

					masterField = MasterData.MASTER_FIELDS[(FieldData.PLAYER_POSITION.mstFieldId) - 1];
					// m_isChange is set before the thread starts, so the following frames return
					// early until changeFieldImp finishes and clears it.
					m_isChange = true;

					System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(changeField));
					thread.Start();

					return;
				}
			}


			try
			{
				// The pipeline runs under the graphics lock; the finally block unlocks it and
				// clears isDrawing even when a job throws, and job exceptions are only printed, so
				// the frame loop keeps going.
				gameThread.g.Lock();

				SmartphoneUIFlag.show(0);
				pipeline.onExecute(gameThread);
			}
			catch (Exception e)
			{
				e.printStackTrace();
			}
			finally
			{
				gameThread.g.unlock(true);
				isDrawing = false;
			}
		}

		/// <summary>
		/// Entry point of the field change thread; any exception sets errorChangeField for
		/// onExecute to raise.
		/// </summary>
		private void changeField()
		{
			try
			{
				changeFieldImp();
			}
			catch (Exception e)
			{
				e.printStackTrace();
				errorChangeField = true;
			}
		}

		/// <summary>
		/// Plain flag set and read through the two methods below; nothing in this class acts on it.
		/// </summary>
		private bool lockingControlFlag = false;

		public void setLockingControl(bool flag)
		{
			lockingControlFlag = flag;
		}

		public bool checkLockingControl()
		{
			return lockingControlFlag;
		}

		/// <summary>
		/// Runs on a background thread while onExecute skips frames. The order matters: route
		/// search and network traffic are drained before character and protocol state is cleared,
		/// the field is rebuilt by createField, and only then are the player, summons and camera
		/// placed on the new height map. m_isChange is cleared at the very end, which lets frames
		/// resume.
		/// </summary>
		private void changeFieldImp()
		{
			GuideArrow.Reset();

			Ellicia.gameThread.canvas.setSoftLabel(1, null);
			Ellicia.gameThread.canvas.setSoftLabel(2, null);

			errorChangeField = false;
			if (Ellicia.isSupportSD)
			{
				SDThread.sdResConnector.isStop = true;
			}

			GameThread.screenTransform.isTantReCalc = true;

			LoadDisplayThread.getInstance().setTips(Tips.getTips());
			LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
			LoadDisplayThread.getInstance().start();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(5);

			// The BGM switches right away; FieldData.PLAYER_POSITION.mstFieldId already holds the
			// new id from onExecute and is set again from masterField.
			bgm.change(masterField.bgmId);

			FieldData.PLAYER_POSITION.mstFieldId = masterField.id;

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(10);

			// マルチスレッドでコリジョン取得中にメモリを破棄するのを防止
			if (MainPlayerCharacter.navi != null)
			{
				// Unlike onDispose, each poll sets the abort flag to cut the running search short.
				while (MainPlayerCharacter.navi.checkRunningSearchThread())
				{
					MainPlayerCharacter.navi.setAbortFlag(true);
					Tools.trace("FieldScene:changeFieldImp() waiitng route search thread be finished");
					Tools_common.ThreadSleep(100);
				}

				//field切り替えに必要な自動移動のパス取得するスレッドの終了処理
				MainPlayerCharacter.navi.FieldChange();
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(15);

			// Waits until the TCP connector reports it has finished, merging periodicConnect every
			// 100 ms and once more after the loop; an exception from the sleep records the failure
			// and abandons the change with m_isChange still set.
			while (true)
			{
				if (NetworkThread.gameServerTCPConnector.isEnd())
				{
					break;
				}

				periodicConnect.merge();
				Thread.yield();
				try
				{
					Thread.sleep(100);
				}
				catch (Exception e)
				{
					e.printStackTrace();
					errorChangeField = true;
					return;
				}
			}

			periodicConnect.merge();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(20);

			// The network thread goes back to always-waiting mode for the rebuild, as in onCreate,
			// and is released after createField returns.
			httpThread.isAbsolutelyWaitingFlag = true;
			saveSDResource();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(22);

			// Target and action target are cleared before the list is emptied, so neither keeps
			// pointing at a character of the old field.
			target.character = null;
			pc.actionTarget = null;
			allCharacterList.clear();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(24);

			// The list is rebuilt with the player first, followed by every summoned monster, and
			// then unlocked.
			allCharacterList.add(pc);
			allCharacterList.isLock = false;
			pc.minionAbortAttacking(this);

			foreach (SummonedMonster summonMonster in listSummonedMonster)
			{
				allCharacterList.add(summonMonster);
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(26);

			// Condition 3 is the value set alongside DeadAction in onCreate; any other player
			// loses its current action, and one that is not mounting is set to condition 1.
			if (3 != (pc.condition))
			{
				pc.action = null;
				if (!pc.isMounting())
				{
					pc.condition = 1;
				}
			}

			// Character lists received for the old field are dropped.
			FieldPlayerProtocol.fieldPlayerList = null;
			FieldMonsterProtocol.fieldMonsterList = null;
			FieldMonsterProtocol.notExistMonsterList = null;
			FieldNPCProtocol.fieldNPCList = null;

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(28);

			fieldIcon.clear();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(30);

			// When old and new fields share systemPath, the Field object is kept and createField
			// reuses it with only a new master; otherwise it is disposed, createField builds a
			// fresh one, and the minimap is re-linked below.
			if (field.master.systemPath.Equals(masterField.systemPath))
			{
				fieldUI.miniMap.clear();
			}
			else
			{
				fieldUI.miniMap = null;
				field.dispose();
				field = null;
				Tools_common.SystemGCCollect();
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(50);

			field = createField(masterField);

			if (fieldUI.miniMap == null)
			{
				fieldUI.miniMap = field.miniMap;
			}


			// Event place request state is reset so that nothing is carried over from the old
			// field; fieldEvent.eventPlaces is cleared further down.
			httpThread.isAbsolutelyWaitingFlag = false;
			periodicConnect.eventPlaceReq.isRequested = false;
			periodicConnect.isEventPlaceUpdated = false;
			cleanDisplay.setColor(com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_R, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_G, com.garnorex.ellicia.config.FieldConfig.BACK_COLOR_B);

			if (isFieldWarp)
			{
				pc.setPosition(com.garnorex.ellicia.config.FieldConfig.START_POSITION_X, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Y, com.garnorex.ellicia.config.FieldConfig.START_POSITION_Z);
			}
			else
			{
				Tools.trace("in FieldScene");
				Tools.trace("FieldData.player_position.x=" + FieldData.PLAYER_POSITION.x);
				Tools.trace("FieldData.player_position.y=" + FieldData.PLAYER_POSITION.y);
				Tools.trace("FieldData.player_position.z=" + FieldData.PLAYER_POSITION.z);
				pc.setPosition(FieldData.PLAYER_POSITION.x, FieldData.PLAYER_POSITION.y, FieldData.PLAYER_POSITION.z);
				pc.degree = FieldData.PLAYER_POSITION.degree;
			}
			isFieldWarp = false;

			// Each summon is put at the player's position plus (0, 0, -0.1) rotated by the
			// player's heading, so all summons share one spot next to the player.
			for(int i=0;i<listSummonedMonster.Count;i++){
				listSummonedMonster[i].position.set(pc.position);
				Vector3D v3 = new Vector3D(0, 0, -0.1f);
				VectorUtil.rotate2D(v3, pc.degree);
				listSummonedMonster[i].position.add(v3);
			}

			pc.isMove = false;
			pc.keyMove = 0;
			pc.autoRunFlag = 1;

			fieldEvent.eventPlaces = null;

			fieldCamera.setBehind(field.hmap, pc);

			// The effect player is replaced rather than cleared, dropping every effect of the old
			// field, while sound effects are only cleared.
			effectPlayer.dispose();
			effectPlayer = null;
			Tools_common.SystemGCCollect();
			effectPlayer = new EffectPlayer();
			sePlayer.clear();

			if (false == SDResourceManager.getInstance().isMemory)
			{
				if ((Chat.isFilter(ChatLog.TYPE_SYSTEM)))
				{
					FieldData.CHAT.addLog(this, ChatLog.createMessageLog(null, "SDｶｰﾄﾞの空き容量が不足しているため、保存に失敗しました。", ChatLog.TYPE_SYSTEM));
				}
				SDResourceManager.getInstance().isMemory = true;
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(100);

			// Announces the entered field by name when system messages pass the chat filter.
			if (Chat.isFilter(ChatLog.TYPE_SYSTEM))
			{
				FieldData.CHAT.addLog(this, ChatLog.createMessageLog(null, masterField.name + "に入った", ChatLog.TYPE_SYSTEM));
			}

			// Same choice as in onCreate: fade in when there is no field script, or queue the
			// field's ScriptDialog.
			if (field.master.scriptPath == null)
			{
				displayFadeInOut.set(0, 0, 0, 0, 10);
			}
			else
			{
				ScriptDialog scriptDialog = new ScriptDialog(this, field.master.scriptPath, null);
				scriptDialog.create();
				dialog.add(scriptDialog);
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(100);
			LoadingScreen.Instance.WaitDrawPercent();

			LoadDisplayThread.getInstance().end();
			// Clearing m_isChange lets onExecute run the pipeline again from the next frame.
			m_isChange = false;
		}

		/// <summary>
		/// On SD-capable setups, waits for any running SD thread to terminate, then writes the
		/// resources queued in sdResConnector.saveList to the card and clears the list. Writing
		/// stops after a time budget of 8000 ms, but later entries are still walked so the progress
		/// bar reaches 100.
		/// </summary>
		private void saveSDResource()
		{
			if (Ellicia.isSupportSD)
			{
				if (sdThread != null)
				{
					while (true)
					{
						if (sdThread.isTerminated)
						{
							sdThread = null;
							break;
						}
						Thread.yield();
						try
						{
							Thread.sleep(100);
						}
						catch (Exception e)
						{
							e.printStackTrace();
						}
					}
				}

				if (null != SDThread.sdResConnector.saveList)
				{
					LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_SD_ACCESSING);
					LoadDisplayThread.getInstance().progressBarOn();

					// saveList is a linked list through next, counted first to scale the progress
					// bar: with 4 entries the bar shows 25, 50, 75 and 100.
					int count = 0;
					for (ResourceList resList = SDThread.sdResConnector.saveList; resList != null; resList = resList.next)
						count++;
					Tools.trace("write files to the sd-card:the number of files=" + count);
					long startTime = SystemTool.currentTimeMillis();
					int writeCount = 0;
					for (ResourceList resList = SDThread.sdResConnector.saveList; resList != null; resList = resList.next)
					{
						bool isExec;
						long time = SystemTool.currentTimeMillis() - startTime;
						// Once 8000 ms have passed since the first entry, the remaining files are
						// skipped but still counted.
						if (time < 8000)
						{
							isExec = true;
						}
						else
						{
							isExec = false;
							Tools.trace("spentTime=" + time);
							Tools.trace("skip writing the file to the sd-card. file=" + writeCount + "/" + count);
						}
						Tools.trace("writing file to the sd-card:file count=" + writeCount);
						writeCount++;
						LoadDisplayThread.getInstance().setProgressBar(100 * writeCount / count);
						// Only entries with more than one byte of data are written, and their id
						// is cleared whether the write ran or was skipped.
						if (resList.resource.data != null && 1 < resList.resource.data.Length)
						{
							if (isExec)
							{
								SDResourceManager.getInstance().OverwriteSave(resList.resource.id.ToString() + Extension.SD_DESIGN_FILE, resList.resource.zipData);
							}
							resList.resource.id = null;
						}
					}
					Tools.trace("all files are written to the sd-card");
					SDThread.sdResConnector.saveList = null;
					LoadDisplayThread.getInstance().progressBarOff();
					LoadDisplayThread.getInstance().setMessage(LoadDisplayThread.MES_NOW_LOADING);
				}
			}
		}

		/// <summary>
		/// Loads everything a field needs and returns the Field. It releases the references held
		/// for the previous field, fetches monster and NPC master data through connectMaster,
		/// gathers new references for those masters, and builds them in loadFieldData. Called from
		/// onCreate with this.field null, and from changeFieldImp, where this.field is non-null
		/// only when systemPath matched.
		/// </summary>
		private Field createField(MasterField mstField)
		{
			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(80);

			// フィールド遷移時にPlayerLoginBonusJobクラスフィールド情報を前のフィールドとキャラの位置を退避
			if (playerLoginBonusJob != null)
			{
				playerLoginBonusJob.moveToNewField(mstField.id);
			}

			Field field = null;

			// A new Field is created only when none is held; otherwise the held one is reused and
			// only its master is swapped.
			if (this.field == null)
			{
				field = new Field();
				Tools_common.SystemGCCollect();
				Tools_common.setNoGcPeriod(8000);
				field.create(mstField);
				Tools_common.endNoGcPeroid();
				Tools_common.SystemGCCollect();
			}
			else
			{
				field = this.field;
				field.master = mstField;
			}

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(85);

			int i;
			int j;

			// Releases each reference of the previous field by id (scripts by file name) before
			// new ones are requested, then empties the script container.
			if (DATA_FIGURES != null)
			{
				for (i = 0; i < DATA_FIGURES.Length; i++)
				{
					RefBaseContainer.figure.Out(DATA_FIGURES[i].id);
					DATA_FIGURES[i] = null;
				}
				DATA_FIGURES = null;
			}

			if (DATA_TEXTURES != null)
			{
				for (i = 0; i < DATA_TEXTURES.Length; i++)
				{
					RefBaseContainer.texture.Out(DATA_TEXTURES[i].id);
					DATA_TEXTURES[i] = null;
				}
				DATA_TEXTURES = null;
			}

			if (DATA_ATS != null)
			{
				for (i = 0; i < DATA_ATS.Length; i++)
				{
					RefBaseContainer.at.Out(DATA_ATS[i].id);
					DATA_ATS[i] = null;
				}
				DATA_ATS = null;
			}

			if (DATA_MTS != null)
			{
				for (i = 0; i < DATA_MTS.Length; i++)
				{
					RefBaseContainer.mt.Out(DATA_MTS[i].id);
					DATA_MTS[i] = null;
				}
				DATA_MTS = null;
			}

			if (DATA_SCRIPTS != null)
			{
				for (i = 0; i < DATA_SCRIPTS.Length; i++)
				{
					RefBaseContainer.script.Out(DATA_SCRIPTS[i].fileName);
					DATA_SCRIPTS[i] = null;
				}
				DATA_SCRIPTS = null;
			}

			if (FIELD_SCRIPT != null)
			{
				RefBaseContainer.script.Out(FIELD_SCRIPT.fileName);
				FIELD_SCRIPT = null;
			}

			RefBaseContainer.script.clearAll();

			// フィールドのロードバー
			LoadingScreen.Instance.SetPercent(90);

			// connectMaster refills the monster and NPC master tables before the loops below look
			// each id up through MasterData.
			connectMaster(mstField);

			int monsterCount;
			int npcCount;
			// Simple loading drops the setting1 share: with monsterCountSetting2 = 3 and
			// monsterCountSetting1 = 5, simple loading gathers the first 3 monster ids and normal
			// loading the first 8. NPCs follow the same rule.
			bool isSimpleLoad = (Configuration.ON == Configuration.getValue(Configuration.ID_SIMPLE_LOADING));
			for (monsterCount = 0; monsterCount < mstField.monsterCountSetting2 + (isSimpleLoad ? 0 : mstField.monsterCountSetting1); monsterCount++)
			{
				MasterMonster monster = MasterData.masterMonster(mstField.monsterIds[monsterCount]);
				for (i = 0; i < monster.mbacIds.Length; i++)
				{
					figureList.Add(RefBaseContainer.figure.get((monster.mbacIds[i]), RefBase.PRIORITY_FIELDDATA));
				}
				for (j = 0; j < monster.textureIds.Length; j++)
				{
					TextureList.Add(RefBaseContainer.texture.get((monster.textureIds[j]), RefBase.PRIORITY_FIELDDATA));
				}
				ATList.Add(RefBaseContainer.at.get((monster.mtraId), RefBase.PRIORITY_FIELDDATA));
				// An MT reference is taken only when traceId is non-zero, and a script only when
				// scriptFile is set.
				if (0 != ((monster.traceId).intValue()))
				{
					MTList.Add(RefBaseContainer.mt.get((monster.traceId), RefBase.PRIORITY_FIELDDATA));
				}
				if (null != monster.scriptFile)
				{
					RefScript script = RefBaseContainer.script.get(monster.scriptFile, RefBase.PRIORITY_FIELDDATA);
					script.fileName = monster.scriptFile;
					ScriptList.Add(script);
				}
			}
			for (npcCount = 0; npcCount < mstField.npcCountSetting2 + (isSimpleLoad ? 0 : mstField.npcCountSetting1); npcCount ++)
			{
				MasterMonster npc = MasterData.masterNPC(mstField.npcIds[npcCount]);
				for (i = 0; i < npc.mbacIds.Length; i++)
				{
					figureList.Add(RefBaseContainer.figure.get((npc.mbacIds[i]), RefBase.PRIORITY_FIELDDATA));
				}
				for (j = 0; j < npc.textureIds.Length; j++)
				{
					TextureList.Add(RefBaseContainer.texture.get((npc.textureIds[j]), RefBase.PRIORITY_FIELDDATA));
				}
				ATList.Add(RefBaseContainer.at.get((npc.mtraId), RefBase.PRIORITY_FIELDDATA));
				if (0 != ((npc.traceId).intValue()))
				{
					MTList.Add(RefBaseContainer.mt.get((npc.traceId), RefBase.PRIORITY_FIELDDATA));
				}
				if (null != npc.scriptFile)
				{
					RefScript script = RefBaseContainer.script.get(npc.scriptFile, RefBase.PRIORITY_FIELDDATA);
					script.fileName = npc.scriptFile;
					ScriptList.Add(script);
				}
			}
			// The gathered references become the static arrays that the next call releases, and
			// the scratch lists are emptied for reuse.
			DATA_FIGURES = figureList.ToArray();
			DATA_TEXTURES = TextureList.ToArray();
			DATA_ATS = ATList.ToArray();
			DATA_MTS = MTList.ToArray();
			DATA_SCRIPTS = ScriptList.ToArray();
			figureList.Clear();
			TextureList.Clear();
			ATList.Clear();
			MTList.Clear();
			ScriptList.Clear();
            if (null != field.master.scriptPath)
			{
				FIELD_SCRIPT = RefBaseContainer.script.get(field.master.scriptPath, RefBase.PRIORITY_SCRIPT);
				FIELD_SCRIPT.fileName = field.master.scriptPath;
			}

			// loadFieldData builds the references; connectedTime is then reset to the current
			// time.
			loadFieldData();
			NetworkThread.gameServerTCPConnector.connectedTime = SystemTool.currentTimeMillis();

			LoadingScreen.Instance.WaitDrawPercent();
			return field;
		}

		/// <summary>
		/// Builds every reference not yet created: the field script from the network, then figures,
		/// textures, ATs and MTs from the SD card or the network, then monster and NPC scripts from
		/// the network, while the load screen progress bar counts through all of them.
		/// </summary>
		private void loadFieldData()
		{
			NetworkResouceManager nrsManager = NetworkResouceManager.getInstance();
			SDResourceManager sdManager = null;
			if (Ellicia.isSupportSD)
			{
				sdManager = SDResourceManager.getInstance();
			}
			IDResource res;

			if (null != FIELD_SCRIPT && !FIELD_SCRIPT.isCreated)
			{
				res = nrsManager.loadResource(FIELD_SCRIPT.fileName, null);
				if (res != null)
				{
					FIELD_SCRIPT.create(res.data);
				}
			}
			// Progress runs over all five arrays: with 3 figures and 1 texture it shows 25, 50, 75
			// and 100. When the total is 0 no loop body runs, so the division is never reached.
			int loadCount = DATA_FIGURES.Length + DATA_TEXTURES.Length + DATA_ATS.Length + DATA_MTS.Length + DATA_SCRIPTS.Length;
			int progressCount = 0;
			LoadDisplayThread.getInstance().progressBarOn();

			for (int i = 0; i < DATA_FIGURES.Length; i++)
			{
				progressCount++;
				LoadDisplayThread.getInstance().setProgressBar(100 * progressCount / loadCount);
				// References already created are skipped but still advance the progress bar.
				if (DATA_FIGURES[i].isCreated)
				{
				}
				else
				{
					res = null;
					// The SD card copy is tried first, then the network, whose result is also
					// written to the card. Two attempts are made: if building from the SD copy
					// throws, the second attempt downloads; if the first download fails, the
					// second downloads again. A reference whose attempts all fail stays uncreated.
					if (null != sdManager)
					{
						res = sdManager.loadResource(DATA_FIGURES[i].id);
					}
					for (int j = 0; j < 2; j++)
					{
						if (null == res)
						{
							res = nrsManager.loadResource(DATA_FIGURES[i].id.ToString(), DATA_FIGURES[i].id);
							if (res != null && Ellicia.isSupportSD)
							{
								sdManager.OverwriteSave(DATA_FIGURES[i].id.ToString() + Extension.SD_DESIGN_FILE, res.zipData);
							}
						}
						if (null != res)
						{
							try
							{
								DATA_FIGURES[i].create(res.data);
							}
							catch (Exception)
							{
								res = null;
								continue;
							}
							break;
						}
					}
				}
			}

			for (int i = 0; i < DATA_TEXTURES.Length; i++)
			{
				progressCount++;
				LoadDisplayThread.getInstance().setProgressBar(100 * progressCount / loadCount);
				if (DATA_TEXTURES[i].isCreated)
				{
				}
				else
				{
					res = null;
					if (null != sdManager)
					{
						res = sdManager.loadResource(DATA_TEXTURES[i].id);
					}
					for (int j = 0; j < 2; j++)
					{
						if (null == res)
						{
							res = nrsManager.loadResource(DATA_TEXTURES[i].id.ToString(), DATA_TEXTURES[i].id);
							if (res != null && Ellicia.isSupportSD)
							{
								sdManager.OverwriteSave(DATA_TEXTURES[i].id.ToString() + Extension.SD_DESIGN_FILE, res.zipData);
							}
						}
						if (null != res)
						{
							try
							{
								DATA_TEXTURES[i].create(res.data);
								// A texture flagged isCrash counts as a failed build and takes the
								// same retry path.
								if (DATA_TEXTURES[i].texture.isCrash)
								{
									throw new Exception();
								}
							}
							catch (Exception)
							{
								res = null;
								continue;
							}
							break;
						}
					}
				}
			}
			for (int i = 0; i < DATA_ATS.Length; i++)
			{
				progressCount++;
				LoadDisplayThread.getInstance().setProgressBar(100 * progressCount / loadCount);
				if (DATA_ATS[i].isCreated)
				{
				}
				else
				{
					res = null;
					if (null != sdManager)
					{
						res = sdManager.loadResource(DATA_ATS[i].id);
					}
					for (int j = 0; j < 2; j++)
					{
						if (null == res)
						{
							res = nrsManager.loadResource(DATA_ATS[i].id.ToString(), DATA_ATS[i].id);
							if (res != null && Ellicia.isSupportSD)
							{
								sdManager.OverwriteSave(DATA_ATS[i].id.ToString() + Extension.SD_DESIGN_FILE, res.zipData);
							}
						}
						if (null != res)
						{
							try
							{
								DATA_ATS[i].create(res.data);
							}
							catch (Exception)
							{
								res = null;
								continue;
							}
							break;
						}
					}
				}
			}
			for (int i = 0; i < DATA_MTS.Length; i++)
			{
				progressCount++;
				LoadDisplayThread.getInstance().setProgressBar(100 * progressCount / loadCount);
				if (DATA_MTS[i].isCreated)
				{
				}
				else
				{
					res = null;
					if (null != sdManager)
					{
						res = sdManager.loadResource(DATA_MTS[i].id);
					}
					for (int j = 0; j < 2; j++)
					{
						if (null == res)
						{
							res = nrsManager.loadResource(DATA_MTS[i].id.ToString(), DATA_MTS[i].id);
							if (res != null && Ellicia.isSupportSD)
							{
								sdManager.OverwriteSave(DATA_MTS[i].id.ToString() + Extension.SD_DESIGN_FILE, res.zipData);
							}
						}
						if (null != res)
						{
							try
							{
								DATA_MTS[i].create(res.data);
							}
							catch (Exception)
							{
								res = null;
								continue;
							}
							break;
						}
					}
				}
			}
			// Scripts are read only from the network, with up to two attempts; a null result also
			// uses up an attempt.
			for (int i = 0; i < DATA_SCRIPTS.Length; i++)
			{
				progressCount++;
				LoadDisplayThread.getInstance().setProgressBar(100 * progressCount / loadCount);
				if (DATA_SCRIPTS[i].isCreated)
				{
					continue;
				}
				for (int j = 0; j < 2; j++)
				{
					res = nrsManager.loadResource(DATA_SCRIPTS[i].fileName, null);
					if (res != null)
					{
						try
						{
							DATA_SCRIPTS[i].create(res.data);
						}
						catch (Exception)
						{
							continue;
						}
						break;
					}
				}
			}
			LoadDisplayThread.getInstance().progressBarOff();
		}

		/// <summary>
		/// Replaces MASTER_MONSTERS and MASTER_NPCS with masters requested from the game server for
		/// this field's monsters, its NPCs and the player's current summons, blocking until every
		/// request that was sent has an answer.
		/// </summary>
		private void connectMaster(MasterField mstField)
		{
			MasterMonsterRequest message = null;
			int i;
			int j;
			int minionCount = pc.countMinion(this);
			int[] minionMonio = null;
			if (1 <= minionCount)
			{
				// Master ids of the first minionCount entries of listSummonedMonster.
				minionMonio = new int[minionCount];
				for (i = 0; i < minionCount; i++)
				{
					minionMonio[i] = listSummonedMonster.get(i).master.id;
				}
			}

			MasterData.MASTER_MONSTERS.clear();
			MasterData.MASTER_NPCS.clear();

			// Field monster ids come first and summon ids after: 4 field monsters and 2 summons
			// give 6 ids, with the summons at indices 4 and 5. A request is sent only when there
			// is at least one id.
			int[] mIds = new int[mstField.monsterIds.Length + minionCount];
			j = 0;
			for (i = 0; i < mstField.monsterIds.Length; i++)
			{
				mIds[j] = mstField.monsterIds[i];
				j++;
			}

			if (1 <= minionCount)
			{
				for (i = 0; i < minionCount; i++)
				{
					mIds[j] = minionMonio[i];
					j++;
				}
			}

			if (0 < j)
			{
				message = new MasterMonsterRequest();
				message.requestByIds(mIds);
				NetworkThread.gameServerTCPConnector.add(message);
			}

			MasterNPCRequest npcmsg = null;

			if (0 != mstField.npcIds.Length)
			{
				npcmsg = new MasterNPCRequest();
				npcmsg.requestByIds(mstField.npcIds);
				NetworkThread.gameServerTCPConnector.add(npcmsg);
			}

			// The network thread leaves always-waiting mode for the wait and returns to it
			// afterwards, the state createField is called in.
			httpThread.isAbsolutelyWaitingFlag = false;

			// Polls every 100 ms, merging periodicConnect, until each sent request has datas; a
			// request that was never sent counts as answered.
			while (true)
			{
				if ((null == message || null != message.datas) && (null == npcmsg || null != npcmsg.datas))
				{
					break;
				}
				periodicConnect.merge();
				Thread.yield();
				try
				{
					Thread.sleep(100);
				}
				catch (Exception e)
				{
					e.printStackTrace();
				}
			}

			periodicConnect.merge();

			httpThread.isAbsolutelyWaitingFlag = true;

			// Answers are stored keyed by their master id.
			if (null != message)
			{
				MasterMonster[] monsters = (MasterMonster[])((object)message.datas);
				for (i = 0; i < monsters.Length; i++)
				{
					MasterData.MASTER_MONSTERS.put(new Integer(monsters[i].id), monsters[i]);
				}
			}
			if (null != npcmsg)
			{
				MasterMonster[] npcs = (MasterMonster[])((object)npcmsg.datas);
				for (i = 0; i < npcs.Length; i++)
				{
					MasterData.MASTER_NPCS.put(new Integer(npcs[i].id), npcs[i]);
				}
			}
		}

		/// <summary>
		/// Disposes and drops the current field if one is held.
		/// </summary>
		public void disposeField()
		{
			if (field != null)
			{
				field.dispose();
				field = null;
			}
		}

		public void onPause()
		{
		}
	}

}
