using com.garnorex.ellicia.configuration;
using com.tordetra.ui;

namespace com.garnorex.ellicia.ui.dialog
{
	/// <summary>
	/// 表示系のコンフィグ設定ダイアログ
	/// </summary>
	public class ConfigSetDialog : DialogYesNoCancel
	{
		/// <summary>
		/// 設定するパラメータ群
		/// </summary>
		private ConfigurationParameter[] setParams;
		
		/// <summary>
		/// 作成を行います。
		/// </summary>
		/// <param name="setParams">設定するパラメータ群</param>
		/// <param name="typeName">設定内容の名称</param>
		public void create(ConfigurationParameter[] setParams, string typeName)
		{
			// 確認文言
			base.create(typeName + "に設定しますか？");
			
			// 代入
			this.setParams = setParams;
		}
		
		/// <summary>
		/// Yesが押された時の処理を行います。
		/// </summary>
		public override void yes()
		{
			//　設定
			Configuration.set(setParams);
			
			// 閉じる
			isActive = false;
		}
	}
}
