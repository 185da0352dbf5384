using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog
{
	/// <summary>
	/// ダイアログの処理クラス
	/// </summary>
	public abstract class DialogBoxJob
	{
		/// <summary>
		/// ダイアログ作成フラグ
		/// </summary>
		public bool isCreateImage;
		
		/// <summary>
		/// 処理フラグ
		/// </summary>
		public bool isActive;
		
		/// <summary>
		/// 全画面ダイアログ種別
		/// </summary>
		public bool isFullScreen;
		
		/// <summary>
		/// キーフラグ
		/// </summary>
		public bool isKeyFlg;
		
		/// <summary>
		/// 次のダイアログ処理
		/// </summary>
		public DialogBoxJob next;
		
		/// <summary>
		/// ダイアログ作成フラグを初期化する
		/// </summary>
		public DialogBoxJob()
		{
			// With these defaults a new dialog is active, has its images built when drawn, is not
			// full screen, and is not linked to any other dialog.
			isCreateImage	= true;
			isActive		= true;
			isFullScreen	= false;
			isKeyFlg		= false;
			next			= null;
		}
		
		/// <summary>
		/// イメージを作成します。
		/// </summary>
		public abstract void createImage();
		
		/// <summary>
		/// 破棄を行います。
		/// </summary>
		public abstract void dispose();
		
		/// <summary>
		/// 画像を破棄します。
		/// </summary>
		public abstract void disposeImage();
		
		/// <summary>
		/// 操作を行います。
		/// </summary>
		public abstract void control();
		
		/// <summary>
		/// 描画を行います。
		/// </summary>
		/// <param name="g">graphicsｸﾗｽ</param>
		public abstract void draw(Graphics g);
		
		/// <summary>
		/// ソフトラベルを設定します。
		/// </summary>
		/// <param name="canvas">ソフトラベルを設定するキャンバス</param>
		public virtual void setSoftLabel(Canvas canvas)
		{
			// クリアする
			canvas.setSoftLabel(1, null);
			// By default both soft labels are cleared; a subclass overrides this to show its own
			// labels.
			canvas.setSoftLabel(2, null);
		}
	}
}
