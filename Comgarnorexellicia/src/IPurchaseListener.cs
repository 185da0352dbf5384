using Com.Android.Billingclient.Api;

// 購入用リスナー（自分で作成）
public interface IPurchaseListener
{

    /// <summary>
    /// 購入全行程完了時に呼ばれます. finishedPurchaseは購入した情報がdictionaryで設定されています.
    /// keyは商品ID, productDataには商品情報が設定
    /// </summary>
    /// <param name='finishedPurchase'>購入情報</param>
    void OnPurchaseEnd(System.Collections.Generic.Dictionary<string, ProductData> finishedPurchase);

    // 失敗通知
    void OnFailer(PurchaseErrorCode code, string errStr);

    // ウェブリクエスト
    // 通信再実施通知
    void OnRetryRequestWebApi(string id, bool requestRestore, bool forceRestore);
    // リストアループ状態通知
    void OnRestoreProcessing();

    // ポップアップ表示必要の通知
    void OnNeedDialogDisplay();

}
