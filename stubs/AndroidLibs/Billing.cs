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
        ServiceDisconnected = -1,
        Ok = 0,
        UserCancelled = 1,
    }

    public class BillingResult : Java.Lang.Object
    {
        internal BillingResult(BillingResponseCode code) { ResponseCode = code; }
        public BillingResponseCode ResponseCode { get; }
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

    /// <summary>Never made here: no purchase is ever paid.</summary>
    public class Purchase : Java.Lang.Object
    {
        public string OrderId { get; }
        public string PurchaseToken { get; }
    }

    public class ProductDetails : Java.Lang.Object
    {
        readonly string _productType;

        internal ProductDetails(string productId, string productType) { ProductId = productId; _productType = productType; }

        public string ProductId { get; }

        /// <summary>A subscription's offers are Play's data, which the device doesn't have.</summary>
        public IList<SubscriptionOfferDetails> GetSubscriptionOfferDetails() => _productType == BillingClient.ProductType.Subs ? new List<SubscriptionOfferDetails>() : null;

        /// <summary>
        /// No offer is ever made, so GetSubscriptionOfferDetails gives a subscription an empty
        /// list, where Play Billing lists its offers with their tokens.
        /// </summary>
        public class SubscriptionOfferDetails : Java.Lang.Object
        {
            public string OfferToken { get; }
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

    public class BillingFlowParams : Java.Lang.Object
    {
        internal IList<ProductDetailsParams> Products { get; private set; } = new List<ProductDetailsParams>();

        public static Builder NewBuilder() => new Builder();

        public class Builder : Java.Lang.Object
        {
            readonly BillingFlowParams _params = new BillingFlowParams();
            public Builder SetProductDetailsParamsList(IList<ProductDetailsParams> productDetailsParamsList) { _params.Products = productDetailsParamsList; return this; }
            public BillingFlowParams Build() => _params;
        }

        public class ProductDetailsParams : Java.Lang.Object
        {
            internal ProductDetails Details { get; private set; }

            public static Builder NewBuilder() => new Builder();

            public class Builder : Java.Lang.Object
            {
                readonly ProductDetailsParams _params = new ProductDetailsParams();
                public Builder SetProductDetails(ProductDetails productDetails) { _params.Details = productDetails; return this; }
                /// <summary>
                /// The offer token is dropped; Play Billing uses it to choose which subscription
                /// offer the purchase sheet sells.
                /// </summary>
                public Builder SetOfferToken(string offerToken) => this;
                public ProductDetailsParams Build() => _params;
            }
        }
    }

    public class QueryProductDetailsResult : Java.Lang.Object
    {
        internal QueryProductDetailsResult(IList<ProductDetails> details) { ProductDetails = details; }
        public IList<ProductDetails> ProductDetails { get; }
    }

    /// <summary>The connection to Play's billing service on the device; see the file's top comment for what it answers.</summary>
    public class BillingClient : Java.Lang.Object
    {
        public static class ProductType
        {
            public const string Subs = "subs";
        }

        readonly IPurchasesUpdatedListener _purchases;
        bool _ready;

        BillingClient(IPurchasesUpdatedListener purchases) { _purchases = purchases; }

        public static Builder NewBuilder(Context context) => new Builder();

        static BillingResult Result(BillingResponseCode code) => new BillingResult(code);
        static void Later(Action action) => Phone.Current.Loop.Post(action);

        public void StartConnection(IBillingClientStateListener listener)
        {
            _ready = true;
            // Setup always finishes with Ok on the next loop turn, where Play Billing can also
            // report the service unavailable or an error.
            Later(() => listener.OnBillingSetupFinished(Result(BillingResponseCode.Ok)));
        }

        public void EndConnection() => _ready = false;

        public Task<QueryProductDetailsResult> QueryProductDetailsAsync(QueryProductDetailsParams @params)
        {
            var details = new List<ProductDetails>();
            // Before StartConnection or after EndConnection the query still completes, with an
            // empty list and no response code to tell why.
            if (_ready)
            {
                details = @params.Products.Where(p => !string.IsNullOrEmpty(p.ProductId)).Select(p => new ProductDetails(p.ProductId, p.ProductType)).ToList();
            }
            var done = new TaskCompletionSource<QueryProductDetailsResult>();
            Later(() => done.TrySetResult(new QueryProductDetailsResult(details)));
            return done.Task;
        }

        /// <summary>The purchase sheet opens and the user leaves without paying.</summary>
        public BillingResult LaunchBillingFlow(Activity activity, BillingFlowParams @params)
        {
            if (!_ready)
            {
                return Result(BillingResponseCode.ServiceDisconnected);
            }
            var products = string.Join(", ", @params.Products.Select(p => p.Details.ProductId));
            Phone.Current.Log("BILLING " + products + ": not paid");
            Later(() => _purchases.OnPurchasesUpdated(Result(BillingResponseCode.UserCancelled), null));
            return Result(BillingResponseCode.Ok);
        }

        public class Builder : Java.Lang.Object
        {
            IPurchasesUpdatedListener _listener;

            public Builder SetListener(IPurchasesUpdatedListener listener) { _listener = listener; return this; }
            public Builder EnablePendingPurchases() => this;
            public BillingClient Build() => new BillingClient(_listener);
        }
    }
}
