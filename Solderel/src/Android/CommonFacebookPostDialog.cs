/*
 * Shows a two-button prompt whose text depends on where it was opened, closes on either button,
 * then reports the choice to the handler given in the constructor.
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
    /// Asks, before an edit is saved, whether the people it was sent to should be told; the
    /// answer goes to the SaveCommonFacebookEventHandler (isSave: tell them).
    /// </summary>
    public class CommonFacebookPostDialog : Dialog
    {
        /// <summary>
        /// Implemented by the caller; the dialog is passed back so one handler can tell several
        /// dialogs apart.
        /// </summary>
        public interface SaveCommonFacebookEventHandler
        {
            void OnSaveCommonFacebookClick(Dialog dialog, bool isSave);
        }

        Activity _activity;
        string _from;
        SaveCommonFacebookEventHandler _handler;

        public CommonFacebookPostDialog(Activity activity, string from, SaveCommonFacebookEventHandler handler) : base(activity)
        {
            _activity = activity;
            _from = from;
            _handler = handler;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialog_common_notify);
                // "PTCEditDetails" selects the conference wording; any other value, including
                // null, gives the general one.
                FindViewById<TextView>(Resource.Id.txtNotifyMessage).Text = _from == "PTCEditDetails"
                    ? _activity.Resources.GetString(Resource.String.ptc_notify_invitees)
                    : _activity.Resources.GetString(Resource.String.notify_invitees);
                // The notify button reports true and the save-only button false.
                FindViewById<Button>(Resource.Id.btnSaveNotify).Click += (s, e) => Answer(true);
                FindViewById<Button>(Resource.Id.btnSaveOnly).Click += (s, e) => Answer(false);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void Answer(bool isSave)
        {
            try
            {
                // Dismissed before the handler runs, so a handler that throws still leaves the
                // dialog closed.
                Dismiss();
                // With a null handler a tap only closes the dialog.
                _handler?.OnSaveCommonFacebookClick(this, isSave);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Answer", ex);
            }
        }
    }
}
