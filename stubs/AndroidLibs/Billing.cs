// Stand-in for Google Play Billing (Xamarin.Android.Google.BillingClient, namespace
// Android.BillingClient.Api). The store is a service the device can't reach for money: the client
// connects, Play knows the products asked for, the purchase sheet opens (the device prints it)
// and the user does not pay, so every purchase comes back cancelled and nothing is ever owned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Device;

namespace Android.BillingClient.Api
{
    public enum BillingResponseCode
    {
        NetworkError = 12,
        ServiceTimeout = -3,
        FeatureNotSupported = -2,
        ServiceDisconnected = -1,
        Ok = 0,
        UserCancelled = 1,
        ServiceUnavailable = 2,
        BillingUnavailable = 3,
        ItemUnavailable = 4,
        DeveloperError = 5,
        Error = 6,
        ItemAlreadyOwned = 7,
        ItemNotOwned = 8,
    }

    public enum PurchaseState
    {
        UnspecifiedState = 0,
        Purchased = 1,
        Pending = 2,
    }

    public class BillingResult : Java.Lang.Object
    {
        internal BillingResult(BillingResponseCode code, string message) { ResponseCode = code; DebugMessage = message; }
        public BillingResponseCode ResponseCode { get; }
        public string DebugMessage { get; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            BillingResponseCode _code;
            string _message = string.Empty;
            public Builder SetResponseCode(BillingResponseCode code) { _code = code; return this; }
            public Builder SetDebugMessage(string message) { _message = message; return this; }
            public BillingResult Build() => new BillingResult(_code, _message);
        }
    }

    public interface IBillingClientStateListener : IJavaObject
    {
        void OnBillingServiceDisconnected();
        void OnBillingSetupFinished(BillingResult billingResult);
    }

    public interface IPurchasesUpdatedListener : IJavaObject
    {
        void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
    }

    public interface IProductDetailsResponseListener : IJavaObject
    {
        void OnProductDetailsResponse(BillingResult billingResult, IList<ProductDetails> productDetailsList);
    }

    public interface IPurchasesResponseListener : IJavaObject
    {
        void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchases);
    }

    public interface IConsumeResponseListener : IJavaObject
    {
        void OnConsumeResponse(BillingResult billingResult, string purchaseToken);
    }

    public interface IAcknowledgePurchaseResponseListener : IJavaObject
    {
        void OnAcknowledgePurchaseResponse(BillingResult billingResult);
    }

    public class Purchase : Java.Lang.Object
    {
        public Purchase(string jsonPurchaseInfo, string signature) { OriginalJson = jsonPurchaseInfo; Signature = signature; }
        public string OriginalJson { get; }
        public string Signature { get; }
        public string OrderId { get; internal set; }
        public string PackageName { get; internal set; }
        public IList<string> Products { get; internal set; } = new List<string>();
        public long PurchaseTime { get; internal set; }
        public string PurchaseToken { get; internal set; }
        public int Quantity { get; internal set; } = 1;
        public bool IsAcknowledged { get; internal set; }
        public bool IsAutoRenewing { get; internal set; }
        public PurchaseState PurchaseState { get; internal set; }
    }

    public class ProductDetails : Java.Lang.Object
    {
        internal ProductDetails(string productId, string productType) { ProductId = productId; ProductType = productType; }

        public string ProductId { get; }
        public string ProductType { get; }
        public string Name => ProductId;
        public string Title => ProductId;
        public string Description => string.Empty;

        public OneTimePurchaseOfferDetails GetOneTimePurchaseOfferDetails() => ProductType == BillingClient.ProductType.Inapp ? new OneTimePurchaseOfferDetails() : null;
        public IList<SubscriptionOfferDetails> GetSubscriptionOfferDetails() => ProductType == BillingClient.ProductType.Subs ? new List<SubscriptionOfferDetails> { new SubscriptionOfferDetails(ProductId) } : null;

        public class OneTimePurchaseOfferDetails : Java.Lang.Object
        {
            public string FormattedPrice => "$0.99";
            public long PriceAmountMicros => 990000;
            public string PriceCurrencyCode => "USD";
        }

        public class SubscriptionOfferDetails : Java.Lang.Object
        {
            internal SubscriptionOfferDetails(string productId) { OfferToken = "offer-" + productId; }
            public string OfferToken { get; }
            public string BasePlanId => "monthly";
            public string OfferId => null;
            public IList<string> OfferTags => new List<string>();
        }
    }

    public class QueryProductDetailsParams : Java.Lang.Object
    {
        internal IList<Product> Products { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            readonly QueryProductDetailsParams _params = new QueryProductDetailsParams();
            public Builder SetProductList(IList<Product> productList) { _params.Products = productList; return this; }
            public QueryProductDetailsParams Build() => _params;
        }

        public class Product : Java.Lang.Object
        {
            internal string ProductId { get; private set; }
            internal string ProductType { get; private set; }

            public static Builder NewBuilder() => new Builder();

            public class Builder : Java.Lang.Object
            {
                readonly Product _product = new Product();
                public Builder SetProductId(string productId) { _product.ProductId = productId; return this; }
                public Builder SetProductType(string productType) { _product.ProductType = productType; return this; }
                public Product Build() => _product;
            }
        }
    }

    public class QueryPurchasesParams : Java.Lang.Object
    {
        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            public Builder SetProductType(string productType) => this;
            public QueryPurchasesParams Build() => new QueryPurchasesParams();
        }
    }

    public class ConsumeParams : Java.Lang.Object
    {
        internal string Token { get; private set; }

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            readonly ConsumeParams _params = new ConsumeParams();
            public Builder SetPurchaseToken(string purchaseToken) { _params.Token = purchaseToken; return this; }
            public ConsumeParams Build() => _params;
        }
    }

    public class AcknowledgePurchaseParams : Java.Lang.Object
    {
        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            public Builder SetPurchaseToken(string purchaseToken) => this;
            public AcknowledgePurchaseParams Build() => new AcknowledgePurchaseParams();
        }
    }

    public class BillingFlowParams : Java.Lang.Object
    {
        internal IList<ProductDetailsParams> Products { get; private set; } = new List<ProductDetailsParams>();

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            readonly BillingFlowParams _params = new BillingFlowParams();
            public Builder SetProductDetailsParamsList(IList<ProductDetailsParams> productDetailsParamsList) { _params.Products = productDetailsParamsList; return this; }
            public Builder SetObfuscatedAccountId(string obfuscatedAccountid) => this;
            public Builder SetObfuscatedProfileId(string obfuscatedProfileId) => this;
            public BillingFlowParams Build() => _params;
        }

        public class ProductDetailsParams : Java.Lang.Object
        {
            internal ProductDetails Details { get; private set; }
            internal string OfferToken { get; private set; }

            public static Builder NewBuilder() => new Builder();

            public class Builder : Java.Lang.Object
            {
                readonly ProductDetailsParams _params = new ProductDetailsParams();
                public Builder SetProductDetails(ProductDetails productDetails) { _params.Details = productDetails; return this; }
                public Builder SetOfferToken(string offerToken) { _params.OfferToken = offerToken; return this; }

                public ProductDetailsParams Build()
                {
                    if (_params.Details == null)
                    {
                        throw new Java.Lang.NullPointerException("ProductDetails is required for constructing ProductDetailsParams.");
                    }
                    if (_params.Details.ProductType == BillingClient.ProductType.Subs && string.IsNullOrEmpty(_params.OfferToken))
                    {
                        throw new Java.Lang.NullPointerException("offerToken is required for constructing ProductDetailsParams for subscriptions.");
                    }
                    return _params;
                }
            }
        }
    }

    public class QueryProductDetailsResult : Java.Lang.Object
    {
        internal QueryProductDetailsResult(BillingResult result, IList<ProductDetails> details) { Result = result; ProductDetails = details; }
        public BillingResult Result { get; }
        public IList<ProductDetails> ProductDetails { get; }
    }

    public class QueryPurchasesResult : Java.Lang.Object
    {
        internal QueryPurchasesResult(BillingResult result, IList<Purchase> purchases) { Result = result; Purchases = purchases; }
        public BillingResult Result { get; }
        public IList<Purchase> Purchases { get; }
    }

    public class ConsumeResult : Java.Lang.Object
    {
        internal ConsumeResult(BillingResult result, string token) { BillingResult = result; PurchaseToken = token; }
        public BillingResult BillingResult { get; }
        public string PurchaseToken { get; }
    }

    public class PendingPurchasesParams : Java.Lang.Object
    {
        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            public Builder EnableOneTimeProducts() => this;
            public PendingPurchasesParams Build() => new PendingPurchasesParams();
        }
    }

    /// <summary>The connection to Play's billing service on the device; see the file's top comment for what it answers.</summary>
    public abstract class BillingClient : Java.Lang.Object
    {
        public static class ProductType
        {
            public const string Inapp = "inapp";
            public const string Subs = "subs";
        }

        public static Builder NewBuilder(Context context) => new Builder(context);

        public abstract bool IsReady { get; }
        public abstract void StartConnection(IBillingClientStateListener listener);
        public abstract void EndConnection();
        public abstract BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams @params);
        public abstract void QueryProductDetailsAsync(QueryProductDetailsParams @params, IProductDetailsResponseListener listener);
        public abstract void QueryPurchasesAsync(QueryPurchasesParams @params, IPurchasesResponseListener listener);
        public abstract void ConsumeAsync(ConsumeParams consumeParams, IConsumeResponseListener listener);
        public abstract void AcknowledgePurchase(AcknowledgePurchaseParams @params, IAcknowledgePurchaseResponseListener listener);

        /// <summary>Xamarin's awaitable forms of the listener calls.</summary>
        public Task<QueryProductDetailsResult> QueryProductDetailsAsync(QueryProductDetailsParams @params)
        {
            var done = new TaskCompletionSource<QueryProductDetailsResult>();
            QueryProductDetailsAsync(@params, new ProductDetailsListener((r, l) => done.TrySetResult(new QueryProductDetailsResult(r, l))));
            return done.Task;
        }

        public Task<QueryPurchasesResult> QueryPurchasesAsync(QueryPurchasesParams @params)
        {
            var done = new TaskCompletionSource<QueryPurchasesResult>();
            QueryPurchasesAsync(@params, new PurchasesListener((r, l) => done.TrySetResult(new QueryPurchasesResult(r, l))));
            return done.Task;
        }

        public Task<ConsumeResult> ConsumeAsync(ConsumeParams consumeParams)
        {
            var done = new TaskCompletionSource<ConsumeResult>();
            ConsumeAsync(consumeParams, new ConsumeListener((r, t) => done.TrySetResult(new ConsumeResult(r, t))));
            return done.Task;
        }

        public Task<BillingResult> AcknowledgePurchaseAsync(AcknowledgePurchaseParams @params)
        {
            var done = new TaskCompletionSource<BillingResult>();
            AcknowledgePurchase(@params, new AcknowledgeListener(r => done.TrySetResult(r)));
            return done.Task;
        }

        sealed class ProductDetailsListener : Java.Lang.Object, IProductDetailsResponseListener
        {
            readonly Action<BillingResult, IList<ProductDetails>> _done;
            public ProductDetailsListener(Action<BillingResult, IList<ProductDetails>> done) { _done = done; }
            public void OnProductDetailsResponse(BillingResult billingResult, IList<ProductDetails> productDetailsList) => _done(billingResult, productDetailsList);
        }

        sealed class PurchasesListener : Java.Lang.Object, IPurchasesResponseListener
        {
            readonly Action<BillingResult, IList<Purchase>> _done;
            public PurchasesListener(Action<BillingResult, IList<Purchase>> done) { _done = done; }
            public void OnQueryPurchasesResponse(BillingResult billingResult, IList<Purchase> purchases) => _done(billingResult, purchases);
        }

        sealed class ConsumeListener : Java.Lang.Object, IConsumeResponseListener
        {
            readonly Action<BillingResult, string> _done;
            public ConsumeListener(Action<BillingResult, string> done) { _done = done; }
            public void OnConsumeResponse(BillingResult billingResult, string purchaseToken) => _done(billingResult, purchaseToken);
        }

        sealed class AcknowledgeListener : Java.Lang.Object, IAcknowledgePurchaseResponseListener
        {
            readonly Action<BillingResult> _done;
            public AcknowledgeListener(Action<BillingResult> done) { _done = done; }
            public void OnAcknowledgePurchaseResponse(BillingResult billingResult) => _done(billingResult);
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            IPurchasesUpdatedListener _listener;
            bool _pending;

            internal Builder(Context context) { _context = context; }

            public Builder SetListener(IPurchasesUpdatedListener listener) { _listener = listener; return this; }
            public Builder EnablePendingPurchases() { _pending = true; return this; }
            public Builder EnablePendingPurchases(PendingPurchasesParams @params) { _pending = true; return this; }

            public BillingClient Build()
            {
                if (_listener == null)
                {
                    throw new Java.Lang.IllegalArgumentException("Please provide a valid listener for purchases updates.");
                }
                if (!_pending)
                {
                    throw new Java.Lang.IllegalArgumentException("Pending purchases for one-time products must be supported.");
                }
                return new DeviceBillingClient(_listener);
            }
        }
    }

    sealed class DeviceBillingClient : BillingClient
    {
        readonly IPurchasesUpdatedListener _purchases;
        bool _ready;

        public DeviceBillingClient(IPurchasesUpdatedListener purchases) { _purchases = purchases; }

        static BillingResult Result(BillingResponseCode code, string message = "") => new BillingResult(code, message);
        static void Later(Action action) => Phone.Current.Loop.Post(action);

        public override bool IsReady => _ready;

        public override void StartConnection(IBillingClientStateListener listener)
        {
            _ready = true;
            Later(() => listener.OnBillingSetupFinished(Result(BillingResponseCode.Ok)));
        }

        public override void EndConnection() => _ready = false;

        public override void QueryProductDetailsAsync(QueryProductDetailsParams @params, IProductDetailsResponseListener listener)
        {
            if (!_ready)
            {
                Later(() => listener.OnProductDetailsResponse(Result(BillingResponseCode.ServiceDisconnected, "Service not connected."), new List<ProductDetails>()));
                return;
            }
            var details = (@params.Products ?? new List<QueryProductDetailsParams.Product>())
                .Where(p => !string.IsNullOrEmpty(p.ProductId))
                .Select(p => new ProductDetails(p.ProductId, p.ProductType ?? ProductType.Inapp))
                .ToList();
            Later(() => listener.OnProductDetailsResponse(Result(BillingResponseCode.Ok), details));
        }

        /// <summary>The purchase sheet opens and the user leaves without paying.</summary>
        public override BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams @params)
        {
            if (!_ready)
            {
                return Result(BillingResponseCode.ServiceDisconnected, "Service not connected.");
            }
            var products = string.Join(", ", @params.Products.Select(p => p.Details.ProductId));
            Phone.Current.Log("BILLING " + products + ": not paid");
            Later(() => _purchases.OnPurchasesUpdated(Result(BillingResponseCode.UserCancelled, "User canceled."), null));
            return Result(BillingResponseCode.Ok);
        }

        public override void QueryPurchasesAsync(QueryPurchasesParams @params, IPurchasesResponseListener listener)
        {
            Later(() => listener.OnQueryPurchasesResponse(Result(_ready ? BillingResponseCode.Ok : BillingResponseCode.ServiceDisconnected), new List<Purchase>()));
        }

        public override void ConsumeAsync(ConsumeParams consumeParams, IConsumeResponseListener listener)
        {
            Later(() => listener.OnConsumeResponse(Result(BillingResponseCode.ItemNotOwned, "Item not owned."), consumeParams.Token));
        }

        public override void AcknowledgePurchase(AcknowledgePurchaseParams @params, IAcknowledgePurchaseResponseListener listener)
        {
            Later(() => listener.OnAcknowledgePurchaseResponse(Result(BillingResponseCode.ItemNotOwned, "Item not owned.")));
        }
    }
}
