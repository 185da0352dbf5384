/*
 * Wraps the Google Play Billing client for one activity. It loads product details and owned
 * purchases into two maps and reports every outcome to an AndroidGooglePurchase through
 * sendMessage. Startup is a single callback chain: init connects, OnBillingSetupFinished calls
 * refresh, and OnProductDetailsResponse queries in-app details and then subscription details. It
 * then sends onInit and calls queryPurchases, which lists in-app purchases and then subscription
 * purchases. The fields skuDetailRequestMode and historyQueryPurchaseMode record which stage of
 * that chain an incoming callback belongs to, so only one chain may run at a time. purchase,
 * consume, getPurchase and getSkuDetails work on the maps the chain fills, and dispose ends the
 * connection and drops them.
 */
using Android.App;
using Android.Content;
using System.Collections.Generic;
using Android.Util;
using com.garnorex.ellicia;

using Com.Android.Billingclient.Api;
using ProductDetails = Com.Android.Billingclient.Api.ProductDetails;

namespace com.garnorex.android.android.Billing2020_sou
{
    /// <summary>
    /// Registered as every listener the billing client calls back, so all results for this instance
    /// arrive on the methods below and share its fields.
    /// </summary>
    public class GarnorexBillingClient : Java.Lang.Object, IBillingClientStateListener, IPurchasesUpdatedListener, IAcknowledgePurchaseResponseListener, IConsumeResponseListener,     IPurchasesResponseListener, IProductDetailsResponseListener
    {
        const string TAG = "GarnorexBillingClient";

        /// <summary>
        /// Names that sendMessage routes to the AndroidGooglePurchase method of the same name; any
        /// other name is ignored.
        /// </summary>
        const string METHOD_INIT = "onInit";
        const string METHOD_PURCHASE = "onPurchase";
        const string METHOD_CONSUME = "onConsume";
        const string METHOD_INIT_FAILURE = "onInitFailure";
        const string METHOD_REFRESH_FAILURE = "onRefreshFailure";
        const string METHOD_REQUEST_FAILURE = "onRequestFailure";
        const string METHOD_PURCHASE_FAILURE = "onPurchaseFailure";
        const string METHOD_CONSUME_FAILURE = "onConsumeFailure";

        /// <summary>
        /// Built in init and set to null by dispose; every query method uses it, so init must run
        /// first.
        /// </summary>
        private BillingClient m_billingClient;
            
        private AndroidGooglePurchase androidGooglePurchase;
        /// <summary>
        /// Serves both as the context for building the client and as the activity that shows the
        /// purchase screen.
        /// </summary>
        private Activity currentActivity;
        /// <summary>
        /// Kept by init until setup finishes, because the connection callback, not init itself,
        /// starts the first refresh with these ids.
        /// </summary>
        string[] m_inappItems;
        string[] m_subsItems;

        /// <summary>
        /// Holds 0 while the in-app product query is outstanding and 1 while the subscription query
        /// is; OnProductDetailsResponse branches on it to decide whether to send the next query or
        /// finish initialisation.
        /// </summary>
        int skuDetailRequestMode = 0;
        /// <summary>
        /// Subscription ids saved by refresh for the second stage, because the in-app callback has
        /// no other way to reach them.
        /// </summary>
        string[] refreshSubsItems;
        /// <summary>
        /// Holds 0 for the in-app purchase query and 1 for the subscription one;
        /// OnQueryPurchasesResponse reads it to pick the handler.
        /// </summary>
        int historyQueryPurchaseMode;

        /// <summary>
        /// Dispatches a result to androidGooglePurchase by name. A null name or message drops it
        /// silently, so a failure whose debug message is null reports nothing.
        /// </summary>
        private void sendMessage(string func, string mes)
        {
            if (func == null || mes == null)
            {
                return;
            }

            switch (func)
            {
                case METHOD_INIT:
                    androidGooglePurchase.onInit(mes);
                    break;
                case METHOD_PURCHASE:
                    androidGooglePurchase.onPurchase(mes);
                    break;
                case METHOD_CONSUME:
                    androidGooglePurchase.onConsume(mes);
                    break;
                case METHOD_INIT_FAILURE:
                    androidGooglePurchase.onInitFailure(mes);
                    break;
                case METHOD_REFRESH_FAILURE:
                    androidGooglePurchase.onRefreshFailure(mes);
                    break;
                case METHOD_REQUEST_FAILURE:
                    androidGooglePurchase.onRequestFailure(mes);
                    break;
                case METHOD_PURCHASE_FAILURE:
                    androidGooglePurchase.onPurchaseFailure(mes);
                    break;
                case METHOD_CONSUME_FAILURE:
                    androidGooglePurchase.onConsumeFailure(mes);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// logフラグ
        /// </summary>
        private bool enableDebugLog = true;

        /// <summary>
        /// unityのオブジェクト名称
        /// </summary>
        private string unityObjectName = "";

        /// <summary>
        /// 商品情報
        /// </summary>
        private Dictionary<string, ProductDetails> m_ProductMap = new Dictionary<string, ProductDetails>();

        /// <summary>
        /// 購入済情報
        /// </summary>
        private Dictionary<string, Purchase> m_PurchaseMap = new Dictionary<string, Purchase>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objectName"></param>
        public GarnorexBillingClient(string objectName)
        {
            // Only the object name is stored here; sendMessage and init use the fields that the
            // other constructor sets.
            unityObjectName = objectName;
        }

        /// <summary>
        /// Supplies the callback target for sendMessage and the activity used by init and purchase.
        /// </summary>
        public GarnorexBillingClient(AndroidGooglePurchase argAndroidGooglePurchase, Activity argActivity)
        {
            androidGooglePurchase = argAndroidGooglePurchase;
            currentActivity = argActivity;
        }

        /// <summary>
        /// デバッグログ出力
        /// </summary>
        /// <param name="log"></param>
        private void DebugLog(string log)
        {
            // Only DebugLog honours this flag; the Tools.trace calls elsewhere in the class always
            // log.
            if (enableDebugLog)
            {
                Tools.trace(log);
            }
        }



        /// <summary>
        /// 破棄処理
        /// </summary>
        public void dispose()
        {
            // ソケット解放
            if (m_billingClient != null)
            {
                // Closes the connection before the reference is dropped; after this, any method
                // that uses m_billingClient needs init again.
                m_billingClient.EndConnection();
                m_billingClient = null;
            }

            // テーブル解放
            m_ProductMap.Clear();
            // The maps become null rather than empty; purchase, getPurchase and getSkuDetails
            // check for null and then return false or null.
            m_ProductMap = null;

            // テーブル解放
            m_PurchaseMap.Clear();
            m_PurchaseMap = null;

            unityObjectName = null;
        }

        /// <summary>
        /// ログフラグの有効化
        /// </summary>
        /// <param name="flag"></param>
        public void setDebugLoggingFlag(bool flag)
        {
            enableDebugLog = flag;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="inappItems"></param>
        /// <param name="subsItems"></param>
        public void init(string[] inappItems, string[] subsItems)
        {
            Tools.trace("init");

            m_inappItems = inappItems;
            m_subsItems = subsItems;

            // EnablePendingPurchases lets the library deliver purchases that are not yet paid;
            // OnPurchasesUpdated and the query handlers skip these because their state is not
            // Purchased.
            m_billingClient = BillingClient.NewBuilder(currentActivity)
                .EnablePendingPurchases()
                .SetListener(this)
                .Build();

            // The connection is asynchronous. Results arrive at OnBillingSetupFinished or
            // OnBillingServiceDisconnected, and no query in this class should run before setup
            // succeeds.
            m_billingClient.StartConnection(this);

        }

        /// <summary>
        /// IBilling.IBillingClientStateListener methodsの実装
        /// </summary>
        public void OnBillingServiceDisconnected()
        {
            Tools.trace("onBillingServiceDisconnected");
            // A lost connection is reported as an init failure; nothing here reconnects, so init
            // has to be called again.
            sendMessage(METHOD_INIT_FAILURE, "onBillingServiceDisconnected");
        }

        public void OnBillingSetupFinished(BillingResult billingResult)
        {
            int responseCode = billingResult.ResponseCode;
            Tools.trace("onBillingSetupFinished ResponseCode = " + responseCode);

            // Only a successful setup starts the product chain, using the ids that init saved.
            if (responseCode == BillingClient.BillingResponseCode.Ok)
            {
                refresh(m_inappItems, m_subsItems);
            }
            else
            {
                sendMessage(METHOD_INIT_FAILURE, billingResult.DebugMessage);
            }
        }

        public void OnProductDetailsResponse(BillingResult billingResult, IList<ProductDetails> productDetailsList)
        {
            int responseCode = billingResult.ResponseCode;

            string modeStr = "";
            // The mode string is used only for the log line below.
            if (skuDetailRequestMode == 0)
                modeStr = "inapp";
            else
                modeStr = "subs";
            Tools.trace("refresh onSkuDetailsResponse(" + modeStr + ") item ResponseCode = " + responseCode);

            if (responseCode == BillingClient.BillingResponseCode.Ok)
            {
                if (productDetailsList != null)
                {
                    Tools.trace("skuDetailsList.Count = " + productDetailsList.Count);
                    // Entries are added, not replaced, so this relies on refresh having cleared
                    // the map. A product id that comes twice in one chain, such as the same id
                    // given as both in-app and subscription, makes Add throw.
                    foreach (ProductDetails productDetails in productDetailsList)
                    {
                        Tools.trace("refresh onSkuDetailsResponse inapp item m_SkuMap put " + productDetails.ProductId);
                        // 商品リストを作る
                        m_ProductMap.Add(productDetails.ProductId, productDetails);
                    }
                }

                // Example: init(["a","b"], ["s"]) first queries a and b as in-app with mode 0.
                // This branch stores them, builds one subscription product for s, sets mode 1 and
                // queries again. That response stores s and takes the else branch below.
                if (skuDetailRequestMode == 0)
                {
                    Tools.trace("refresh querySkuDetails subs item");
                    // 定期課金系
                    {
                        string[] itemIds = refreshSubsItems;
                        List<QueryProductDetailsParams.Product> products = null;
                        // With no subscription ids the list stays null and is passed to
                        // SetProductList as it is.
                        if (itemIds != null && itemIds.Length > 0)
                        {
                            products = new List<QueryProductDetailsParams.Product>(itemIds.Length);
                            foreach (string item in itemIds)
                            {
                                QueryProductDetailsParams.Product product = QueryProductDetailsParams.Product.NewBuilder().SetProductId(item).SetProductType(BillingClient.ProductType.Subs).Build();
                                Tools.trace("refresh add subs item = " + item);
                                products.Add(product);
                            }
                        }

                        QueryProductDetailsParams queryProductDetailsParams =
                         QueryProductDetailsParams.NewBuilder()
                         .SetProductList(products)
                         .Build();

                        // 定期課金系
                        skuDetailRequestMode = 1;
                        // The mode is switched before the request is sent, so the callback for it
                        // takes the else branch.
                        m_billingClient.QueryProductDetailsAsync(queryProductDetailsParams, this);
                    }
                }
                else
                {

                    // Reached only after both detail queries succeed. The store is marked as
                    // supported, onInit is sent with an empty message, and the purchase-listing
                    // chain starts.
                    BillingSou2020.getInstance().setBillingStoreNotSupported(false);

                    sendMessage(METHOD_INIT, "");
                    queryPurchases();

                }
            }
            else
            {
                // A failure at either stage ends the chain with an init failure. Only
                // FeatureNotSupported also marks the store as unsupported; other codes leave that
                // flag untouched.
                if (responseCode == BillingClient.BillingResponseCode.FeatureNotSupported)
                {
                    BillingSou2020.getInstance().setBillingStoreNotSupported(true);
                }
                sendMessage(METHOD_INIT_FAILURE, billingResult.DebugMessage);
            }
        }

        /// <summary>
        /// 商品情報の取得
        /// </summary>
        /// <param name="inappItems"></param>
        /// <param name="subsItems"></param>
        public void refresh(string[] inappItems, string[] subsItems)
        {
            // Both maps are cleared first. Until the product callbacks answer, lookups find
            // nothing, and owned purchases stay missing until queryPurchases runs again at the end
            // of the chain.
            Tools.trace("refresh");

            // おさいふさん（サンドボックス）では、クエリが利用不可なのでマップの初期化が必須
            m_ProductMap.Clear();
            m_PurchaseMap.Clear();

            // Only the subscription ids are kept; the in-app ids are used right away below.
            refreshSubsItems = subsItems;

            // 一般課金系
            {
                List<QueryProductDetailsParams.Product> products = null;

                string[] itemIds = inappItems;
                if (itemIds != null && itemIds.Length > 0)
                {
                    products = new List<QueryProductDetailsParams.Product>(itemIds.Length);
                    foreach (string item in itemIds)
                    {
                        QueryProductDetailsParams.Product product = QueryProductDetailsParams.Product.NewBuilder().SetProductId(item).SetProductType(BillingClient.ProductType.Inapp).Build();
                        Tools.trace("refresh add inapp item = " + item);
                        products.Add(product);
                    }
                }

                Tools.trace("refresh querySkuDetails inapp item");
                // 一般課金系
                QueryProductDetailsParams queryProductDetailsParams = QueryProductDetailsParams.NewBuilder()
                    .SetProductList(products)
                    .Build();

                // Mode 0 tells OnProductDetailsResponse that this response is the first stage of
                // the chain.
                skuDetailRequestMode = 0;
                m_billingClient.QueryProductDetailsAsync(queryProductDetailsParams, this);
            }
        }


        // 購入
        public bool purchase(string sku, string item_type, string extra_data)
        {
            // Returns true only when the product is in m_ProductMap and the library accepts the
            // launch. The purchase result itself arrives later in OnPurchasesUpdated.
            Tools.trace("purchase sku = " + sku);

            ProductDetails productDetails = null;
            if (m_ProductMap != null)
            {
                productDetails = m_ProductMap.get(sku);
                if (productDetails != null)
                {
 

                    Tools.trace("purchase get productDetails = " + productDetails.ProductId);

                    List<BillingFlowParams.ProductDetailsParams> productDetailsParamsList = new List<BillingFlowParams.ProductDetailsParams>();

                    // item_type is compared with the library's product type strings; any other
                    // value leaves the parameter list empty.
                    if (item_type == BillingClient.ProductType.Inapp)
                    {
                        // アイテム系にセット
                        var productDetailsParamsObject = BillingFlowParams.ProductDetailsParams.NewBuilder()
                           .SetProductDetails(productDetails)
                           .Build();
                        productDetailsParamsList.Add(productDetailsParamsObject);
                    }
                    else if ( item_type == BillingClient.ProductType.Subs)
                    {
                        // サブスク系のセット
                        string offToken = productDetails.GetSubscriptionOfferDetails().get(0).OfferToken;
                        // Subscriptions need an offer token. The first offer of the product is
                        // always used, so no other offer can be chosen through this method.
                        var productDetailsParamsObject = BillingFlowParams.ProductDetailsParams.NewBuilder()
                           .SetProductDetails(productDetails)
                            .SetOfferToken(offToken)
                           .Build();
                        productDetailsParamsList.Add(productDetailsParamsObject);
                    }

                    // The same extra_data is sent as both the account id and the profile id.
                    BillingFlowParams billingFlowParams = BillingFlowParams.NewBuilder()
                        .SetProductDetailsParamsList(productDetailsParamsList)
                        .SetObfuscatedAccountId(extra_data)
                        .SetObfuscatedProfileId(extra_data)

                        .Build();

                    BillingResult billingResult = m_billingClient.LaunchBillingFlow(currentActivity, billingFlowParams);

                    int responseCode = billingResult.ResponseCode;
                    Tools.trace("purchase ResponseCode = " + responseCode);

                    if (responseCode == BillingClient.BillingResponseCode.Ok)
                    {
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Each purchased item is stored under its first product id and reported with that id as
        /// the message. Purchases in any other state, such as pending, are skipped without a
        /// message.
        /// </summary>
        public void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases)
        {
            int responseCode = billingResult.ResponseCode;
            Tools.trace("onPurchasesUpdated ResponseCode = " + responseCode);

            // An Ok result with a null list also counts as a failure here, as does any non-Ok
            // code, including a cancelled flow.
            if (responseCode == BillingClient.BillingResponseCode.Ok && purchases != null)
            {
                foreach (Purchase purchase in purchases)
                {
                    Tools.trace("onPurchasesUpdated m_PurchaseMap put purchase = " + purchase.Products.get(0));
                    Tools.trace("onPurchasesUpdated m_PurchaseMap put purchase = " + purchase.OrderId);
                    if (purchase.PurchaseState_ != Purchase.PurchaseState.Purchased)
                    {
                        Tools.trace("onPurchasesUpdated purchase state = " + purchase.PurchaseState_);
                        continue;
                    }
                    // Removing and then adding keeps only the newest purchase for a product id;
                    // Add alone would throw on the existing key.
                    if (m_PurchaseMap.ContainsKey(purchase.Products.get(0)))
                    {
                        DebugLog("OnPurchasesUpdated() key is already exist key=" + purchase.Products.get(0));
                        m_PurchaseMap.Remove(purchase.Products.get(0));

                        DebugLog("key " + purchase.Products.get(0) + " is deleted");
                    }
                    m_PurchaseMap.Add(purchase.Products.get(0), purchase);
                    sendMessage(METHOD_PURCHASE, purchase.Products.get(0));
                }
            }
            else
            {
                sendMessage(METHOD_PURCHASE_FAILURE, billingResult.DebugMessage);
            }
        }


        /// <summary>
        /// Starts the listing chain with in-app purchases; OnQueryPurchasesResponseInApp then asks
        /// for subscriptions, so the receiver gets onPurchase for every owned item of both types.
        /// </summary>
        public void queryPurchases()
        {
            Tools.trace("queryPurchases()");

            // The mode must be 0 before the request so the response reaches the in-app handler.
            historyQueryPurchaseMode = 0;
            m_billingClient.QueryPurchasesAsync(QueryPurchasesParams.NewBuilder().SetProductType(BillingClient.ProductType.Inapp).Build(), this);


        }

        /// <summary>
        /// The library calls this one method for both purchase queries; the mode field set just
        /// before each request tells them apart.
        /// </summary>
        public void OnQueryPurchasesResponse(BillingResult inappBillingResult, IList<Purchase> inappPurchases)
        {

            if (historyQueryPurchaseMode == 0)
            {
                OnQueryPurchasesResponseInApp(inappBillingResult, inappPurchases);
            }
            else
            {
                OnQueryPurchasesResponseSubs(inappBillingResult, inappPurchases);
            }

        }



        public void OnQueryPurchasesResponseInApp(BillingResult inappBillingResult, IList<Purchase> inappPurchases)
        {
            // 一般課金品のリスト作成結果
            int responseCode = inappBillingResult.ResponseCode;
            Tools.trace("queryPurchases(INAPP) ResponseCode = " + responseCode);

            // Same filtering and replacement as OnPurchasesUpdated: only Purchased items are
            // stored, keyed by their first product id.
            if (responseCode == BillingClient.BillingResponseCode.Ok)
            {
                if (inappPurchases != null)
                {
                    Tools.trace("queryPurchases(INAPP) purchases.size() = " + inappPurchases.Count);

                    foreach (Purchase purchase in inappPurchases)
                    {
                        Tools.trace("queryPurchases m_PurchaseMap put purchase = " + purchase.Products.get(0));
                        Tools.trace("queryPurchases m_PurchaseMap put purchase = " + purchase.OrderId);
                        if (purchase.PurchaseState_ != Purchase.PurchaseState.Purchased)
                        {
                            Tools.trace("queryPurchases purchase state = " + purchase.PurchaseState_);
                            continue;
                        }
                        if (m_PurchaseMap.ContainsKey(purchase.Products.get(0)))
                        {
                            m_PurchaseMap.Remove(purchase.Products.get(0));
                        }
                        m_PurchaseMap.Add(purchase.Products.get(0), purchase);
                        sendMessage(METHOD_PURCHASE, purchase.Products.get(0));
                    }
                }
            }
            else
            {
                // A failed in-app listing is reported as a purchase failure, but the subscription
                // query below still runs.
                sendMessage(METHOD_PURCHASE_FAILURE, inappBillingResult.DebugMessage);
            }

            // 定期課金品のリスト作成開始
            historyQueryPurchaseMode = 1;
            // Switching the mode before the request routes its callback to
            // OnQueryPurchasesResponseSubs, the last step of the chain.
            m_billingClient.QueryPurchasesAsync(QueryPurchasesParams.NewBuilder().SetProductType(BillingClient.ProductType.Subs).Build(), this);



        }



        /// <summary>
        /// Last stage: stores owned subscriptions the same way as the in-app handler and sends no
        /// further query.
        /// </summary>
        public void OnQueryPurchasesResponseSubs(BillingResult subsBillingResult, IList<Purchase> subsPurchases)
        {

            // 定期課金品のリスト作成結果
            int responseCode = subsBillingResult.ResponseCode;
            Tools.trace("RestorePurchase(SUBS) ResponseCode = " + responseCode);

            if (responseCode == BillingClient.BillingResponseCode.Ok)
            {
                if (subsPurchases != null)
                {
                    Tools.trace("RestorePurchase(SUBS) purchases.size() = " + subsPurchases.Count);

                    foreach (Purchase purchase in subsPurchases)
                    {
                        Tools.trace("RestorePurchase m_PurchaseMap put purchase = " + purchase.Products.get(0));
                        Tools.trace("RestorePurchase m_PurchaseMap put purchase = " + purchase.OrderId);
                        if (purchase.PurchaseState_ != Purchase.PurchaseState.Purchased)
                        {
                            Tools.trace("RestorePurchase purchase state = " + purchase.PurchaseState_);
                            continue;
                        }
                        if (m_PurchaseMap.ContainsKey(purchase.Products.get(0)))
                        {
                            m_PurchaseMap.Remove(purchase.Products.get(0));
                        }
                        m_PurchaseMap.Add(purchase.Products.get(0), purchase);
                        sendMessage(METHOD_PURCHASE, purchase.Products.get(0));
                    }
                }

            }
            else
            {
                sendMessage(METHOD_PURCHASE_FAILURE, subsBillingResult.DebugMessage);
            }

        }

        /// <summary>
        /// 消費型の購入品を消費する。
        /// </summary>
        /// <param name="purchase"></param>
        public void consume(Purchase purchase)
        {
            // Consumes by purchase token. The entry in m_PurchaseMap is left in place, and the
            // outcome arrives in OnConsumeResponse.
            Tools.trace("consume purchase = " + purchase.Products.get(0));
            Tools.trace("consume purchase state = " + purchase.PurchaseState_);

            ConsumeParams requestConsumeParams = ConsumeParams.NewBuilder().SetPurchaseToken(purchase.PurchaseToken).Build();
            m_billingClient.ConsumeAsync(requestConsumeParams, this);
        }


        /// <summary>
        /// msg is the purchase token that the library passes back. It is forwarded in both the
        /// success and the failure messages, so the receiver can tell which purchase the result
        /// belongs to.
        /// </summary>
        public void OnConsumeResponse(BillingResult billingResult, string msg)
        {
            // These lines use DebugLog, so setDebugLoggingFlag(false) silences them, unlike the
            // Tools.trace calls.
            DebugLog("OnConsumeResponse is called");
            DebugLog("msg=" + msg);

            if (billingResult.ResponseCode == BillingClient.BillingResponseCode.Ok)
            {
                DebugLog("consume response is ok");
                sendMessage(METHOD_CONSUME, msg);
            }
            else
            {
                DebugLog("consume response is not ok. failure!!");

                sendMessage(METHOD_CONSUME_FAILURE, msg);
            }
        }


        /// <summary>
        /// Reports through the consume messages; on success the message is a fixed text rather than
        /// a purchase token.
        /// </summary>
        public void OnAcknowledgePurchaseResponse(BillingResult billingResult)
        {
            int responseCode = billingResult.ResponseCode;
            Tools.trace("onAcknowledgePurchaseResponse ResponseCode = " + responseCode);

            if (responseCode == BillingClient.BillingResponseCode.Ok)
            {
                sendMessage(METHOD_CONSUME, "onAcknowledgePurchaseResponse");
            }
            else
            {
                sendMessage(METHOD_CONSUME_FAILURE, billingResult.DebugMessage);
            }
        }


        /// <summary>
        /// 購入品を取得する
        /// </summary>
        /// <param name="sku"></param>
        /// <returns></returns>
        public Purchase getPurchase(string sku)
        {
            Tools.trace("getPurchase sku = " + sku);

            // Returns null after dispose, or while a refresh has cleared the map, or when the
            // product is not owned. The key is the first product id of the stored purchase.
            if (m_PurchaseMap != null && m_PurchaseMap.ContainsKey(sku))
            {
                Tools.trace("getPurchase found sku = " + sku);
                return m_PurchaseMap.get(sku);
            }
            return null;
        }

        public ProductDetails getSkuDetails(string sku)
        {
            Tools.trace("SkuDetails sku = " + sku);

            // The map is filled only by OnProductDetailsResponse, so this returns null until the
            // detail queries of the current chain have answered.
            if (m_ProductMap != null && m_ProductMap.ContainsKey(sku))
            {
                Tools.trace("SkuDetails found sku = " + sku);
                return m_ProductMap.get(sku);
            }
            return null;
        }
    }
}
