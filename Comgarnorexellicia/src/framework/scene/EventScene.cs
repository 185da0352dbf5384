/*
 * Provides a scene with a dialog box and an initially empty Pipline, which onExecute runs under
 * the graphics lock each frame. The field and bgm start null; onDispose disposes only the
 * pipeline, and only disposeField releases the field.
 */
using com.garnorex.ellicia.@field;
using com.garnorex.ellicia.framework.job;
using com.garnorex.ellicia.media;
using com.garnorex.ellicia.ui.dialog;


namespace com.garnorex.ellicia.framework.scene
{
	/**
	 * EventSceneクラスは、ビューフラスタムの外や、別のロードが発生する演出を行うためにある。
	 * */
	public class EventScene : Scene
	{
		private bool isDrawing;
		public DialogBox dialog;
		/// <summary>
		/// Not released by onDispose; disposeField must be called to dispose it.
		/// </summary>
		public global::com.garnorex.ellicia.field.Field field;
		public BGM bgm;
		public SEPlayer sePlayer;
		private Pipline pipline;
		
		public EventScene()
			: base()
		{
			isDrawing = false;
			this.field = null;
			this.bgm = null;
		}
		
		public void onCreate()
		{
			ErrorCode.setCodeScene(ErrorCode.CODE_SCENE_EVENT);
			
			this.dialog = new DialogBox();

			// パイプライン
			this.pipline = new Pipline();
		}
		
		public void onDispose()
		{
			// クラス破棄
			this.pipline.dispose();
			this.pipline = null;
			Tools_common.SystemGCCollect();
		}

		public void onExecute(GameThread gt)
		{
			if (this.isDrawing) {
				return;
			}
			try {
				// The finally block unlocks and resets isDrawing even when a stage throws; the
				// exception is only printed.
				gt.g.Lock();
				
				pipline.onExecute(gt);
			} 
			catch (System.Exception e) {
				ExMethod.printStackTrace(e);
			}
			finally {
				gt.g.unlock(true);
				this.isDrawing = false;
			}
		}
		
		/**
		 * フィールドを破棄する
		 * */
		public void disposeField()
		{
			if (this.field != null) {
				this.field.dispose();
				this.field = null;
			}
		}
		
		public void onPause() 
		{
		}

	}
}
