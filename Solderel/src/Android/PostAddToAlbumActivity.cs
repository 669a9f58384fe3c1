/*
 * Lists the current profile's albums, grouped by category with "Personal" left out, and files
 * photos into the one the user taps. OnCreate reads either a list of photo ids or the main-media
 * flag from the intent, then calls LoadAllAlbum. LoadAllAlbum refreshes albums from the server
 * when online and rebuilds the list from the local store. A tap on an album row does one of three
 * things: it sends the photo ids to that album, it opens the album-creation dialog (whose save
 * callback creates the album), or in main-media mode it opens AddPhotoDialog, whose picked images
 * come back through OnActivityResult and are uploaded to the tapped album. Each success path
 * leaves through OnBackPressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Java.IO;
using Newtonsoft.Json.Linq;

namespace Solderel.Android
{
    [Activity(Label = "Post Add To Album Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostAddToAlbumActivity : BaseSolderelActivity, ShowAlbumDialog.SaveAlbumEventHandler
    {
        /// <summary>
        /// Back control in the header; its click handler is attached in OnResume and detached in
        /// OnPause.
        /// </summary>
        LinearLayout llback;
        ListView ListViewAddToAlbum;
        /// <summary>
        /// Photo ids taken from the intent; stays null in main-media mode, so the code paths that
        /// loop over it run only when IsMainMediaPhoto is false.
        /// </summary>
        List<String> photoIdLst;
        PostAddToAlbumAdapter adapter;
        /// <summary>
        /// Flat list that the adapter shows: category header rows (no album) followed by album
        /// rows; click positions index straight into it.
        /// </summary>
        List<PostToAddAlbumListItems> _postToAddAlbumListItemsLst;

        bool isDemo;
        /// <summary>
        /// Group and album of the most recently tapped row; both the upload in OnActivityResult and
        /// the create-album callback read them later.
        /// </summary>
        public string _groupId, _albumId;
        public bool isMain, IsMainMediaPhoto;
        /// <summary>
        /// Resized copy of the image being uploaded; it is cleared at the start of each activity
        /// result.
        /// </summary>
        global::Android.Net.Uri resizeUri;
        View footerLoader;
        /// <summary>
        /// Kept as a field so the catch block can dismiss whichever progress dialog is open when an
        /// upload throws.
        /// </summary>
        ProgressPercentageDialog progressPercentageDialog;


        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                // Picker result for request code 1000, the only result handled here; all others
                // are ignored after the base call.
                resizeUri = null;
                // User chose an image from Gallery (picker)
                if (resultCode == Result.Ok && requestCode == 1000)
                {
                    // Builds the upload list from the picker's returned data; each entry's UriPath
                    // is used below as a local file path.
                    List<UploadVideoPhotoFile> UploadVideoPhotoFileLst = Util.MakeUploadVideoPhotoFileListDefault(this, false, data, false,false, false);

                    try
                    {
                        // Uploads happen only once a row tap has set _albumId; otherwise the
                        // picked files are dropped without any message.
                        if (!string.IsNullOrEmpty(_albumId))
                        {
                            string stringResponse = string.Empty;
                            for (int i = 0; i < UploadVideoPhotoFileLst.Count; i++)
                            {
                                // A fresh progress dialog is shown for each file and given the
                                // total count and the current index (e.g. 3 files give indexes 0,
                                // 1, 2); it is dismissed after each await.
                                progressPercentageDialog = new ProgressPercentageDialog(this, UploadVideoPhotoFileLst.Count, i);
                                progressPercentageDialog.SetCancelable(false);
                                progressPercentageDialog.Show();                               
                                var file = global::Android.Net.Uri.FromFile(new Java.IO.File(UploadVideoPhotoFileLst[i].UriPath));
                                 // Each file is passed through the resize helper with 1000 and
                                 // 1000 as its size arguments, and the returned URI is what gets
                                 // uploaded.
                                 resizeUri = Util.getResizeImagePath(this, file, 1000, 1000, null);
                                stringResponse = await Util.UploadFileAsync(this, resizeUri, _albumId, isDemo);
                                if (progressPercentageDialog != null)
                                {
                                    progressPercentageDialog.Dismiss();
                                }
                            }
                            // stringResponse is overwritten on every pass, so only the last file's
                            // response decides whether the success toast shows and the screen
                            // closes.
                            if (!String.IsNullOrWhiteSpace(stringResponse))
                            {
                                // A batch of more than one file gets the plural message; a single
                                // file gets the singular one.
                                if (UploadVideoPhotoFileLst.Count > 1)
                                {
                                    Util.CustomToastShort(this, Resources.GetString(Resource.String.photos_have_been_uploaded_successfully1));
                                }
                                else
                                {
                                    Util.CustomToastShort(this, Resources.GetString(Resource.String.photo_has_been_uploaded_successfully));
                                }
                                OnBackPressed();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        if (progressPercentageDialog != null)
                        {
                            progressPercentageDialog.Dismiss();
                        }
                        // Errors inside the upload loop are logged under their own tag, which
                        // keeps them apart from errors in the outer handler.
                        Comman.MintException("PostAddToAlbumActivity", "OnActivityResult1", e);
                    }
                }
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnActivityResult", exception);
            }
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Title-less window; the header text is set by hand further down.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.PostAddToAlbum);

            try
            {
                _postToAddAlbumListItemsLst = new List<PostToAddAlbumListItems>();
                isDemo = Util.IsDemo;

                // Main-media mode skips reading photo ids, since in that mode the photos are
                // picked later rather than passed in.
                IsMainMediaPhoto = Intent.GetBooleanExtra("IsMainMediaPhoto", false);
                if (!IsMainMediaPhoto)
                {
                    IList<string> photoIdExtra = Intent.GetStringArrayListExtra("photoId");
                    isMain = Intent.GetBooleanExtra("IsMain", false);
                    // ToList copies the intent's list; if the "photoId" extra is missing this line
                    // throws and the catch logs it, so the list never loads.
                    photoIdLst = photoIdExtra.ToList();
                }

                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                ListViewAddToAlbum = FindViewById<ListView>(Resource.Id.listView_addToAlbum);

                // Loading footer; it stays visible until LoadAllAlbum has filled the adapter.
                footerLoader = LayoutInflater.Inflate(Resource.Layout.Loadmore, null);
                ListViewAddToAlbum.AddFooterView(footerLoader);

                TextView titleTextView = FindViewById<TextView>(Resource.Id.header_title);
                titleTextView.Text = "Add to Which Album";
                FindViewById<TextView>(Resource.Id.subHeader_title).Visibility = ViewStates.Gone;

                adapter = new PostAddToAlbumAdapter(this);
                ListViewAddToAlbum.Adapter = adapter;

                LoadAllAlbum();
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnCreate", exception);
            }
        }

        void Backarrow_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// The network fetch is awaited only for its side effect of refreshing local storage; the
        /// list is always built from SQLClient, so offline users still see cached albums after the
        /// error toast.
        /// </summary>
        public async void LoadAllAlbum()
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.NetworkConnectionError));
                }
                else
                {
                    await APIClient.Instance.GetAlbumsAsync(Comman.Profile.ProfileId, isDemo);
                }

                // Example: albums in categories Family (A, B), Work (C) and Personal (D) give the
                // groups Family → [A, B] and Work → [C]. The Personal album D is filtered out
                // before grouping.
                var _albumGroups = SQLClient.Instance.GetAllAlbumByResourceId(Comman.Profile.ProfileId)
                                        .Where(x => x.AlbumGroupCategory != "Personal")
                                        .ToList()
                                        .GroupBy(x => x.AlbumGroupCategory)
                                        .ToDictionary(t => t.Key, t => t.ToList());

                foreach (KeyValuePair<string, List<Album>> kvp in _albumGroups)
                {
                    // Header rows carry only _headerString; their _album is null, so the click
                    // handler ignores them.
                    _postToAddAlbumListItemsLst.Add(new PostToAddAlbumListItems { _headerString = kvp.Key });
                    List<Album> Albums = kvp.Value;
                    // GroupBy never yields an empty group, so every category gets a synthetic
                    // "Create New Album . . ." row first. The Family/Work example becomes header,
                    // create, A, B, header, create, C: 7 items in all.
                    if (Albums.Count > 0)
                    {
                        // The synthetic row takes its GroupId from the first real album's
                        // contextGroupId and carries the category name in AlbumId; the click
                        // handler tells it apart by its Title.
                        Albums.Insert(0, new Album { Title = "Create New Album . . .", GroupId = Albums[0].contextGroupId, AlbumId = kvp.Key });
                    }
                    for (var i = 0; i < Albums.Count; i++)
                    {
                        _postToAddAlbumListItemsLst.Add(new PostToAddAlbumListItems { _album = Albums[i] });
                    }
                }
                // The adapter receives the photo ids too; in main-media mode these are null.
                adapter.UpdateData(_postToAddAlbumListItemsLst, photoIdLst);
                footerLoader.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Comman.MintException("PostAddToAlbumActivity", "LoadAllAlbum", ex);
                System.Console.WriteLine("PostAddToAlbum: " + ex.Message);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                // Resets a static flag that UpdatePostCommentsActivity keeps, on every exit from
                // this screen.
                UpdatePostCommentsActivity._fromPostAddToAlbum = false;
                if (Intent.GetBooleanExtra("FromShare", false))
                {
                    // When opened from a share, the whole task stack is finished and MainActivity
                    // is started fresh; Finish below still runs for this activity.
                    FinishAffinity();
                    Intent intent = new Intent(this, typeof(MainActivity));
                    StartActivity(intent);
                }
                Finish();
                OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
                // The directory cleanup runs on every exit that reaches this point, including the
                // success paths that call OnBackPressed.
                Util.DeleteBloomPhotoDirectory();
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnBackPressed", exception);
            }
        }

        async void AddToAlbumHandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Position maps directly into the item list; header rows have a null _album and fall
            // through with no action.
            Album _album = _postToAddAlbumListItemsLst[e.Position]._album;

            if (_album != null)
            {
                try
                {
                    _groupId = _album.GroupId;
                    _albumId = _album.AlbumId;
                    // Any row whose title equals the synthetic text, compared ordinally and
                    // ignoring case, opens the create dialog instead of adding photos.
                    if (_album.Title.Equals("Create New Album . . .", StringComparison.OrdinalIgnoreCase))
                    {
                        Groups group = SQLClient.Instance.GetGroupById(_groupId);
                        if (group != null)
                        {
                            // Seeds the shared group list with only this row's group, when that
                            // group is found locally; the save callback reads this list to build
                            // allowedGroups.
                            Util._postGroupList.Clear();
                            Util._postGroupList.Add(new PostGroupList { contextId = _groupId, contextType = group.Type, name = group.DisplayName });
                        }

                        new ShowAlbumDialog(this, _groupId, _album.AlbumId, false, this).Show();
                    }
                    else
                    {
                        if (IsMainMediaPhoto)
                        {
                            if (!IsFinishing)
                            {
                                // Main-media mode only opens the photo dialog here; the actual
                                // upload to _albumId happens later in OnActivityResult.
                                new AddPhotoDialog(this, true).Show();
                            }
                        }
                        else
                        {
                            if (!Comman.IsNetworkAvailable)
                            {
                                Util.CustomToastShort(this, Resources.GetString(Resource.String.NetworkConnectionError));
                            }
                            else
                            {
                                // Request body has the form {"id": albumId, "photoIds": [ids...]};
                                // ids are added in the order the intent gave them.
                                JObject jsonAlbumObj = new JObject();
                                JArray photoIdsJsonArr = new JArray();

                                for (int i = 0; i < photoIdLst.Count; i++)
                                {
                                    photoIdsJsonArr.Add(photoIdLst[i]);
                                }

                                jsonAlbumObj.Add("id", _albumId);
                                jsonAlbumObj.Add("photoIds", photoIdsJsonArr);

                                using (ProgressDialog progressDialog = Util.GetProgressDialog(this, "Please wait ..."))
                                {
                                    bool albumUpdated;
                                    try
                                    {
                                        // The finally block dismisses the spinner even if
                                        // UpdateAnAlbum throws; in that case the exception skips
                                        // the toasts and reaches the outer catch.
                                        albumUpdated = await APIClient.Instance.UpdateAnAlbum(jsonAlbumObj, _groupId, _albumId, false);
                                    }
                                    finally
                                    {
                                        progressDialog.Dismiss();
                                    }
                                    if (albumUpdated)
                                    {
                                        Util.CustomToast(this, "successfully photo added into the album");
                                        // The chosen album's title is handed back through a static
                                        // so the calling screen can read it after this one closes.
                                        UpdatePostCommentsActivity.FromWhichAlbum = _album.Title;
                                        OnBackPressed();
                                    }else
                                    {
                                        Util.CustomToast(this, "Failed to update album");
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception exception)
                {
                    Comman.MintException("PostAddToAlbumActivity", "postAddToAlbumGroupHandleClick", exception);
                }
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Handlers are attached on resume and removed on pause, so each pause/resume cycle
                // keeps exactly one subscription and taps are not handled twice.
                llback.Click += Backarrow_Click;
                ListViewAddToAlbum.ItemClick += AddToAlbumHandleItemClick;
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnResume", exception);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                llback.Click -= Backarrow_Click;
                ListViewAddToAlbum.ItemClick -= AddToAlbumHandleItemClick;
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnPause", exception);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                // Fields are released on destroy; an async handler that resumes after this point
                // would find them null.
                photoIdLst = null;
                adapter = null;
                _postToAddAlbumListItemsLst = null;
                _groupId = null;
                _albumId = null;
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumActivity", "OnDestroy", exception);
            }
        }

        async void ShowAlbumDialog.SaveAlbumEventHandler.onSaveAlbumClick(Dialog dialog, string albumTitle, bool canContribute, string albumId = null)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.NetworkConnectionError));
                }
                else
                {
                    JArray allowedGroups = new JArray();
                    // allowedGroups comes from the shared group list when it has entries, and
                    // falls back to the tapped row's _groupId otherwise.
                    if (Util._postGroupList != null && Util._postGroupList.Count != 0)
                    {
                        for (int i = 0; i < Util._postGroupList.Count; i++)
                        {
                            allowedGroups.Add(Util._postGroupList[i].contextId);
                        }
                    }
                    else
                    {
                        allowedGroups.Add(_groupId);
                    }

                    JObject jsonAlbumObj = new JObject();

                    // photoIds is sent only in photo-id mode; in main-media mode the album is
                    // created empty.
                    if (!IsMainMediaPhoto)
                    {
                        JArray photoIdsJsonArr = new JArray();

                        for (int i = 0; i < photoIdLst.Count; i++)
                        {
                            photoIdsJsonArr.Add(photoIdLst[i]);
                        }

                        jsonAlbumObj.Add("photoIds", photoIdsJsonArr);
                    }

                    // An empty or null title is sent as "Untitled Album", but the raw albumTitle
                    // is what is stored in FromWhichAlbum below.
                    jsonAlbumObj.Add("title", !string.IsNullOrEmpty(albumTitle) ? albumTitle : "Untitled Album");
                    jsonAlbumObj.Add("canContribute", canContribute);
                    jsonAlbumObj.Add("allowedGroups", allowedGroups);
                    using (ProgressDialog progressDialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        try
                        {
                            // A non-blank response counts as success. The input dialog is
                            // dismissed either way, but only after the call returns.
                            string response = await APIClient.Instance.CreateAnAlbum(jsonAlbumObj, _groupId, false);
                            dialog.Dismiss();
                            if (!string.IsNullOrWhiteSpace(response))
                            {
                                UpdatePostCommentsActivity.FromWhichAlbum = albumTitle;
                                OnBackPressed();
                                // The progress dialog is dismissed only after OnBackPressed has
                                // already started closing the activity.
                                progressDialog.Dismiss();
                                if (IsMainMediaPhoto)
                                {
                                    Util.CustomToast(this, "successfully album created and photo added into the album");
                                }
                                // The shared group list is cleared only on success, so a failed
                                // attempt keeps it for a retry.
                                Util._postGroupList.Clear();
                            }else
                            {
                                progressDialog.Dismiss();
                                Util.CustomToast(this, "Failed to create album");
                            }

                        }
                        catch (Exception error)
                        {
                            progressDialog.Dismiss();
                            // Errors from the create call are written to the error console, not
                            // passed to the outer logging catch.
                            System.Console.Error.WriteLine("Error:" + error.Message);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Comman.MintException("PostAddToAlbumAdapter", "onSaveAlbumClick", exception);
            }
        }
    }
}
