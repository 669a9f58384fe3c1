/*
 * Shows a dialog that prefills an editable phone number and returns the number only when the user
 * confirms valid input. Done checks that the trimmed text is not blank and that its digits pass
 * Util.IsPhoneNumner. On failure it warns the user and keeps the dialog open; on success it raises
 * Dismissed with the entered text and closes. Cancel closes without raising the event.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    public class PhoneNumberDialog : Dialog
    {
        /// <summary>
        /// Used as the context for the warning toasts.
        /// </summary>
        public Activity _activity;
        private EditText edtPhoneNumber;
        private string phoneNumber = string.Empty;

        /// <summary>
        /// Raised only after a successful Done, never on Cancel.
        /// </summary>
        public event DialogEventHandler Dismissed;

        public PhoneNumberDialog(Activity activity, string phoneNumber) : base(activity)
        {
            try
            {
                _activity = activity;
                this.phoneNumber = phoneNumber;
            }
            catch (Exception ex)
            {
                Comman.MintException("PhoneNumberDialog", "PhoneNumberDialog()", ex);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                this.Window.RequestFeature(global::Android.Views.WindowFeatures.NoTitle);
                this.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                this.SetContentView(Resource.Layout.layout_phone_number_dialog);

                edtPhoneNumber = FindViewById<EditText>(Resource.Id.edt_phone_number);
                Button btnCancelPhoneNumber = FindViewById<Button>(Resource.Id.btn_cancel);
                Button btnDone = FindViewById<Button>(Resource.Id.btn_done);

                // The number passed to the constructor is shown for editing.
                edtPhoneNumber.Text = phoneNumber;

                btnCancelPhoneNumber.Click += BtnCancelPhoneNumber_Click;
                btnDone.Click += BtnDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("PhoneNumberDialog", "OnCreate", ex);
            }
        }

        void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                bool isValidationSuccess = true;
                // Whitespace-only input counts as empty and marks the field with an error.
                if (string.IsNullOrWhiteSpace(edtPhoneNumber.Text.Trim()))
                {
                    edtPhoneNumber.Error = "Please enter valid phone number";
                    isValidationSuccess = false;
                }

                if (isValidationSuccess)
                {
                    // Only the digits are checked; on failure a toast is shown and the early
                    // return keeps the dialog open.
                    if (!Util.IsPhoneNumner(Util.GetPhoneNumberInDigits(edtPhoneNumber.Text.Trim())))
                    {
                        Util.CustomToast(_activity, "Please enter valid phone number");
                        return;
                    }
                    if (this.Dismissed != null)
                    {
                        // Subscribers receive the text as typed, not trimmed and not reduced to
                        // digits.
                        this.Dismissed(this, new DialogEventArgs { PhoneNumber = edtPhoneNumber.Text });
                    }
                    this.Dismiss();
                }
                else
                {
                    Util.CustomToast(_activity, "Please provide valid input for phone number");
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PhoneNumberDialog", "BtnDone_Click", ex);
            }
        }

        void BtnCancelPhoneNumber_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes without raising Dismissed, so callers receive no number.
                this.Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException("PhoneNumberDialog", "BtnCancelPhoneNumber_Click", ex);
            }
        }
    }

    /// <summary>
    /// Carries the confirmed phone number to Dismissed subscribers.
    /// </summary>
    public class DialogEventArgs : EventArgs
    {
        public string PhoneNumber { get; set; }
    }
}
