/*
 * A dialog with no title bar that shows the parent's name in the layout's message and closes from
 * its single OK button. All setup happens in OnCreate, so the name given to the constructor is
 * read only when the dialog is first shown.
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
    /// Tells the organizer a slot can't be deleted while the named parent is signed up for it.
    /// </summary>
    public class DeleteAlreadySignupDialog : Dialog
    {
        /// <summary>
        /// Kept only to reach the activity's resources for the message format.
        /// </summary>
        Activity _activity;
        string _name;

        public DeleteAlreadySignupDialog(Activity activity, string name) : base(activity)
        {
            _activity = activity;
            _name = name;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // RequestFeature has to run before SetContentView, because Android throws if a
                // window feature is requested after content is set.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialog_delete_signed_slot);
                FindViewById<TextView>(Resource.Id.txtDeleteSignedSlot).Text = string.Format(_activity.Resources.GetString(Resource.String.timeslot_already_signup), _name);
                FindViewById<Button>(Resource.Id.btnDeleteSignedSlotOk).Click += (s, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
