/*
 * Opens one group. OnCreate looks the group up in the local database by the GroupId extra, copies
 * its demo, admin and delete flags into public fields, and sets the title. It then builds the tabs
 * and the side menu. ShowGroupPages decides which tabs exist, and GroupMainPagerAdapter turns each
 * title back into its page.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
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
        /// <summary>
        /// The flags keep their defaults when no stored group matches the id.
        /// </summary>
        public Groups groupsLst;
        public bool IsDemo;
        public bool isAdmin;
        public bool isAllSignUp = true;
        public bool isDeleteBtnShow;
        public string strSelectedDate = string.Empty;
        public string newPhotoUrl;
        public ImageView imgSearchIcon;
        public string GroupId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.GroupMainActivityLayout);
                GroupId = Intent.GetStringExtra("GroupId");
                groupsLst = SQLClient.Instance.GetGroupById(GroupId);
                // A missing group still gets the sign-ups tab and the side menu, but no title is
                // set.
                if (groupsLst != null)
                {
                    IsDemo = groupsLst.isDemo;
                    isAdmin = groupsLst.IsAdmin;
                    isDeleteBtnShow = groupsLst.CanDeleteGroup;
                    FindViewById<TextView>(Resource.Id.txtGroupTitle).Text = groupsLst.DisplayName;
                }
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
            // The attendance tab and the class-student fetch happen only for an admin of a group
            // whose Type is exactly "class".
            if (groupsLst != null && isAdmin && groupsLst.Type == "class")
            {
                titles.Add(Resources.GetString(Resource.String.tab_attendance));
                // Started without awaiting, so the pager is built immediately.
                APIClient.Instance.GetAllClassStudentAsync(GroupId, IsDemo);
            }
            titles.Add(Resources.GetString(Resource.String.tab_signups));
            var pager = FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.groupPager);
            // The titles are localised strings, which the pager adapter compares against the same
            // resources to pick each page.
            pager.Adapter = new GroupMainPagerAdapter(titles, SupportFragmentManager, this);
            FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.groupTabs).SetupWithViewPager(pager);
        }
    }
}
