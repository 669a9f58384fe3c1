/*
 * Drives an album dialog in one of two modes chosen by the edit flag passed to the constructor. In
 * create mode it starts with an empty title and the current group as the share target; in edit
 * mode it hides the lnlHidden section, preloads the contribute toggle and summarizes the
 * comma-separated share list. The share field opens GroupAlbumShareWithActivity, and the chosen
 * target comes back through the static txtShareWithDetails view rather than through an activity
 * result. Save validates the input and passes title, toggle state and albumId to
 * SaveAlbumEventHandler, while Cancel and one restricted-group case clear the shared
 * Util._postGroupList.
 */
namespace Solderel.Android
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using global::Android.App;
    using global::Android.Appwidget;
    using global::Android.Views.InputMethods;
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
    using System.Linq;
    using static Solderel.Android.CommonShareWithGroupsAdapter;
    using Newtonsoft.Json;
    using Solderel.Core.Service;

    /// <summary>
    /// Dialog for creating an album or editing its permissions. The result goes to
    /// SaveAlbumEventHandler; the dialog does not save anything itself.
    /// </summary>
    class ShowAlbumDialog : Dialog
    {
        /// <summary>
        /// Host activity used to start the share picker, reach the input method service and show
        /// toasts; its type also picks the share-field hint.
        /// </summary>
        Activity _activity;
        /// <summary>
        /// Receives this dialog as its first argument on Save. Save never calls Dismiss, so closing
        /// the dialog after a successful save is up to the handler.
        /// </summary>
        SaveAlbumEventHandler SaveAlbumClick;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Window features have to be requested before the content is set, so this comes
                // ahead of base.OnCreate and SetContentView.
                this.Window.RequestFeature(WindowFeatures.NoTitle);
                this.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
                // Clearing these flags lets the EditText in the dialog bring up the soft keyboard.
                this.Window.ClearFlags(WindowManagerFlags.AltFocusableIm | WindowManagerFlags.NotFocusable);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.savegroups_view);

                var txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
                var txtDetails = FindViewById<TextView>(Resource.Id.txtDetails);
                var lnlHidden = FindViewById<LinearLayout>(Resource.Id.lnlHidden);
                var txtEditTitle = FindViewById<TextView>(Resource.Id.txtEditTitle);
                var editTitle = FindViewById<EditText>(Resource.Id.editTitle);
                var txtSharedWithtitle = FindViewById<TextView>(Resource.Id.txtSharedWithtitle);
                // Stored in the static field, so the dialog that most recently ran OnCreate
                // replaces any earlier dialog's view there.
                txtShareWithDetails = FindViewById<TextView>(Resource.Id.txtShareWithDetails);
                var txtCanContributeTitle = FindViewById<TextView>(Resource.Id.txtCanContributeTitle);
                var toggleCanContribute = FindViewById<ToggleButton>(Resource.Id.toggleCanContribute);
                var btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
                var btnSave = FindViewById<Button>(Resource.Id.btnSave);
                if (edit)
                {
                    txtHeader.Text = "Edit Permissions";
                    lnlHidden.Visibility = ViewStates.Gone;
                    // _contributeAllowed is only set by the longer constructor; with the shorter
                    // one it stays false.
                    toggleCanContribute.Checked = _contributeAllowed;

                    // The list is comma-separated. Two or more ids show a count; one id shows that
                    // group's local name, or groupName if the group is not stored locally.
                    List<string> sharedGroupIds = this.SharedWithGroupsList.Split(',').ToList();
                    // The shorter constructor leaves SharedWithGroupsList null, so edit mode needs
                    // the longer one; with null, Split throws, the outer catch logs it, and none
                    // of the button handlers below get attached. For example, "12,34,56" yields
                    // three ids and shows "3 groups".
                    if (sharedGroupIds.Count > 1)
                    {
                        txtShareWithDetails.Text = string.Format("{0} groups", sharedGroupIds.Count);
                    }
                    else
                    {
                        string sharedGroupName = string.Empty;
                        // With a single id the lookup is local only; a blank list gives one empty
                        // id, which is looked up the same way.
                        var group = SQLClient.Instance.GetGroupById(sharedGroupIds[0]);
                        if (group != null)
                        {
                            sharedGroupName = group.DisplayName;
                        }
                        else
                        {
                            sharedGroupName = groupName;
                        }
                        txtShareWithDetails.Text = sharedGroupName;
                    }
                    txtDetails.Text = string.Format("{0} album", albumName);
                    editTitle.Text = this.albumName;
                    btnSave.Text = "Save";
                }
                else
                {
                    txtHeader.Text = "Create Album";
                    editTitle.Text = string.Empty;
                    txtDetails.Text = string.Format("in {0}", this.groupName);
                    // The host group is the default share target, matching the GroupId extra later
                    // handed to the picker.
                    txtShareWithDetails.Text = this.groupName;

                    // Looked up by groupId, not by the name shown; a group missing from local
                    // storage skips the restriction below.
                    var mGroup = SQLClient.Instance.GetGroupById(groupId);

                    // A district group the user neither belongs to nor administers, and where
                    // teachers may not post to the community, starts with no share target. That
                    // forces a pick, because Save rejects an empty share field.
                    if (mGroup != null && Validations.GroupIsDistrict(mGroup.Collectiontype)
                        && !mGroup.IsMember && !mGroup.IsAdmin && mGroup.GroupPoliciesTeachersCanPostToCommunity.Equals("no"))
                    {
                        txtShareWithDetails.Text = "";
                        // The shared selection list is emptied along with the text, so neither
                        // holds a target when the dialog opens.
                        Util._postGroupList.Clear();
                    }

                    lnlHidden.Visibility = ViewStates.Visible;
                    // MainActivity hosts get a class or group hint; any other host is asked for a
                    // person.
                    if (_activity is MainActivity)
                        txtShareWithDetails.Hint = "Pick Class/Group";
                    else
                        txtShareWithDetails.Hint = "Pick Person";
                    btnSave.Text = "Create";
                }
                txtDetails.Visibility = ViewStates.Gone;

                // Cancel raises no callback on SaveAlbumEventHandler; it only empties the shared
                // list and closes.
                btnCancel.Click += delegate
                {
                    Util._postGroupList.Clear();
                    Dismiss();
                };

                // The picker activity writes its choice back through the static
                // txtShareWithDetails, which is why that field is static.
                txtShareWithDetails.Click += delegate
                {
                    try
                    {
                        // The picker gets the group id and name and the current share list, which
                        // is null when the shorter constructor was used.
                        Intent intent = new Intent(_activity, typeof(GroupAlbumShareWithActivity));
                        intent.PutExtra("GroupId", groupId);
                        intent.PutExtra("GroupName", groupName);
                        intent.PutExtra("SharedWithGroupsList", SharedWithGroupsList);
                        _activity.StartActivity(intent);
                        _activity.OverridePendingTransition(Resource.Animation.SlideUpEnter, Resource.Animation.SlideUpExit);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("ShowAlbumDialog", "OnCreate-> txtShareWithDetails.Click", ex);
                    }
                };

                btnSave.Click += delegate
                {
                    try
                    {
                        var InputMethodManager = (InputMethodManager)_activity.GetSystemService(Context.InputMethodService);
                        // The keyboard is hidden on every Save tap, before validation, so it is
                        // gone whether or not a toast follows.
                        InputMethodManager.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.None);
                        // A blank title is rejected only when creating; in edit mode the title box
                        // is hidden.
                        if (string.IsNullOrWhiteSpace(editTitle.Text) && edit == false)
                        {
                            Util.CustomToast(_activity, _activity.Resources.GetString(Resource.String.no_album_title));
                        }
                        else if (string.IsNullOrWhiteSpace(txtShareWithDetails.Text))
                        {
                            // This check runs in both modes; in create mode the field starts as
                            // groupName, so it is blank there only when groupName is empty or the
                            // district rule cleared it, unless the picker has since changed it.
                            Util.CustomToast(_activity, "Please select a group to share the album.");
                        }
                        else
                        {
                            // The title is passed as typed, untrimmed; albumId is null when the
                            // shorter constructor was used, matching the handler's default.
                            SaveAlbumClick.onSaveAlbumClick(this, editTitle.Text, toggleCanContribute.Checked, albumId);
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("ShowAlbumDialog", "OnCreate-> btnSave.Click", ex);
                    }

                };

                // Back and outside taps are disabled, so Cancel is the only way out, and it also
                // clears the shared group selection.
                this.SetCancelable(false);
            }
            catch (Exception ex)
            {
                Comman.MintException("ShowAlbumDialog", "OnCreate", ex);
            }
        }
        string groupId, groupName;
        /// <summary>
        /// Static, so it is shared by all instances and keeps pointing at the last dialog's view
        /// after that dialog closes.
        /// </summary>
        public static TextView txtShareWithDetails;
        bool edit; bool _contributeAllowed;
        /// <summary>
        /// Filled only by the longer constructor; the shorter one leaves all three null.
        /// </summary>
        string SharedWithGroupsList, albumName, albumId;
        /// <summary>
        /// Shorter form, suited to create mode: it leaves the share list, album name, album id and
        /// contribute flag unset.
        /// </summary>
        public ShowAlbumDialog(Activity activity, string groupId, string groupName, bool edit
            , SaveAlbumEventHandler SaveAlbumClick)
            : base(activity)
        {
            try
            {
                _activity = activity;
                this.groupId = groupId;
                this.edit = edit;
                this.groupName = groupName;
                this.SaveAlbumClick = SaveAlbumClick;
            }
            catch (Exception ex)
            {
                Comman.MintException("ShowAlbumDialog", "ShowAlbumDialog(activity,groupId,groupName,edit,SaveAlbumClick)", ex);
            }

        }

        public ShowAlbumDialog(Activity activity, string groupId, string groupName, bool edit, string SharedWithGroupsList,
            bool contributeAllowed, string albumName, string albumId, SaveAlbumEventHandler SaveAlbumClick)
            : base(activity)
        {
            try
            {
                _activity = activity;
                this.groupId = groupId;
                this.edit = edit;
                this.albumName = albumName;
                this.albumId = albumId;
                this.groupName = groupName;
                this.SharedWithGroupsList = SharedWithGroupsList;
                this._contributeAllowed = contributeAllowed;
                this.SaveAlbumClick = SaveAlbumClick;
            }
            catch (Exception ex)
            {
                Comman.MintException("ShowAlbumDialog", "ShowAlbumDialog(activity,groupId,groupName,edit,SharedWithGroupsList,contributeAllowed,albumName,SaveAlbumClick)", ex);
            }

        }

        /// <summary>
        /// Save callback; canContribute is the toggle state at tap time and albumTitle is the raw
        /// title text.
        /// </summary>
        public interface SaveAlbumEventHandler
        {
            void onSaveAlbumClick(Dialog dialog, string albumTitle, bool canContribute, string albumId = null);
        }
    }
}
