/*
 * Drives Google Play in-app and subscription purchases through a billing client and forwards each
 * purchased receipt to a receipt-check web server before consuming it. The public on* methods
 * react to billing results such as initialisation, purchase and consume. onPurchase sends the
 * receipt either through OldWebApiThread, when USE_BILLINGUTIL_V3_WEBAPI is set, or through
 * startCoroutine, which runs requestWebApi on a new thread. requestWebApi waits on the sendLock
 * flag, runs sendFormData on a further thread and polls sentWebApiFinishedFlag and
 * sentWebApiResultText, which that thread fills in. The JSON reply becomes a ReceiptDeal that
 * decides whether the purchase is consumed and reported, retried through the listener, or queued
 * for a dialog, and registered subscription receipts are kept in shared preferences so an
 * identical receipt is not sent again.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Thread = System.Threading.Thread;

using Android.Util;
using Android.App;
using Android.Content;

using Org.Json;
using Java.IO;
using Java.Net;

using com.garnorex.ellicia;
using com.garnorex.ellicia.config;

using Com.Android.Billingclient.Api;

namespace com.garnorex.android.android.Billing2020_sou
{
	//Googleアプリ内課金
	public class AndroidGooglePurchase : PurchaseBase
	{
		/// <summary>
		/// Product id of the consume request in flight; onConsume clears it only when the reported
		/// id matches and m_ConsumeFunction is set, and it is empty when nothing is being consumed.
		/// </summary>
		private String consumingProductId = "";

		/// <summary>
		/// When true, onPurchase sends receipts through OldWebApiThread instead of requestWebApi;
		/// nothing in this class changes the value.
		/// </summary>
		private bool USE_BILLINGUTIL_V3_WEBAPI = false;

		//プリファレンスキー
		private const String PREFERENCES_KEY					= "billing2020sou";

		//リトライ数
		private const int MaxRetry								= 3;

		//内部定数
		private const String InAppItem						= "inapp";
		/// <summary>
		/// Item type strings handed to the billing client's purchase call; Purchase maps
		/// PurchaseItemType to one of them, or to an empty string for any other type.
		/// </summary>
		private const String SubsItem						= "subs";

		//GoogleBillingヘルパー
		private GarnorexBillingClient billingManager				= null;
		//webapi送信ロック用
		private bool sendLock									= false;
		//ConsumeWait
		private int consumeRetryCount							= 0;
		//スレッドに制御が移ったらtrue
		private bool sentWebApiFinishedFlag							= false;
		//Threadのwebapi送信結果格納用の一時保存領域
		private String sentWebApiResultText								= null;

		#region PurchaseBase 実装

		public AndroidGooglePurchase()
		{
		}

		/// <summary>
		/// Base disposal runs first, then the billing client is released and the field nulled, so
		/// the null checks in the other methods skip it.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if ( billingManager != null ) 
			{
				billingManager.dispose();
				billingManager	= null;
			}
		}

		/// <summary>
		/// Creates the billing client once, then runs base initialisation, debug logging setup and
		/// client init only while isInit is false, so repeated calls only log. EnablePurchase is
		/// not set here; onInit sets it and the failure callbacks clear it.
		/// </summary>
		public override void Initialize( String url, String[] inappItems, String[] subsItems ) 
		{
			debugLog( "[AndroidGooglePurchase] Initialize() start" );

			if( billingManager == null ) 
			{
				billingManager		= new GarnorexBillingClient( this, Global_each_platform.mActivity);
			}

			if ( !isInit && billingManager != null ) 
			{
				//親
				base.Initialize( url, inappItems, subsItems );

				//AndroidBillingClientのデバッグログ出力を変更
				billingManager.setDebugLoggingFlag( m_DebugLogOutput ) ;

				//ヘルパー初期化
				billingManager.init( inappItems, subsItems );

				isInit	= true;
			}

			debugLog( "[AndroidGooglePurchase] Initialize() end" );
		}

		/// <summary>
		/// Sends the ids already held as keys of the two product lists, so only products known from
		/// Initialize are refreshed.
		/// </summary>
		public override void ProductRefresh() 
		{
			debugLog( "[AndroidGooglePurchase] ProductRefresh() start" );

			if ( isInit && billingManager != null ) 
			{
				//商品リストを更新
				billingManager.refresh(inappProductDataList.Keys.ToArray(), subsProductDataList.Keys.ToArray());
			}

			debugLog( "[AndroidGooglePurchase] ProductRefresh() end" );
		}

		/// <summary>
		/// Clears the dialog list before asking the client for current purchases, so entries from
		/// earlier sends do not carry over into this query.
		/// </summary>
		public override void queryPurchases()
		{
			debugLog( "[AndroidGooglePurchase] queryPurchase() start" );
			//ダイアログ出すため収集
			NeedDialogReciptList.Clear();

			if ( EnablePurchase && billingManager != null ) 
			{
				//購入情報を更新
				billingManager.queryPurchases();
			}

			debugLog( "[AndroidGooglePurchase] queryPurchase() end" );
		}

		public override void RestorePurchase() 
		{
			debugLog( "[AndroidGooglePurchase] RestorePurchase() start" );
			//ダイアログ出すため収集
			NeedDialogReciptList.Clear();

			debugLog( "[AndroidGooglePurchase] RestorePurchase() end" );
		}

		public override void Purchase( String productId, PurchaseItemType type ) 
		{
			debugLog( "[AndroidGooglePurchase] Purchase() start" );
			//ダイアログ出すため収集
			NeedDialogReciptList.Clear();

			if ( EnablePurchase ) 
			{
				String strItemType = "";
				if ( type == PurchaseItemType.Inapp ) 
				{
					strItemType	= InAppItem;
				} 
				else if ( type == PurchaseItemType.Subscription ) 
				{
					strItemType	= SubsItem;
				}

				androidPurchase( productId, strItemType, m_GarnorexID );
			}
			else 
			{
				debugLog("AnrdoirGooglePurchase:not initialized.");
			}

			debugLog( "[AndroidGooglePurchase] Purchase() end" );
		}

		private bool androidPurchase( String productId, String itemType, String extraData ) 
		{
			debugLog( "LOG AndroidGooglePurchase: androidPurchase productId = " + productId + " itemType = " + itemType + " extraData = " + extraData ) ;

			bool ret = billingManager.purchase(productId, itemType, extraData);

			return ret;
		}

		/// <summary>
		/// A product with no purchase held by the client makes this a no-op. consumingProductId is
		/// set for any found purchase, but the consume request goes out only for ids in the in-app
		/// list.
		/// </summary>
		public override void Consume( String productId ) 
		{
			debugLog( "[AndroidGooglePurchase] Consume() start" );
			debugLog( "LOG AndroidGooglePurchase: Consume productId = " + productId );

			//Subsの消費はできない
			Purchase purchase = billingManager.getPurchase( productId );

			debugLog( "LOG AndroidGooglePurchase: Consume purchase = " + purchase ) ;

			if ( purchase != null ) 
			{
				consumingProductId = productId;

				//inappならconsume実行
				if ( inappProductDataList.ContainsKey( productId ) ) 
				{
					androidConsume( purchase );
				}
			}

			debugLog( "[AndroidGooglePurchase] Consume() end" );
		}

		//アプリ内課金:消費
		private void androidConsume( Purchase purchase ) 
		{
			billingManager.consume( purchase );
		}

		/// <summary>
		/// Counterpart of the listener's OnRetryRequestWebApi notification, which carries the same
		/// three arguments; it reruns the send on a new thread and returns false when the client
		/// holds no purchase for the id.
		/// </summary>
		public bool RetryRequestWebApi( String productId, bool requestRestore, bool forceRestore ) {
			//新しくクエリするので、クリアしておく
			NeedDialogReciptList.Clear();

			//再送
			Purchase _purchase = billingManager.getPurchase(productId);

			if ( _purchase != null ) 
			{
				startCoroutine( productId, _purchase, requestRestore, forceRestore ) ;
				return true;
			}

			return false;
		}

		//サブスクリプションのチェックを実際に定期課金を行っているかどうかのみでチェック
		private bool CheckSubscription( String productId, String receipt ) {
			debugLog( "CheckSubscription() start" ) ;

			debugLog( "productId = " + productId + " receipt = " + receipt ) ;
			// Receipts are keyed by product id in a private preferences file; a key that was never
			// saved reads back as an empty string.
			ISharedPreferences preferences = Global_each_platform.mActivity.GetSharedPreferences( PREFERENCES_KEY, FileCreationMode.Private);
			String saveReceipt = preferences.GetString(productId, "" );
			debugLog( "saveReceipt = " + saveReceipt ) ;
			// An empty receipt never counts as registered, so an unsaved id paired with an empty
			// receipt still gives false.
			bool ret = !receipt.Equals("") && saveReceipt.Equals(receipt);
			debugLog( "ret == " + ret.ToString() ) ;

			debugLog( "CheckSubscription() end" ) ;

			return ret;
				
		}

		//定期購入情報をデータ保存
		//GarnorexWebAPIを送信完了した後、呼び出す。
		private void SaveSubscription( String productId, String receipt ) 
		{
			debugLog( "SaveSubscription() start" ) ;

			debugLog( "productId = " + productId + " receipt = " + receipt ) ;
			ISharedPreferences preferences	= Global_each_platform.mActivity.GetSharedPreferences( PREFERENCES_KEY, FileCreationMode.Private);
			ISharedPreferencesEditor editor	= preferences.Edit();
			// Overwrites any earlier receipt for this product; Commit writes synchronously, so a
			// later CheckSubscription sees the new value once this returns.
			editor.PutString( productId, receipt );
			editor.Commit();

			debugLog( "SaveSubscription() end" ) ;
		}

		/// <summary>
		/// Maps one per-receipt result_code to a ReceiptDeal and passes the parsed code out. A null
		/// entry or a null or non-numeric code gives None with the out code left at Unknown; a
		/// number not listed below also gives None but keeps the cast value; for example "40002"
		/// gives AlreadyRegisteredCourse and Discard.
		/// </summary>
		private ReceiptDeal webPurchaceResultCheck( ReceiptResult _receiptresult, out ResultCode _resultcode ) 
		{
			_resultcode = ResultCode.Unknown;

			if ( _receiptresult == null || _receiptresult.result_code == null )
			{
				return ReceiptDeal.None;
			}
			int resultCode = 0;
			
			if ( int.TryParse( _receiptresult.result_code, out resultCode ) )
			{
				_resultcode = (ResultCode)resultCode;
				switch ( _resultcode ) 
				{
				//登録成功
				case ResultCode.Success:
					return ReceiptDeal.Discard;
				//失敗
				case ResultCode.Unknown:
				case ResultCode.DisableUser:
					return ReceiptDeal.None;
				//登録失敗:再送実行
				case ResultCode.ErrorRegistReceipt:
				case ResultCode.ErrorRegistCourse:
				case ResultCode.ErrorRegistCoin:
					return ReceiptDeal.Retry;
				//ユーザー失敗
				case ResultCode.DisableGarnorexId:
				case ResultCode.NotRegisteredGarnorexId:
				case ResultCode.NotFoundReceipt:
					return ReceiptDeal.Discard;

				//既に購入完了
				case ResultCode.AlreadyRegisteredReceipt:
				case ResultCode.AlreadyRegisteredCourse:
				case ResultCode.AlreadyCanceled:
					return ReceiptDeal.Discard;

				//情報不一致
				case ResultCode.DifferentUUID:
					return ReceiptDeal.Dialog;
				case ResultCode.SameUUID:
					return ReceiptDeal.Discard;

				}
			}
			return ReceiptDeal.None;
		}
		#endregion //継承メソッド

		#region billingManager Callback

		//初期化完了
		public void onInit(String arg)
		{
			// Purchasing is enabled before product details are read; each list entry whose id has
			// store details is replaced, and ids without details keep their previous value.
			EnablePurchase	= true;
			debugLog( "AndroidGooglePurchase: onInit() start" ) ;
			//inapp
			foreach(String key in inappProductDataList.Keys.ToArray())
			{
				ProductDetails sd = billingManager.getSkuDetails(key);
				if(sd != null) {
					// After the loop currenyCode holds the currency of the last in-app product
					// that had details.
					currenyCode = sd.GetOneTimePurchaseOfferDetails().PriceCurrencyCode;
					// Price micros are divided by 1,000,000, so 1,200,000,000 micros become
					// 1200.0.
					ProductData data = new ProductData( 
						key, 
						sd.ProductType,
						sd.GetOneTimePurchaseOfferDetails().FormattedPrice, 
						sd.GetOneTimePurchaseOfferDetails().PriceAmountMicros/1000000d,
						sd.GetOneTimePurchaseOfferDetails().PriceCurrencyCode,
						sd.Title,
						sd.Description);

					inappProductDataList[key]	= data;
				}else {
					debugLog( "Not Found Detail:" + key);
				}

			}
			//subs
			foreach(String key in subsProductDataList.Keys.ToArray())
			{
				ProductDetails sd = billingManager.getSkuDetails(key);
				if(sd != null) {
					// Subscription prices come from the first pricing phase of the first offer
					// only.
					ProductData data = new ProductData( 
						key, 
						sd.ProductType,
						sd.GetSubscriptionOfferDetails().get(0).PricingPhases.PricingPhaseList.get(0).FormattedPrice, 
						sd.GetSubscriptionOfferDetails().get(0).PricingPhases.PricingPhaseList.get(0).PriceAmountMicros/1000000d,
						sd.GetSubscriptionOfferDetails().get(0).PricingPhases.PricingPhaseList.get(0).PriceCurrencyCode,
						sd.Title,
						sd.Description);
					
					subsProductDataList[key]	= data;
				}else {
					debugLog( "Not Found Detail:" + key);
				}
			}

			debugLog( "AndroidGooglePurchase: onInit() end" ) ;
		}

		//初期化失敗
		public void onInitFailure(String errCode)
		{
			// Disables purchasing so Purchase only logs and queryPurchases skips the client until
			// onInit runs again.
			EnablePurchase	= false;
			onFailer(PurchaseErrorCode.ProductRequestError, errCode);
		}
		//更新失敗
		public void onRefreshFailure(String errCode)
		{
			EnablePurchase	= false;
			onFailer(PurchaseErrorCode.ProductRefleshError, errCode);
		}

		//購入成功
		public void onPurchase(String productId) 
		{
			// Nothing is sent when no receipt-check URL is set or the client holds no purchase for
			// the id. The V3 path runs the pending, account and subscription checks here because
			// OldWebApiThread does not, and it posts to a fixed endpoint instead of
			// receiptCheckURL.
			if ( !checkstringIsNullOrEmpty( receiptCheckURL ) ) 
			{
				Purchase purchase = billingManager.getPurchase(productId);
				if ( purchase != null ) 
				{
					debugLog( "AndroidGooglePurchase onPurchase() purchase!=null" ) ;

					if ( USE_BILLINGUTIL_V3_WEBAPI ) 
					{
						debugLog( "AndroidGooglePurchase onPurchase() USE_BILLINGUTIL_V3_WEBAPI == true" ) ;

						//reciptが購入処理中か確認
						if( isPendingReceipt( purchase )) 
						{
							debugLog("the receipt is pending. return");
							return;
						}

						if( isBoughtByAnotherGarnorexIdReceipt(purchase, productId) )
						{
							debugLog("the receipt is bought by another garnorexId. return");
							return;
						}

						if( isAlreadyRegisteredSubsReceipt(purchase,productId) )
						{
							debugLog("this subscription receipt is already registered");
							return;
						}

						//web送信
						OldWebApiThread oldWebApiThread = new OldWebApiThread(this, productId, purchase);
						oldWebApiThread.setArgs(m_PlatformCode, m_DistributionCode, m_GarnorexID, m_GarnorexToken);
						Thread oldWebApiThread2 =new Thread(oldWebApiThread.sendOldWebApi);
						oldWebApiThread2.Start();
					} 
					else 
					{
						// Default path: requestWebApi runs the same checks itself on a worker
						// thread.
						startCoroutine( productId, purchase ) ;
					}
				}
			}
		}

		/// <summary>
		/// Reports PendingReceipt to the listener as a side effect, so callers only need to return
		/// when this is true.
		/// </summary>
		private bool isPendingReceipt( Purchase purchase ) 
		{
			debugLog("isPendingReceipt()");

			int purchaseState = purchase.PurchaseState_;

			debugLog("purchaseState = " + purchaseState.ToString());
			//PENDING
			if( purchaseState == 2 )
			{
				debugLog("purchaseState == PENDING");
				debugLog("this receipt not be sent the web server");

				onFailer( PurchaseErrorCode.PendingReceipt, "pending" );

				return true;
			}

			return false;
		}

		/// <summary>
		/// Reports MultiplDeviceError with the product id as error text, so callers only need to
		/// return when this is true.
		/// </summary>
		private bool isBoughtByAnotherGarnorexIdReceipt( Purchase purchase, String productId )
		{
			debugLog("isAnotherGarnorexIdReceipt");
			debugLog("checking attribution");
			AccountIdentifiers accountIdentifiers = purchase.AccountIdentifiers;
			string extraData = accountIdentifiers.ObfuscatedAccountId;
			debugLog("extraData = " + extraData);
			
			// The account ID set at purchase time must equal the current m_GarnorexID. Otherwise
			// the receipt is treated as bought on another account and not sent.
			if(! extraData.Equals(m_GarnorexID) ) {
				onFailer( PurchaseErrorCode.MultiplDeviceError, productId);
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// True only for subscription ids whose current receipt JSON equals the one saved after a
		/// registered send, so in-app products always give false.
		/// </summary>
		private bool isAlreadyRegisteredSubsReceipt( Purchase purchase, String productId )
		{
			debugLog("isAlreadyRegisteredSubsReceipt()");
			debugLog("productId=" + productId);

			string receipt = purchase.OriginalJson;
			debugLog( "AndroidGooglePurchase: requestWebApi receipt = " + receipt ) ;

			if( subsProductDataList.ContainsKey(productId) && CheckSubscription(productId, receipt) )
			{
				return true;
			}

			return false;
		}

		//購入失敗
		public void onPurchaseFailure(String errCode) 
		{
			debugLog( "LOG AndroidGooglePurchase: onPurchaseFailure errCode = " + errCode ) ;
			onFailer(PurchaseErrorCode.PurchaseError, errCode);
		}
		//リクエスト失敗
		public void onRequestFailure(String errCode) 
		{
			onFailer(PurchaseErrorCode.UpdateRequestError, errCode);
		}
		//消費成功
		public void onConsume(String productId)
		{
			// A consume result for another id, or with m_ConsumeFunction off, leaves the pending
			// id and the retry count as they are.
			if ( m_ConsumeFunction && consumingProductId == productId ) 
			{
				consumingProductId = "";
				consumeRetryCount = 0;
			}
		}
		//消費失敗
		public void onConsumeFailure(String errCode)
		{
			// The post-increment compares the old count, so failures one to three are silent and
			// the fourth and later report ConsumeError; the count resets only in onConsume, and no
			// consume is re-issued here.
			if ( consumeRetryCount ++ >= MaxRetry ) 
			{
				onFailer(PurchaseErrorCode.ConsumeError, errCode);
			}
		}
		//復元成功
		private void onRestore(String productId)
		{
			if ( !checkstringIsNullOrEmpty( receiptCheckURL ) ) 
			{
				Purchase purchase = billingManager.getPurchase(productId);
				if ( purchase != null ) 
				{
					// Restore sends pass requestRestore true, which skips the already-registered
					// subscription check in requestWebApi.
					startCoroutine( productId, purchase, true, false ) ;
				}
			}

		}
		//復元失敗
		private void onRestoreFailure(String errCode)
		{
			onFailer(PurchaseErrorCode.RestoreError, errCode);
		}
		//共通失敗機能
		private void onFailer(PurchaseErrorCode code, String errCode)
		{
			//-1005はUser cancelで、それはcodeをUserCancaledに入れ替える
			if ( !checkstringIsNullOrEmpty(errCode) && errCode.Equals("-1005") ) 
			{
				// Only the exact text -1005 is remapped; every other code keeps the category the
				// caller chose.
				code = PurchaseErrorCode.UserCanceled;
			}

			debugLog( "LOG AndroidGooglePurchase: onFailer code = " + code.ToString() + ( " errCode = " + errCode ) ) ;
			// Without a listener the failure is only logged.
			if ( purchaseListener != null )
			{
				purchaseListener.OnFailer( code, errCode ) ;
			}

		}

		#endregion

		#region Android汎用関数

		//nullと""を.Equalsでチェックできるよにする
		private bool checkstringIsNullOrEmpty( String argStr )
		{
			if ( argStr == null ) 
			{
				return true;
			}

			if ( argStr.Length == 0 ) 
			{
				return true;
			}
			return false;
		}

		//Int parseが無かった
		private Int32	convertToInt( String argStr )
		{
			return Integer.parseInt( argStr );
		}

		private void startCoroutine( String productId, Purchase purchase )
		{
			startCoroutine( productId, purchase, false, false );
		}
		/// <summary>
		/// Each call starts its own thread; the return value of requestWebApi is dropped, so every
		/// outcome reaches the caller through listener callbacks.
		/// </summary>
		private void startCoroutine( String productId, Purchase purchase, bool requestRestore, bool forceRestore )
		{

			Thread t	= new Thread( 
				() =>  
				{
					requestWebApi( productId, purchase, requestRestore, forceRestore );
				}
				);
			t.Start() ;
		}
		#endregion

		#region　WebAPI送信

		//webアプリケーション内で処理をさせる機能の2：スレッドの中で実行させる機能
		private bool requestWebApi( String productId, Purchase purchase, bool requestRestore, bool forceRestore )
		{
			// Runs on a worker thread and blocks it: checks pending state, account, URL and
			// subscription, waits on sendLock, sends through sendFormData on another thread, then
			// turns the JSON reply into consume, retry or dialog actions. Every path returns true.
			if ( !m_WebApiFunction )
			{
				return true;
			}
			debugLog( "AndroidGooglePurchase: requestWebApi productId = " + productId ) ;

			//reciptが購入処理中か確認
			if( isPendingReceipt( purchase )) 
			{
				return true;
			}

			if( isBoughtByAnotherGarnorexIdReceipt(purchase, productId) )
			{
				return true;
			}

			//アプリ内課金成功通知先URL登録
			if ( checkstringIsNullOrEmpty( receiptCheckURL )) 
			{
				onFailer(PurchaseErrorCode.RegisterURLEmpty, productId);
				return true;
			}

			string receipt = purchase.OriginalJson ;
			debugLog( "AndroidGooglePurchase: requestWebApi receipt = " + receipt ) ;
			string orderID = purchase.OrderId ;
			debugLog( "AndroidGooglePurchase: requestWebApi orderID = " + orderID ) ;

			//サブスクリプションが既に登録しているか確認
			if( requestRestore == false && isAlreadyRegisteredSubsReceipt(purchase,productId) )
			{
				return true;
			}

			String payLoad = ""; //developerPayload

			debugLog( "AndroidGooglePurchase: 100" );

			// An id in neither product list is reported as ProductRequestError before any network
			// work.
			if ( inappProductDataList.ContainsKey( productId ) )
			{
				payLoad = "onetime_payment";
			}
			else if ( subsProductDataList.ContainsKey( productId ) )
			{
				payLoad = "subscription_payment";
			}
			else
			{
				onFailer(PurchaseErrorCode.ProductRequestError, productId);
				return true;
			}

			debugLog( "AndroidGooglePurchase: bfore while(sendLock)" );
			//１つのスレッドで送信が終わるまで待つ
			while( sendLock )
			{
				// Polls once a second until the send running on another thread clears sendLock.
				try {
					Thread.Sleep( 1000 ) ;
				} catch ( Java.Lang.InterruptedException ie ) {
					ExMethod.printStackTrace(ie);
				}
			}

			sendLock = true;
			debugLog( "AndroidGooglePurchase: after while(sendLock)" );
			//処理フロー整理のため、IO処理を別スレッドで実行して完了待ち
			sentWebApiResultText	= null;
			sentWebApiFinishedFlag	= false;
			Thread sendwebThread = new Thread( 
				() =>  
				{
					sendFormData( receiptCheckURL, purchase );
				}
			);
			sendwebThread.Start() ;
			//webAPIスレッドからの通知を待つ
			while( sendLock == true )
			{
				try {
					debugLog("waiting to sentWebApi finishes");
					// Checked every 200 ms; how long this waits depends on sendFormData's own
					// attempts, up to three with 2 s pauses between them.
					if(sentWebApiFinishedFlag == true) {
						break;
					}
					Thread.Sleep( 200 ) ;
				} catch ( Java.Lang.InterruptedException ie ) {
					ExMethod.printStackTrace(ie);
				}
			}

			// Null or empty text covers a malformed URL, a failed signature encoding, three failed
			// attempts and an empty response body.
			String _text	= sentWebApiResultText;
			debugLog("received data from thread of sentWebApi");
			debugLog( "_text = " + _text ) ;

			//送信に失敗した場合、importに失敗した場合
			if ( checkstringIsNullOrEmpty( _text )  ) 
			{
				onFailer(PurchaseErrorCode.WebRegisterError, productId);
				sendLock = false;
				return true;
			}
			//送信に成功した場合
			debugLog( "LOG AndroidGooglePurchase: requestWebApi response = " + _text ) ;

			WebServerReponse_PurchaseRegister response = null;
			//JSONデータをクラスに起こす
			try 
			{
				// org.json GetString and GetJSONArray throw JSONException when
				// receipt_result_code, receipt_result or a child field is missing.
				response = jsonToWebResponse( _text );
			} 
			catch ( JSONException je ) 
			{
				ExMethod.printStackTrace(je);
				onFailer(PurchaseErrorCode.WebRegisterError, productId);
				sendLock = false;
				return true;
			}

			// Created fresh for each call and filled only on Discard with a success-like code, so
			// it holds at most this one order, keyed by the purchase's order id.
			Dictionary<String, ProductData> ProductDataList = new Dictionary<String, ProductData>();

			if ( response != null ) 
			{
				ReceiptDeal receiptDeal = ReceiptDeal.None;
				int receiptResultCode = 0;
				ResultCode   _resultCode = ResultCode.Unknown;


				// A non-numeric receipt_result_code or a value other than the three listed leaves
				// receiptDeal at None, which ends in UnknownError below.
				if ( int.TryParse( response.receipt_result_code, out receiptResultCode ) )
				{
					ReceiptResultCode resultCode = (ReceiptResultCode) receiptResultCode;

					switch ( resultCode ) 
					{
					case ReceiptResultCode.Success:
						if( response.receipt_result != null) 
						{
							ResultCode resultCodeBuffer = ResultCode.Unknown;
							// Any Discard entry marks the whole response Discard and keeps the
							// code of the last discarding entry, while Retry from other entries is
							// ignored; for example entries 20002 then 40001 give Discard with
							// AlreadyRegisteredReceipt.
							bool discardFlag = false;
							foreach( ReceiptResult recipt in response.receipt_result) 
							{
								ReceiptDeal deal = webPurchaceResultCheck(recipt, out resultCodeBuffer);
								if(deal == ReceiptDeal.Discard) {
									discardFlag = true;
									_resultCode = resultCodeBuffer;
								}
							}
							if( discardFlag == true ) {
								receiptDeal = ReceiptDeal.Discard;
							}
						} 
						else 
						{
							onFailer( PurchaseErrorCode.WebRegisterError, productId ) ;
						}
						break;
					case ReceiptResultCode.ErrorUnknown:
						// Only the last entry's deal and code survive, so a final 50001 entry
						// leads to Dialog.
						foreach( ReceiptResult recipt in response.receipt_result) 
						{
							receiptDeal = webPurchaceResultCheck( recipt, out _resultCode );
						}
						break;
					case ReceiptResultCode.ErrorReceipt:
						// No per-receipt code is read, so _resultCode stays Unknown and the
						// purchase is consumed but not passed to OnPurchaseEnd.
						receiptDeal = ReceiptDeal.Discard;
						break;
					}
				}

				debugLog( "LOG AndroidGooglePurchase: requestWebApi receiptDeal = " + receiptDeal.ToString() ) ;

				//処理継続可能な場合破棄、リトライ、ダイアログ
				if ( receiptDeal == ReceiptDeal.Discard ) 
				{
					// Saving before Consume makes a later onPurchase with the same subscription
					// receipt stop at isAlreadyRegisteredSubsReceipt.
					if ( subsProductDataList.ContainsKey( productId ) ) 
					{
						//Subs定期自動継続購入を行っているかローカルに記録する
						SaveSubscription( productId, receipt );
					}

					//消費
					Consume( productId ) ;


					//成功したらデータを入れる、２回目は再登録扱いにみなすのでいっしょに処理してる
					switch ( _resultCode ) 
					{
					case ResultCode.Success:
					case ResultCode.AlreadyRegisteredCourse:
					case ResultCode.AlreadyRegisteredReceipt:
					case ResultCode.AlreadyCanceled:
					case ResultCode.SameUUID:
						if ( !ProductDataList.ContainsKey(orderID) )
						{
							ProductDataList.Add( orderID, GetPruductData( productId ) );
						}
					break;
					}
				} 
				//リトライ(フォールトトレランス)
				else if ( receiptDeal == ReceiptDeal.Retry )
				{
					//ユニティのブリッジをリトライする
					if (  purchaseListener != null ) 
					{
						// The listener decides when to retry and gets the same restore flags that
						// RetryRequestWebApi takes.
						purchaseListener.OnRetryRequestWebApi( productId, requestRestore, forceRestore ) ;
					}
				} 
				//推奨ダイアログ
				else if ( receiptDeal == ReceiptDeal.Dialog ) 
				{
					if ( _resultCode == ResultCode.DifferentUUID ) 
					{
						// Stores the numeric code as text, for example "50001", under the product
						// id; Dictionary.Add throws if that id is already listed.
						NeedDialogReciptList.Add( productId, ((int)_resultCode).ToString() );
					}
					else 
					{
						onFailer(PurchaseErrorCode.WebRegisterError, productId);
					}
				}
				else 
				{
					onFailer(PurchaseErrorCode.UnknownError, productId);
				}
			}
			else 
			{
				onFailer(PurchaseErrorCode.WebRegisterError, productId);
			}
			

			// The flag is released before the listener callbacks, so a send started from a
			// callback does not wait on this thread; the early failure returns above release it
			// too.
			sendLock = false;


			//アプリ内課金の情報が格納できた時にユニティのブリッジを呼び出す。
			debugLog( "LOG AndroidGooglePurchase: requestWebApi NeedDialogReciptList = " + NeedDialogReciptList.Count.ToString() ) ;
				
			// OnPurchaseEnd and OnNeedDialogDisplay can both fire for one call;
			// NeedDialogReciptList is shared and cleared only by the public entry points, so it
			// may still hold entries from earlier sends.
			if ( purchaseListener != null ) 
			{
				if ( ProductDataList.Count > 0 ) 
				{
					purchaseListener.OnPurchaseEnd( ProductDataList );
				}
				if ( NeedDialogReciptList.Count > 0 ) 
				{
					purchaseListener.OnNeedDialogDisplay() ;
				}
			}

			return true;
		}

		/// <summary>
		/// Posts the purchase as a form to URL in up to three attempts with a 2 s pause before each
		/// retry and keeps the response lines joined without line breaks. A malformed URL or failed
		/// signature encoding stops at once, while a failed connection, write or read moves on to
		/// the next attempt.
		/// </summary>
		private bool sendFormData( String URL, Purchase purchase )
		{
			bool result	= false;

			// The finished flag is set even here, otherwise requestWebApi would keep polling while
			// it holds sendLock.
			if( purchase == null) 
			{
				sentWebApiFinishedFlag	= true;
				return false;
			}

			//リトライ数
			int	REGIST_RETRY_NUM			= 3;
			int RETRY_WAIT_TIME				= 2000;
			for ( int i = 0; i < REGIST_RETRY_NUM; i++ )
			{
				if ( i > 0 ) 
				{
					try 
					{
						Thread.Sleep( RETRY_WAIT_TIME ) ;
					} 
					catch ( Java.Lang.InterruptedException  ie) 
					{
						ExMethod.printStackTrace(ie);
					}
				}

				Java.Net.URL url = null;
				try 
				{
					url = new Java.Net.URL(URL) ;
				} 
				catch ( MalformedURLException e7 ) 
				{
					url     = null;
				}

				if ( url == null ) 
				{
					result = false;
					break;
				}

				String signature = null;
				try 
				{
					// Only the signature is URL-encoded; the other fields, including the receipt
					// JSON, are written as they are.
					signature       = URLEncoder.Encode(purchase.Signature, "UTF-8");

				} 
				catch ( UnsupportedEncodingException e6 ) 
				{
					signature = null;
				}

				if ( signature == null ) 
				{
					result = false;
					break;
				}

				OutputStreamWriter wr				= null;
				BufferedWriter bwr					= null;

				HttpURLConnection hurl = null;

				try
				{
					hurl = (HttpURLConnection) url.OpenConnection() ;
					hurl.RequestMethod = "POST" ;
					hurl.DoInput = true ;
					hurl.DoOutput = true ;

				} 
				catch ( IOException e)  
				{
					// The next attempt still waits the usual 2 s first.
					continue ;
				}

				bool result2 = false;

				try 
				{
					hurl.DoOutput = true ;
					wr = new OutputStreamWriter(hurl.OutputStream) ;
					bwr = new BufferedWriter(wr);
					bwr.Write("platform_code=" + m_PlatformCode) ;
					bwr.Write("&distribution_code=" + m_DistributionCode);
					bwr.Write("&garnorex_id=" + m_GarnorexID);
					bwr.Write("&garnorex_token=" + m_GarnorexToken);
					bwr.Write("&signature=" + signature);
					bwr.Write("&receipt_data=" + purchase.OriginalJson);
					result2 = true;

				}
				catch ( IOException e5 ) 
				{
					ExMethod.printStackTrace(e5);
				} 
				finally
				{
					if ( bwr != null )
					{
						try 
						{
							bwr.Close() ;
						} 
						catch ( IOException e5 ) 
						{
							ExMethod.printStackTrace(e5);
						}
						bwr = null;
					}
					if ( wr != null )
					{
						try 
						{
							wr.Close() ;
						} 
						catch ( IOException e5 ) 
						{
							ExMethod.printStackTrace(e5);
						}
						wr = null;
					}
				}

				// Reading the response completes the request, and it is tried only when the whole
				// body was written.
				if ( result2 ) 
				{
					result2 = false;
					InputStreamReader isr		= null;
					BufferedReader br			= null;
					Java.Lang.StringBuffer sb				= new Java.Lang.StringBuffer() ;

					try 
					{
						isr = new InputStreamReader(hurl.InputStream) ;
						br = new BufferedReader(isr);
						String str;
						while ( (str = br.ReadLine()) != null ) 
						{
							sb.Append( str ) ;
						}
						result2 = true;
					}
					catch ( IOException e4 ) 
					{
						ExMethod.printStackTrace(e4);
					} 
					finally 
					{
						if ( br != null )
						{
							try 
							{
								br.Close() ;
							} 
							catch ( IOException e4 ) 
							{
								ExMethod.printStackTrace(e4);
							}
							br = null;
						}
						if ( isr != null )
						{
							try 
							{
								isr.Close() ;
							} 
							catch ( IOException e4 ) 
							{
								ExMethod.printStackTrace(e4);
							}
							isr = null;
						}
						hurl.Disconnect() ;
					}

					if ( result2 ) 
					{
						// Only a fully read response is kept; an empty body yields empty text,
						// which requestWebApi treats as a failure.
						sentWebApiResultText	= sb.ToString();
						result	= true;
						break;
					}
				} 
			}

			sentWebApiFinishedFlag = true;
			return result;
		}

		//jsonObjを.NET　クラスに変換する
		private WebServerReponse_PurchaseRegister jsonToWebResponse( String jsonData )
		{
			// Keeps only receipt_result_code and, per array entry, developer_payload and
			// result_code, all as strings; webPurchaceResultCheck parses result_code later.
			WebServerReponse_PurchaseRegister res	= new WebServerReponse_PurchaseRegister();
			JSONObject jsonObj = new JSONObject(jsonData);
			res.receipt_result_code	= jsonObj.GetString( "receipt_result_code" );
			JSONArray jsonArray		= jsonObj.GetJSONArray( "receipt_result" );
			res.receipt_result	= new List<ReceiptResult>();
			for ( int i = 0; i < jsonArray.Length() ; i++ )
			{
				ReceiptResult resp	= new ReceiptResult();
				JSONObject jsonChild		= jsonArray.GetJSONObject( i );
				resp.developer_payload		= jsonChild.GetString( "developer_payload" );
				resp.result_code			= jsonChild.GetString( "result_code" );
				res.receipt_result.Add( resp );
			}

			return res;
		}

		//webAPI送信完了を保証する仕組み
		private class OldWebApiThread
		{
			String productId;
			Purchase purchase;
			AndroidGooglePurchase androidGooglePurchase;
			String m_PlatformCode;
			String m_DistributionCode;
			String m_GarnorexID;
			String m_GarnorexToken;

			/// <summary>
			/// Captures the owner and purchase so sendOldWebApi can run on its own thread; setArgs
			/// must be called before the thread starts, or the four credential fields are still
			/// null.
			/// </summary>
			public OldWebApiThread( AndroidGooglePurchase argAndroidGooglePurchase, String argProductId, Purchase argPurchase )
			{
				androidGooglePurchase	= argAndroidGooglePurchase;
				productId				= argProductId;
				purchase				= argPurchase;
			}

			public void setArgs( String argPlatformCode, String argDistributionCode, String argGarnorexId, String argGarnorexToken )
			{
				m_PlatformCode			= argPlatformCode;
				m_DistributionCode		= argDistributionCode;
				m_GarnorexID				= argGarnorexId;
				m_GarnorexToken			= argGarnorexToken;
			}

			public void sendOldWebApi()
			{
				BillingSou2020.debugLog( "sendOldWebApi()");

				// Posts through WebApiConnection to the fixed coinRegisterV3 endpoint and, only
				// when it returns true, saves a subscription receipt and consumes; resultArray is
				// only logged, and no listener callback is made on success or failure.
				WebApiConnection webApiConnection	= new WebApiConnection();
				webApiConnection.initialize( m_PlatformCode, m_DistributionCode, m_GarnorexID, m_GarnorexToken );

				int[] resultArray	= new int[3];

				BillingSou2020.debugLog( "before webApiConnection.requestWebAPI");
				String webApiUrl	= NetworkConfig.DOMAIN_URL + "/api/coinRegisterV3";
				BillingSou2020.debugLog( "webApiUrl = " + webApiUrl);

				bool result	= webApiConnection.requestWebAPI( webApiUrl, purchase, resultArray );
				BillingSou2020.debugLog( "after webApiConnection.requestWebAPI");

				for(int i = 0; i < resultArray.Length; i++) 
				{
					BillingSou2020.debugLog( "resultArray[" + i.ToString() + "]=" + resultArray[i].ToString() );
				}

				//webAPIへの送信成功か
				if ( result ) 
				{
					if( androidGooglePurchase.subsProductDataList.ContainsKey( productId ) ) 
					{
						String receipt	= purchase.OriginalJson;
						androidGooglePurchase.SaveSubscription( productId, receipt );
					}
					androidGooglePurchase.Consume(productId);
				}

				BillingSou2020.debugLog( "AndroidGooglePurchase onPurchase() before return ");


			}

		}
		#endregion

		#region Class

		//PlayStoreのレスポンス
		public enum PurchaseResultCode
		{
			Ok = 0,
			UserCancelled = 1,
			BillingUnavailable = 2,
			ItemUnavailable = 3,
			DeveloperError = 4,
			Error = 5,
			ItemAlreadyOwned = 6,
			ItemNotOwned = 7,
			HelperCodeBase = 8,
			HelperResumeExseption = 9,
			HelperBadResponse = 10,
			HelperVerificationFailed = 11,
			HelperSendIntentFailed = 12,
			HelperUserCancelled = 13,
			HelperUnknownPurchaseResponse = 14,
			HelperMissingToken = 15,
			HelperUnknownError = 16,
			HelperSubscriptionsNotAvailable = 17,
			HelperInvalidConsumption = 18
		}

		/// <summary>
		/// One entry of receipt_result as read by jsonToWebResponse; developer_payload is stored
		/// but not inspected in this class.
		/// </summary>
		public class ReceiptResult 
		{
			public String developer_payload;
			public String result_code;
		}

		public class WebServerReponse_PurchaseRegister 
		{
			public String receipt_result_code;
			public List<ReceiptResult> receipt_result; 
		}

		//購入リザルト
		protected enum ReceiptResultCode
		{
			/// <summary>
			/// Top-level receipt_result_code values that requestWebApi switches on.
			/// </summary>
			Success = 0,
			ErrorUnknown = 10001,
			ErrorReceipt = 20001
		}

		//レシート
		protected enum ResultCode
		{
			/// <summary>
			/// Per-receipt result_code values; webPurchaceResultCheck maps 1xxxx codes to None,
			/// 2xxxx to Retry, 3xxxx and 4xxxx to Discard, and the 5xxxx pair to Dialog or Discard.
			/// </summary>
			Success = 0,
			Unknown = 10001,
			DisableUser = 10002,

			ErrorRegistReceipt = 20002,
			ErrorRegistCourse = 20003,
			ErrorRegistCoin = 20004,

			DisableGarnorexId = 30001,
			NotRegisteredGarnorexId = 30002,
			NotFoundReceipt = 30003,

			AlreadyRegisteredReceipt = 40001,
			AlreadyRegisteredCourse = 40002,
			AlreadyCanceled = 40003,

			DifferentUUID = 50001,
			SameUUID = 50002
		}
		#endregion
	}
}
