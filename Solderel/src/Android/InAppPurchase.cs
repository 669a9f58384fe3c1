using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// One purchase through Google Play Billing: StartSetup connects, the product (productId of
    /// productType, "inapp" or "subs") is looked up into _InAppProducts and ActionConnected lets
    /// the caller launch the billing flow on _serviceConnection. A paid purchase is recorded on
    /// the server (v1/purchase) before ActionDownloaded is raised; anything else buys nothing.
    /// </summary>
    public class InAppPurchase : Java.Lang.Object, IBillingClientStateListener, IPurchasesUpdatedListener
    {
        Activity _activity;
        Dialog _dialog;
        string _productId;
        string _productType;

        public BillingClient _serviceConnection;
        public List<ProductDetails> _InAppProducts = new List<ProductDetails>();
        public ProductDetails _selectedProduct;

        public event Action ActionConnected;
        public event Action<Purchase> ActionDownloaded;

        /// <summary>
        /// dialog, when given, is closed once a purchase is recorded.
        /// </summary>
        public InAppPurchase(Activity activity, Dialog dialog, string productId, string productType)
        {
            _activity = activity;
            _dialog = dialog;
            _productId = productId;
            _productType = productType;
        }

        /// <summary>
        /// Returns once the connection is asked for; ActionConnected follows when it is up.
        /// </summary>
        public Task StartSetup()
        {
            try
            {
                _serviceConnection = BillingClient.NewBuilder(_activity).SetListener(this).EnablePendingPurchases().Build();
                _serviceConnection.StartConnection(this);
            }
            catch (Exception ex)
            {
                Comman.MintException("InAppPurchase", "StartSetup", ex);
            }
            return Task.CompletedTask;
        }

        public async void OnBillingSetupFinished(BillingResult billingResult)
        {
            try
            {
                if (billingResult.ResponseCode != BillingResponseCode.Ok)
                {
                    return;
                }
                var product = QueryProductDetailsParams.Product.NewBuilder().SetProductId(_productId).SetProductType(_productType).Build();
                var queryParams = QueryProductDetailsParams.NewBuilder().SetProductList(new List<QueryProductDetailsParams.Product> { product }).Build();
                var result = await _serviceConnection.QueryProductDetailsAsync(queryParams);
                _InAppProducts = result.ProductDetails?.ToList() ?? new List<ProductDetails>();
                _activity.RunOnUiThread(() => ActionConnected?.Invoke());
            }
            catch (Exception ex)
            {
                Comman.MintException("InAppPurchase", "OnBillingSetupFinished", ex);
            }
        }

        public void OnBillingServiceDisconnected()
        {
        }

        public async void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases)
        {
            try
            {
                if (billingResult.ResponseCode != BillingResponseCode.Ok || purchases == null)
                {
                    return;
                }
                foreach (var purchase in purchases)
                {
                    var payload = new JObject
                    {
                        { "productId", _productId },
                        { "productType", _productType },
                        { "orderId", purchase.OrderId },
                        { "purchaseToken", purchase.PurchaseToken },
                    };
                    if (await APIClient.Instance.InAppPurchase(payload))
                    {
                        _dialog?.Dismiss();
                        ActionDownloaded?.Invoke(purchase);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("InAppPurchase", "OnPurchasesUpdated", ex);
            }
        }
    }
}
