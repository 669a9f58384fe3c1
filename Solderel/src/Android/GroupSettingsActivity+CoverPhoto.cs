/*
 * Builds and shows an options dialog for the group's mascot or its cover photo, with the mode
 * chosen by FromWhich. The dialog lists photo library, camera, Google Photos upload, remove and
 * cancel entries, and each entry's click is wired to a handler method in this class. The remove
 * entry appears only when the matching image exists (_isEmptyMascot or _isEmptyAlbum is false).
 * The camera entry appears only when an app can take pictures. FromWhich and both flags must be
 * set before EditCoverPhotoHandleClick runs.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    [Activity(Label = "Group Settings Screen", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class GroupSettingsActivity : BaseSolderelFragmentActivity, IOnStartDragListener, SaveAsDraftDialog.DraftClickEventHandler
    {
        /// <summary>
        /// True when the group has no cover photo; in cover-photo mode this keeps the remove entry
        /// hidden.
        /// </summary>
        private bool _isEmptyAlbum;
        /// <summary>
        /// True when the group has no mascot; in mascot mode this keeps the remove entry hidden.
        /// </summary>
        private bool _isEmptyMascot;

        /// <summary>
        /// A value equal to "AddGroupPhoto", ignoring case, selects the mascot wording; any other
        /// value selects the cover-photo wording.
        /// </summary>
        private string FromWhich;

        public void EditCoverPhotoHandleClick()
        {
            try
            {
                // The dialog is kept in the shared dialogAction field rather than a local, so code
                // outside this method can reach it.
                dialogAction = new global::Android.App.AlertDialog.Builder(this).Create();
                using (var bsView = LayoutInflater.From(this).Inflate(Resource.Layout.LayoutGroupSettingsExpiryMenu, null))
                {
                    dialogAction.SetView(bsView);

                    TextView titleTextView = bsView.FindViewById<TextView>(Resource.Id.textViewTitle);

                    TextView photoLibraryTextView = bsView.FindViewById<TextView>(Resource.Id.tvPhotoLibrary);
                    TextView CameraTextView = bsView.FindViewById<TextView>(Resource.Id.tvTakePhoto);
                    View separatorTwo = bsView.FindViewById<View>(Resource.Id.separatorTwo);

                    TextView uploadFromGooglePhotos = bsView.FindViewById<TextView>(Resource.Id.tvGooglePhotos);

                    TextView removeTextView = bsView.FindViewById<TextView>(Resource.Id.tvRemovePhoto);
                    View separatorRemove = bsView.FindViewById<View>(Resource.Id.separatorRemove);
                    var tvCancelMenu = bsView.FindViewById<Button>(Resource.Id.textViewCancel);

                    // The remove entry starts hidden and is shown below only for an existing
                    // image, e.g. cover-photo mode with _isEmptyAlbum false.
                    removeTextView.Visibility = ViewStates.Gone;
                    separatorRemove.Visibility = ViewStates.Gone;


                    if (FromWhich.Equals("AddGroupPhoto", StringComparison.OrdinalIgnoreCase))
                    {
                        titleTextView.Text = "Mascot Options";
                        removeTextView.Text = "Remove Mascot";

                        if (!_isEmptyMascot)
                        {
                            removeTextView.Visibility = ViewStates.Visible;
                            separatorRemove.Visibility = ViewStates.Visible;
                        }
                    }
                    else
                    {
                        titleTextView.Text = "Cover Photo Options";
                        removeTextView.Text = "Remove Cover Photo";

                        if (!_isEmptyAlbum)
                        {
                            removeTextView.Visibility = ViewStates.Visible;
                            separatorRemove.Visibility = ViewStates.Visible;
                        }
                    }

                    // The camera entry is offered only when the device has an app that can take a
                    // picture.
                    if (ActivityExtension.IsThereAnAppToTakePictures(this))
                    {
                        CameraTextView.Visibility = ViewStates.Visible;
                        separatorTwo.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        CameraTextView.Visibility = ViewStates.Gone;
                        separatorTwo.Visibility = ViewStates.Gone;
                    }

                    tvCancelMenu.Click += TvCancelMenu_Click;
                    photoLibraryTextView.Click += PhotoLibraryTextView_Click;
                    CameraTextView.Click += cameraTextView_Click;
                    uploadFromGooglePhotos.Click += UploadFromGooglePhotos_Click;
                    removeTextView.Click += RemovePhotoTextView_Click;

                    dialogAction.SetCancelable(true);

                    // Showing a dialog on an activity that is finishing would attach a window to a
                    // closing screen, so that case is skipped.
                    if (!IsFinishing)
                        dialogAction.Show();



                }


            }
            catch (Exception e)
            {
                // Errors are reported with the class and method name instead of being rethrown, so
                // the dialog simply does not appear.
                Comman.MintException(Class.SimpleName, "EditCoverPhotoHandleClick", e);
            }
        }
    }
}
