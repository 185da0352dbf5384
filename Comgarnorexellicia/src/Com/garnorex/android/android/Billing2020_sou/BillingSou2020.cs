using System;
using System.Collections.Generic;
using Thread = System.Threading.Thread;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;

namespace com.garnorex.android.android.Billing2020_sou
{
	/// <summary>
	/// The game's window onto Google Play billing. CommonInitialize initializes it at start-up, the
	/// shop page's "garnorexpayment:" link starts a purchase through it, and it is the listener
	/// AndroidGooglePurchase reports to.
	/// </summary>
	public class BillingSou2020 : IPurchaseListener
	{
		//ショップページからの購入リンク
		private const String PAYMENT_SCHEME							= "garnorexpayment:";
		//レシート登録WebAPI
		private const String RECEIPT_CHECK_API						= "/api/coinRegisterV3";
		//WebAPI再送数
		private const int MaxRetry									= 3;
		//商品情報の取得待ち(ミリ秒)
		private const int PRODUCT_WAIT_TIME							= 10000;
		private const int PRODUCT_WAIT_INTERVAL						= 100;

		private const String DIALOG_TITLE							= "ショップ";
		private const String MESSAGE_PURCHASE_END					= "購入が完了しました。";
		private const String MESSAGE_PURCHASE_ERROR					= "購入処理に失敗しました。";
		private const String MESSAGE_NEED_DIALOG					= "購入情報を登録できませんでした。購入した端末でもう一度お試しください。";

		private static BillingSou2020 instance						= null;
		private static bool m_DebugLogOutput						= true;

		private AndroidGooglePurchase googlePurchase				= null;
		private bool m_BillingStoreNotSupported						= false;
		//商品IDごとのWebAPI再送回数
		private readonly Dictionary<String, int> retryCountList		= new Dictionary<String, int>();

		private BillingSou2020()
		{
		}

		public static BillingSou2020 getInstance()
		{
			if ( instance == null )
			{
				instance = new BillingSou2020();
			}
			return instance;
		}

		public static void debugLog( String log )
		{
			if ( m_DebugLogOutput )
			{
				Tools.trace( log );
			}
		}

		/// <summary>
		/// True once the store answered that it cannot query products (GarnorexBillingClient sets it).
		/// </summary>
		public bool billingStoreNotSupported()
		{
			return m_BillingStoreNotSupported;
		}

		public void setBillingStoreNotSupported( bool value )
		{
			m_BillingStoreNotSupported = value;
		}

		/// <summary>
		/// Connects to the store and sets who buys and where receipts are registered. Called at every
		/// start-up; the store connection is made once, the account is set each time.
		/// </summary>
		public void initialize( String garnorexID, String garnorexToken, String platform, String distribution )
		{
			debugLog( "[BillingSou2020] initialize() start" );

			if ( googlePurchase == null )
			{
				googlePurchase = new AndroidGooglePurchase();
			}

			googlePurchase.setDebugLogOutput( m_DebugLogOutput );
			googlePurchase.setGarnorexID( garnorexID );
			googlePurchase.setGarnorexToken( garnorexToken );
			googlePurchase.setPlatformCode( platform );
			googlePurchase.setDistributionCode( distribution );

			// Products are known only from the shop page's links, so the lists start empty and each
			// product is added when it is first bought.
			googlePurchase.Initialize( NetworkConfig.DOMAIN_URL + RECEIPT_CHECK_API, new String[0], new String[0] );
			googlePurchase.SetListener( this );

			debugLog( "[BillingSou2020] initialize() end" );
		}

		/// <summary>
		/// Starts buying the product named by the shop page's link, "garnorexpayment:" followed by the
		/// product ID. A product not yet known is asked of the store first.
		/// </summary>
		public void purchase( String url )
		{
			debugLog( "[BillingSou2020] purchase() url = " + url );

			String productId = getProductId( url );
			if ( productId.Length == 0 )
			{
				OnFailer( PurchaseErrorCode.ProductRequestError, url );
				return;
			}
			if ( googlePurchase == null || !googlePurchase.IsInit() )
			{
				OnFailer( PurchaseErrorCode.InitialFaileError, productId );
				return;
			}

			lock ( retryCountList )
			{
				retryCountList.Remove( productId );
			}

			if ( googlePurchase.GetPruductData( productId ) != null )
			{
				googlePurchase.Purchase( productId, PurchaseBase.PurchaseItemType.Inapp );
				return;
			}

			//商品リストに追加して更新
			googlePurchase.getInappProductDataList()[productId] = null;
			googlePurchase.ProductRefresh();

			// The store answers the product query later; the purchase starts on the UI thread once
			// the product's details have arrived.
			Thread waitThread = new Thread(
				() =>
				{
					int waited = 0;
					while ( ( !googlePurchase.EnablePurchase || googlePurchase.GetPruductData( productId ) == null ) && waited < PRODUCT_WAIT_TIME )
					{
						Thread.Sleep( PRODUCT_WAIT_INTERVAL );
						waited += PRODUCT_WAIT_INTERVAL;
					}

					if ( !googlePurchase.EnablePurchase )
					{
						OnFailer( PurchaseErrorCode.InitialFaileError, productId );
					}
					else if ( googlePurchase.GetPruductData( productId ) == null )
					{
						OnFailer( PurchaseErrorCode.ProductRequestError, productId );
					}
					else
					{
						Global_each_platform.RunOnUiThread( () =>
						{
							googlePurchase.Purchase( productId, PurchaseBase.PurchaseItemType.Inapp );
						});
					}
				}
			);
			waitThread.Start();
		}

		private String getProductId( String url )
		{
			String productId = url;
			if ( productId.StartsWith( PAYMENT_SCHEME ) )
			{
				productId = productId.Substring( PAYMENT_SCHEME.Length );
			}
			return productId.TrimStart( '/' ).Trim();
		}

		#region IPurchaseListener

		//購入全行程完了
		public void OnPurchaseEnd( Dictionary<string, ProductData> finishedPurchase )
		{
			String names = "";
			foreach ( KeyValuePair<string, ProductData> pair in finishedPurchase )
			{
				debugLog( "[BillingSou2020] OnPurchaseEnd() orderId = " + pair.Key );
				if ( pair.Value != null )
				{
					lock ( retryCountList )
					{
						retryCountList.Remove( pair.Value.productId );
					}
					names += "\n" + pair.Value.title;
				}
			}

			showDialog( MESSAGE_PURCHASE_END + names );
		}

		//失敗通知
		public void OnFailer( PurchaseErrorCode code, string errStr )
		{
			debugLog( "[BillingSou2020] OnFailer() code = " + code.ToString() + " errStr = " + errStr );

			// A cancel is the player's own choice and can be retried by the player, so no dialog.
			if ( code == PurchaseErrorCode.None || code == PurchaseErrorCode.Cancel || code == PurchaseErrorCode.UserCanceled )
			{
				return;
			}

			showDialog( MESSAGE_PURCHASE_ERROR + "(" + ( (int)code ).ToString() + ")" );
		}

		//通信再実施
		public void OnRetryRequestWebApi( string id, bool requestRestore, bool forceRestore )
		{
			// Called from the web-API threads, so the counts are locked.
			int count = 0;
			lock ( retryCountList )
			{
				retryCountList.TryGetValue( id, out count );
				if ( count >= MaxRetry )
				{
					retryCountList.Remove( id );
				}
				else
				{
					retryCountList[id] = count + 1;
				}
			}
			debugLog( "[BillingSou2020] OnRetryRequestWebApi() id = " + id + " count = " + count );

			if ( count >= MaxRetry )
			{
				// The receipt stays with the store unconsumed, so it is sent again at the next start.
				OnFailer( PurchaseErrorCode.WebRegisterError, id );
				return;
			}

			if ( !googlePurchase.RetryRequestWebApi( id, requestRestore, forceRestore ) )
			{
				lock ( retryCountList )
				{
					retryCountList.Remove( id );
				}
			}
		}

		//リストアループ状態
		public void OnRestoreProcessing()
		{
			debugLog( "[BillingSou2020] OnRestoreProcessing()" );
		}

		//ポップアップ表示
		public void OnNeedDialogDisplay()
		{
			foreach ( KeyValuePair<string, string> pair in googlePurchase.NeedDialogReciptList )
			{
				debugLog( "[BillingSou2020] OnNeedDialogDisplay() productId = " + pair.Key + " resultCode = " + pair.Value );
			}

			showDialog( MESSAGE_NEED_DIALOG );
		}

		#endregion

		private void showDialog( String message )
		{
			Global_each_platform.RunOnUiThread( () =>
			{
				Global_each_platform.Alert_Dialog_OnGame( DIALOG_TITLE, message );
			});
		}
	}
}
