/*
 * A confirmation dialog for removing a saved profile. It keeps the profile id and a handler, and
 * only the Remove button calls the handler. Cancel dismisses the dialog itself, but Remove leaves
 * dismissing to the handler. If the handler throws, the error is only logged and the dialog stays
 * open.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Asks before a saved account is removed from this device; Remove hands the profile id to the
    /// handler (SwitchProfileAdapter), Cancel only closes.
    /// </summary>
    public class RemoveMemberFromClassDialog : Dialog
    {
        /// <summary>
        /// Told which profile the user confirmed; the handler dismisses the dialog.
        /// </summary>
        public interface ConfirmDeleteProfileHandler
        {
            void onConfirmClick(Dialog dialog, string SelectedProfileID);
        }

        string _profileId;
        ConfirmDeleteProfileHandler _handler;

        public RemoveMemberFromClassDialog(Activity activity, string profileId, ConfirmDeleteProfileHandler handler, bool isSwitchProfile) : base(activity)
        {
            _profileId = profileId;
            _handler = handler;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The no-title feature must be requested before any content is set, because
                // Android rejects it once the content view exists. That is why this comes ahead of
                // base.OnCreate and SetContentView.
                Window.RequestFeature(WindowFeatures.NoTitle);
                // A transparent window background lets the layout's own shape show instead of the
                // default dialog frame.
                Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.RemoveMemberFromClassDialog);
                FindViewById<Button>(Resource.Id.btnRemoveProfile).Click += (sender, e) =>
                {
                    try
                    {
                        _handler.onConfirmClick(this, _profileId);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "btnRemoveProfile.Click", ex);
                    }
                };
                FindViewById<Button>(Resource.Id.btnCancelRemove).Click += (sender, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
