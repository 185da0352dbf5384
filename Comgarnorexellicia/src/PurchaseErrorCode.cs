/// <summary>
/// Error codes sent through IPurchaseListener.OnFailer. Values are fixed numbers and must stay the
/// same wherever they are stored or compared.
/// </summary>
public enum PurchaseErrorCode
{
    None = 0,   // ユーザーによる課金キャンセル時以外は発生しない想定
    Cancel = 1,   // キャンセルした場合、ユーザーの操作で再度可能なのでダイアログは不要(Restoreで発生)
    ProductRequestError = 2, // リクエストネットワークエラー
    ProductRefleshError = 3, // リフレッシュネットワークエラー
    UpdateRequestError = 4, // アップデートリクエストネットワークエラー
    PurchaseError = 5, // ユーザー側　タイミング不正等
    PurchaseDefferd = 6, // 遅延
    WebRegisterError = 7, // ネットワーク（web）登録エラー
    RegisterURLEmpty = 8, // 登録URL未設定エラー
    ConsumeError = 9, // チケットペンディングエラー
    RestoreError = 10, // Restore エラー
    UnknownError = 11, // 不明なエラー
    InitialFaileError = 12, // 初期化失敗
    UserCanceled = 13, // ユーザーキャンセル
    MultiplDeviceError = 14, // 複数端末で購入したエラー
    PendingReceipt = 15,	// ペンディングAPIで存在した
};
