using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The main screen of a signed-in user: the home tabs in MainHomeFeedFragment, with the side
    /// menu of GroupMainBaseActivity.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : GroupMainBaseActivity
    {
        public event Action<bool, string, global::Android.Net.Uri> FileUploaded;
        public string strSelectedDate = string.Empty;
        public string newPhotoUrl;
        public bool isSinglePortfolio;
        public bool isAllSignUp = true;
        public ImageView imgSearchIcon;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.MainActivityLayout);
                imgSearchIcon = FindViewById<ImageView>(Resource.Id.imgSearchIcon);
                // A parent with one child sees that child's portfolio and awards directly.
                isSinglePortfolio = !Validations.UserIsStudent() && Comman.Profile?.Children?.Count == 1;
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.mainContent, new MainHomeFeedFragment()).Commit();
                SetUpSideMenu();
                APIClient.Instance.UpdateArchivedClassesList += Instance_UpdateArchivedClassesList;
                APIClient.Instance.GetGroupsAsync(Comman.Profile.ProfileId);
                APIClient.Instance.GetArchivedClassesAsync(Comman.Profile.ProfileId);
                APIClient.Instance.GetAiPromptsAsync();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// A picture picked or taken for a feed card (request 1000 while the side menu isn't
        /// changing the profile photo) is uploaded; FileUploaded tells the card that asked last
        /// (each tap subscribes its card) the new file's id, or failure, and the cards of
        /// cancelled picks are let go.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode != 1000 || isUpdateProfilePhoto || FileUploaded == null)
                {
                    return;
                }
                var cards = FileUploaded.GetInvocationList();
                var fileUploaded = (Action<bool, string, global::Android.Net.Uri>)cards[cards.Length - 1];
                FileUploaded = null;
                if (resultCode != Result.Ok)
                {
                    return;
                }
                var files = Util.MakeUploadVideoPhotoFileListDefault(this, false, data);
                if (files.Count == 0)
                {
                    fileUploaded(false, null, null);
                    return;
                }
                var uri = global::Android.Net.Uri.Parse("file://" + files[0].UriPath);
                var photo = await Util.UploadFileAndGetPhotoInfoAsync(this, uri);
                fileUploaded(photo != null, photo?.Id, uri);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnActivityResult", ex);
            }
        }

        /// <summary>
        /// Archived classes give the menu its Archived section.
        /// </summary>
        void Instance_UpdateArchivedClassesList(List<CollectionArchiveGroup> archived)
        {
            Settings.Instance.HasArchiveClasses = archived.Count > 0;
            RunOnUiThread(() => LoadGroupsClassesAndCommunities(sectionedListAdapter, true));
        }

        protected override void OnDestroy()
        {
            APIClient.Instance.UpdateArchivedClassesList -= Instance_UpdateArchivedClassesList;
            base.OnDestroy();
        }

        /// <summary>
        /// The tabs the main screen shows for the signed-in user.
        /// </summary>
        public List<string> GetTabNames()
        {
            if (Validations.UserIsStudent())
            {
                return new List<string> { "Feed", "Your Awards", "Assignments" };
            }
            return new List<string> { "Feed", "Calendar", "Interactions", "Portfolios", "Signups" };
        }
    }
}
