/*
 * Lets a signed-in user delete their account. The screen shows instructions with the profile's
 * primary email in bold and takes a reason chosen in PermissionPostActivity (request code 1031), a
 * password and an optional comment. It asks for confirmation in a custom dialog before calling
 * APIClient.DeleteProfileAsync. Click handlers are attached in OnResume and detached in OnPause,
 * so they respond only while the screen is in the foreground. On success the user is logged out
 * and the startup screen opens on an emptied back stack; when opened from a delete-account link,
 * Cancel and Back lead to MainActivity instead.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Solderel.Core;


namespace Solderel.Android
{
    [Activity(Label = "DeleteAccountActivity")]
    public class DeleteAccountActivity : BaseSolderelFragmentActivity
    {
        TextView btnDone;
        TextView txtHeading,txtInstruction, txtReason;
        LinearLayout llback, lnrReason, llCancel, llDelete, llComment;
        ToggleButton toggleSwitch;
        EditText editPassword, editComment;
        private string[] AccountDeleteReason_Array = new string[] { };
        List<PostPermission> lstPermissionType = new List<PostPermission>();
        /// <summary>
        /// Looks up every view and fills the instruction text inside one try block whose catch does
        /// nothing, so later steps are skipped without notice if an earlier one throws.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_delete_account);
            try
            {
                editComment = FindViewById<EditText>(Resource.Id.editComment);
                llComment = FindViewById<LinearLayout>(Resource.Id.llComment);
                llDelete = FindViewById<LinearLayout>(Resource.Id.llDelete);
                txtReason = FindViewById<TextView>(Resource.Id.txtReason);
                editPassword = FindViewById<EditText>(Resource.Id.editPassword);
                toggleSwitch = FindViewById<ToggleButton>(Resource.Id.toggle);
                txtInstruction = FindViewById<TextView>(Resource.Id.txtInstruction);
                txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                btnDone = FindViewById<TextView>(Resource.Id.btnDone);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                lnrReason = FindViewById<LinearLayout>(Resource.Id.lnrReason);
                llCancel = FindViewById<LinearLayout>(Resource.Id.llCancel);

                // The comment box stays hidden until OnActivityResult receives a real reason.
                btnDone.Visibility = ViewStates.Gone;
                txtHeading.Visibility = ViewStates.Visible;
                llComment.Visibility = ViewStates.Gone;

                txtHeading.Text = this.Resources.GetString(Resource.String.delete_account);
                string strInstruction= this.Resources.GetString(Resource.String.delete_account_instration);
                // Every "@" in the resource string is replaced by the primary email, so the email
                // itself is what gets located and bolded below.
                strInstruction = strInstruction.Replace("@",Comman.Profile.PrimaryEmail);
                string strEmail = Comman.Profile.PrimaryEmail;
                var text = new SpannableString(strInstruction);
                // IndexOf finds the first occurrence of the email; for a 12-character email
                // starting at index 30 the bold span covers 30 to 42, and ExclusiveExclusive keeps
                // text inserted at either edge unbolded.
                var fromSpanEmail = strInstruction.IndexOf(strEmail, 0);
                var toSpanEmail = fromSpanEmail + strEmail.Length;
                text.SetSpan(new StyleSpan(TypefaceStyle.Bold),fromSpanEmail,toSpanEmail, SpanTypes.ExclusiveExclusive);
                txtInstruction.TextFormatted = text;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Plain entries just finish with the transition animation; link entries first start
        /// MainActivity and call FinishAffinity so this task's other activities close too.
        /// </summary>
        void TxtCancel_Click(object sender, EventArgs e)
        {
            if (this.Intent.GetBooleanExtra("IsFromDeleteAccountLink", false))
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
                this.FinishAffinity();
            }
            Util.EnterAnim(this);
            this.Finish();
        }
        /// <summary>
        /// Passes the current reason so the picker can show it as selected; the chosen value
        /// returns to OnActivityResult under request code 1031.
        /// </summary>
        void LnrReason_Click(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(PermissionPostActivity));
            i.PutExtra("SelectedPermission", txtReason.Text);
            i.PutExtra("strHeader", "Please select the reason");
            i.PutExtra("IsDeleteAccount", true);
            StartActivityForResult(i, 1031);
        }
        void Llback_Click(object sender, EventArgs e)
        {
            Util.EnterAnim(this);
            this.Finish();
        }
        /// <summary>
        /// Checked shows the password as plain text through HideReturnsTransformationMethod,
        /// unchecked masks it again; both branches then place the cursor after the last character.
        /// </summary>
        public void ToggleSwitchHandleClick(object sender, EventArgs e)
        {
            try
            {
                if (toggleSwitch.Checked)
                {
                    editPassword.TransformationMethod = HideReturnsTransformationMethod.Instance;
                    editPassword.SetSelection(editPassword.Text.Length);
                }
                else
                {
                    editPassword.TransformationMethod = PasswordTransformationMethod.Instance;
                    editPassword.SetSelection(editPassword.Text.Length);
                }
            }
            catch (Exception ex)
            {
                Solderel.Core.Comman.MintException("DeleteAccountActivity", "ToggleSwitchHandleClick", ex);
            }
        }
        /// <summary>
        /// Subscriptions made here are removed one for one in OnPause, so repeated pause and resume
        /// cycles never stack duplicate handlers on a view.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            llback.Click += Llback_Click;
            lnrReason.Click += LnrReason_Click;
            llCancel.Click += TxtCancel_Click;
            toggleSwitch.Click += ToggleSwitchHandleClick;
            llDelete.Click += LlDelete_Click;
        }

        /// <summary>
        /// Validation runs in order: the reason must differ from the please_enter_reason_for_cancel
        /// text, then the password must be non-empty; only then does the confirmation dialog open.
        /// The password is otherwise checked only by the server.
        /// </summary>
        void LlDelete_Click(object sender, EventArgs e)
        {
            if (txtReason.Text.Equals(this.Resources.GetString(Resource.String.please_enter_reason_for_cancel)))
            {
                Util.CustomToastShort(this, this.Resources.GetString(Resource.String.message_required_cancelation_reason));
            }
            else if (string.IsNullOrEmpty(editPassword.Text))
            {
                Util.CustomToastShort(this, this.Resources.GetString(Resource.String.please_enter_password));
            }
            else 
            {
                ShowSignOutDialog();
            }
        }
        protected override void OnPause()
        {
            base.OnPause();
            llback.Click -= Llback_Click;
            lnrReason.Click -= LnrReason_Click;
            llCancel.Click -= TxtCancel_Click;
            toggleSwitch.Click -= ToggleSwitchHandleClick ;
            llDelete.Click -= LlDelete_Click;
        }

        /// <summary>
        /// After the base handling, link entries also start MainActivity and close the rest of the
        /// task with FinishAffinity.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            if (this.Intent.GetBooleanExtra("IsFromDeleteAccountLink", false))
            {
                Intent intent = new Intent(this, typeof(MainActivity));
                StartActivity(intent);
                FinishAffinity();
            }
            this.Finish();
        }

        /// <summary>
        /// Only request 1031 with non-null data is handled, and the result code is not checked. An
        /// empty value or the placeholder text leaves the previous reason in place; any other value
        /// becomes the reason and reveals the comment box.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode == 1031 && data != null)
                {
                    string mValue = data.GetStringExtra("SelectedPermission") ?? string.Empty;
                    if (!string.IsNullOrEmpty(mValue) && !mValue.Equals(this.Resources.GetString(Resource.String.please_enter_reason_for_cancel)))
                    {
                        txtReason.Text = mValue;
                        llComment.Visibility = ViewStates.Visible;
                    }
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds a transparent-backed custom dialog with its message area hidden, leaving only the
        /// question and the No and Yes buttons.
        /// </summary>
        private void ShowSignOutDialog()
        {
            Dialog dialog;
            try
            {
                dialog = new Dialog(this, Resource.Style.MyAlertDialogStyle);
                dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                dialog.SetContentView(Resource.Layout.dialog_custom_layout);

                TextView TextViewTitle = dialog.FindViewById<TextView>(Resource.Id.txtHeading);
                LinearLayout linearLayoutMessage = dialog.FindViewById<LinearLayout>(Resource.Id.linearLayoutMessage);
                linearLayoutMessage.Visibility = ViewStates.Gone;
                Button btnNo = dialog.FindViewById<Button>(Resource.Id.button1);
                Button btnYes = dialog.FindViewById<Button>(Resource.Id.button2);

                btnNo.Text = this.Resources.GetString(Resource.String.no);
                btnYes.Text = this.Resources.GetString(Resource.String.yes);

                TextViewTitle.Text = this.Resources.GetString(Resource.String.are_you_sure_you_want_to_delete);
                TextViewTitle.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                // The confirmation dialog is closed before the request starts; the progress dialog
                // lasts for the awaited call and is disposed when the using block ends.
                btnYes.Click += async delegate (object sender, EventArgs args)
                {
                    dialog.Cancel();
                    dialog.Dismiss();

                    using (ProgressDialog progressDialog = Util.GetProgressDialog(this, this.Resources.GetString(Resource.String.delete_account_progress_messages)))
                    {
                        try
                        {
                            // Sends the password, the displayed reason text and the comment; Item1
                            // reports success and Item2 holds the message shown on failure.
                            Tuple<bool, string> result = await APIClient.Instance.DeleteProfileAsync(editPassword.Text, txtReason.Text, editComment.Text);
                            if (result.Item1)
                            {
                                dialog.Cancel();
                                dialog.Dismiss();
                                // Saves the account's primary email as the login email, read from
                                // Comman.Profile before Util.Logout runs.
                                Settings.Instance.LoginEmail = Comman.Profile.PrimaryEmail;
                                await Util.Logout(true, true);
                                Intent intent = new Intent(this, typeof(StartupScreenActivity));
                                // NewTask with ClearTask empties the whole back stack before the
                                // start screen opens, so Back cannot return to the deleted
                                // account.
                                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                                // The startup screen receives IsSignout so it can tell it was
                                // reached through a sign-out.
                                intent.PutExtra("IsSignout", true);
                                StartActivity(intent);
                                Finish();
                            }
                            else
                            {
                                dialog.Cancel();
                                dialog.Dismiss();
                                Util.CustomToastShort(this, result.Item2);
                            }
                            // Reached on both the success and failure branches; if the call
                            // throws, the catch below dismisses the progress dialog instead and
                            // logs the exception.
                            progressDialog.Dismiss();
                        }
                        catch (Exception ex)
                        {
                            progressDialog.Dismiss();
                            Solderel.Core.Comman.MintException(this.Class.SimpleName, "DeleteAccountActivity-progressDialog", ex);
                        }

                    }
                };

                // No only closes the dialog, and nothing is sent.
                btnNo.Click += delegate (object sender, EventArgs args)
                {
                    dialog.Cancel();
                    dialog.Dismiss();
                };
                dialog.Show();
            }
            catch (Exception ex)
            {
                Solderel.Core.Comman.MintException(this.Class.SimpleName, "ShowSignOutDialog", ex);
            }
        }
    }
}
