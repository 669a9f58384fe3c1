using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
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
        public ExpandableListView listMenu;
        DrawerLayout drawerLayout;
        SectionedListAdapter sectionedListAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.MainActivityLayout);
                imgSearchIcon = FindViewById<ImageView>(Resource.Id.imgSearchIcon);
                listMenu = FindViewById<ExpandableListView>(Resource.Id.listMenu);
                // A parent with one child sees that child's portfolio and awards directly.
                isSinglePortfolio = !Validations.UserIsStudent() && Comman.Profile?.Children?.Count == 1;
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.mainContent, new MainHomeFeedFragment()).Commit();
                SetUpSideMenu();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// A picture picked for a feed card (request 1000 while the side menu isn't changing the
        /// profile photo) is uploaded; FileUploaded tells the card the new file's id, or failure.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                if (requestCode != 1000 || isUpdateProfilePhoto || FileUploaded == null || resultCode != Result.Ok || data == null)
                {
                    return;
                }
                var files = Util.MakeUploadVideoPhotoFileListDefault(this, false, data);
                if (files.Count == 0)
                {
                    FileUploaded?.Invoke(false, null, null);
                    return;
                }
                var uri = global::Android.Net.Uri.Parse("file://" + files[0].UriPath);
                var photo = await Util.UploadFileAndGetPhotoInfoAsync(this, uri);
                FileUploaded?.Invoke(photo != null, photo?.Id, uri);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnActivityResult", ex);
            }
        }

        /// <summary>
        /// The side menu: imgMenu opens the drawer; the profile photo opens the profile options;
        /// the list opens a group, class, child or section; the rows below it invite, open the
        /// settings and the support options. The list shows the stored groups at once and
        /// follows the server's list and the profile.
        /// </summary>
        void SetUpSideMenu()
        {
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            var imgDrawerProfile = FindViewById<ImageView>(Resource.Id.imgDrawerProfile);
            FindViewById<TextView>(Resource.Id.txtDrawerName).Text = Comman.Profile.DisplayName;
            Util.SetRoundImageUrl(this, Comman.Profile.Photo, 420, Resource.Drawable.defaultuser, imgDrawerProfile);
            FindViewById<ImageView>(Resource.Id.imgMenu).Click += (sender, e) => drawerLayout.OpenDrawer((int)GravityFlags.Left);
            imgDrawerProfile.Click += (sender, e) => ShowProfileOptionDialog(imgDrawerProfile);
            FindViewById<TextView>(Resource.Id.txtMenuInvite).Click += (sender, e) => InviteGroupOption();
            FindViewById<TextView>(Resource.Id.txtMenuSettings).Click += (sender, e) => ShowSettingOptionDialog();
            FindViewById<TextView>(Resource.Id.txtMenuSupport).Click += (sender, e) => ShowSupportOptionDialog();
            sectionedListAdapter = new SectionedListAdapter(this, FindViewById<ImageView>(Resource.Id.imgCheckVerified));
            listMenu.SetAdapter(sectionedListAdapter);
            listMenu.GroupClick += ListMenu_GroupClick;
            listMenu.ChildClick += (sender, e) => NavigateTo(sectionedListAdapter.GetRow(e.GroupPosition, e.ChildPosition), drawerLayout, LastCommunityUsedId);
            APIClient.Instance.GroupsUpdated += Instance_GroupsUpdated;
            APIClient.Instance.ProfileRefreshed += Instance_ProfileRefreshed;
            APIClient.Instance.UpdateArchivedClassesList += Instance_UpdateArchivedClassesList;
            LoadGroupsClassesAndCommunities(sectionedListAdapter);
            APIClient.Instance.GetGroupsAsync(Comman.Profile.ProfileId);
            APIClient.Instance.GetArchivedClassesAsync(Comman.Profile.ProfileId);
        }

        /// <summary>
        /// A section without rows opens like a row, except Library, which is this screen: the
        /// drawer closes. The other sections expand or collapse.
        /// </summary>
        void ListMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            e.Handled = sectionedListAdapter.GetChildrenCount(e.GroupPosition) == 0;
            var title = sectionedListAdapter.GetHeader(e.GroupPosition).Title;
            if (e.Handled && title == Resources.GetString(Resource.String.grouph_title_library))
            {
                CloseDrawer(drawerLayout);
            }
            else if (e.Handled)
            {
                NavigateTo(new TrayItem { Title = title, IsHeader = true }, drawerLayout, LastCommunityUsedId);
            }
        }

        void Instance_GroupsUpdated()
        {
            RunOnUiThread(() => LoadGroupsClassesAndCommunities(sectionedListAdapter, true));
        }

        void Instance_ProfileRefreshed()
        {
            Instance_ProfileRefresh(sectionedListAdapter, true);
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
            APIClient.Instance.GroupsUpdated -= Instance_GroupsUpdated;
            APIClient.Instance.ProfileRefreshed -= Instance_ProfileRefreshed;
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
