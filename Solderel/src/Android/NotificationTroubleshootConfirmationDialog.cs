/*
 * A dialog with a message and two buttons. OK first dismisses the dialog. It then either opens the
 * system app-details settings page for this package, when the dialog was built with isPermission,
 * or runs the confirm action. Cancel only dismisses.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Explains why something the user asked for can't work yet. For a refused permission it
    /// offers the app's settings page, where the permission can be allowed; otherwise it runs the
    /// confirm action.
    /// </summary>
    public class NotificationTroubleshootConfirmationDialog : Dialog
    {
        Activity _activity;
        string _message;
        Action _onConfirm;
        /// <summary>
        /// Decides what OK does; when this is true, _onConfirm is never called.
        /// </summary>
        bool _isPermission;

        public NotificationTroubleshootConfirmationDialog(Activity activity, string message, Action onConfirm, bool showTitle, bool hideCancel, bool isPermission) : base(activity)
        {
            _activity = activity;
            _message = message;
            _onConfirm = onConfirm;
            _isPermission = isPermission;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.NotificationTroubleshootConfirmationDialog);
                FindViewById<TextView>(Resource.Id.txtTroubleshootMessage).Text = _message;
                FindViewById<Button>(Resource.Id.btnTroubleshootOk).Click += (s, e) =>
                {
                    try
                    {
                        // Dismiss runs before the action, so the dialog is already closing when
                        // the settings screen or the confirm action takes over.
                        Dismiss();
                        if (_isPermission)
                        {
                            // This intent action with a "package:" URI for this app's package name
                            // opens the app's details page in system settings.
                            _activity.StartActivity(new Intent("android.settings.APPLICATION_DETAILS_SETTINGS", global::Android.Net.Uri.Parse("package:" + _activity.PackageName)));
                        }
                        else
                        {
                            // A null action is allowed; OK then only closes the dialog.
                            _onConfirm?.Invoke();
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnTroubleshootOk_Click", ex);
                    }
                };
                FindViewById<Button>(Resource.Id.btnTroubleshootCancel).Click += (s, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
