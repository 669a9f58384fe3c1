/*
 * A dialog without a title that shows the dialog_rating layout; its later button only closes it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Asks the user to rate the app.
    /// </summary>
    public class RatingDialog : Dialog
    {
        public RatingDialog(Activity activity) : base(activity)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // No-title must be requested before the content view is set.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialog_rating);
                FindViewById<Button>(Resource.Id.btnRatingLater).Click += (s, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
