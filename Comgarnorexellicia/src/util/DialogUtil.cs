namespace com.garnorex.ellicia.util {
    using System;
    using com.tordetra.ui;

    /// <summary>
    /// ダイアログ用の処理です。
    /// </summary>
    public abstract class DialogUtil {
        protected DialogUtil() {
        }

        /// <summary>
        /// ダイアログを表示します。
        /// </summary>
        /// <param name="dialog">Dialog</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        private static int show(Dialog dialog, string text) {
            dialog.setText(text);
            return dialog.show();
        }

        /// <summary>
        /// エラーダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showError(string title, string text) {
            Tools.trace("DialogUtil.showError() is called");
            Tools.trace("(" + title + ") " + text);
            // The number passed to Dialog selects the dialog type; each public method here always
            // uses one fixed number.
            return show(new Dialog(1, title), text);
        }

        /// <summary>
        /// エラーダイアログを表示します。iPhone用
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showErroriPhone(string title, string text) {
            Tools.trace("DialogUtil.showError() is called");
            Tools.trace("(" + title + ") " + text);
            // Same as showError except for the Dialog type number, which is 8 here.
            return show(new Dialog(8, title), text);
        }

        /// <summary>
        /// 情報ダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showInfo(string title, string text) {
            return show(new Dialog(2, title), text);
        }
       
        /// <summary>
        /// 警告ダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showWarning(string title, string text) {
            return show(new Dialog(3, title), text);
        }

        /// <summary>
        /// はい／いいえダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showYesNo(string title, string text) {
            return show(new Dialog(4, title), text);
        }

        /// <summary>
        /// はい／いいえ／やめるダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showYesNoCancel(string title, string text) {
            return show(new Dialog(5, title), text);
        }

        /// <summary>
        /// 警告(WEB)ダイアログを表示します。
        /// </summary>
        /// <param name="title">String</param>
        /// <param name="text">String</param>
        /// <returns>int</returns>
        public static int showAlertWeb(string title, string text) {
            Tools.trace("DialogUtil.showAlertWeb() is called");
            Tools.trace("(" + title + ") " + text);
            // Traces title and text before showing, like showError.
            return show(new Dialog(7, title), text);
        }
    }
}
