/// <summary>
/// 商品情報. AndroidGooglePurchase builds one per product from the store's details; it is kept in
/// PurchaseBase's product lists and handed to IPurchaseListener.OnPurchaseEnd.
/// </summary>
public class ProductData
{
    public readonly string productId;      // 商品ID
    public readonly string type;           // "inapp" / "subs"
    public readonly string formattedPrice; // 表示用価格
    public readonly double price;          // 価格
    public readonly string currencyCode;   // 通貨コード
    public readonly string title;          // 商品名
    public readonly string description;    // 説明

    public ProductData(string productId, string type, string formattedPrice, double price, string currencyCode, string title, string description)
    {
        this.productId = productId;
        this.type = type;
        this.formattedPrice = formattedPrice;
        this.price = price;
        this.currencyCode = currencyCode;
        this.title = title;
        this.description = description;
    }
}
