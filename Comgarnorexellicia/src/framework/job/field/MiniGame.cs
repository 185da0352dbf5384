/*
 * Keeps the field minigame state in static fields, so the scene passed to the latest constructor
 * is shared by every static call. StartRoulette builds a roulette on that scene and adds it in
 * front of the scene's dialogs, onExecute drives it each frame, and dispose deactivates it,
 * deletes all script objects and images and calls Tools_common.SystemGCCollect. A constructor must
 * run before StartRoulette, which reads field_scene.
 */
using com.garnorex.ellicia.framework.scene;
using com.garnorex.ellicia.MiniGame;
using com.garnorex.ellicia;

namespace com.garnorex.ellicia.framework.job.field
{
	//ミニゲームJOB
	public class MiniGame : Job
	{
		public string errorName()
		{
			return "MiniGame";
		}
		
		//本JOB
		static public bool finishFlg;
		static public com.garnorex.ellicia.framework.scene.FieldScene field_scene;
		
		//ミニゲーム用
		public static com.garnorex.ellicia.MiniGame.Roulette roulette;
		
		//--------------------------------------------------
		//!@brief コンストラクタ
		//--------------------------------------------------
		public MiniGame(com.garnorex.ellicia.framework.scene.FieldScene fs)
		{
			field_scene = fs;
			// finishFlg is true while no minigame is under way; StartRoulette clears it and
			// dispose sets it again.
			finishFlg = true;
		}

		//--------------------------------------------------
		//!@brief ルーレット起動
		//--------------------------------------------------
		static public void StartRoulette()
		{
			finishFlg = false;
			roulette = new com.garnorex.ellicia.MiniGame.Roulette(field_scene);
			field_scene.dialog.addFront(roulette);
		}

		//--------------------------------------------------
		//!@brief 解放
		//--------------------------------------------------
		static public void dispose()
		{
			if (roulette != null)
			{
				roulette.isActive = false;
			}
			roulette = null;
			finishFlg = true;
			
			GameThread.mScriptObjManager.deleteAllObj();
			GameThread.mScriptObjManager.deleteAllImage();
			Tools_common.SystemGCCollect();
		}
		
		//--------------------------------------------------
		//!@brief 更新
		//--------------------------------------------------
		public bool onExecute(GameThread gt)
		{
			//ルーレット
			if (roulette != null) { roulette.Execute(gt);}
			return true;
		}
		
		//--------------------------------------------------
		//!@brief ミニゲーム起動チェック
		//--------------------------------------------------
		static public bool isRunning()
		{
			// Running is judged only by roulette being non-null, not by finishFlg or the
			// roulette's isActive flag.
			if (roulette != null) { return true; }

			return false;
		}
	}
}
