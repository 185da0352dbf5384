/*
 * The constructor replaces the shared GLView1.mDialog with an AndroidDialog built from the title
 * and flag, with empty text. setText updates whichever dialog GLView1.mDialog holds and does
 * nothing while it is null.
 */
using com.garnorex.android;
using com.garnorex.ellicia;

namespace com.tordetra.ui {
	public class Dialog {
		public const int DIALOG_ERROR  = 1;
		public const int DIALOG_INFO   = 2;
		public const int DIALOG_WARNING = 3;
		public const int DIALOG_YESNO = 4;
		public const int DIALOG_YESNOCANCEL = 5;
		public const int BUTTON_YES = 6;
		public const int DIALOG_WEBCANCEL = 7;
		public const int DIALOG_ERROR_iPhone = 8;
		
		public Dialog(int flag, string title) {
			GLView1.mDialog = new AndroidDialog(title, "", flag);
		}
		
		public void setText(string text) {
			if (GLView1.mDialog != null) {
				GLView1.mDialog.setText(text);
			}
		}
		
		/********************** 以下未対応 *************************/
		public int show() { return 0; }
	}

}

/*-- End of File --*/
