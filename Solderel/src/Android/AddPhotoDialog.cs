/*
 * Shows a small chooser built from the select_file_type_view layout with three actions: pick from
 * the phone, take a photo, or cancel. The constructor only stores the host activity and the
 * multi-select flag, and OnCreate wires one click handler per action. Each picker handler
 * dismisses the dialog and then passes the stored activity to PermissionManager, so what happens
 * next is decided there and in the host. Exceptions inside the handlers are logged through
 * Comman.MintException and not rethrown, so a failing tap gives the user no visible error.
 */
namespace Solderel.Android
{
    using System;
    using global::Android.App;
    using global::Android.Appwidget;
    using global::Android.Bluetooth;
    using global::Android.Content;
    using global::Android.Content.Res;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Telephony;
    using global::Android.Views;
    using global::Android.Widget;
    using Newtonsoft.Json.Linq;
    using Login;
    using global::Android.Provider;
    using Java.IO;
    using static System.Net.Mime.MediaTypeNames;
    using global::Android.Content.PM;
    using Solderel.Core;
    using global::Android.Graphics.Pdf;

    /// <summary>
    /// Lets the user add a photo from the gallery or the camera. The result arrives in the host
    /// activity, not in this dialog.
    /// </summary>
    public class AddPhotoDialog : AlertDialog
    {
        public event Action DismissClicked;
        /// <summary>
        /// Host activity handed to both PermissionManager calls; it is public, so code holding the
        /// dialog can read it after construction.
        /// </summary>
        public Activity _activity;
        /// <summary>
        /// Static, so these URIs are shared by every instance and outlive the dialog.
        /// </summary>
        public static global::Android.Net.Uri selectedImageUri, selectedVideoImageUri;
        /// <summary>
        /// Forwarded as the second argument of OpenGallery only; the camera path never reads it.
        /// </summary>
        bool isMultiple;
        public AddPhotoDialog(Activity activity, bool isMultiple = false)
            : base(activity)
        {
            try
            {
                _activity = activity;
                this.isMultiple = isMultiple;
            }
            catch (Exception e)
            {
                Comman.MintException("AddPhotoDialog", "AddPhotoDialog()", e);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // This call and base.OnCreate sit outside the try, so a failure while inflating the
            // layout is not logged here and propagates out of OnCreate.
            this.SetContentView(Resource.Layout.select_file_type_view);
            try
            {
                var txtHeader = FindViewById<TextView>(Resource.Id.txtSelectFileType);
                var txtFromPhone = FindViewById<TextView>(Resource.Id.txtBrowse);
                var txtTakePhoto = FindViewById<TextView>(Resource.Id.txtTakePhoto);
                var btnCancel = FindViewById<Button>(Resource.Id.btn_SaveCancel);
                btnCancel.Click += (object sender, EventArgs e) =>
                {
                    try
                    {
                        // DismissClicked is raised only for Cancel; picking gallery or camera
                        // closes the dialog without raising it.
                        if (this.DismissClicked != null)
                        {
                            this.DismissClicked();
                        }

                        // Dismiss runs after the event, so a subscriber is called while the dialog
                        // is still showing.
                        this.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("AddPhotoDialog", "OnCreate->btnCancel.Click", ex);
                    }

                };
                txtFromPhone.Click += (object sender, EventArgs e) =>
                {
                    try
                    {
                        // The dialog is dismissed before the picker opens, so it is not left on
                        // screen behind the picker.
                        this.Dismiss();
                        // The third argument is fixed at false for every use of this dialog; only
                        // the multi-select choice varies.
                        PermissionManager.OpenGallery(_activity, isMultiple, false);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("AddPhotoDialog", "txtTakePhoto->txtFromPhone.Click", ex);
                    }
                };
                txtTakePhoto.Click += (object sender, EventArgs e) =>
                {
                    try
                    {
                        this.Dismiss();
                        // Unlike the gallery call, this receives only the activity.
                        PermissionManager.TakePhoto(_activity);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("AddPhotoDialog", "txtTakePhoto->llTakePhoto.Click", ex);
                    }

                };
            }
            catch (Exception e)
            {
                Comman.MintException("AddPhotoDialog", "OnCreate", e);
            }
        }
    }
}
