/*
 * Takes a spouse's e-mail address, checks it and sends an invitation through APIClient, then
 * closes with a result the caller can read. The checks run in order: the address format, then the
 * network, and only then the request under a progress dialog. Each failed step shows a short toast
 * and keeps the screen open for another try.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Invites the user's spouse by e-mail; a sent invitation returns Result.Ok with
    /// "isSpouseInvited".
    /// </summary>
    [Activity(Label = "Add spouse", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SpouseEmailActivity : BaseSolderelActivity
    {
        EditText edtSpouseEmail;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.SpouseEmailLayout);
                edtSpouseEmail = FindViewById<EditText>(Resource.Id.edtSpouseEmail);
                FindViewById<Button>(Resource.Id.btnSendSpouseInvite).Click += SendHandleClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        async void SendHandleClick(object sender, EventArgs e)
        {
            try
            {
                var email = edtSpouseEmail.Text?.Trim();
                if (string.IsNullOrEmpty(email) || !System.Text.RegularExpressions.Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.enter_valid_spouse_email));
                    return;
                }
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.error_no_internet_connection));
                    return;
                }
                // The using block disposes the dialog on every way out, including the
                // failed-invite return and an exception from the request.
                using (var dialog = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    var isInvited = await APIClient.Instance.InviteSpouseAsync(email, Util.IsDemo);
                    dialog.Dismiss();
                    // A failed invite leaves the screen open with the typed address and sets no
                    // result.
                    if (!isInvited)
                    {
                        Util.CustomToastShort(this, "Failed to invite your spouse");
                        return;
                    }
                }
                var result = new Intent();
                result.PutExtra("isSpouseInvited", true);
                // Only this path sets a result. Leaving any other way, such as with the back
                // button, gives the caller the default cancelled result.
                SetResult(Result.Ok, result);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SendHandleClick", ex);
            }
        }
    }
}
