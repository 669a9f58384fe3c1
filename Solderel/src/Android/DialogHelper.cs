/*
 * Three Android confirmation dialogs share one pattern. Each constructor only stores the host
 * Activity and options. OnCreate inflates the layout, picks texts and visible buttons, and wires
 * click handlers. A confirming click checks the network, shows a progress dialog, awaits an
 * APIClient.Instance call, then shows a toast and either updates the host, finishes it or restarts
 * MainActivity. Behaviour branches on the runtime type of the host activity, and exceptions are
 * logged through Comman.MintException rather than rethrown.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Java.Lang;
using ZXing;
using static Android.Views.View;
using static Solderel.Android.DeleteChildDialog;

namespace Solderel.Android
{
    /// <summary>
    /// Confirms either deleting a group or class, or removing the current profile from it. The host
    /// activity's type, its isDeleteBtnShow flag and isFromManage decide which of the two action
    /// buttons is shown. btnLeave runs the delete calls, while btnDel runs member removal.
    /// </summary>
    public class GroupDeleteDialog : global::Android.App.Dialog
    {
        /// <summary>
        /// Host used for resources, toasts, the progress dialog and starting MainActivity. Its
        /// concrete type also selects the layout branch in OnCreate.
        /// </summary>
        global::Android.App.Activity _activity;
        /// <summary>
        /// Passed to every API call except the sub-group delete. After a btnLeave click it also
        /// triggers the local demo cleanup.
        /// </summary>
        bool IsDemo;
        /// <summary>
        /// When true, btnDel is hidden, the host-type checks are skipped, the class or sub-group
        /// endpoints are used instead of DeleteGroupAsync, and there is no navigation to
        /// MainActivity after a delete.
        /// </summary>
        bool isFromManage;
        Core.Groups group;
        /// <summary>
        /// Sub-group ids, used only in manage mode. A null or empty list makes the delete fall back
        /// to DeleteClassAsync.
        /// </summary>
        List<string> lstGroupId;

        /// <summary>
        /// Views do not exist yet, so all UI work is deferred to OnCreate. lstGroupId defaults to
        /// null, which selects the class delete path.
        /// </summary>
        public GroupDeleteDialog(global::Android.App.Activity activity,Core.Groups groupsLst, bool IsDemo, bool isFromManage = false,List<string> lstGroupId  = null) : base(activity)
        {
            try
            {
                _activity = activity;
                this.group = groupsLst;
                this.IsDemo = IsDemo;
                this.isFromManage = isFromManage;
                this.lstGroupId = lstGroupId;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(Class.SimpleName, "GroupDeleteDialog()", ex);
            }
        }
       
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Window features must be requested before SetContentView adds content, or Android
                // throws. This call must therefore stay above the layout inflation.
                Window.RequestFeature(global::Android.Views.WindowFeatures.NoTitle);
                // A transparent window background lets only the drawn area of GroupDelModal show.
                Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));
                SetContentView(Resource.Layout.GroupDelModal);
                // These ids must exist in GroupDelModal. Otherwise a later property access throws,
                // and the outer catch logs it with the dialog only partly wired.
                var txtDescription = FindViewById<TextView>(Resource.Id.DescTxt);
                var btnDel = FindViewById<Button>(Resource.Id.yesBtn);
                var btnLeave = FindViewById<Button>(Resource.Id.leaveBtn);
                var btnCancel = FindViewById<Button>(Resource.Id.noBtn);

                // With group null, no text or visibility is changed and the layout defaults
                // stay. The click handlers are still attached.
                if(group != null)
                {
                    // The group type name fills two placeholders in the description and one in the
                    // leave button text. The description gets it lowercased.
                    if(!string.IsNullOrEmpty(group.Type))
                    {
                        txtDescription.Text = string.Format(_activity.Resources.GetString(Resource.String.user_delete_description), Validations.GetGroupTypeName(group.Type,group.subType).ToLower(), Validations.GetGroupTypeName(group.Type,group.subType).ToLower());
                        btnLeave.Text = string.Format(_activity.Resources.GetString(Resource.String.are_you_leave_confirm_room), Validations.GetGroupTypeName(group.Type,group.subType));
                    }

                    // When hosted by GroupMainActivity outside manage mode, isDeleteBtnShow true
                    // shows only btnLeave and keeps the type-based text. False shows only btnDel
                    // and replaces the text with a remove-yourself prompt naming the group.
                    if (_activity is GroupMainActivity && !isFromManage)
                    {

                        if ((_activity as GroupMainActivity).isDeleteBtnShow)
                        {
                            btnLeave.Visibility = ViewStates.Visible;
                            btnDel.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            btnLeave.Visibility = ViewStates.Gone;
                            btnDel.Visibility = ViewStates.Visible;
                            txtDescription.Text = string.Format("Are you sure want to remove yourself from {0}",group.DisplayName);
                        }
                    }
                    // Same rule for a GroupSettingsActivity host, reading that activity's own
                    // isDeleteBtnShow flag.
                    if (_activity is GroupSettingsActivity && !isFromManage)
                    {

                        if ((_activity as GroupSettingsActivity).isDeleteBtnShow)
                        {
                            btnLeave.Visibility = ViewStates.Visible;
                            btnDel.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            btnLeave.Visibility = ViewStates.Gone;
                            btnDel.Visibility = ViewStates.Visible;
                            txtDescription.Text = string.Format("Are you sure want to remove yourself from {0}", group.DisplayName);
                        }
                    }
                    // In manage mode only btnLeave can act. Its visibility is left at the layout
                    // default.
                    if (isFromManage)
                    {
                        btnDel.Visibility = ViewStates.Gone;
                    }
                    // For day care rooms this overrides any text set above. The remove-yourself
                    // cases keep the display-name prompt. Every other case gets the description
                    // with the type name passed once and not lowercased.
                    if (Validations.IsDayCareRoom(group))
                    {
                        if ((_activity is GroupMainActivity && !isFromManage && !(_activity as GroupMainActivity).isDeleteBtnShow) || (_activity is GroupSettingsActivity && !isFromManage && !(_activity as GroupSettingsActivity).isDeleteBtnShow))
                        {
                            txtDescription.Text = string.Format("Are you sure want to remove yourself from {0}", group.DisplayName);
                        }

                        else
                        {
                            txtDescription.Text = string.Format(_activity.Resources.GetString(Resource.String.user_delete_description), Validations.GetGroupTypeName(group.Type,group.subType));
                        }
                        
                    }
                }
              
                // Cancel only closes the dialog and makes no call.
                btnCancel.Click += (sender, e) =>
                {
                    Dismiss();
                };

                // Closes this dialog before the network call. The using block disposes the
                // progress dialog when the handler ends, including on the early no-network return.
                btnLeave.Click += async (sender, e) =>
                {
                    try
                    {
                        Dismiss();
                        using (var progressDialog = Util.GetProgressDialog(_activity, "Please wait ..."))
                        {
                            try
                            {
                                if (!Comman.IsNetworkAvailable)
                                {
                                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.no_network_connection));
                                    progressDialog.Dismiss();
                                    return;
                                }

                                // isRemove stays false when group is null, so in manage mode that
                                // case ends with the failure toast.
                                bool isRemove = false;
                                if (group != null)
                                {
                                    // In this branch the result decides only the success toast. A
                                    // false result shows nothing here.
                                    if(isFromManage)
                                    {
                                        // Example: in manage mode with lstGroupId holding two ids,
                                        // only DeleteSubGroupAsync runs. With an empty list it is
                                        // DeleteClassAsync for the whole group id.
                                        if (lstGroupId != null && lstGroupId.Count > 0)
                                        {
                                            isRemove = await APIClient.Instance.DeleteSubGroupAsync(group.GroupId,lstGroupId,Util.IsDemo);
                                        }
                                        else
                                        {
                                            isRemove = await APIClient.Instance.DeleteClassAsync(group.GroupId, IsDemo);
                                        }
                                       
                                    }
                                    else
                                    {
                                        isRemove = await APIClient.Instance.DeleteGroupAsync(group.GroupId, IsDemo);
                                    }
                                                  
                                    // If an await above throws, this line is skipped and the catch
                                    // below closes the progress dialog.
                                    progressDialog.Dismiss();
                                    if(isRemove)
                                    {
                                        // The success text follows the group type: community,
                                        // group, or class for every other type.
                                        if (Validations.GroupIsCommunity(group.Type))
                                        {
                                            Util.CustomToastShort(_activity, "Community Deleted Successfully!");
                                        }
                                        else if (Validations.GroupIsGroup(group.Type))
                                        {
                                            Util.CustomToastShort(_activity, "Group Deleted Successfully!");
                                        }
                                        else
                                        {
                                            Util.CustomToastShort(_activity, "Class Deleted Successfully!");
                                        }
                                    }
                                                   
                                }
                                // Demo cleanup runs whatever isRemove was, and even when group
                                // is null. It clears the global demo flag and the local demo rows.
                                if (IsDemo)
                                {
                                    Util.IsDemo = false;
                                    SQLClient.Instance.DeleteMySignUpByCalendarId();
                                    SQLClient.Instance.DeleteGroupByDemo();
                                }
                                // Outside manage mode, MainActivity is started with ClearTop
                                // whether or not the delete succeeded. If it is already in the
                                // task, the activities above it are closed. Manage mode stays on
                                // the current screen.
                                if(!isFromManage)
                                {
                                    Intent intent = new Intent(_activity, typeof(MainActivity));
                                    intent.AddFlags(ActivityFlags.ClearTop);
                                    _activity.StartActivity(intent);
                                }
                                else if (!isRemove)
                                {
                                    Util.CustomToastShort(_activity, "failed to delete Group");
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A thrown API call leaves the user on the current screen with no
                                // toast. Only the log entry records it.
                                if (progressDialog.IsShowing)
                                {
                                    progressDialog.Dismiss();
                                }
                                Comman.MintException(Class.SimpleName, "DeleteGroupHandleClick", ex);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Catches failures outside the inner try, such as creating or disposing
                        // the progress dialog.
                        Comman.MintException(Class.SimpleName, "btnDelete.Click", ex);
                    }
                };

                // Removes the current profile (Comman.Profile.ProfileId) from the group, rather
                // than deleting the group.
                btnDel.Click += async (sender, e) =>
                {

                    try
                    {
                        Dismiss();
                        using (var progressDialog = Util.GetProgressDialog(_activity, "Please wait ..."))
                        {
                            try
                            {
                                if (!Comman.IsNetworkAvailable)
                                {
                                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.no_network_connection));
                                    progressDialog.Dismiss();
                                    return;
                                }
                                // An empty or blank response is treated as success. Any other text
                                // is the server's message and is shown as is. With group null
                                // no call is made, so the success path runs.
                                string response = string.Empty;
                                if (group != null)
                                {
                                    // The demo flag decides which backend data the removal applies
                                    // to. Local demo rows are not touched on this path.
                                    response = await APIClient.Instance.RemoveMemberFromGroupAsync(group.GroupId, Comman.Profile.ProfileId, IsDemo);

                                }

                                if (!string.IsNullOrWhiteSpace(response))
                                {
                                    // On a server message the user stays where they are, and
                                    // MainActivity is not started.
                                    Util.CustomToastShort(_activity, response);
                                }
                                else
                                {
                                    // Success restarts MainActivity with ClearTop, so screens for
                                    // the group just left are closed.
                                    Util.CustomToastShort(_activity, "Successful! You are no longer member of this group.");
                                    Intent intent = new Intent(_activity, typeof(MainActivity));
                                    intent.AddFlags(ActivityFlags.ClearTop);
                                    _activity.StartActivity(intent);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // The exception is only logged, with no toast. The progress dialog
                                // is still closed below.
                                Comman.MintException(Class.SimpleName, "BtnYes_Click", ex);
                            }
                            // Placed after the try so it also runs after a caught exception. On
                            // the no-network return it is skipped, so that return dismisses the
                            // dialog itself.
                            progressDialog.Dismiss();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "btnYes.Click", ex);
                    }
                };
            }
            catch (System.Exception ex)
            {
                // Any failure while building the view is logged. Handlers attached before the
                // failure stay attached.
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }


    /// <summary>
    /// Either confirms deleting a child, when hosted by UpdateChildActivity, or, with
    /// IsFromCreatClass and a CreateClassActivity host, asks a student-access question and reports
    /// the answer through a callback.
    /// </summary>
    public class DeleteChildDialog : global::Android.App.Dialog
    {
        /// <summary>
        /// Callback for the student-access question. IsClickYes is true from the confirm layout and
        /// false from the cancel button or the no-access layout.
        /// </summary>
        public interface NoStudentAccessHandler
        {
            void onNoStudentAccessClick(global::Android.App.Dialog dialog, bool IsClickYes);
        }

        global::Android.App.Activity _activity;
        RelativeLayout reaRemoveChildView;

        LinearLayout llRemoveChildlayout, llConfirm, llNostudentAccess;
        Button btnCancel;
        /// <summary>
        /// Switches the title and message to the student-access texts and routes clicks to the
        /// callback instead of the delete call.
        /// </summary>
        bool IsFromCreatClass;
        /// <summary>
        /// Invoked only when IsFromCreatClass is set and the live host is a CreateClassActivity.
        /// </summary>
        NoStudentAccessHandler NoStudentAccessClick;

        public DeleteChildDialog(global::Android.App.Activity activity, bool IsFromCreatClass, NoStudentAccessHandler _NoStudentAccessClick = null) : base(activity)
        {
            try
            {
                _activity = activity;
                this.NoStudentAccessClick = _NoStudentAccessClick;
                this.IsFromCreatClass = IsFromCreatClass;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "DeleteChildDialog(activity)", ex);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The feature request comes before base.OnCreate and SetContentView, because it
                // has to precede any content being added to the window.
                Window.RequestFeature(WindowFeatures.NoTitle);
                Window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));


                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.DeleteChildModal);
                reaRemoveChildView = FindViewById<RelativeLayout>(Resource.Id.reaRemoveChildView);
                llRemoveChildlayout = FindViewById<LinearLayout>(Resource.Id.removechild_layout);
                var txtTitle = FindViewById<TextView>(Resource.Id.YesTxt);
                llConfirm = FindViewById<LinearLayout>(Resource.Id.confirm_layout);
                llNostudentAccess = FindViewById<LinearLayout>(Resource.Id.NoStudentAccess_layout);
                var txtMsg = FindViewById<TextView>(Resource.Id.DescTxt);
                btnCancel = FindViewById<Button>(Resource.Id.noBtn);

                // In create-class mode the cancel button is hidden and the no-student-access
                // layout is shown in its place. That layout acts as the "no" answer.
                if (IsFromCreatClass)
                {
                    txtTitle.Text = _activity.Resources.GetString(Resource.String.student_access_title);
                    txtMsg.Text = _activity.Resources.GetString(Resource.String.student_access_title_msg);

                    btnCancel.Visibility = ViewStates.Gone;
                    llNostudentAccess.Visibility = ViewStates.Visible;
                }


                // Detaching before attaching keeps each handler attached once if OnCreate runs
                // again on the same instance. Removing a handler that is not attached does
                // nothing.
                btnCancel.Click -= BtnCancel_Click;
                llConfirm.Click -= LlConfirm_Click;
                llNostudentAccess.Click -= BtnCancel_Click;

                btnCancel.Click += BtnCancel_Click;
                llConfirm.Click += LlConfirm_Click;
                llNostudentAccess.Click += BtnCancel_Click;

            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Confirm click. The network check comes first, even for the create-class answer, which
        /// makes no call. If neither branch matches the host, nothing happens and the dialog stays
        /// open.
        /// </summary>
        private async void LlConfirm_Click(object sender, EventArgs e)
        {
            
                if (Comman.IsNetworkAvailable == false)
                {
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.no_network_connection));
                    return;
                }

                // Create-class route: closes the dialog, then reports "yes" to the callback, which
                // decides what follows.
                if (IsFromCreatClass && Util.IsActivityNotFinished(_activity) && (_activity is CreateClassActivity))
                {
                    Dismiss();
                    NoStudentAccessClick.onNoStudentAccessClick(this, true);
                }
                else if (Util.IsActivityNotFinished(_activity) && (_activity is UpdateChildActivity))
                {
                    // ChildId and the demo flag are read from the UpdateChildActivity host.
                    using (var dialog = Util.GetProgressDialog(_activity, "Please wait ..."))
                    {
                        try
                        {

                            var isSuccess = await APIClient.Instance.DeleteChildAsync((_activity as UpdateChildActivity).ChildId, (_activity as UpdateChildActivity).isDemo);
                            dialog.Dismiss();
                            // Success closes the dialog and finishes the host with the exit
                            // animation, returning to the previous screen. Failure keeps this
                            // dialog open so the user can retry or cancel.
                            if (isSuccess)
                            {
                                Dismiss();
                                Util.ExitAnim(_activity);
                                _activity.Finish();
                            }
                            else
                            {
                                Util.CustomToastShort(_activity, "Failed to Delete Child");
                            }

                        }
                        catch (System.Exception ex)
                        {
                            // Closes the progress dialog if the call threw before it was
                            // dismissed. The dialog stays open, and the exception is logged under
                            // the UpdateChildActivity tag.
                            if (dialog != null && dialog.IsShowing)
                            {
                                dialog.Dismiss();
                            }
                            Comman.MintException("UpdateChildActivity", "APIClient.Instance.DeleteChildAsync", ex);
                        }
                    }
                }

            

        }

        /// <summary>
        /// Shared by the cancel button and the no-student-access layout. In create-class mode with
        /// a CreateClassActivity host it reports "no" to the callback after closing. Otherwise it
        /// only closes.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            { 
                if (IsFromCreatClass && Util.IsActivityNotFinished(_activity) && (_activity is CreateClassActivity))
                {
                    Dismiss();
                    NoStudentAccessClick.onNoStudentAccessClick(this, false);
                }
                else
                {
                    Dismiss();
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "BtnCancel_Click", ex);
            }
        }


    }

    /// <summary>
    /// Confirms cancelling a pending spouse invitation identified by
    /// Comman.Profile.SpouseRequestId. It then updates the host screen for one of three profile
    /// activity types.
    /// </summary>
    public class SpouseInvitedDialog : global::Android.App.Dialog
    {
        /// <summary>
        /// Host whose runtime type picks which post-cancel update runs.
        /// </summary>
        global::Android.App.Activity _activity;
        RelativeLayout CancelInviteOptionLayout;

        LinearLayout llCancelInviteOptionLayout;

        /// <summary>
        /// Yes triggers the cancel call, and the other button only closes.
        /// </summary>
        Button YesCancelInviteBtn, CancelCancelInviteBtn;
        public SpouseInvitedDialog(global::Android.App.Activity activity) : base(activity)
        {
            try
            {
                _activity = activity;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "SpouseInvitedDialog(activity)", ex);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                Window.RequestFeature(WindowFeatures.NoTitle);
                Window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));


                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.SpouseInvitedDialog);
                CancelInviteOptionLayout = FindViewById<RelativeLayout>(Resource.Id.CancelInviteOptionLayout);
                llCancelInviteOptionLayout = FindViewById<LinearLayout>(Resource.Id.llCancelInviteOptionLayout);
                YesCancelInviteBtn = FindViewById<Button>(Resource.Id.YesCancelInviteBtn);
                CancelCancelInviteBtn = FindViewById<Button>(Resource.Id.CancelCancelInviteBtn);


                // Same detach-then-attach pattern, so a repeated OnCreate does not double the
                // handlers.
                YesCancelInviteBtn.Click -= CancelInviteBtnHandleClickAsync;
                CancelCancelInviteBtn.Click -= CancelCancelInviteBtn_Click;

                YesCancelInviteBtn.Click += CancelInviteBtnHandleClickAsync;
                CancelCancelInviteBtn.Click += CancelCancelInviteBtn_Click;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The three host checks are separate ifs, so every block whose type test the host passes
        /// runs its own call. A host matching none still reaches the final Dismiss.
        /// </summary>
        private async void CancelInviteBtnHandleClickAsync(object sender, EventArgs e)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.no_network_connection));
                    return;
                }

                // On success for EditProfileActivity, the adapter is refreshed and spouseStatus
                // set to "NotInvited", with no success toast. A false result shows a failure
                // toast.
                if (Util.IsActivityNotFinished(_activity) && (_activity is EditProfileActivity))
                {
                    var progressDialog = Util.GetProgressDialog(_activity, "Please wait ...");
                    try
                    {
                        // The demo flag comes from the host activity.
                        var isSuccess = await APIClient.Instance.CancelInvite(Comman.Profile.SpouseRequestId, (_activity as EditProfileActivity).isDemo);
                        progressDialog.Dismiss();
                        progressDialog.Dispose();
                        if (isSuccess)
                        {
                            if ((_activity as EditProfileActivity)._myProfileChildAndSpouseAdapter != null)
                            {
                                (_activity as EditProfileActivity)._myProfileChildAndSpouseAdapter.NotifyDataSetChanged();
                            }

                            (_activity as EditProfileActivity).spouseStatus = "NotInvited";
                        }
                        else
                        {
                            Util.CustomToastShort(_activity, "Failed to Cancel Invite");
                        }
                    }
                    catch
                    {
                        // Closes the progress dialog, then rethrows to the outer catch. That skips
                        // the final Dismiss, so this dialog stays open after a failed call.
                        progressDialog.Dismiss();
                        throw;
                    }
                    finally
                    {
                        // Runs on every exit from the try, including after the explicit Dispose on
                        // the success path.
                        if (progressDialog != null)
                        {
                            progressDialog.Dispose();
                        }
                    }
                }

                // Same flow for ProfileActivity, plus a success toast from the
                // cancel_spouse_invite_message resource.
                if (Util.IsActivityNotFinished(_activity) && (_activity is ProfileActivity))
                {
                    var progressDialog = Util.GetProgressDialog(_activity, "Please wait ...");
                    try
                    {
                        // The host's own isDemo flag is passed, as in the EditProfileActivity
                        // branch.
                        var isSuccess = await APIClient.Instance.CancelInvite(Comman.Profile.SpouseRequestId, (_activity as ProfileActivity).isDemo);
                        progressDialog.Dismiss();
                        progressDialog.Dispose();
                        if (isSuccess)
                        {
                            if ((_activity as ProfileActivity)._myProfileChildAndSpouseAdapter != null)
                            {
                                (_activity as ProfileActivity)._myProfileChildAndSpouseAdapter.NotifyDataSetChanged();
                            }

                            (_activity as ProfileActivity).spouseStatus = "NotInvited";
                            Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.cancel_spouse_invite_message));
                        }
                        else
                        {
                            Util.CustomToastShort(_activity, "Failed to Cancel Invite");
                        }
                    }
                    catch
                    {
                        progressDialog.Dismiss();
                        throw;
                    }
                    finally
                    {
                        if (progressDialog != null)
                        {
                            progressDialog.Dispose();
                        }
                    }
                }

                // The MyProfileActivity branch always passes false as the demo flag. On success it
                // resets the spouse label and icon to their add-spouse state and marks the status
                // "NotInvited". A false result shows no message.
                if (Util.IsActivityNotFinished(_activity) && (_activity is MyProfileActivity))
                {
                    var progressDialog = Util.GetProgressDialog(_activity, "Please wait ...");
                    try
                    {
                        var isSuccess = await APIClient.Instance.CancelInvite(Comman.Profile.SpouseRequestId, false);

                        if (isSuccess)
                        {
                            (_activity as MyProfileActivity).txtSpouse.Text = "Spouse";
                            (_activity as MyProfileActivity).SpouseImage.SetImageResource(Resource.Drawable.AddSpouseAction);
                            (_activity as MyProfileActivity).spouseStatus = "NotInvited";
                        }
                        // Here the progress dialog is closed only after the UI update, unlike the
                        // other two branches.
                        progressDialog.Dismiss();
                        progressDialog.Dispose();
                    }
                    catch
                    {
                        progressDialog.Dismiss();
                        throw;
                    }
                    finally
                    {
                        if (progressDialog != null)
                        {
                            progressDialog.Dispose();
                        }
                    }
                }
                // Reached after the type blocks finish normally. It is skipped on the no-network
                // return and when a block rethrows.
                Dismiss();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "CancelInviteBtnHandleClickAsync", ex);
            }
        }

        /// <summary>
        /// Closes the dialog without calling the API or changing the host.
        /// </summary>
        private void CancelCancelInviteBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Dismiss();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "CancelCancelInviteBtn_Click", ex);
            }
        }
    }
}
