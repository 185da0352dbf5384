using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog
{
	/// <summary>
	/// ダイアログ処理群
	/// </summary>
	public class DialogBox
	{
		/// <summary>
		/// ダイアログ
		/// </summary>
		private DialogBoxJob dialog;
		
		/// <summary>
		/// 最前面ダイアログ
		/// </summary>
		private DialogBoxJob frontDialog;
		
		/// <summary>
		/// ダイアログを作成します。
		/// </summary>
		public DialogBox()
		{
			// ダイアログ初期化
			this.dialog = null;
			
			// 最前面ダイアログ初期化
			this.frontDialog = null;
		}
		
		/// <summary>
		/// ダイアログを登録します。
		/// </summary>
		/// <param name="dialog">追加するダイアログ</param>
		public void add(DialogBoxJob dialog)
		{
			// 表示されているダイアログが無い場合
			if (this.dialog == null)
			{
				// 表示されているダイアログに登録
				this.dialog = dialog;
			}
			// 表示されているダイアログが有る場合
			else
			{
				// ダイアログ確認
				for (DialogBoxJob next = this.dialog; next != null; next = next.next)
				{
					// 次のダイアログが無ければ登録して終了
					if (next.next == null)
					{
						// add appends at the tail, so the new dialog only shows once every dialog
						// already queued has closed.
						next.next = dialog;
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// 次のダイアログを登録します。
		/// </summary>
		/// <param name="dialog">追加するダイアログ</param>
		public void addNext(DialogBoxJob dialog)
		{
			// 表示されているダイアログが無い場合
			if (this.dialog == null)
			{
				// 表示されているダイアログに登録
				this.dialog = dialog;
			}
			// 表示されているダイアログが有る場合
			else
			{
				// 表示されているダイアログの次に表示されるように登録
				dialog.next = this.dialog.next;
				// addNext inserts directly after the current dialog, so it shows next, ahead of
				// any others already queued.
				this.dialog.next = dialog;
			}
		}
		
		/// <summary>
		/// 最前面でダイアログを登録します。
		/// </summary>
		/// <param name="dialog">追加するダイアログ</param>
		public void addFront(DialogBoxJob dialog)
		{
			// 最前面ダイアログに登録
			frontDialog = dialog;
		}
		
		/// <summary>
		/// 操作を行います。
		/// </summary>
		public void control()
		{
			// ダイアログが表示されている場合
			if (isActive())
			{
				// 操作
				dialog.control();
			}
			
			// ダイアログが表示されていない場合
			if (isActive() && !dialog.isActive)
			{
				// 登録解除
				DialogBoxJob backup = dialog;
				// A dialog that has cleared isActive is removed here, on the control call after
				// the one that closed it; the next dialog starts on the following frame.
				dialog = dialog.next;
				
				// 画像未作成ﾀｲﾌﾟの場合
				if (!backup.isCreateImage)
				{
					// 画像を破棄する
					backup.disposeImage();
				}
				
				// 破棄
				backup.dispose();

				// ガベージを実行
				Tools_common.SystemGCCollect();
			}
			
			// 最前面ダイアログがある場合
			if (frontDialog != null)
			{
				// 表示中のダイアログの画像を破棄
				if (isActive())
				{
					// 画像未作成ﾀｲﾌﾟの場合
					if (!dialog.isCreateImage)
					{
						// 画像を破棄する
						dialog.disposeImage();
					}
				}
				
				// 最初のダイアログに登録
				frontDialog.next = dialog;
				// The front dialog goes ahead of the current one. Only one can wait per frame: a
				// second addFront before control replaces the first one without disposing it.
				dialog = frontDialog;
				
				// 最前面ダイアログを空にする
				frontDialog = null;
			}
		}
		
		/// <summary>
		/// 描画を行います。
		/// </summary>
		/// <param name="g">graphicsｸﾗｽ</param>
		public void draw(Graphics g)
		{
			// ダイアログが表示されている場合
			if (isActive())
			{
				// イメージが作られてなければ作成
				if (dialog.isCreateImage)
				{
					// isCreateImage true means draw builds the images on every draw call. For such
					// a dialog, control therefore does not call disposeImage when it is removed or
					// pushed back.
					dialog.createImage();
				}
				
				// 描画
				dialog.draw(g);
			}
		}
		
		/// <summary>
		/// ソフトラベルの設定を行います。
		/// </summary>
		/// <param name="canvas">キャンバスのインスタンス</param>
		public void setSoftLabel(Canvas canvas)
		{
			// ソフトラベルの設定
			if (dialog != null)
			{
				dialog.setSoftLabel(canvas);
			}
		}
		
		/// <summary>
		/// 描画可能かどうかを返します。
		/// </summary>
		/// <returns>描画可能かどうか</returns>
		public bool isActive()
		{
			// ダイアログが有るかどうか
			if (dialog != null)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// 画面全体を覆う形態のダイアログかどうか
		/// </summary>
		/// <returns>画面全体を覆う形態のダイアログかどうか</returns>
		public bool isFullScreen()
		{
			// False whenever there is no dialog, so callers do not need to check isActive first.
			return isActive() && dialog.isFullScreen;
		}
		
		/// <summary>
		/// 次のダイアログ処理を残して終了させます。
		/// </summary>
		public void clear()
		{
			// ダイアログ処理が無ければ終了
			if (dialog != null)
			{
				DialogBoxJob next = null;
				
				// ダイアログ終了
				for (DialogBoxJob job = dialog; job != null; job = next)
				{
					// next is read before dispose, so each job's link is captured before the job
					// itself is disposed.
					next = job.next;
					job.dispose();
					
					if (next == null)
					{
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// ダイアログ処理を終了させます。
		/// </summary>
		public void closeAll()
		{
			// ダイアログ処理が無ければ終了
			if (dialog != null)
			{
				// Unlike clear, closeAll also drops the dialog reference, so isActive returns
				// false afterwards.
				DialogBoxJob next = null;
				
				// ダイアログ終了
				for (DialogBoxJob job = dialog; job != null; job = next)
				{
					next = job.next;
					job.dispose();
					job = null;
					
					if (next == null)
					{
						break;
					}
				}
			}
			
			// クラス初期化
			dialog = null;
		}
		
		/// <summary>
		/// スクリプトダイアログかどうか
		/// </summary>
		/// <returns>スクリプトダイアログかどうか</returns>
		public bool isScript()
		{
			// ダイアログが無ければ終了
			if (dialog != null)
			{
				// ダイアログチェック
				for (DialogBoxJob job = dialog; job != null; job = job.next)
				{
					// スクリプトダイアログ
					if (job is ScriptDialog)
					{
						// The whole queue is searched, not just the current dialog, so a waiting
						// script dialog also counts.
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// スクリプトダイアログインスタンスを返します。
		/// </summary>
		/// <returns>スクリプトダイアログインスタンス</returns>
		public ScriptDialog getScriptDialogInstance()
		{
			// ダイアログが無ければ終了
			if (dialog != null)
			{
				// ダイアログチェック
				for (DialogBoxJob job = dialog; job != null; job = job.next)
				{
					// スクリプトダイアログ
					if (job is ScriptDialog)
					{
						// スクリプトダイアログ返還
						return (ScriptDialog) job;
					}
				}
			}
			
			return null;
		}
	}
}
