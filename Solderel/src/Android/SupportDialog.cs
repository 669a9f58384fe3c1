/*
 * Shows a title-less dialog of support options over the given activity, with the demo entry hidden
 * unless showDemo is set. Tapping the demo entry closes the dialog. If the host is a
 * GroupMainBaseActivity, it is then asked to navigate to a tray item with id "Demo" and the
 * localized demo title. In any other activity the tap only closes the dialog.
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
    /// The side menu's support options; with showDemo it also offers to set up the demo class,
    /// which the menu screen does as for its "Demo" entry.
    /// </summary>
    public class SupportDialog : Dialog
    {
        readonly Activity _activity;
        readonly bool _showDemo;

        public SupportDialog(Activity activity, bool showDemo) : base(activity)
        {
            _activity = activity;
            _showDemo = showDemo;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // RequestFeature has to come before SetContentView; Android throws if content was
                // already added.
                Window.RequestFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.SupportDialogLayout);
                var txtSupportDemo = FindViewById<TextView>(Resource.Id.txtSupportDemo);
                txtSupportDemo.Visibility = _showDemo ? ViewStates.Visible : ViewStates.Gone;
                txtSupportDemo.Click += (sender, e) =>
                {
                    try
                    {
                        // The dialog is dismissed first, so it is gone before the navigation opens
                        // another screen.
                        Dismiss();
                        (_activity as GroupMainBaseActivity)?.NavigateTo(new TrayItem { Id = "Demo", Title = _activity.Resources.GetString(Resource.String.lbl_demo_classes) }, null, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "txtSupportDemo_Click", ex);
                    }
                };
                // Cancel only closes the dialog.
                FindViewById<TextView>(Resource.Id.txtSupportCancel).Click += (sender, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
