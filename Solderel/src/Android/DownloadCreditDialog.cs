/*
 * Shows a dialog in one of two modes chosen at construction: a credit panel with the download
 * balance and an optional tappable upgrade link, or a panel of HTML-formatted text. In credit
 * mode, tapping the link creates an InAppPurchase, waits for its setup, then on connection finds
 * the product whose id equals the profile's PpId, launches the billing flow for it and passes each
 * later download to Util.DownloadReady. The purchase object is kept in a field so that the
 * unlimited-mode Done button can end its billing connection before closing. Errors in each method
 * are reported through Comman.MintException and not rethrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    public class DownloadCreditDialog : Dialog
    {
        /// <summary>
        /// Activity used for resources, for the purchase object and as the host that the billing
        /// flow is launched from.
        /// </summary>
        Activity _activity;

        /// <summary>
        /// Chooses the panel in OnCreate: true shows the credit panel, false shows the text panel.
        /// </summary>
        private bool isCredit;

        /// <summary>
        /// Null until the upgrade link is tapped; each tap replaces it with a new instance.
        /// </summary>
        private InAppPurchase appPurchase;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Solderel.Android.DownloadCreditDialog"/> class.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="isCredit">If set to <c>true</c> is credit.</param>
        public DownloadCreditDialog(Activity activity, bool isCredit) : base(activity)
        {
            // The assignments are wrapped so that any failure is reported instead of escaping the
            // constructor.
            try
            {
                _activity = activity;
                this.isCredit = isCredit;
            }
            catch (Exception ex)
            {
                Comman.MintException("DownloadCreditDialog", "DownloadCreditDialog()", ex);
            }
        }

        /// <summary>
        /// Ons the create.
        /// </summary>
        /// <param name="savedInstanceState">Saved instance state.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // An exception anywhere below is reported and swallowed, so the dialog can stay open
            // with only some views set up and with its buttons not yet wired.
            try
            {
                base.OnCreate(savedInstanceState);
                // Android requires window features to be requested before content is set, so this
                // must stay ahead of SetContentView.
                this.Window.RequestFeature(global::Android.Views.WindowFeatures.NoTitle);
                // A transparent window background leaves only the layout's own drawing visible
                // instead of the default dialog frame.
                this.Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));
                this.SetContentView(Resource.Layout.layout_download_credit_dialog);

                LinearLayout linearCreditGetMore = FindViewById<LinearLayout>(Resource.Id.lay_credit_get_more);
                TextView txtCreditTitle = FindViewById<TextView>(Resource.Id.txt_credit_value);
                TextView txtCreditDetail = FindViewById<TextView>(Resource.Id.txt_credit_detail);
                TextView txtUpgradeText = FindViewById<TextView>(Resource.Id.txt_upgrade_text);

                Button btnDone = FindViewById<Button>(Resource.Id.btn_done);

                LinearLayout linearUnlimitedDownloadText = FindViewById<LinearLayout>(Resource.Id.layout_unlimited_download_text);
                TextView txtUnlimitedDownloadValue = FindViewById<TextView>(Resource.Id.txt_download_credit_value);
                TextView txtTitleUnlimitedDownload = FindViewById<TextView>(Resource.Id.txt_download_credit_title);
                TextView txtUnlimitedDownloadDetail = FindViewById<TextView>(Resource.Id.txt_download_credit_detail);

                Button btnUnlimitedDownloadDone = FindViewById<Button>(Resource.Id.btn_unlimited_done);

                if (isCredit)
                {
                    linearCreditGetMore.Visibility = global::Android.Views.ViewStates.Visible;
                    linearUnlimitedDownloadText.Visibility = global::Android.Views.ViewStates.Gone;

                    // The balance is first formatted into a sentence, then placed wherever the
                    // resource string has its {0} placeholder; for example, a balance of 5 gives
                    // "5 Download credits available".
                    txtCreditTitle.Text = string.Format(_activity.Resources.GetString(Resource.String.Text_Specific_Download_Available), string.Format("{0} Download credits available", Comman.Profile.CreditsData.CreditsBalance));
                    txtCreditDetail.Text = Comman.Profile.CreditsData.DetailsText;

                    // The upgrade link is shown only when there is a product id to buy; otherwise
                    // it is hidden.
                    if (Comman.Profile.CreditsData.PpId != null && !string.IsNullOrWhiteSpace(Comman.Profile.CreditsData.PpId))
                    {
                        if (Comman.Profile.CreditsData != null && Comman.Profile.CreditsData.UpgradeText != null && !string.IsNullOrWhiteSpace(Comman.Profile.CreditsData.UpgradeText))
                        {
                            var joinText = Comman.Profile.CreditsData.UpgradeText;
                            // The whole upgrade text becomes a single clickable, colored span.
                            using (var prSa = new global::Android.Text.SpannableString(joinText))
                            {
                                var signOnClick = new MyClickableSpan();
                                signOnClick.Click += async (obj) =>
                                {
                                    // Each tap builds a new purchase object from the profile's
                                    // product id and product type.
                                    appPurchase = new InAppPurchase(_activity, null, Comman.Profile.CreditsData.PpId, Comman.Profile.CreditsData.ProdType);
                                    await appPurchase.StartSetup();
                                    // The handler is attached only after setup has been awaited;
                                    // when it fires it picks the matching product and starts the
                                    // purchase.
                                    appPurchase.ActionConnected += () =>
                                    {
                                        if (appPurchase._InAppProducts != null && appPurchase._InAppProducts.Count > 0)
                                        {
                                            // Products are scanned in order, and the loop stops
                                            // after the first whose ProductId equals PpId.
                                            for (int i = 0; i < appPurchase._InAppProducts.Count; i++)
                                            {
                                                if (appPurchase._InAppProducts[i].ProductId.Equals(Comman.Profile.CreditsData.PpId))
                                                {
                                                    appPurchase._selectedProduct = appPurchase._InAppProducts[i];
                                                    global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams productDetailsParamsList = null;

                                                    if (appPurchase._selectedProduct == null)
                                                        break;

                                                    // Subscription products carry offer details and need
                                                    // an offer token; when the details are null, the
                                                    // params are built from the product alone.
                                                    if (appPurchase._selectedProduct.GetSubscriptionOfferDetails() != null)
                                                    {
                                                        String offerToken = string.Empty;
                                                        // The loop leaves offerToken holding the last
                                                        // offer's token, unless an empty token comes first,
                                                        // in which case it stops holding that empty value.
                                                        for (int j = 0; j < appPurchase._selectedProduct.GetSubscriptionOfferDetails().Count; j++)
                                                        {
                                                            offerToken = appPurchase._selectedProduct.GetSubscriptionOfferDetails()[j].OfferToken;
                                                            if (string.IsNullOrEmpty(offerToken))
                                                                break;
                                                        }
                                                        productDetailsParamsList = global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams.NewBuilder().SetProductDetails(appPurchase._selectedProduct).SetOfferToken(offerToken).Build();
                                                    }
                                                    else
                                                    {
                                                        productDetailsParamsList = global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams.NewBuilder().SetProductDetails(appPurchase._selectedProduct).Build();
                                                    }

                                                    // The billing flow takes a list of product params,
                                                    // and this purchase puts one entry in it.
                                                    var productDetailsParamsList1 = new System.Collections.Generic.List<global::Android.BillingClient.Api.BillingFlowParams.ProductDetailsParams>();
                                                    productDetailsParamsList1.Add(productDetailsParamsList);

                                                    var flowParams = global::Android.BillingClient.Api.BillingFlowParams.NewBuilder().SetProductDetailsParamsList(productDetailsParamsList1).Build();
                                                    appPurchase._serviceConnection.LaunchBillingFlow(_activity, flowParams);
                                                    break;
                                                }
                                            }

                                            // Each time a connection has products, this handler is
                                            // attached and hands each downloaded result, with the
                                            // activity, to Util.DownloadReady.
                                            appPurchase.ActionDownloaded += (obj1) =>
                                            {
                                                Util.DownloadReady(_activity, obj1);
                                            };
                                        }
                                    };
                                };

                                // ExclusiveExclusive spans from 0 to the text length cover exactly
                                // the current text.
                                prSa.SetSpan(signOnClick, 0, joinText.Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
                                prSa.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(_activity.Resources.GetColor(Resource.Color.colorPrimary)), 0, joinText.Length, global::Android.Text.SpanTypes.ExclusiveExclusive);

                                txtUpgradeText.TextFormatted = prSa;
                                // Without LinkMovementMethod, a TextView does not pass taps to a
                                // ClickableSpan, so the link would not respond.
                                txtUpgradeText.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
                            }
                            txtUpgradeText.Visibility = global::Android.Views.ViewStates.Visible;
                        }
                        else
                        {
                            txtUpgradeText.Visibility = global::Android.Views.ViewStates.Gone;
                        }
                    }
                    else
                    {
                        txtUpgradeText.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                }
                else
                {
                    linearCreditGetMore.Visibility = global::Android.Views.ViewStates.Gone;
                    linearUnlimitedDownloadText.Visibility = global::Android.Views.ViewStates.Visible;

                    // In this mode DetailsText is rendered as HTML, while credit mode shows it as
                    // plain text.
                    txtTitleUnlimitedDownload.TextFormatted = global::Android.Text.Html.FromHtml(Comman.Profile.CreditsData.DetailsText);

                    txtUnlimitedDownloadDetail.Visibility = global::Android.Views.ViewStates.Gone;
                }

                // Both buttons are wired in either mode, even though only one panel is visible.
                btnDone.Click += BtnDone_Click;
                btnUnlimitedDownloadDone.Click += BtnUnlimitedDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("DownloadCreditDialog", "OnCreate", ex);
            }
        }


        /// <summary>
        /// Btns the unlimited done click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void BtnUnlimitedDone_Click(object sender, EventArgs e)
        {
            try
            {
                if (appPurchase != null)
                {
                    // If a purchase was started, the billing connection is ended and then disposed
                    // before the dialog closes.
                    appPurchase._serviceConnection.EndConnection();
                    appPurchase._serviceConnection.Dispose();
                }
                Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException("DownloadCreditDialog", "BtnUnlimitedDone_Click", ex);
            }
        }


        /// <summary>
        /// Btns the done click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void BtnDone_Click(object sender, EventArgs e)
        {
            // Closes the dialog and leaves any billing connection alone.
            try
            {
                Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException("DownloadCreditDialog", "BtnDone_Click", ex);
            }
        }
    }
}
