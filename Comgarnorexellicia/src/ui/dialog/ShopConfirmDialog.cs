/*
 * When yes is chosen, reserves the web view scene, sets the return-from-shop flag and closes.
 */
using com.garnorex.ellicia;
using com.tordetra.ui;
namespace com.garnorex.ellicia.ui.dialog
{
	public class ShopConfirmDialog : DialogYesNoCancel
	{
		public override void yes()
		{
			Ellicia.gameThread.reserveScene = new WebViewScene();
			Global.returnToGameFromShopFlag = true;
			this.isActive = false;
		}
	}
}
