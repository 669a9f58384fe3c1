/*
 * Shows a member's name and a tabbed pager of their sections. The tab titles are built in display
 * order and passed to StudentTimeLineFragmentAdapter over the support fragment manager, and the
 * tab strip is linked to that pager.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A student's profile ("MemberId", "MemberName"): its tabs (StudentTimeLineFragmentAdapter)
    /// for the portfolio, awards, flags, health records, updates and assignments, and on the
    /// signed-in user's own profile their templates.
    /// </summary>
    [Activity(Label = "Member", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MemberDetailsActivity : BaseSolderelFragmentActivity
    {
        public bool isDemo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.MemberDetailsLayout);
                // This copies the demo flag once, when the screen is created. Later changes to
                // Util.IsDemo do not affect it.
                isDemo = Util.IsDemo;
                FindViewById<TextView>(Resource.Id.txtMemberName).Text = Intent.GetStringExtra("MemberName") ?? string.Empty;
                // The order of this list is the order of the tabs, and it is passed to the adapter
                // as it stands.
                var titles = new List<string> { "Portfolio", "Awards", "Flags", "Health", "Updates", "Assignments" };
                // "Templates" is added last, and only when Validations.IsOwnProfile accepts the
                // MemberId extra.
                if (Validations.IsOwnProfile(Intent.GetStringExtra("MemberId")))
                {
                    titles.Add("Templates");
                }
                var pager = FindViewById<ViewPager>(Resource.Id.memberPager);
                pager.Adapter = new StudentTimeLineFragmentAdapter(titles, SupportFragmentManager);
                FindViewById<TabLayout>(Resource.Id.memberTabs).SetupWithViewPager(pager);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
