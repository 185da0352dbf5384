/*
 * Runs the character-selection screen. onCreate builds a static field once, fetches the account's
 * characters from the game server, loads each character's hair and face models and textures,
 * places up to three stand positions, and assembles a Pipline of clear, update, view, menu and BGM
 * stages. onExecute runs that pipeline each frame under the graphics lock, or sends the game back
 * to TitleScene if no characters were fetched. onDispose releases members, keeping the static
 * field unless the next scene is FieldScene or TitleScene.
 */
using com.tordetra.ui;
using com.tordetra.ui.util3d;
using com.garnorex.ellicia.character;
using com.garnorex.ellicia.config;
using com.garnorex.ellicia.@field;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.framework.job.characterselect;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.media.reference;
using com.garnorex.ellicia.media.sd;
using com.garnorex.ellicia.network;
using com.garnorex.ellicia.network.model;
using com.garnorex.ellicia.network.protocol.request;
using com.garnorex.ellicia.camera;
using com.garnorex.ellicia.master;
using com.garnorex.ellicia.ui;
using com.garnorex.ellicia.util;

namespace com.garnorex.ellicia.framework.scene
{
	public class CharacterSelectScene : Scene
	{
		public static int MASTER_FIELD_ID = 17;
		/// <summary>
		/// Sizes basePositions and drawCharacters; it does not depend on how many characters the
		/// server returns.
		/// </summary>
		public static int CHARACTER_MAX = 3;
		/// <summary>
		/// onExecute returns early while this is true and resets it to false after each run.
		/// </summary>
		private bool isDrawing;
		public CharacterSelectMenu sMenu;
		public AccountPlayer[] accPlayer;
		public OtherPlayerCharacter[] drawCharacters;
		public Vector3D[] basePositions;
		public Vector3D centerPoint;
		public global::com.garnorex.ellicia.camera.Camera camera;
		/// <summary>
		/// Static, so a built field outlives this scene instance; onCreate builds it only when
		/// null, and onDispose or disposeField release it.
		/// </summary>
		public static global::com.garnorex.ellicia.field.Field field;
		public BGM bgm;
		private Pipline pipline;
		/// <summary>
		/// Static so the references taken in one loadModel call can be released at the start of the
		/// next; character i uses slot 2i for hair and 2i+1 for face.
		/// </summary>
		private static RefMbac[] DATA_MBACS;
		private static RefTexture[] DATA_TEXTURES;
		
		public CharacterSelectScene()
			: base()
		{
			SystemTool.println("CharacterSelectScene()");
			isDrawing = false;
		}
		
		public void onCreate()
		{
			GLView1.mResumePoint = 2;
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_CHARACTER_SELECT);
			GameServerHttpConnector Conn = new GameServerHttpConnector(NetworkConfig.GAME_SERVER);

			if (field == null) {
				Tools_common.timeMeasurerStart("creating field");
				// Field creation runs inside a no-GC period, and a collection is forced once the
				// period ends.
				Tools_common.setNoGcPeriod(8000);
				field = new global::com.garnorex.ellicia.field.Field();
				// Master ids are 1-based, so the entry is read at index MASTER_FIELD_ID - 1.
				field.create(global::com.garnorex.ellicia.master.MasterData.MASTER_FIELDS[CharacterSelectScene.MASTER_FIELD_ID - 1]);
				Tools_common.endNoGcPeroid();
				Tools_common.SystemGCCollect();
				Tools_common.timeMeasurerStop();
			}
			
			LoadingScreen.Instance.SetPercent(95);

			Tools_common.timeMeasurerStart("getting character data");

			// キャラクター情報の取得に成功するまで再送
			for (int retry = 0; retry < 5; retry++) {
				ACCOUNTPlayerRequest apr = new ACCOUNTPlayerRequest(1);
				Conn.add(apr);
				Conn.request(false);
			
				if (apr.datas != null) {
					accPlayer = (AccountPlayer[])apr.datas;
					
					// The saved character count is written only when it differs from what the
					// server returned.
					if(Setting.characterNum != accPlayer.Length){
						Setting.characterNum = accPlayer.Length;
						Setting.save();
					}
					
					break;
				} else {
					Tools_common.ThreadSleep(500);
				}
			}
			Tools_common.timeMeasurerStop();

			// Returning here leaves pipline unbuilt; onExecute checks accPlayer first, so it takes
			// the error path instead of running the pipeline.
			if (accPlayer == null) {
				return;
			}
			
			Tools_common.timeMeasurerStart("loading modeldata");

			if (!loadModel()) {
				// Clearing accPlayer routes a model-loading failure to the same error path in
				// onExecute.
				accPlayer = null;
				return;
			}
			Tools_common.timeMeasurerStop();

			// 内部パラメータ作成	
			Tools_common.timeMeasurerStart("setting position of the player characters");
			centerPoint = new Vector3D(FieldConfig.START_POSITION_X, FieldConfig.START_POSITION_Y, FieldConfig.START_POSITION_Z + 0.6f);

			basePositions = new Vector3D[CHARACTER_MAX];
			// Offsets run -1.5, 0 and +1.5 on X from centerPoint, and every position sits 4.0
			// lower on Z, so the three characters stand in a row.
			float minusXPos = -1.5f;
			for (int i = 0; i < CHARACTER_MAX; i++) {
				basePositions[i] = new Vector3D(centerPoint.getX() + minusXPos, centerPoint.getY(), centerPoint.getZ() - 4.0f);
				minusXPos += 1.5f;
			}
			Tools_common.timeMeasurerStop();

			// クラス生成
			Tools_common.timeMeasurerStart("new instances");
			drawCharacters = new OtherPlayerCharacter[CHARACTER_MAX];
			sMenu = new CharacterSelectMenu(this);
			sMenu.create();
			this.camera = new com.garnorex.ellicia.camera.Camera();
			bgm = new BGM();
			bgm.create(TitleScene.TITLE_BGM);
			Tools_common.timeMeasurerStop();

			Tools_common.timeMeasurerStart("create pipe lines of CharacterSelectScene");
			// パイプライン
			pipline = new Pipline();
			// The CleanDisplay stage comes first and the update stages precede the views; views
			// receive camera.viewTransform at construction, so the camera must already exist.
			pipline.add(new CleanDisplay(Graphics.getColorOfRGB(FieldConfig.BACK_COLOR_R, FieldConfig.BACK_COLOR_G, FieldConfig.BACK_COLOR_B)));

			// Update
			pipline.add(new SkydomeUpdate());
			pipline.add(new BLandsUpdate());
			pipline.add(new PlayerCharactersUpdate(this));
			pipline.add(new FLandsUpdate());
			pipline.add(new CameraUpdate(this));

			// View
			pipline.add(new SkydomeView(this.camera.viewTransform));
			pipline.add(new BLandsView(this.camera.viewTransform));
			pipline.add(new PlayerCharactersView(this));
			pipline.add(new FLandsView(this.camera.viewTransform));
			pipline.add(new ShadowView(this));
			// The 3D flush follows all 3D views, and the menu control and view run after it.
			pipline.add(new G3DFlush());
			pipline.add(new CharacterSelectMenuControl(this));
			pipline.add(new CharacterSelectMenuView(this));
			pipline.add(new BGMControl(this));

			Tools_common.timeMeasurerStop();

			LoadingScreen.Instance.SetPercent(100);
			LoadingScreen.Instance.WaitDrawPercent();
			
			// Ends the loading display that onDispose of the previous scene started.
			LoadDisplayThread.getInstance().end();
		}
		
		public void onExecute(GameThread gt)
		{
			if (accPlayer == null) {
				// Shows the connection-failure dialog and reserves TitleScene as the next scene.
				DialogUtil.showError("Error", "接続に失敗しました。");
				Ellicia.gameThread.reserveScene = new TitleScene();
				return;
			}
			
			if (isDrawing) {
				return;
			}
			try {
				// The finally block always unlocks and resets isDrawing, even when a stage throws;
				// the exception is only printed.
				gt.g.Lock();
				pipline.onExecute(gt);

                SmartphoneUIFlag.show(0);
			} 
			catch (System.Exception e) {
				ExMethod.printStackTrace(e);
			}
			finally {
				gt.g.unlock(true);
				isDrawing = false;
			}
		}
		
		public void onDispose()
		{
			// Starts the loading display with tips for whichever scene comes next.
			LoadDisplayThread.getInstance().setTips(Tips.getTips());
			LoadDisplayThread.getInstance().start();

			Ellicia.gameThread.canvas.setSoftLabel(1, null);
			Ellicia.gameThread.canvas.setSoftLabel(2, null);
			
			// クラス破棄
			if(sMenu!=null){
				sMenu.dispose();
				sMenu = null;
				Tools_common.SystemGCCollect();
			}
			
			if(this.camera!=null){
				this.camera = null;
				Tools_common.SystemGCCollect();
			}

			// For any other next scene the static field is kept, so the next onCreate reuses it
			// without rebuilding.
			if (Ellicia.gameThread.reserveScene is FieldScene || Ellicia.gameThread.reserveScene is TitleScene) {
				if (field != null) {
					field.dispose();
					field = null;
					Tools_common.SystemGCCollect();							
				}
			}
			
			if(drawCharacters!=null){
				for (int i = 0; i < this.drawCharacters.Length; i++) {
					this.drawCharacters[i] = null;
					Tools_common.SystemGCCollect();
				}
				drawCharacters = null;
				Tools_common.SystemGCCollect();
			}
			
			centerPoint = null;
	
			if(basePositions!=null){
				for (int i = 0; i < this.basePositions.Length; i++) {
					this.basePositions[i] = null;
				}
				basePositions = null;
				Tools_common.SystemGCCollect();
			}
			
			
			if (bgm != null) {
				bgm.dispose();
				bgm = null;
				Tools_common.SystemGCCollect();
			}
			
			if(pipline != null){
				pipline.dispose();
				pipline = null;
				Tools_common.SystemGCCollect();
			}
		}
			
		/// <summary>
		/// Returns false if any model or texture could not be loaded; loading still continues for
		/// the remaining entries, and failed ones stay uncreated.
		/// </summary>
		private bool loadModel()
		{
			NetworkResouceManager netManager = NetworkResouceManager.getInstance();
			SDResourceManager sdManager = null;
			if (Ellicia.isSupportSD) {
				sdManager = SDResourceManager.getInstance();
			}
			
			if (DATA_MBACS != null) {
				for (int i = 0; i < DATA_MBACS.Length; i++) {
					// Hands back the previous call's references by id before new ones are taken.
					RefBaseContainer.mbac.Out(DATA_MBACS[i].id);
					DATA_MBACS[i] = null;
				}
				DATA_MBACS = null;
			}
			if (DATA_TEXTURES != null) {
				for (int i = 0; i < DATA_TEXTURES.Length; i++) {
					RefBaseContainer.texture.Out(DATA_TEXTURES[i].id);
					DATA_TEXTURES[i] = null;
				}
				DATA_TEXTURES = null;
			}

			// 顔、髪型は各キャラクタ毎にサーバから送られてくるので、テーブルを決める
			DATA_MBACS = new RefMbac[accPlayer.Length * 2];
			DATA_TEXTURES = new RefTexture[accPlayer.Length * 2];
			
			for (int i = 0; i < accPlayer.Length; i++)
			{
				// Hair, hair colour and face ids are 1-based, so each master table is read at id -
				// 1.
				DATA_MBACS[i * 2] = RefBaseContainer.mbac.get(MasterData.MASTER_HAIRS[accPlayer[i].hairId - 1].modelFileId, RefBase.PRIORITY_MODEL);
				DATA_TEXTURES[i * 2] = RefBaseContainer.texture.get(MasterData.MASTER_HAIR_COLORS[accPlayer[i].hairColorId - 1].textureFileId, RefBase.PRIORITY_MODEL);
				DATA_MBACS[i * 2 + 1] = RefBaseContainer.mbac.get(MasterData.MASTER_FACES[accPlayer[i].faceId - 1].modelFileId, RefBase.PRIORITY_MODEL);
				DATA_TEXTURES[i * 2 + 1] = RefBaseContainer.texture.get(MasterData.MASTER_FACES[accPlayer[i].faceId - 1].textureFileId, RefBase.PRIORITY_MODEL);
			}
			
			bool result = true; 
			for (int i = 0; i < DATA_MBACS.Length; i++) {
				// Entries already created in the shared container are skipped; the rest try the SD
				// manager first when SD is supported, then the network up to five times with no
				// pause.
				if (!DATA_MBACS[i].isCreated) {
					IDResource res = null;
					if (sdManager != null) {
						res = sdManager.loadResource(DATA_MBACS[i].id);
					}
					
					if (res == null) {
						for (int retry = 0; retry < 5; retry++) {
							res = netManager.loadResource(DATA_MBACS[i].id.ToString(), DATA_MBACS[i].id);
							if (res != null) {
								break;
							}
						}
					}

					if (res == null) {
						// Marks failure but keeps going, so one missing model does not stop the
						// others from loading.
						result = false;
					}
					else {
						DATA_MBACS[i].create(res.data);
					}
				}
			}

			for (int i = 0; i < DATA_TEXTURES.Length; i++) {
				if (!DATA_TEXTURES[i].isCreated) {
					IDResource res = null;
					if (sdManager != null) {
						res = sdManager.loadResource(DATA_TEXTURES[i].id);
					}
					
					if (res == null) {
						for (int retry = 0; retry < 5; retry++) {
							res = netManager.loadResource(DATA_TEXTURES[i].id.ToString(), DATA_TEXTURES[i].id);
							if (res != null) {
								break;
							}
						}
					}

					if (res == null) {
						result = false;
					}
					else {
						DATA_TEXTURES[i].create(res.data);
					}
				}
			}
			
			return result;
		}
		
		/**
		 * フィールドを破棄する
		 * */
		public void disposeField()
		{
			if (field != null) {
				field.dispose();
				field = null;
			}
		}
		
		/// <summary>
		/// Returns the static field shared by all instances of this scene.
		/// </summary>
		public global::com.garnorex.ellicia.field.Field getField()
		{
			return field;
		}

		public void onPause ()
		{
			// 何もしない
		}
	}
}
