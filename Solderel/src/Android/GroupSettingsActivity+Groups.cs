/*
 * Runs the settings screen for a stored group. OnCreate loads the group by the GroupId extra and
 * closes the screen if none is found. It then wires nine settings tabs through Tab, plus the
 * calendar import, the cover and mascot edit links and the delete button. The cover photo and the
 * mascot share one path: an edit link sets FromWhich, the menu handlers pick a source or remove
 * the photo, OnActivityResult sends a picked image through cropping and upload, and RefreshGroup
 * reloads the group and redraws the two status labels.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using HelperClasses.CropImage;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The group settings screen of the group in "GroupId": the settings tabs, the calendar import,
    /// the cover photo and mascot menu, and deleting or leaving the group. isDeleteBtnShow is set
    /// when the user may delete the group; GroupDeleteDialog then offers deleting instead of
    /// leaving.
    /// </summary>
    public partial class GroupSettingsActivity
    {
        /// <summary>
        /// Request codes that tell OnActivityResult whether a result is a picked image to crop or a
        /// finished crop to upload.
        /// </summary>
        const int PickPhotoRequest = 1000, CropPhotoRequest = 1024;

        /// <summary>
        /// Set in OnCreate and replaced by RefreshGroup. When OnCreate finds no group, it finishes
        /// before wiring any handler.
        /// </summary>
        Groups group;
        public bool isDeleteBtnShow;
        public bool IsDemo;
        /// <summary>
        /// The photo source menu; each menu handler dismisses it first.
        /// </summary>
        AlertDialog dialogAction;

        HorizontalScrollView horizontalScrollView;
        ScrollView CommuscrollView;
        LinearLayout llGenralbg, llCalendarbg, llBehaviorbg, llPermissionbg, llHealthbg, llAutonoticesbg, llFeatureOptionsbg, llNotificationDefaultsbg, llEmailStationarybg;
        TextView txtGeneral, txtCalendar, txtBehavior, txtPermission, txtHealth, txtautoNotices, txtFeatureOptions, txtNotificationDefaults, txtEmailStationary;
        LinearLayout llGeneral, llCalendar, llBehavior, llFetureOptions, llNotificationDefaultView, llEmailStationaryMainView, llManuallyApprove;
        View vwPermission;
        RelativeLayout rlHealth, rlAutonotices;
        Button btnAddCategory;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.GroupSettingsLayout);
                group = SQLClient.Instance.GetGroupById(Intent.GetStringExtra("GroupId"));
                if (group == null)
                {
                    // Finish does not stop this method by itself, so the return is needed before
                    // group is used below.
                    Finish();
                    return;
                }
                IsDemo = group.isDemo;
                isDeleteBtnShow = group.CanDeleteGroup;
                FindViewById<TextView>(Resource.Id.txtGroupSettingsTitle).Text = group.DisplayName;

                horizontalScrollView = FindViewById<HorizontalScrollView>(Resource.Id.horizontalScrollView);
                CommuscrollView = FindViewById<ScrollView>(Resource.Id.CommuscrollView);
                llGenralbg = Tab(Resource.Id.llGenralbg, SettingsType.General);
                llCalendarbg = Tab(Resource.Id.llCalendarbg, SettingsType.Calendar);
                llBehaviorbg = Tab(Resource.Id.llBehaviorbg, SettingsType.Behavior);
                llPermissionbg = Tab(Resource.Id.llPermissionbg, SettingsType.Permissions);
                llHealthbg = Tab(Resource.Id.llHealthbg, SettingsType.Health);
                llAutonoticesbg = Tab(Resource.Id.llAutonoticesbg, SettingsType.AutoNotices);
                llFeatureOptionsbg = Tab(Resource.Id.llFeatureOptionsbg, SettingsType.FeaturesOption);
                llNotificationDefaultsbg = Tab(Resource.Id.llNotificationDefaultsbg, SettingsType.NotificationDefaults);
                llEmailStationarybg = Tab(Resource.Id.llEmailStationarybg, SettingsType.EmailStationary);
                txtGeneral = FindViewById<TextView>(Resource.Id.txtGeneral);
                txtCalendar = FindViewById<TextView>(Resource.Id.txtCalendar);
                txtBehavior = FindViewById<TextView>(Resource.Id.txtBehavior);
                txtPermission = FindViewById<TextView>(Resource.Id.txtPermission);
                txtHealth = FindViewById<TextView>(Resource.Id.txtHealth);
                txtautoNotices = FindViewById<TextView>(Resource.Id.txtautoNotices);
                txtFeatureOptions = FindViewById<TextView>(Resource.Id.txtFeatureOptions);
                txtNotificationDefaults = FindViewById<TextView>(Resource.Id.txtNotificationDefaults);
                txtEmailStationary = FindViewById<TextView>(Resource.Id.txtEmailStationary);
                llGeneral = FindViewById<LinearLayout>(Resource.Id.llGeneral);
                llCalendar = FindViewById<LinearLayout>(Resource.Id.llCalendar);
                llBehavior = FindViewById<LinearLayout>(Resource.Id.llBehavior);
                vwPermission = FindViewById<View>(Resource.Id.vwPermission);
                rlHealth = FindViewById<RelativeLayout>(Resource.Id.rlHealth);
                rlAutonotices = FindViewById<RelativeLayout>(Resource.Id.rlAutonotices);
                llFetureOptions = FindViewById<LinearLayout>(Resource.Id.llFetureOptions);
                llNotificationDefaultView = FindViewById<LinearLayout>(Resource.Id.llNotificationDefaultView);
                llEmailStationaryMainView = FindViewById<LinearLayout>(Resource.Id.llEmailStationaryMainView);
                llManuallyApprove = FindViewById<LinearLayout>(Resource.Id.llManuallyApprove);
                btnAddCategory = FindViewById<Button>(Resource.Id.btnAddCategory);

                FindViewById<Button>(Resource.Id.btnImportCalendar).Click += ImportCalendarHandleClick;
                FindViewById<TextView>(Resource.Id.txtEditCoverPhoto).Click += (sender, e) =>
                {
                    // FromWhich has to be set before the menu opens, because IsMascot reads it
                    // later to choose between the cover and the mascot.
                    FromWhich = "AddCoverPhoto";
                    EditCoverPhotoHandleClick();
                };
                FindViewById<TextView>(Resource.Id.txtEditMascot).Click += (sender, e) =>
                {
                    FromWhich = "AddGroupPhoto";
                    EditCoverPhotoHandleClick();
                };
                FindViewById<Button>(Resource.Id.btnDeleteGroup).Click += (sender, e) => new GroupDeleteDialog(this, group, IsDemo).Show();

                ShowPhotoState();
                SetSettingsTab((int)SettingsType.General);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Finds a tab and makes its click select the matching settings page. The lambda captures
        /// type, so each tab keeps its own value.
        /// </summary>
        LinearLayout Tab(int id, SettingsType type)
        {
            var tab = FindViewById<LinearLayout>(id);
            tab.Click += (sender, e) => SetSettingsTab((int)type);
            return tab;
        }

        void ShowPhotoState()
        {
            // The two flags follow the stored group: a null or empty CoverUrl or Mascot counts as
            // no photo.
            _isEmptyAlbum = string.IsNullOrEmpty(group.CoverUrl);
            _isEmptyMascot = string.IsNullOrEmpty(group.Mascot);
            FindViewById<TextView>(Resource.Id.txtCoverPhotoState).Text = _isEmptyAlbum ? "No cover photo" : "Cover photo set";
            FindViewById<TextView>(Resource.Id.txtMascotState).Text = _isEmptyMascot ? "No mascot" : "Mascot set";
        }

        /// <summary>
        /// The comparison ignores case; any other FromWhich value means the cover photo.
        /// </summary>
        bool IsMascot => FromWhich.Equals("AddGroupPhoto", StringComparison.OrdinalIgnoreCase);

        private void TvCancelMenu_Click(object sender, EventArgs e)
        {
            dialogAction.Dismiss();
        }

        private void PhotoLibraryTextView_Click(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                Util.SetCropImage(this, 1, 1);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "PhotoLibraryTextView_Click", ex);
            }
        }

        private void cameraTextView_Click(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                PermissionManager.TakePhoto(this);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "cameraTextView_Click", ex);
            }
        }

        private void UploadFromGooglePhotos_Click(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                var intent = new Intent(Intent.ActionGetContent);
                intent.SetType("image/*");
                intent.SetPackage("com.google.android.apps.photos");
                // The result comes back under PickPhotoRequest and goes on to cropping.
                StartActivityForResult(intent, PickPhotoRequest);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "UploadFromGooglePhotos_Click", ex);
            }
        }

        private async void RemovePhotoTextView_Click(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                // Captured before the await, so the toast names the photo the request was for.
                bool isMascot = IsMascot;
                bool removed = await APIClient.Instance.UpdateGroupCoverPhotosAsync(string.Empty, group.GroupId, group.Type, IsDemo, isMascot);
                Util.CustomToastShort(this, removed ? (isMascot ? "Mascot removed" : "Cover photo removed") : "Failed to remove the photo");
                // The group is reloaded whether or not the call succeeded, so the labels match the
                // stored state.
                RefreshGroup();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "RemovePhotoTextView_Click", ex);
            }
        }

        /// <summary>
        /// A picked picture, or the camera's photo in AddPhotoDialog.selectedImageUri (request
        /// 1000), goes to the crop screen; the cropped one (request 1024) is uploaded and becomes
        /// the cover photo or the mascot, as the menu was opened for.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // A cancelled or failed result is dropped before any data is read.
                if (resultCode != Result.Ok)
                {
                    return;
                }
                // A result with no data falls back to the URI that AddPhotoDialog saved, which is
                // how a camera photo arrives. A crop result does not use this value.
                var picked = data?.Data ?? AddPhotoDialog.selectedImageUri;
                if (requestCode == PickPhotoRequest && picked != null)
                {
                    var intent = new Intent(this, typeof(CropImage));
                    // The crop screen receives the image path with scale set to true, and answers
                    // under CropPhotoRequest with the cropped file in its Path extra.
                    intent.PutExtra("image-path", picked.Path);
                    intent.PutExtra("scale", true);
                    StartActivityForResult(intent, CropPhotoRequest);
                }
                else if (requestCode == CropPhotoRequest && !string.IsNullOrWhiteSpace(data?.GetStringExtra("Path")))
                {
                    bool isMascot = IsMascot;
                    // The using disposes the progress dialog even when the upload or update
                    // throws; Dismiss hides it on the normal path.
                    using (var dialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        var photo = await Util.UploadFileAndGetPhotoInfoAsync(this, global::Android.Net.Uri.Parse("file://" + data.GetStringExtra("Path")));
                        // If the upload returns null, the && skips the group update and the
                        // failure toast is shown.
                        bool updated = photo != null && await APIClient.Instance.UpdateGroupCoverPhotosAsync(photo.Id, group.GroupId, group.Type, IsDemo, isMascot);
                        dialog.Dismiss();
                        Util.CustomToastShort(this, updated ? (isMascot ? "Mascot updated" : "Cover photo updated") : "Failed to upload the photo");
                    }
                    RefreshGroup();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnActivityResult", ex);
            }
        }

        void RefreshGroup()
        {
            // Re-reads the stored group; if the lookup returns null, the previous object is kept,
            // so group stays non-null here.
            group = SQLClient.Instance.GetGroupById(group.GroupId) ?? group;
            ShowPhotoState();
        }
    }
}
