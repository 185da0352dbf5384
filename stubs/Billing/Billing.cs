// Stands in for the Google Play Billing library (Com.Android.Billingclient.Api) as an app store where nothing is paid: the client connects, answers product queries with the products asked for, and every purchase ends unpaid (the user cancels); only a test's own call to BillingClient.ApproveNextPurchaseForTest makes one purchase succeed. Listeners are called back synchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Android.Billingclient.Api
{
	/// <summary>
	/// Every client shares one in-memory list of owned purchases. LaunchBillingFlow adds to it only
	/// when a test has approved the product, QueryPurchasesAsync filters it by product type, and
	/// ConsumeAsync removes entries by token. Nothing survives the process, unlike the real store,
	/// which keeps purchases on the account.
	/// </summary>
	public interface IBillingClientStateListener : IJavaObject, IJavaPeerable
	{
		void OnBillingServiceDisconnected();

		void OnBillingSetupFinished(BillingResult billingResult);
	}

	public interface IPurchasesUpdatedListener : IJavaObject, IJavaPeerable
	{
		void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
	}

	public interface IPurchasesResponseListener : IJavaObject, IJavaPeerable
	{
		void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchases);
	}

	public interface IProductDetailsResponseListener : IJavaObject, IJavaPeerable
	{
		void OnProductDetailsResponse(BillingResult billingResult, IList<ProductDetails> productDetailsList);
	}

	public interface IConsumeResponseListener : IJavaObject, IJavaPeerable
	{
		void OnConsumeResponse(BillingResult billingResult, string purchaseToken);
	}

	public interface IAcknowledgePurchaseResponseListener : IJavaObject, IJavaPeerable
	{
		void OnAcknowledgePurchaseResponse(BillingResult billingResult);
	}

	public class BillingResult : Java.Lang.Object
	{
		internal BillingResult(int responseCode, string debugMessage)
		{
			ResponseCode = responseCode;
			DebugMessage = debugMessage;
		}

		public int ResponseCode { get; }

		public string DebugMessage { get; }
	}

	public class BillingClient : Java.Lang.Object
	{
		/// <summary>What this store's account owns: purchases not yet consumed.</summary>
		static readonly List<Purchase> owned = new List<Purchase>();
		static readonly HashSet<string> approved = new HashSet<string>();

		readonly Context context;
		readonly IPurchasesUpdatedListener purchasesUpdatedListener;

		BillingClient(Context context, IPurchasesUpdatedListener listener)
		{
			this.context = context;
			purchasesUpdatedListener = listener;
		}

		public static class BillingResponseCode
		{
			public const int FeatureNotSupported = -2;
			public const int Ok = 0;
			public const int UserCanceled = 1;
		}

		public static class ProductType
		{
			public const string Inapp = "inapp";
			public const string Subs = "subs";
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			IPurchasesUpdatedListener listener;

			internal Builder(Context context)
			{
				this.context = context;
			}

			public Builder EnablePendingPurchases()
			{
				// Ignored: no purchase here is ever pending, because the only outcomes are
				// canceled or purchased.
				return this;
			}

			public Builder SetListener(IPurchasesUpdatedListener listener)
			{
				this.listener = listener;
				return this;
			}

			public BillingClient Build()
			{
				return new BillingClient(context, listener);
			}
		}

		/// <summary>For tests only: the next purchase of this product is paid (no setting or user can do this).</summary>
		public static void ApproveNextPurchaseForTest(string productId)
		{
			lock (owned)
			{
				// Approvals are kept in a set, so approving one product twice before buying still
				// pays for just one purchase.
				approved.Add(productId);
			}
		}

		static BillingResult Ok()
		{
			return new BillingResult(BillingResponseCode.Ok, "");
		}

		public static Builder NewBuilder(Context context)
		{
			return new Builder(context);
		}

		public void StartConnection(IBillingClientStateListener listener)
		{
			// Always answers Ok at once, before StartConnection returns. The real client calls
			// back later and can report a failed setup.
			listener.OnBillingSetupFinished(Ok());
		}

		/// <summary>
		/// Does nothing: the client keeps answering Ok afterwards, where the real one reports that
		/// the service is disconnected.
		/// </summary>
		public void EndConnection()
		{
		}

		public void QueryProductDetailsAsync(QueryProductDetailsParams queryParams, IProductDetailsResponseListener listener)
		{
			IList<ProductDetails> list = queryParams.ProductList.Select(p => new ProductDetails(p.ProductId, p.ProductType)).ToList();
			listener.OnProductDetailsResponse(Ok(), list);
		}

		public void QueryPurchasesAsync(QueryPurchasesParams queryParams, IPurchasesResponseListener listener)
		{
			List<Purchase> list;
			lock (owned)
			{
				list = owned.Where(p => p.ProductType == queryParams.ProductType).ToList();
			}
			listener.OnQueryPurchasesResponse(Ok(), list);
		}

		public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams flowParams)
		{
			BillingFlowParams.ProductDetailsParams item = flowParams.ProductDetailsParamsList[0];
			string productId = item.ProductDetails.ProductId;
			bool paid;
			lock (owned)
			{
				paid = approved.Remove(productId);
			}
			if (!paid)
			{
				Console.WriteLine("[billing] purchase of " + productId + ": the user cancels (nothing is paid here)");
				purchasesUpdatedListener.OnPurchasesUpdated(new BillingResult(BillingResponseCode.UserCanceled, ""), null);
				return Ok();
			}
			var purchase = new Purchase(context.PackageName, item.ProductDetails, flowParams.ObfuscatedAccountId, flowParams.ObfuscatedProfileId);
			lock (owned)
			{
				owned.Add(purchase);
			}
			Console.WriteLine("[billing] purchase of " + productId + ": paid (approved by the test)");
			purchasesUpdatedListener.OnPurchasesUpdated(Ok(), new List<Purchase> { purchase });
			return Ok();
		}

		public void ConsumeAsync(ConsumeParams consumeParams, IConsumeResponseListener listener)
		{
			int removed;
			lock (owned)
			{
				removed = owned.RemoveAll(p => p.PurchaseToken == consumeParams.PurchaseToken);
			}
			listener.OnConsumeResponse(removed > 0 ? Ok() : new BillingResult(8, "Item not owned"), consumeParams.PurchaseToken);
		}
	}

	public class QueryProductDetailsParams : Java.Lang.Object
	{
		internal IList<Product> ProductList { get; private set; }

		public static Builder NewBuilder()
		{
			return new Builder();
		}

		public class Builder : Java.Lang.Object
		{
			readonly QueryProductDetailsParams built = new QueryProductDetailsParams();

			public Builder SetProductList(IList<Product> productList)
			{
				built.ProductList = productList ?? new List<Product>();
				return this;
			}

			public QueryProductDetailsParams Build()
			{
				built.ProductList ??= new List<Product>();
				return built;
			}
		}

		public class Product : Java.Lang.Object
		{
			internal string ProductId { get; private set; }

			internal string ProductType { get; private set; }

			public static Builder NewBuilder()
			{
				return new Builder();
			}

			public class Builder : Java.Lang.Object
			{
				readonly Product built = new Product();

				public Builder SetProductId(string productId)
				{
					built.ProductId = productId;
					return this;
				}

				public Builder SetProductType(string productType)
				{
					built.ProductType = productType;
					return this;
				}

				public Product Build()
				{
					return built;
				}
			}
		}
	}

	public class QueryPurchasesParams : Java.Lang.Object
	{
		internal string ProductType { get; private set; }

		public static Builder NewBuilder()
		{
			return new Builder();
		}

		public class Builder : Java.Lang.Object
		{
			readonly QueryPurchasesParams built = new QueryPurchasesParams();

			public Builder SetProductType(string productType)
			{
				built.ProductType = productType;
				return this;
			}

			public QueryPurchasesParams Build()
			{
				return built;
			}
		}
	}

	public class ConsumeParams : Java.Lang.Object
	{
		internal string PurchaseToken { get; private set; }

		public static Builder NewBuilder()
		{
			return new Builder();
		}

		public class Builder : Java.Lang.Object
		{
			readonly ConsumeParams built = new ConsumeParams();

			public Builder SetPurchaseToken(string purchaseToken)
			{
				built.PurchaseToken = purchaseToken;
				return this;
			}

			public ConsumeParams Build()
			{
				return built;
			}
		}
	}

	public class BillingFlowParams : Java.Lang.Object
	{
		internal IList<ProductDetailsParams> ProductDetailsParamsList { get; private set; }

		internal string ObfuscatedAccountId { get; private set; }

		internal string ObfuscatedProfileId { get; private set; }

		public static Builder NewBuilder()
		{
			return new Builder();
		}

		public class Builder : Java.Lang.Object
		{
			readonly BillingFlowParams built = new BillingFlowParams();

			public Builder SetProductDetailsParamsList(IList<ProductDetailsParams> list)
			{
				built.ProductDetailsParamsList = list;
				return this;
			}

			public Builder SetObfuscatedAccountId(string id)
			{
				built.ObfuscatedAccountId = id;
				return this;
			}

			public Builder SetObfuscatedProfileId(string id)
			{
				built.ObfuscatedProfileId = id;
				return this;
			}

			public BillingFlowParams Build()
			{
				return built;
			}
		}

		public class ProductDetailsParams : Java.Lang.Object
		{
			internal ProductDetails ProductDetails { get; private set; }

			internal string OfferToken { get; private set; }

			public static Builder NewBuilder()
			{
				return new Builder();
			}

			public class Builder : Java.Lang.Object
			{
				readonly ProductDetailsParams built = new ProductDetailsParams();

				public Builder SetProductDetails(ProductDetails productDetails)
				{
					built.ProductDetails = productDetails;
					return this;
				}

				public Builder SetOfferToken(string offerToken)
				{
					built.OfferToken = offerToken;
					return this;
				}

				public ProductDetailsParams Build()
				{
					return built;
				}
			}
		}
	}

	/// <summary>A product as the store lists it: every product costs ¥120 here (a subscription, ¥120 a month).</summary>
	public class ProductDetails : Java.Lang.Object
	{
		const string Price = "¥120";
		const long PriceMicros = 120000000;
		const string Currency = "JPY";

		internal ProductDetails(string productId, string productType)
		{
			ProductId = productId;
			ProductType = productType;
			// Title and description are the product id itself; the real store gives the text set
			// for the product.
			Title = productId;
			Description = productId;
		}

		public string ProductId { get; }

		public string ProductType { get; }

		public string Title { get; }

		public string Description { get; }

		public OneTimePurchaseOfferDetails GetOneTimePurchaseOfferDetails()
		{
			return ProductType == BillingClient.ProductType.Inapp ? new OneTimePurchaseOfferDetails() : null;
		}

		public IList<SubscriptionOfferDetails> GetSubscriptionOfferDetails()
		{
			// A subscription always has exactly one offer with one pricing phase. Real
			// subscriptions can have several offers and phases, such as a free trial before the
			// paid phase.
			return ProductType == BillingClient.ProductType.Subs ? new List<SubscriptionOfferDetails> { new SubscriptionOfferDetails("offer-" + ProductId) } : null;
		}

		public sealed class OneTimePurchaseOfferDetails : Java.Lang.Object
		{
			public string FormattedPrice
			{
				get { return Price; }
			}

			public long PriceAmountMicros
			{
				get { return PriceMicros; }
			}

			public string PriceCurrencyCode
			{
				get { return Currency; }
			}
		}

		public sealed class SubscriptionOfferDetails : Java.Lang.Object
		{
			internal SubscriptionOfferDetails(string offerToken)
			{
				OfferToken = offerToken;
			}

			public string OfferToken { get; }

			public PricingPhases PricingPhases { get; } = new PricingPhases();
		}

		public sealed class PricingPhases : Java.Lang.Object
		{
			public IList<PricingPhase> PricingPhaseList { get; } = new List<PricingPhase> { new PricingPhase() };
		}

		public sealed class PricingPhase : Java.Lang.Object
		{
			public string FormattedPrice
			{
				get { return Price; }
			}

			public long PriceAmountMicros
			{
				get { return PriceMicros; }
			}

			public string PriceCurrencyCode
			{
				get { return Currency; }
			}
		}
	}

	public class AccountIdentifiers : Java.Lang.Object
	{
		internal AccountIdentifiers(string obfuscatedAccountId)
		{
			ObfuscatedAccountId = obfuscatedAccountId;
		}

		public string ObfuscatedAccountId { get; }
	}

	/// <summary>A paid purchase (only ever made by a test's approval).</summary>
	public class Purchase : Java.Lang.Object
	{
		internal Purchase(string packageName, ProductDetails product, string obfuscatedAccountId, string obfuscatedProfileId)
		{
			string id = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
			ProductType = product.ProductType;
			Products = new List<string> { product.ProductId };
			OrderId = "GPA.STANDIN-" + id;
			PurchaseToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
			PurchaseState_ = PurchaseState.Purchased;
			AccountIdentifiers = new AccountIdentifiers(obfuscatedAccountId);
			// The signature is empty, so checking OriginalJson against a Play public key fails for
			// every purchase made here.
			Signature = "";
			OriginalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "orderId", OrderId },
				{ "packageName", packageName },
				{ "productId", product.ProductId },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "purchaseToken", PurchaseToken },
				{ "obfuscatedAccountId", obfuscatedAccountId },
				{ "obfuscatedProfileId", obfuscatedProfileId },
				{ "quantity", 1 },
				{ "acknowledged", false },
			});
		}

		public static class PurchaseState
		{
			public const int Purchased = 1;
		}

		internal string ProductType { get; }

		public IList<string> Products { get; }

		public string OrderId { get; }

		public string OriginalJson { get; }

		public string PurchaseToken { get; }

		public string Signature { get; }

		public int PurchaseState_ { get; }

		public AccountIdentifiers AccountIdentifiers { get; }

		public override string ToString()
		{
			return "Purchase. Json: " + OriginalJson;
		}
	}
}
