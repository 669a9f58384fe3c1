using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The screen of one group or class (extra "GroupId"), with the side menu of
    /// GroupMainBaseActivity.
    /// </summary>
    [Activity(Label = "Group", ScreenOrientation = ScreenOrientation.Portrait)]
    public class GroupMainActivity : GroupMainBaseActivity
    {
        public Groups groupsLst;
        public bool IsDemo;
        public bool isAdmin;
        public bool isAllSignUp = true;
        public bool isDeleteBtnShow;
        public string strSelectedDate = string.Empty;
        public string newPhotoUrl;
        public ImageView imgSearchIcon;
        public ExpandableListView listMenu;
        public string GroupId;
        DrawerLayout drawerLayout;
        SectionedListAdapter sectionedListAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.GroupMainActivityLayout);
                GroupId = Intent.GetStringExtra("GroupId");
                groupsLst = SQLClient.Instance.GetGroupById(GroupId);
                if (groupsLst != null)
                {
                    IsDemo = groupsLst.isDemo;
                    isAdmin = groupsLst.IsAdmin;
                    isDeleteBtnShow = groupsLst.CanDeleteGroup;
                    FindViewById<TextView>(Resource.Id.txtGroupTitle).Text = groupsLst.DisplayName;
                }
                listMenu = FindViewById<ExpandableListView>(Resource.Id.listMenu);
                ShowGroupPages();
                SetUpSideMenu();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The group's pages under their tabs: a class's attendance for its teachers, and the
        /// group's sign-ups.
        /// </summary>
        void ShowGroupPages()
        {
            var titles = new System.Collections.Generic.List<string>();
            if (groupsLst != null && isAdmin && groupsLst.Type == "class")
            {
                titles.Add(Resources.GetString(Resource.String.tab_attendance));
            }
            titles.Add(Resources.GetString(Resource.String.tab_signups));
            var pager = FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.groupPager);
            pager.Adapter = new GroupMainPagerAdapter(titles, SupportFragmentManager, this);
            FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.groupTabs).SetupWithViewPager(pager);
        }

        /// <summary>
        /// The side menu: imgMenu opens the drawer; the profile photo opens the profile options;
        /// the list opens a group, class, child or section; the rows below it invite, open the
        /// group's settings and the support options. The list follows the stored groups and the
        /// profile.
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
            LoadGroupsClassesAndCommunities(sectionedListAdapter);
        }

        /// <summary>
        /// A section without rows (Library, Archived) opens like a row; the others expand or
        /// collapse.
        /// </summary>
        void ListMenu_GroupClick(object sender, ExpandableListView.GroupClickEventArgs e)
        {
            e.Handled = sectionedListAdapter.GetChildrenCount(e.GroupPosition) == 0;
            if (e.Handled)
            {
                NavigateTo(new TrayItem { Title = sectionedListAdapter.GetHeader(e.GroupPosition).Title, IsHeader = true }, drawerLayout, LastCommunityUsedId);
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

        protected override void OnDestroy()
        {
            APIClient.Instance.GroupsUpdated -= Instance_GroupsUpdated;
            APIClient.Instance.ProfileRefreshed -= Instance_ProfileRefreshed;
            base.OnDestroy();
        }
    }
}
