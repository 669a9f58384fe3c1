/*
 * Shows a title-less dialog with a transparent window background, built from a layout, that closes
 * when its single OK button is pressed. The constructor only stores the activity, and all view
 * setup happens in OnCreate. Failures are passed to Comman.MintException with the class name and a
 * label for where they happened, rather than being thrown.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Solderel.Core;

namespace Solderel.Android
{
    public class DialogForNotClass : Dialog
    {
        private Activity _activity;
        public DialogForNotClass(Activity activity) : base(activity)
        {
            try
            {
                _activity = activity;
            }
            catch (Exception exception)
            {
                Comman.MintException(this.Class.SimpleName, "DialogForNotClass", exception);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The feature request comes before SetContentView because Android rejects feature
                // requests once content has been added.
                Window.RequestFeature(WindowFeatures.NoTitle);
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialogWithNot);
                // If the layout has no view with this id, FindViewById returns null and the Click
                // subscription throws, which the outer catch reports.
                var btnOk = FindViewById<Button>(Resource.Id.contctOk_btn);
                btnOk.Click += (sender, e) =>
                {
                    try
                    {
                        Dismiss();
                    }
                    catch (Exception exception)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnOk.Click", exception);
                    }
                };
            }
            catch (Exception exception)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", exception);
            }
        }
    }
}
