/*
 * Base for store billing: a subclass supplies Purchase and Consume, while this class holds the
 * shared setup state. Initialize records the receipt check URL and seeds both product tables with
 * the given SKUs as keys with null values, so later code can fill in product data. GetPruductData
 * reads that data back. The account values, the web API switch and the consume switch are only
 * stored here, for subclasses to read. EnablePurchase starts false and is cleared again by
 * Initialize and Dispose.
 */
using System;
using System.Collections.Generic;

namespace com.garnorex.android.android.Billing2020_sou
{
	public abstract class PurchaseBase
	{
		public enum PurchaseItemType
		{
			Inapp,
			Subscription,
		};

		protected enum ReceiptDeal
		{
			Discard,
			Retry,
			Dialog,
			None,
		}

		private const int MaxRetry = 3;
		protected bool isInit = false;

		/// <summary>
		/// 購入した際に呼ばれる
		/// </summary>
		protected IPurchaseListener purchaseListener;

		protected string receiptCheckURL = "";

		//リード専用・内部動作で作る
		protected readonly Dictionary<string, ProductData> inappProductDataList = new Dictionary<string, ProductData>();
		public readonly Dictionary<string, ProductData> subsProductDataList = new Dictionary<string, ProductData>();
		protected String currenyCode = "";

		/// <summary>
		/// Cleared on every Initialize; nothing else in this class adds to it.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,string> NeedDialogReciptList = new System.Collections.Generic.Dictionary<string, string>();

		//WebAPI使用？
		protected bool m_WebApiFunction = true;
		//購入して消費まで自動で行ってくれる関数を使うかどうか
		protected bool m_ConsumeFunction = true;

		#region variable
		protected string m_GarnorexID = null;
		protected string m_GarnorexToken = null;
		protected string m_PlatformCode = null;
		protected string m_DistributionCode = null;
		#endregion variable

		public bool EnablePurchase = false;
		public abstract void Purchase(string productId, PurchaseItemType type);

		//動作確認用に追記
		public abstract void Consume(string id);

		#region information set
		public void setGarnorexID(string value)
		{
			m_GarnorexID = value;
		}

		public void setGarnorexToken(string value)
		{
			m_GarnorexToken = value;
		}

		public void setPlatformCode(string value)
		{
			m_PlatformCode = value;
		}

		public void setDistributionCode(string value)
		{
			m_DistributionCode = value;
		}
		#endregion information set

		/// <summary>
		/// WebAPIを使用するかどうか（debug用に存在、本番はtrueでないとまずい）
		/// </summary>
		/// <param name="value"></param>
		public void setWebApiFunction(bool value)
		{
			m_WebApiFunction= value;
		}

		/// <summary>
		/// 購入して消費をSDK側
		/// </summary>
		/// <param name="value"></param>
		public void setConsumefunction(bool value)
		{
			m_ConsumeFunction = value;
		}

		public bool IsInit()
		{
			return isInit;
		}

		public String getCurrencyCode()
		{
			return currenyCode;
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so changes a caller makes are seen by
		/// GetPruductData.
		/// </summary>
		public Dictionary<string, ProductData> getInappProductDataList()
		{
			return inappProductDataList;
		}

		public Dictionary<string, ProductData> getSubscriptionProductDataList()
		{
			return subsProductDataList;
		}

		/// <summary>
		/// Calls Dispose, which in this class only sets EnablePurchase to false.
		/// </summary>
		void OnApplicationQuit()
		{
			Dispose();
		}

		public virtual void Dispose()
		{
			EnablePurchase = false;
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a repeated SKU, and the product tables are
		/// never cleared here. So a second call to Initialize with any of the same SKUs throws, and
		/// a null array throws as well.
		/// </summary>
		public virtual void Initialize(string url, string[] inappItems, string[] subsItems)
		{
			receiptCheckURL = url;
			EnablePurchase = false;

			foreach (string sku in inappItems)
			{
				debugLog("LOG PurchaseBase: Initialize sku = " + sku);
				//順番を把握したいのでKeyのみで初期化しておく。
				inappProductDataList.Add(sku, null);
			}

			//subscription を初期化
			foreach (string sku in subsItems)
			{
				subsProductDataList.Add(sku, null);
			}
			//配列を初期化
			NeedDialogReciptList.Clear();
		}

		/// <summary>
		/// initalize以降に呼ばれる
		/// </summary>
		/// <param name="listener"></param>
		public void SetListener(IPurchaseListener listener)
		{
			purchaseListener = listener;
		}

		/// <summary>
		/// 購入可能な商品リストを取得する
		/// </summary>
		public virtual void ProductRefresh()
		{
		}

		/// <summary>
		/// 購入履歴を取得する
		/// </summary>
		/// <remarks>
		/// Androidのみ
		/// </remarks>
		public virtual void queryPurchases()
		{
		}

		/// <summary>
		/// リストア
		/// </summary>
		public virtual void RestorePurchase()
		{
		}


		/// <summary>
		/// pruductdataを取得する。
		/// </summary>
		public ProductData GetPruductData(string productId)
		{
			// In-app entries are checked first, so an id listed in both tables returns the in-app
			// entry. A null result means either an unknown id or a known id whose data is not
			// filled in yet, for example right after Initialize.
			if (inappProductDataList.ContainsKey(productId))
			{
				return inappProductDataList[productId];
			}
			else if (subsProductDataList.ContainsKey(productId))
			{
				return subsProductDataList[productId];
			}
			return null;
		}

		protected bool m_DebugLogOutput = false;
		/// <summary>
		/// ログ出力の有無を設定する
		/// </summary>
		/// <param name="value"></param>
		public void setDebugLogOutput(bool value)
		{
			m_DebugLogOutput = value;
		}

		protected void debugLog(string log)
		{
			// Messages are dropped unless setDebugLogOutput(true) was called.
			if (m_DebugLogOutput)
			{
				com.garnorex.ellicia.Tools.trace(log);
			}
		}

	}

}
