/*
 * Shows a title-less confirmation dialog for one numbered item, with decline and cancel buttons.
 * The constructor records the activity and the item number, and OnCreate inflates the layout and
 * wires both buttons. Cancel only closes the dialog. Decline closes it and then raises the static
 * UpdateDeclineData event with the stored number, so listeners elsewhere learn which item was
 * declined. Exceptions are reported through Comman.MintException rather than thrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Android.App.Job;

namespace Solderel.Android
{
    public class ShowDeclineOptionDialog : Dialog
    {
        private Activity _activity;
        /// <summary>
        /// Static, so one subscription hears declines from every instance of this dialog; the int
        /// passed is the raising dialog's itemNo.
        /// </summary>
        public static event Action<int> UpdateDeclineData;
       int itemNo;
        public ShowDeclineOptionDialog(Activity activity, int itemNo) : base(activity)
        {
            try
            {
                _activity = activity;
                this.itemNo = itemNo;
            }
            catch (Exception exception)
            {
                Comman.MintException(this.Class.SimpleName, "ShowDeclineOptionDialog", exception);
            }

        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Requested before SetContentView, since Android rejects feature requests after
                // content is added.
                Window.RequestFeature(WindowFeatures.NoTitle);
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.chooseDeclineMemberPopup);
                var btnCancel = FindViewById<Button>(Resource.Id.cancle_btn);
                var btnDecline = FindViewById<Button>(Resource.Id.decline_btn);
                btnDecline.Click += (s, e) =>
                {
                    try
                    {
                        // Dismiss runs first, so if it throws, the event is skipped. An exception
                        // from a subscriber is caught here and reported under this handler's
                        // label.
                        Dismiss();
                        UpdateDeclineData?.Invoke(itemNo);
                    }
                    catch (Exception exception)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnDecline_Click", exception);
                    }
                };
                btnCancel.Click += (s, e) =>
                {
                    try
                    {
                        Dismiss();
                    }
                    catch (Exception exception)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnCancle_Click", exception);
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
