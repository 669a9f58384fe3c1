/*
 * Base screen for the side-drawer screens, which handles the drawer list, profile actions,
 * sign-out and navigation from drawer rows. GetAllList rebuilds the drawer sections from stored
 * groups and the profile's children into listDataHeader and listDataChild, and
 * LoadGroupsClassesAndCommunities hands them to the adapter and then expands sections on the UI
 * thread. A profile photo change runs in two steps: a picked file (request 1000) goes to CropImage
 * (request 1024), and the cropped path reaches UpdateProfilePhoto. The isUpdateProfilePhoto and
 * imgDrawerProfile fields carry that state between the dialogs and OnActivityResult. SetUpSideMenu
 * needs the layout to be inflated first and attaches singleton events that OnDestroy detaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Solderel.Core;
using Solderel.Core.NotificationQueue;
using Solderel.Core.UploadsUtil;
using Solderel.Helper;
using SolderelAndroid.AdapterCallback;
using SolderelAndroid.Helper;
using HelperClasses.CropImage;
using static Solderel.Core.Util;
using AndroidX.DrawerLayout.Widget;
using Solderel.Core.UserModel;
using Android.Runtime;





namespace Solderel.Android
{
    /// <summary>
    /// Android registers this as an activity locked to portrait orientation, so rotation does not
    /// recreate it.
    /// </summary>
    [Activity(Label = "GroupMainBaseActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GroupMainBaseActivity : BaseSolderelFragmentActivity
    {
        /// <summary>
        /// Gate for OnActivityResult. It is set to true only when the user taps upload-new-photo,
        /// and while it is false both photo result codes are ignored. UpdateProfilePhoto clears it
        /// again when it reaches its last line.
        /// </summary>
        public bool isUpdateProfilePhoto;
        /// <summary>
        /// Drawer photo view that receives the new or refreshed profile image. Only
        /// ShowProfileOptionDialog assigns this field, so it stays null until that dialog has
        /// opened once.
        /// </summary>
        ImageView imgDrawerProfile;
        /// <summary>
        /// Starts empty. The drawer's row and group click handlers pass it to NavigateTo.
        /// </summary>
        public string LastCommunityUsedId=string.Empty;
        /// <summary>
        /// Progress dialog for the demo-class setup. It is kept as a field so that both NavigateTo
        /// and the dialog's own Cancel handler (HandleEventHandler) can dismiss it.
        /// </summary>
        private ProgressDialog CancelPDialog;
        /// <summary>
        /// Cancel flag for the demo setup. NavigateTo clears it before its await and checks it
        /// afterwards; HandleEventHandler sets it when the user presses Cancel.
        /// </summary>
        public bool isCancle;
        public bool isAllSignUp = true, isFilled = true, isMylibrary = true, isStaff = true;
        /// <summary>
        /// Read from the launching intent in OnCreate. It is null when the extra is absent.
        /// </summary>
        public string SelectedTitle;
        /// <summary>
        /// Decides between group-specific and global actions. With a stored group for this id, the
        /// settings and invite actions show InviteDialog; otherwise they open account-wide screens.
        /// </summary>
        public string SelectedGroupID;
        public bool isClickonShowAll = false;
        /// <summary>
        /// Set to true together with isUpdateProfilePhoto just before the crop flow starts.
        /// </summary>
        public bool isFromGroupMainBaseActivity;
        public bool isAll;
        public Util.AssignmentTabType AssignmenttabType;
		/// <summary>
		/// Rows of each drawer section, keyed by the header object. GetAllList replaces this
		/// dictionary with a new one on every call and never mutates an earlier instance in place.
		/// </summary>
		public Dictionary<TrayHedeaderItem, List<TrayItem>> listDataChild;
        /// <summary>
        /// Drawer sections in display order. Its indexes are the group positions the
        /// ExpandableListView and ExpandAllGroups use.
        /// </summary>
        public List<TrayHedeaderItem> listDataHeader;
        /// <summary>
        /// Every row of every section that GetAllList builds (class and Timelines sections),
        /// flattened in build order.
        /// </summary>
        public List<TrayItem> lstAllLeftMenuClass;
		public Util.TabType tabType = Util.TabType.MyLibrary;

        /// <summary>
        /// Second half of the photo flow. Request 1000 carries the picked media, which is turned
        /// into an upload list and, when its mime type is allowed, sent to CropImage as request
        /// 1024. Request 1024 returns the cropped file path in the "Path" extra, which is uploaded
        /// through UpdateProfilePhoto. Results with other codes, a non-Ok result or null data do
        /// nothing here.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Base handling runs first and for every result, whatever the photo flag says.
            base.OnActivityResult(requestCode, resultCode, data);

            try
            {
                if (isUpdateProfilePhoto)
                {
                    if (requestCode == 1000 && resultCode == Result.Ok && data != null)
                    {
                        try
                        {
                            // Builds the upload descriptors from the returned intent. Only the
                            // first entry is used below.
                            List<UploadVideoPhotoFile> files = Util.MakeUploadVideoPhotoFileListDefault(this, false, data);

                            var filePath = global::Android.Net.Uri.Parse("file://" + files[0].UriPath);
                            string mimeType = Util.GetMimeType(this, filePath);

                            // Only files whose mime type passes isValidFileToUpload go to the
                            // cropper; anything else shows the image-only toast.
                            if (files.Count != 0 && Util.isValidFileToUpload(mimeType))
                            {
                                var intent = new Intent(this, typeof(CropImage));
                                // The path and scale flag travel to CropImage as extras. Request
                                // code 1024 routes its result back to the branch below.
                                intent.PutExtra("image-path", files[0].UriPath);
                                intent.PutExtra("scale", true);
                                StartActivityForResult(intent, 1024);
                            }
                            else
                            {
                                Util.CustomToast(this, Resources.GetString(Resource.String.ios_file_upload_img_file));
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Failures in the picking step are written to the error console only;
                            // the user sees no message.
                            System.Console.Error.WriteLine(ex);
                            System.Console.Error.WriteLine("Failed to upload the profile picture");
                        }

                    }
                    else if (resultCode == Result.Ok && data != null && requestCode == 1024)
                    {
                        try
                        {
                            // A 1024 result without a "Path" extra ends silently, with no toast.
                            if (data != null && data.HasExtra("Path"))
                            {
                                string croppedPath = data.GetStringExtra("Path");
                                // A blank path counts as a failed crop and shows a short failure
                                // toast.
                                if (!string.IsNullOrWhiteSpace(croppedPath))
                                {
                                    global::Android.Net.Uri tempUri = global::Android.Net.Uri.Parse("file://" + croppedPath);
                                    // False selects upload rather than removal. The image view is
                                    // the one remembered when the profile dialog was opened.
                                    UpdateProfilePhoto(false, imgDrawerProfile, tempUri);

                                }
                                else
                                {
                                    Util.CustomToastShort(this, "Failed to upload the profile photo");
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "OnActivityResult ->PIC_CROP", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything thrown outside the two inner blocks, such as from the flag or
                // result checks.
                Comman.MintException(Class.SimpleName, "OnActivityResult", ex);
            }
        }

        /// <summary>
        /// Attaches the failed-authentication handler and reads the selected title and group id
        /// from the launching intent.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            try
            {
                // Removing before adding keeps at most one copy of this instance's handler on the
                // singleton client's event.
                APIClient.Instance.FailedAuthentication -= HandleFailedAuthenticationEvent;
                APIClient.Instance.FailedAuthentication += HandleFailedAuthenticationEvent;

                SelectedTitle = Intent.GetStringExtra("SelectedTitle");
                // The chained assignment puts the same intent value both in this activity and in
                // the global Util.CurrentGroupId.
                Util.CurrentGroupId = SelectedGroupID = Intent.GetStringExtra("SelectedGroupID");

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Detaches the failed-authentication handler as soon as the activity leaves the
        /// foreground.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Once detached, a paused instance no longer logs out or restarts the app when
                // authentication fails.
                APIClient.Instance.FailedAuthentication -= HandleFailedAuthenticationEvent;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnPause", ex);
            }
        }

        /// <summary>
        /// Detaches all three handlers from the singleton APIClient. APIClient outlives the
        /// activity, so handlers left attached would keep the destroyed instance reachable and
        /// would keep running its callbacks.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                APIClient.Instance.FailedAuthentication -= HandleFailedAuthenticationEvent;
                // GroupsUpdated and ProfileRefreshed are attached in SetUpSideMenu. Removing a
                // handler that was never added does nothing.
                APIClient.Instance.GroupsUpdated -= Instance_GroupsUpdated;
                APIClient.Instance.ProfileRefreshed -= Instance_ProfileRefreshed;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnDestroy", ex);
            }
        }

        /// <summary>
        /// Settings action from the drawer. With a stored group for SelectedGroupID it shows
        /// InviteDialog with true as the second argument (InviteGroupOption passes false). An empty
        /// id or an id not found locally opens AccountSettingsActivity instead.
        /// </summary>
        public void ShowSettingOptionDialog()
        {
            try
            {
                Groups group = null;
                if (!string.IsNullOrEmpty(SelectedGroupID))
                {
                    group = SQLClient.Instance.GetGroupById(SelectedGroupID);
                }
                if(group != null)
                {
                    new InviteDialog(this, true, group).Show();
                }
                else
                {
                    StartActivity(typeof(AccountSettingsActivity));
                    Util.EnterAnim(this);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ShowSettingOptionDialog", ex);
            }
        }


        /// <summary>
        /// Opens the support dialog, telling it whether to show the demo option.
        /// </summary>
        public void ShowSupportOptionDialog()
        {
            try
            {
               // True when no stored group has showDemo set. For example, with three groups of
               // which one has showDemo, the count is 1 and the value is false.
               bool showDemoSupportDialog = SQLClient.Instance.GetAllGroupsWithHeader(false).Where(x=> x.showDemo).Count() == 0;


                // Citizen profiles get the demo variant whatever the stored groups say.
                if(Comman.Profile.isCitizen) {
                    showDemoSupportDialog = true;
				}

				new SupportDialog(this, showDemoSupportDialog).Show();



			}
			catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ShowSupportOptionDialog", ex);
            }
        }

        /// <summary>
        /// Opens CreateNewAccountActivity with the caller's group context. The first parameter
        /// hides the field of the same name, so the value sent is whatever the caller passes. Each
        /// of the three type checks adds its extra on its own, so a type matching several checks
        /// sets several extras, and one matching none sets none of them.
        /// </summary>
        public void AddClassGroupOption(string LastCommunityUsedId,string GroupId = "", string GroupName= "", string GroupType = "")
        {
            try
            {
                Intent newIntent = new Intent(this, typeof(CreateNewAccountActivity));
                newIntent.PutExtra("FromMainActivity", true);
                // Extra keys are used exactly as they stand and must match what the receiving
                // activity reads.
                newIntent.PutExtra("LastCommunityUsedId", LastCommunityUsedId);
                newIntent.PutExtra("GroupIdForGrpup", GroupId);
                newIntent.PutExtra("GroupNameForGrpup", GroupName);

                if(Validations.GroupIsCommunity(GroupType))
                    newIntent.PutExtra("IsCommunity", true);

                if (Validations.GroupisCity(GroupType))
                    newIntent.PutExtra("IsCity", true);

                if (Validations.GroupIsDistrict(GroupType))
                    newIntent.PutExtra("IsDistrict", true);

                StartActivity(newIntent);
                Util.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "AddClassGroupOption", ex);
            }
        }

        /// <summary>
        /// Invite action. If a group id is selected and found locally, it shows InviteDialog in
        /// non-settings mode. If an id is selected but not stored, nothing happens. With no id at
        /// all, it opens InviteActivity marked as started from the left navigation.
        /// </summary>
        public void InviteGroupOption()
        {
            try
            {
                if (!string.IsNullOrEmpty(SelectedGroupID))
                {
                    Core.Groups grp = SQLClient.Instance.GetGroupById(SelectedGroupID);

                    if (grp != null)
                    {
                        new InviteDialog(this, false, grp).Show();
                    }
                }
                else
                {
                    Intent newIntent = new Intent(this, typeof(InviteActivity));
                    newIntent.PutExtra("FromMainActivity", true);
                    newIntent.PutExtra("FromLeftNav", true);
                    StartActivity(newIntent);
                    Util.EnterAnim(this);
                }


            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "InviteGroupOption", ex);
            }
        }

        /// <summary>
        /// Builds and shows the profile options dialog. Each option first dismisses the dialog and
        /// then runs its action: profile view, photo change, account settings or sign-out.
        /// </summary>
        public void ShowProfileOptionDialog(ImageView imgDrawerProfile)
        {
            try
            {
                // Kept in the field so that OnActivityResult and Instance_ProfileRefresh can later
                // update this same view.
                this.imgDrawerProfile = imgDrawerProfile;
                AlertDialog dialogProfileOptions = new AlertDialog.Builder(this).Create();
                using (View view = LayoutInflater.Inflate(Resource.Layout.ProfileOptionsLayout, null))
                {
                    dialogProfileOptions.SetView(view);
                    TextView txtUserName = view.FindViewById<TextView>(Resource.Id.txtUserName);
                    TextView txtMyProfile = view.FindViewById<TextView>(Resource.Id.txtMyProfile);
                    View viewLineCompostArea1 = view.FindViewById<View>(Resource.Id.viewLineCompostArea1);
                    TextView txtChangeProfilePhoto = view.FindViewById<TextView>(Resource.Id.txtChangeProfilePhoto);
                    TextView txtAccountSetting = view.FindViewById<TextView>(Resource.Id.txtAccountSetting);
                    TextView txtSignout = view.FindViewById<TextView>(Resource.Id.txtSignout);
                    TextView txtCancel = view.FindViewById<TextView>(Resource.Id.txtCancel);

                    // A blank display name leaves the layout's default text in place.
                    if (!string.IsNullOrWhiteSpace(Comman.Profile.DisplayName))
                    {
                        txtUserName.Text = Comman.Profile.DisplayName;
                    }
                    txtCancel.Click += (a, b) =>
                    {
                        dialogProfileOptions.Dismiss();
                    };

                    // Students open their own record through the student-details helper, using
                    // their profile id and name; everyone else opens ProfileActivity. The
                    // transition animation runs in both cases.
                    txtMyProfile.Click += async (sender, e) =>
                    {
                        try
                        {
                            dialogProfileOptions.Dismiss();
                            if (Validations.UserIsStudent())
                            {
                                await Util.CallStudentDetailsActivityAsync(this, "", Comman.Profile.ProfileId, Comman.Profile.DisplayName, false, 0, false, false, true, 0, 0, true);
                            }
                            else
                            {
                                StartActivity(typeof(ProfileActivity));
                            }
                            Util.EnterAnim(this);

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "btnMyProfile_Click", ex);
                        }
                    };

                    // Chains straight into the change-photo dialog with the same image view.
                    txtChangeProfilePhoto.Click += (sender, e) =>
                    {
                        try
                        {
                            dialogProfileOptions.Dismiss();
                            ShowChangeProfileDialog(imgDrawerProfile);
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "BtnChangeProfilePhoto_Click", ex);
                        }
                    };

                    txtAccountSetting.Click += (sender, e) =>
                    {
                        try
                        {
                            dialogProfileOptions.Dismiss();
                            Intent accountSettings = new Intent(this, typeof(AccountSettingsActivity));
                            StartActivity(accountSettings);
                            Util.EnterAnim(this);
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "BtnAccountSetting_Click", ex);
                        }
                    };

                    // Sign-out goes through a confirmation dialog rather than logging out
                    // directly.
                    txtSignout.Click += (sender, e) =>
                    {
                        try
                        {
                            dialogProfileOptions.Dismiss();

                            ShowSignOutDialog();
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "BtnSignout_Click", ex);
                        }
                    };
                    dialogProfileOptions.SetCancelable(true);
                    dialogProfileOptions.Show();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ShowProfileOptionDialog", ex);
            }

        }
		/// <summary>
		/// Dialog offering to upload a new photo, remove the current one, or cancel.
		/// </summary>
		private void ShowChangeProfileDialog(ImageView imgDrawerProfile)
		{
			try
			{
				AlertDialog dialogChangeProfilePic = new AlertDialog.Builder(this).Create();
				using (View view = LayoutInflater.Inflate(Resource.Layout.ChangeProfilePicLayout, null))
				{
					dialogChangeProfilePic.SetView(view);
					Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancle);
					TextView txtRemoveProfilePic = view.FindViewById<TextView>(Resource.Id.txtRemoveProfilePic);
					TextView txtUploadNewPhoto = view.FindViewById<TextView>(Resource.Id.txtUploadNewPhoto);
					View viewLineCompostArea1 = view.FindViewById<View>(Resource.Id.viewLineCompostArea1);
					// A photo URL containing the placeholder path means the user has no custom
					// picture, so the remove option and its divider line are hidden.
					if (Comman.Profile != null && Comman.Profile.Photo.Contains("/images/person-placeholder.png"))
					{
						viewLineCompostArea1.Visibility = ViewStates.Gone;
						txtRemoveProfilePic.Visibility = ViewStates.Gone;

					}
					else
					{
						viewLineCompostArea1.Visibility = ViewStates.Visible;
						txtRemoveProfilePic.Visibility = ViewStates.Visible;
					}
					// Both flags are set before SetCropImage so that the later activity result
					// passes the isUpdateProfilePhoto gate in OnActivityResult.
					txtUploadNewPhoto.Click += (sender, e) =>
					{
						try
						{
							isUpdateProfilePhoto = true;
							isFromGroupMainBaseActivity = true;
							Util.SetCropImage(this, 1, 1);
							dialogChangeProfilePic.Dismiss();
						}
						catch (Exception ex)
						{
							Comman.MintException(Class.SimpleName, "txtUploadNewPhoto_Click", ex);
						}
					};

					// Removal skips the picker and cropper. It calls UpdateProfilePhoto with true
					// and no URI, which bypasses the mime-type requirement there.
					txtRemoveProfilePic.Click += (sender, e) =>
					{
						try
						{
							UpdateProfilePhoto(true, imgDrawerProfile);
							dialogChangeProfilePic.Dismiss();
						}
						catch (Exception ex)
						{
							Comman.MintException(Class.SimpleName, "txtRemoveProfilePic_Click", ex);
						}

					};

					btnCancel.Click += (sender, e) =>
					{
						try
						{
							dialogChangeProfilePic.Dismiss();
						}
						catch (Exception ex)
						{
							Comman.MintException(Class.SimpleName, "btnCancle_Click", ex);
						}
					};
					dialogChangeProfilePic.SetCancelable(true);
					dialogChangeProfilePic.Show();
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(Class.SimpleName, "ShowChangeProfileDialog", ex);
			}
		}
        /// <summary>
        /// Confirmation dialog for sign-out. Cancel only closes the dialog; Yes logs out and
        /// returns to the login screen.
        /// </summary>
        private void ShowSignOutDialog()
        {
            try
            {
                using (AlertDialog.Builder builder =
                new AlertDialog.Builder(this).SetTitle("Are you sure you want to sign out?")
                                             .SetNegativeButton("Cancel", delegate 
                                             { 

                                             })
                                             .SetPositiveButton("Yes", async delegate
                                             {
                                                 // Without a network, the user gets a toast and the
                                                 // session is left untouched.
                                                 if (!Comman.IsNetworkAvailable)
                                                 {
                                                     Util.CustomToastShort(this,
                                                         Resources.GetString(
                                                             Resource.String.error_no_internet_connection));
                                                     return;
                                                 }
                                                 // The using block disposes the progress dialog
                                                 // whether the logout succeeds or throws.
                                                 using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                                                 {
                                                     try
                                                     {
                                                         
                                                         // The email is saved to settings before Logout runs,
                                                         // while Comman.Profile is still populated.
                                                         Settings.Instance.LoginEmail = Comman.Profile.PrimaryEmail;
                                                         // Awaited, so the login screen is started only after
                                                         // the logout call has completed.
                                                         await Util.Logout(true, true);
                                                         dialog.Dismiss();
                                                          
                                                         // LoginActivity receives IsSignout. FinishAffinity
                                                         // then closes this activity and the activities below
                                                         // it in the task that share its affinity, so Back
                                                         // cannot return to signed-in screens.
                                                         Intent login = new Intent(this, typeof(LoginActivity));
                                                         login.PutExtra("IsSignout", true);
                                                         StartActivity(login);
                                                         Finish();
                                                         FinishAffinity();
                                                         OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.stay);
                                                     }
                                                     catch (Exception ex)
                                                     {
                                                         Comman.MintException(Class.SimpleName, "AcceptSignOutHandleClick", ex);
                                                     }
                                                 }
                                             }))
                    builder.Create().Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ShowSignOutDialog", ex);
            }
        }

        /// <summary>
        /// Uploads a new profile photo, or removes the current one, and then saves the profile. It
        /// is async void, so callers cannot await it or observe its errors; all failures end in the
        /// catch blocks below. The early returns for no network and a failed upload leave the
        /// method before the final reset of isUpdateProfilePhoto.
        /// </summary>
        public async void UpdateProfilePhoto(bool isRemovePhoto, ImageView imgDrawerProfile, global::Android.Net.Uri tempUri = null)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.error_no_internet_connection));
                    return;
                }

                // Proceeds when the URI resolves to an allowed type or when this is a removal. Any
                // other case shows the image-only toast.
                if (Util.isValidFileToUpload(Util.GetMimeType(this, tempUri)) || isRemovePhoto)
                {
                    using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        try
                        {
                            // Stays null for a removal or when the upload throws, and null is then
                            // what the profile update receives as the photo id.
                            string uploadId = null;
                            // An exception during the upload is logged here, and the profile
                            // update below still runs with a null uploadId.
                            try
                            {
                                if (tempUri != null)
                                {
                                    UploadedPhotoInfo photo = await Util.UploadFileAndGetPhotoInfoAsync(this, tempUri);
                                    // A null result ends the whole operation after hiding the
                                    // progress dialog, with no toast.
                                    if (photo == null)
                                    {
                                        dialog.Dismiss();
                                        return;
                                    }
                                    if (photo != null)
                                    {
                                        uploadId = photo.Id;
                                        // The drawer image switches to the uploaded URL before the
                                        // profile update call is made.
                                        Util.SetRoundImageUrl(this, photo.Url, 420, Resource.Drawable.defaultuser, imgDrawerProfile);
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                Comman.MintException(Class.SimpleName, "SaveHandleClick ->UploadFileAsync", ex);
                            }

                            // Resends the current name, gender and zip code unchanged, with only
                            // the photo id and the removal flag carrying the change.
                            await APIClient.Instance.UpdateProfileAsync(Comman.Profile.FirstName, Comman.Profile.LastName, Comman.Profile.Gender, Comman.Profile.ZipCode, uploadId, isPicRemoved: isRemovePhoto);
                            dialog.Dismiss();
                        }
                        catch (Exception ex)
                        {
                            // A failed profile update is logged and the progress dialog is hidden.
                            Comman.MintException(Class.SimpleName, "UpdateProfilePhoto1", ex);
                            dialog.Dismiss();
                        }
                    }

                    // The message depends only on the mode, removal or update.
                    if (isRemovePhoto)
                    {
                        Util.CustomToastShort(this, "Successfully removed profile picture");
                    }
                    else
                    {
                        Util.CustomToastShort(this, "Successfully updated profile picture");
                    }
                }
                else
                {
                    Util.CustomToast(this, Resources.GetString(Resource.String.ios_file_upload_img_file));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "UpdateProfilePhoto", ex);
            }

            // Clears the gate after success, after the invalid-file toast and after caught
            // exceptions, so unrelated activity results are ignored again.
            isUpdateProfilePhoto = false;
        }

        /// <summary>
        /// Rebuilds the drawer data and then expands sections. GetAllList contains no await, so it
        /// runs to the end synchronously before the expand step is posted to the UI thread.
        /// </summary>
        public void LoadGroupsClassesAndCommunities(SectionedListAdapter sectionedListAdapter, bool FromGetGroups = false)
        {
            try
            {
                if (sectionedListAdapter != null)
                {
                    GetAllList(sectionedListAdapter, FromGetGroups);

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            ExpandableListView listMenu = null;
                            // The list view is taken from MainActivity or GroupMainActivity. For
                            // any other subclass it stays null and ExpandAllGroups does nothing.
                            if (this is MainActivity)
                                listMenu = (this as MainActivity).listMenu;
                            else if (this is GroupMainActivity)
                                listMenu = (this as GroupMainActivity).listMenu;

                            ExpandAllGroups(listMenu);

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "LoadGroupsClassesAndCommunities-runonuithread", ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LoadGroupsClassesAndCommunities", ex);
            }
        }

        /// <summary>
        /// Expands each section whose entry in the global Util._expandCommanlistHeaderItem has
        /// IsHeaderExpand set, treating list indexes as group positions. For example, the entries
        /// [Library false, Classes true, Timelines true] expand groups 1 and 2. This only works
        /// while that list matches the adapter's header order.
        /// </summary>
        public void ExpandAllGroups(ExpandableListView listMenu)
        {
            try
            {
                if (Util._expandCommanlistHeaderItem != null && Util._expandCommanlistHeaderItem.Count > 0 && listMenu != null)
                {
                    for (int i = 0; i < Util._expandCommanlistHeaderItem.Count; i++)
                    {
                        if (Util._expandCommanlistHeaderItem[i].IsHeaderExpand)
                        {
                            listMenu.ExpandGroup(i);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ExpandAllGroups", ex);
            }
        }


        /// <summary>
        /// Builds the drawer sections in this order: Library; a Loading placeholder when nothing is
        /// stored; one section per stored collection header row; Timelines when the profile has
        /// children; and Archived when archived classes exist. The result is handed to the adapter
        /// on the UI thread.
        /// </summary>
        public async void GetAllList(SectionedListAdapter sectionedListAdapter, bool FromGetGroups = false)
        {
            try
            {
                // Stops when the activity is finishing, so no adapter update or global state
                // change happens for a closing screen.
                if (!Util.IsActivityNotFinished(this))
                {
                    return;
                }

                // New collections each time, so data the adapter already holds from an earlier
                // call is never modified mid-build.
                listDataChild = new Dictionary<TrayHedeaderItem, List<TrayItem>>();
                listDataHeader = new List<TrayHedeaderItem>();
                lstAllLeftMenuClass = new List<TrayItem>();

                if (listDataChild != null && listDataChild.Count > 0 && sectionedListAdapter != null)
                {
                    sectionedListAdapter.UpdateData(listDataHeader, listDataChild);
                }

                // Library comes first and has no rows. A group click on it is therefore handled by
                // ListMenu_GroupClick as navigation instead of expand/collapse.
                TrayHedeaderItem LibraryHeader = new TrayHedeaderItem();
                LibraryHeader.Title = Resources.GetString(Resource.String.grouph_title_library);

                LibraryHeader.IsHeaderExpand = false;
                listDataHeader.Add(LibraryHeader);
                listDataChild.Add(LibraryHeader, new List<TrayItem>());

                TrayItem DummyTray = new TrayItem();
                DummyTray.IconId = 10;
                DummyTray.Image = string.Empty;
                DummyTray.Title = "Loading";
                DummyTray.IsHeader = false;


                // Stored groups include header rows. Rows with an empty GroupId name a collection;
                // rows with an id are the groups within it.
                List<Groups> lstGroups = SQLClient.Instance.GetAllGroupsWithHeader(false);
                TrayHedeaderItem dummyHeader = new TrayHedeaderItem();
                dummyHeader.Title = "Loading";
                dummyHeader.IsHeaderExpand = false;

                // An empty store shows a Loading section until data arrives.
                if (lstGroups.Count == 0)
                {
                    listDataHeader.Add(dummyHeader);
                    listDataChild.Add(dummyHeader, new List<TrayItem>());
                }

                // The placeholder is only added when the store is empty, and header rows exist
                // only when it is not, so in practice this removal applies when FromGetGroups is
                // true. For example, a GroupsUpdated refresh with zero groups ends with just
                // Library and no Loading section.
                if ((lstGroups.Where(x => string.IsNullOrEmpty(x.GroupId)).Count() > 0 || FromGetGroups))
                {
                    if (listDataHeader.Any(t => t.Title == "Loading"))
                    {
                        listDataHeader.Remove(dummyHeader);
                        listDataChild.Remove(dummyHeader);
                    }
                }

                //load section header and classes
                if (lstGroups.Count != 0)
                {
                    // Each header row becomes one section, titled by its CollectionName.
                    List<Groups> GroupedList = lstGroups.Where(x => string.IsNullOrEmpty(x.GroupId)).ToList();
                    for (int i = 0; i < GroupedList.Count; i++)
                    {
                        TrayHedeaderItem mainItems = new TrayHedeaderItem();
                        mainItems.Title = GroupedList[i].CollectionName;

                        // Collection sections start expanded.
                        mainItems.IsHeaderExpand = true;

                        // Members of this collection, sorted by display name. Matching is by
                        // CollectionName alone.
                        IOrderedEnumerable<Groups> orderedGroupList = lstGroups.Where(x => x.CollectionName == GroupedList[i].CollectionName && !string.IsNullOrEmpty(x.GroupId)).ToList().OrderBy(x => x.DisplayName);

                        // A collection with no member groups gets no visible header. Its empty row
                        // list is still added to listDataChild below.
                        if (orderedGroupList != null && orderedGroupList.Count() > 0)
                        {
                            listDataHeader.Add(mainItems);
                        }

                        List<TrayItem> lstTray = new List<TrayItem>();
                        // Counts the class groups linked to the profile's children through
                        // ChildIds.
                        int intDemo = orderedGroupList.Count(x => x.ChildIds != null && x.ChildIds.Count > 0);

                        // When at least one class is linked to a child, an extra row titled and
                        // identified by the lbl_demo_classes string is placed first in the Classes
                        // section.
                        if (GroupedList[i].CollectionName.Equals("Classes") && intDemo > 0)
                        {

                            lstTray.Add(new TrayItem()
                            {
                                CollectionName = Resources.GetString(Resource.String.lbl_demo_classes),
                                Title = Resources.GetString(Resource.String.lbl_demo_classes),
                                IconId = Resource.Drawable.defaultuser,
                                IsHeader = false,
                                Id = Resources.GetString(Resource.String.lbl_demo_classes),
                                PrimarybgColor = Util.SideMenuColorCode(GroupedList[i].PrimaryBgColor),
                                IsChild = false,
                                IsChildHeder = true
                            });
                        }

                        foreach (var item in orderedGroupList)
                        {
                            bool isPresent = false;
                            // Marks a group as having activity when its status entry shows new
                            // posts, modified messages or any notifications. With no status data
                            // loaded, every row is unmarked.
                            if (SolderelStatus.Instance.SolderelGroupStatusData != null && SolderelStatus.Instance.SolderelGroupStatusData.Count > 0)
                            {
                                isPresent = SolderelStatus.Instance.SolderelGroupStatusData.Any(x => x.GroupContextId == item.GroupId && (x.NumNewPosts > 0 || x.messagesModified || x.NumTotalNotifications > 0));

                            }

                            // Groups outside Classes always appear here. A class appears here only
                            // if it has no linked children or the user teaches or administers it.
                            // For example, a class with ChildIds ["c1"] for a plain parent is
                            // skipped here and is listed under child c1 below.
                            if (!item.CollectionName.Equals("Classes") ||
                                 (item.CollectionName.Equals("Classes") && (item.ChildIds == null || item.ChildIds.Count == 0)) ||
                                 (item.IsTeacher || item.IsAdmin))

                            {
                                lstTray.Add(new TrayItem()
                                {
                                    CollectionName = item.CollectionName,
                                    Title = item.DisplayName,
                                    IconId = Resource.Drawable.barkleylogo,
                                    IsHeader = false,
                                    Id = item.GroupId,
                                    Image = item.Mascot,
                                    IsGroupModify = isPresent,
                                    PrimarybgColor = Util.SideMenuColorCode(item.PrimaryBgColor)
                                });
                            }
                        }

                        // For each child, every Classes group whose ChildIds contains that child's
                        // id is listed under a child header row. A child with no matching classes
                        // gets no header row. A class linked to two children appears under each,
                        // and the classes keep store order rather than being sorted.
                        if (GroupedList[i].CollectionName.Equals("Classes") && Comman.Profile != null && Comman.Profile.Children != null && Comman.Profile.Children.Count != 0)
                        {
                            for (int j = 0; j < Comman.Profile.Children.Count; j++)
                            {
                                Core.Children childObj = Comman.Profile.Children[j];
                                List<Groups> childClasses = new List<Groups>();
                                string childName = childObj.FirstName + " " + childObj.LastName;

                                foreach (Groups group in lstGroups)
                                {
                                    if (group.ChildIds != null && group.ChildIds.Count > 0)
                                    {
                                        foreach (string item in group.ChildIds)
                                        {
                                            if (item.Equals(childObj.ChildId) && group.CollectionName == "Classes")
                                            {
                                                childClasses.Add(group);
                                            }
                                        }
                                    }
                                }

                                for (int l = 0; l < childClasses.Count; l++)
                                {
                                    Groups groupitem = childClasses[l];
                                    // The child header row is added only before the child's first
                                    // class.
                                    if (l == 0)
                                    {
                                        lstTray.Add(new TrayItem()
                                        {
                                            Title = childName,
                                            Image = childObj.Photo,
                                            IsHeader = false,
                                            Id = childObj.ChildId,
                                            IconId = Resource.Drawable.defaultuser,
                                            PrimarybgColor = Util.SideMenuColorCode(childObj.Color),
                                            IsChild = true,
                                            IsChildHeder = true
                                        });
                                    }

                                    lstTray.Add(new TrayItem()
                                    {
                                        CollectionName = groupitem.CollectionName,
                                        Title = groupitem.DisplayName,
                                        IconId = Resource.Drawable.barkleylogo,
                                        IsHeader = false,
                                        Id = groupitem.GroupId,
                                        Image = groupitem.Mascot,
                                        PrimarybgColor = Util.SideMenuColorCode(groupitem.PrimaryBgColor),
                                        IsChildHeder = false
                                    });

                                }
                            }
                        }

                        // Added under mainItems even when that header was not put in
                        // listDataHeader above.
                        listDataChild.Add(mainItems, lstTray);
                        lstAllLeftMenuClass.AddRange(lstTray);
                    }
                }

                // Timelines holds one row per child. IsChild makes NavigateTo open the student
                // details for that child.
                if (Comman.Profile != null && Comman.Profile.Children != null && Comman.Profile.Children.Count != 0)
                {
                    TrayHedeaderItem mainItems = new TrayHedeaderItem();
                    mainItems.Title = "Timelines";
                    mainItems.IsHeaderExpand = true;

                    listDataHeader.Add(mainItems);
                    List<TrayItem> lstTray = new List<TrayItem>();

                    for (int i = 0; i < Comman.Profile.Children.Count; i++)
                    {
                        lstTray.Add(new TrayItem()
                        {
                            Title = Comman.Profile.Children[i].FirstName + " " + Comman.Profile.Children[i].LastName,
                            Image = Comman.Profile.Children[i].Photo,
                            IsHeader = false,
                            Id = Comman.Profile.Children[i].ChildId,
                            IconId = Resource.Drawable.defaultuser,
                            PrimarybgColor = Util.SideMenuColorCode(Comman.Profile.Children[i].Color),
                            IsChild = true
                        });
                    }
                    listDataChild.Add(mainItems, lstTray);
                    lstAllLeftMenuClass.AddRange(lstTray);
                }


                // Archived has no rows, so a group click on it navigates to
                // ArchivedClassesActivity.
                if (Settings.Instance.HasArchiveClasses)
                {
                    TrayHedeaderItem OtherGroupHeader = new TrayHedeaderItem();
                    OtherGroupHeader.Title = Resources.GetString(Resource.String.Archived);
                    OtherGroupHeader.IsHeaderExpand = false;
                    listDataHeader.Add(OtherGroupHeader);
                    listDataChild.Add(OtherGroupHeader, new List<TrayItem>());
                }

                // The adapter is touched only on the UI thread and only while the activity is
                // still alive.
                if (sectionedListAdapter != null && Util.IsActivityNotFinished(this))
                {
                    RunOnUiThread(() =>
                    {
                        sectionedListAdapter.UpdateData(listDataHeader, listDataChild);
                    });
                }

                // The global expand list is replaced by these headers only when the section count
                // changed and no Loading placeholder is present. With an equal count, the previous
                // list and its IsHeaderExpand values are kept.
                if (Util._expandCommanlistHeaderItem != null && Util._expandCommanlistHeaderItem.Count != listDataHeader.Count)
                {
                    if (listDataHeader.Where(x => x.Title.Equals("Loading")).Count() == 0)
                    {
                        Util._expandCommanlistHeaderItem = listDataHeader;
                    }
                }

            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetAllList", ex);
            }
        }

        /// <summary>
        /// Shows the default banner only when the header image has no drawable yet, so an image
        /// already set is never overwritten.
        /// </summary>
        public void SetBannerThemeInLeftDrawer(ImageView imgDrawerHeader)
        {
            try
            {
                if (imgDrawerHeader.Drawable == null && (Util.IsActivityNotFinished(this)))
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            imgDrawerHeader.SetImageResource(Resource.Drawable.image_header_3);
                            imgDrawerHeader.Visibility = ViewStates.Visible;
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "SetBannerThemeInLeftDrawer 1", ex);
                        }
                    });
                }
           
					
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetBannerThemeInLeftDrawer", ex);
            }
        }



		/// <summary>
		/// Session-expiry handler for the singleton client. If the app is not already logged out,
		/// it logs out and restarts at StartupScreenActivity in a fresh task. NewTask with
		/// ClearTask removes the existing activities. The extra tells the startup screen that the
		/// session expired, and the local photo directory is deleted. It is async void so the event
		/// raiser does not wait.
		/// </summary>
		private async void HandleFailedAuthenticationEvent()
        {
            try
            {
                if (!Comman.IsLogout())
                {
                    await Util.Logout(true, false);
                    Intent mainIntent = new Intent(this, typeof(StartupScreenActivity));
                    mainIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.BroughtToFront | ActivityFlags.ClearTask);
                    mainIntent.PutExtra("IsFromSessiionExpired", true);
                    StartActivity(mainIntent);
                    Util.DeleteBloomPhotoDirectory();
                    Finish();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "HandleFailedAuthenticationEvent", ex);
            }
        }

        /// <summary>
        /// Acts on a drawer row or a synthetic header item. The Library branch finishes this screen
        /// and may start MainActivity, but it does not return, so the chain below still runs. After
        /// that, the checks are tried in order: child rows, the "Demo" id, ordinary group rows (not
        /// headers, not IconId 10, not Loading), and the Archived header.
        /// </summary>
        public async void NavigateTo(TrayItem item, DrawerLayout mDrawerLayout, string LastCommunityUsedId)
        {
            try
            {
                if (item != null)
                {
                    // Library is matched by its localized title. For the listed launch sources
                    // (login, class creation, access-code join, members messages), a new
                    // MainActivity is started before this screen closes.
                    if (item.Title.Equals(Resources.GetString(Resource.String.grouph_title_library)))
                    {
                        if ((this.Intent.GetBooleanExtra("isFromLogin", false)
                            || this.Intent.GetBooleanExtra("FromCreateClass", false)
                            || this.Intent.GetBooleanExtra("isFromAccessCodeJoin", false)
                            || (!string.IsNullOrEmpty(this.Intent.GetStringExtra("FromActivity")) && this.Intent.GetStringExtra("FromActivity").Equals("MembersMassageActivity"))
                            ))
                        {
                            Intent newIntent = new Intent(this, typeof(MainActivity));
                            newIntent.PutExtra("SelectedTitle", item.Title);
                            StartActivity(newIntent);
                        }

                        // A caller that asked for isOpenSelctedPage gets an Ok result with that
                        // flag before finishing.
                        if (Intent.GetBooleanExtra("isOpenSelctedPage", false))
                        {
                            Intent resultIntent = new Intent();
                            resultIntent.PutExtra("isOpenSelctedPage", true);
                            SetResult(Result.Ok, resultIntent);
                        }

                        Finish();
                        Util.EnterAnim(this);
                    }

                    //for child student
                    if (item.IsChild)
                    {
                        // Child rows open the student details using the child's id and name.
                        await Util.CallStudentDetailsActivityAsync(this, "", item.Id, item.Title, false, 0, true, false, true, 0, 0, false);
                    }
                    //for demo class
                    else if (item.Id == "Demo")
                    {
                        // Cleared before the await, so a Cancel press during the request is seen
                        // by the checks afterwards.
                        isCancle = false;
                        CloseDrawer(mDrawerLayout);

                        string classId = string.Empty;
                        string profilePhoto = Comman.Profile.Photo;
                        string profileName = string.Format("{0} {1}", Comman.Profile.FirstName, Comman.Profile.LastName);
                        // The dialog cannot be dismissed by Back or by tapping outside it; only
                        // its Cancel button, wired to HandleEventHandler, ends it early.
                        CancelPDialog = new ProgressDialog(this, Resource.Style.DialogTheme2);

                        CancelPDialog.SetMessage("Please wait as we setup your DEMO CLASS");

                        CancelPDialog.SetCancelable(false);
                        CancelPDialog.SetButton("Cancel", HandleEventHandler);

                        CancelPDialog.Show();

                        try
                        {
                            // The demo flags are set once the server returns. Completion of the
                            // quick tour is reported only when the returned class is stored
                            // locally and the user did not cancel.
                            classId = await APIClient.Instance.GetDemoProfileAsync(false);
                            Util.IsDemo = true;
                            Util.IsDemoQuickTour = false;

                            if (!string.IsNullOrEmpty(classId) && SQLClient.Instance.GetGroupById(classId) != null && !isCancle)
                            {
                                APIClient.Instance.QuickTourPTCComplete("demo");
                            }

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "NavigateTo11", ex);
                        }

                        // The same three conditions decide between opening the demo class and
                        // rolling back. Rolling back refreshes the profile without awaiting it and
                        // clears both demo flags.
                        if (!string.IsNullOrEmpty(classId) && SQLClient.Instance.GetGroupById(classId) != null && !isCancle)
                        {
                            Intent classDetail = new Intent(this, typeof(GroupMainActivity));
                            classDetail.PutExtra("profilePhoto", profilePhoto);
                            classDetail.PutExtra("profileName", profileName);
                            classDetail.PutExtra("GroupId", classId);
                            classDetail.PutExtra("isFromAccessCodeJoin", this.Intent.GetBooleanExtra("isFromAccessCodeJoin", false));
                            // Request code 2222. A GroupMainActivity finishes itself so group
                            // screens do not stack.
                            StartActivityForResult(classDetail, 2222);
                            if (this is GroupMainActivity)
                            {
                                Finish();
                            }
                            Util.EnterAnim(this);
                        }
                        else
                        {
                            APIClient.Instance.RefreshProfileAsync(false);
                            Util.IsDemo = false;
                            Util.IsDemoQuickTour = false;
                        }

                        // The dialog may already have been dismissed by the Cancel handler, hence
                        // the IsShowing check.
                        if (CancelPDialog != null && CancelPDialog.IsShowing)
                        {
                            CancelPDialog.Dismiss();
                        }
                    }

                    //for regular and assignment class
                    else if (!item.IsHeader && item.IconId != 10 && item.Title != "Loading")
                    {
                        // The same id is sent as both GroupId and SelectedGroupID. The new
                        // GroupMainActivity's OnCreate reads SelectedGroupID.
                        Intent classDetail = new Intent(this, typeof(GroupMainActivity));
                        classDetail.PutExtra("GroupId", item.Id);
                        classDetail.PutExtra("SelectedGroupID", item.Id);
                        classDetail.PutExtra("SelectedTitle", item.Title);
                        classDetail.PutExtra("isFromAccessCodeJoin", this.Intent.GetBooleanExtra("isFromAccessCodeJoin", false));

                        LastCommunityUsedId = item.Id;

                        StartActivityForResult(classDetail, 2222);
                        Util.EnterAnim(this);
                        // On GroupMainActivity the old group screen closes after the new one
                        // starts, so only one remains.
                        if (this is GroupMainActivity)
                        {
                            Finish();
                        }
                    }
                    else if (item.Title.Equals(Resources.GetString(Resource.String.Archived)))
                    {
                        // Reached by the synthetic Archived header from ListMenu_GroupClick.
                        Intent newIntent = new Intent(this, typeof(ArchivedClassesActivity));
                        StartActivity(newIntent);
                        Util.EnterAnim(this);
                    }

                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "NavigateTo", ex);
            }
        }

        /// <summary>
        /// Closes the left drawer. Errors, such as a null layout, are logged under the MainActivity
        /// tag whatever the actual subclass is.
        /// </summary>
        public void CloseDrawer(DrawerLayout mDrawerLayout)
        {
            try
            {
                mDrawerLayout.CloseDrawer((int)GravityFlags.Left);
            }
            catch (System.Exception ex)
            {
                Comman.MintException("MainActivity", "CloseDrawer", ex);
            }
        }

        /// <summary>
        /// Cancel button of the demo-setup dialog. It sets isCancle first so that NavigateTo's
        /// checks after its await skip opening the demo class. It then refreshes the profile,
        /// clears the demo flags and hides the dialog if it is still visible.
        /// </summary>
        public async void HandleEventHandler(object sender, DialogClickEventArgs e)
        {
            try
            {
                isCancle = true;
                await APIClient.Instance.RefreshProfileAsync(false);
                Util.IsDemo = false;
                Util.IsDemoQuickTour = false;
                if (CancelPDialog != null && CancelPDialog.IsShowing)
                {
                    CancelPDialog.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "HandleEventHandler", ex);
            }
        }


        /// <summary>
        /// Applies a refreshed profile on the UI thread. It reloads the photo into
        /// imgDrawerProfile, shows the verified badge only when the profile has verification tags,
        /// and then rebuilds the drawer unless demo mode is on. isNotFirst is passed on as
        /// FromGetGroups, which drops the Loading placeholder.
        /// </summary>
        public void Instance_ProfileRefresh(SectionedListAdapter sectionedListAdapter, bool isNotFirst = false)
        {
            try
            {
                if (Util.IsActivityNotFinished(this))
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {

                            // Uses the field, which is null until the profile dialog has been
                            // opened once.
                            Util.SetRoundImageUrl(this, Comman.Profile.Photo, 420, Resource.Drawable.defaultuser, imgDrawerProfile);

                            if (sectionedListAdapter != null && sectionedListAdapter.imgCheckVerified != null)
                            {
                                if (Core.Comman.Profile != null && Core.Comman.Profile.VerificationTags != null && Core.Comman.Profile.VerificationTags.Count != 0)
                                {
                                    sectionedListAdapter.imgCheckVerified.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    sectionedListAdapter.imgCheckVerified.Visibility = ViewStates.Gone;
                                }

                                sectionedListAdapter.NotifyDataSetChanged();

                            }                            
                            if (!Util.IsDemo)
                            {
                                LoadGroupsClassesAndCommunities(sectionedListAdapter, isNotFirst);
                            }
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "Instance_ProfileRefresh", ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Instance_ProfileRefresh Main", ex);
            }
        }

        /// <summary>
        /// Opens the profile switcher; failures are logged.
        /// </summary>
        public void SwitchAccountHandler()
        {
            try
            {
                new SwitchProfileDialog(this, false).Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "switchAccountHandler", ex);
            }

        }

        /// <summary>
        /// Opens AiAssistanceActivity only when quick links exist. Title, description and image are
        /// sent only when exactly one link has Type "ai". For example, with two ai links the screen
        /// opens without them. The group id is added when the given activity, which may differ from
        /// this one, is a GroupMainActivity.
        /// </summary>
        public void OpenAiAssistance(Activity activity, List<QuickLinksListItems> _quickLinkslst)
        {
            try
            {
                if (_quickLinkslst != null && _quickLinkslst.Count > 0)
                {
                    var aiLinks = _quickLinkslst.Where(x => x.Type.Equals("ai")).ToList();
                    var intent = new Intent(activity, typeof(AiAssistanceActivity));
                    if (aiLinks != null && aiLinks.Count == 1)
                    {
                        intent.PutExtra("title", aiLinks[0].Name);
                        intent.PutExtra("description", aiLinks[0].description);
                        intent.PutExtra("ImgURL", aiLinks[0].ImgURL);
                    }
                    if (activity is GroupMainActivity)
                    {
                        intent.PutExtra("GroupId", (activity as GroupMainActivity).GroupId);
                    }
                    activity.StartActivity(intent);
                    Util.EnterAnim(activity);
                    
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OpenAiAssistance", ex);
            }
        }

        /// <summary>
        /// Assigned in SetUpSideMenu and read by subclasses and LoadGroupsClassesAndCommunities
        /// through their own listMenu members.
        /// </summary>
        public ExpandableListView listMenu;
        DrawerLayout drawerLayout;
        /// <summary>
        /// Shared by the list's click handlers and the two APIClient event handlers, so all of them
        /// act on the same drawer data.
        /// </summary>
        protected SectionedListAdapter sectionedListAdapter;

        /// <summary>
        /// The side menu: imgMenu opens the drawer; the profile photo opens the profile options;
        /// the list opens a group, class, child or section; the rows below it invite, open the
        /// settings and the support options. The list shows the stored groups at once and
        /// follows the server's list and the profile.
        /// </summary>
        protected void SetUpSideMenu()
        {
            listMenu = FindViewById<ExpandableListView>(Resource.Id.listMenu);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            // A local variable, so the imgDrawerProfile field stays unset here; the click below
            // passes this view on to the dialog, which stores it.
            var imgDrawerProfile = FindViewById<ImageView>(Resource.Id.imgDrawerProfile);
            FindViewById<TextView>(Resource.Id.txtDrawerName).Text = Comman.Profile.DisplayName;
            Util.SetRoundImageUrl(this, Comman.Profile.Photo, 420, Resource.Drawable.defaultuser, imgDrawerProfile);
            FindViewById<ImageView>(Resource.Id.imgMenu).Click += (sender, e) => drawerLayout.OpenDrawer((int)GravityFlags.Left);
            imgDrawerProfile.Click += (sender, e) => ShowProfileOptionDialog(imgDrawerProfile);
            FindViewById<TextView>(Resource.Id.txtMenuInvite).Click += (sender, e) => InviteGroupOption();
            FindViewById<TextView>(Resource.Id.txtMenuSettings).Click += (sender, e) => ShowSettingOptionDialog();
            FindViewById<TextView>(Resource.Id.txtMenuSupport).Click += (sender, e) => ShowSupportOptionDialog();
            // The adapter receives the verified-badge view, which Instance_ProfileRefresh later
            // shows or hides.
            sectionedListAdapter = new SectionedListAdapter(this, FindViewById<ImageView>(Resource.Id.imgCheckVerified));
            listMenu.SetAdapter(sectionedListAdapter);
            listMenu.GroupClick += ListMenu_GroupClick;
            // Child rows go straight to NavigateTo with the adapter's row at that position.
            listMenu.ChildClick += (sender, e) => NavigateTo(sectionedListAdapter.GetRow(e.GroupPosition, e.ChildPosition), drawerLayout, LastCommunityUsedId);
            // Each call attaches these handlers again, so SetUpSideMenu is meant to run once per
            // instance; OnDestroy removes them.
            APIClient.Instance.GroupsUpdated += Instance_GroupsUpdated;
            APIClient.Instance.ProfileRefreshed += Instance_ProfileRefreshed;
            // First fill from the local store, without waiting for the server.
            LoadGroupsClassesAndCommunities(sectionedListAdapter);
        }

        /// <summary>
        /// A section without rows opens like a row, except Library on the main screen, which is
        /// that screen: the drawer closes. The other sections expand or collapse.
        /// </summary>
        void ListMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            // Handled is true only for sections with zero rows, which stops the list from toggling
            // them. Sections with rows keep the default expand and collapse.
            e.Handled = sectionedListAdapter.GetChildrenCount(e.GroupPosition) == 0;
            var title = sectionedListAdapter.GetHeader(e.GroupPosition).Title;
            if (e.Handled && this is MainActivity && title == Resources.GetString(Resource.String.grouph_title_library))
            {
                CloseDrawer(drawerLayout);
            }
            else if (e.Handled)
            {
                // The synthetic item has IsHeader set, so NavigateTo can only take its Library or
                // Archived branch. For example, Archived opens ArchivedClassesActivity, and
                // Library on a group screen finishes that screen.
                NavigateTo(new TrayItem { Title = title, IsHeader = true }, drawerLayout, LastCommunityUsedId);
            }
        }

        /// <summary>
        /// Server group-list handler. It rebuilds on the UI thread, and the true flag removes the
        /// Loading placeholder even when no groups came back.
        /// </summary>
        void Instance_GroupsUpdated()
        {
            RunOnUiThread(() => LoadGroupsClassesAndCommunities(sectionedListAdapter, true));
        }

        /// <summary>
        /// Profile-refresh handler. It passes true so the rebuild also drops the Loading
        /// placeholder.
        /// </summary>
        void Instance_ProfileRefreshed()
        {
            Instance_ProfileRefresh(sectionedListAdapter, true);
        }
    }
}
