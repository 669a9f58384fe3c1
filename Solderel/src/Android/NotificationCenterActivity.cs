using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The notification centre: one tab per kind of notification the server lists
    /// (NotificationCenterFragmentAdapter), each page showing that tab's notifications.
    /// </summary>
    [Activity(Label = "Notifications", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NotificationCenterActivity : BaseSolderelFragmentActivity
    {
        ViewPager pager;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.NotificationCenterLayout);
                pager = FindViewById<ViewPager>(Resource.Id.notificationPager);
                ShowTabs();
                if (Comman.IsNetworkAvailable && await APIClient.Instance.GetNotifications(true))
                {
                    ShowTabs();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The stored tabs (those with a page of their own) become the pager's pages.
        /// </summary>
        void ShowTabs()
        {
            var tabs = SQLClient.Instance.GetAllNotificationCenterTabs().Where(x => !string.IsNullOrEmpty(x.Url)).ToList();
            pager.Adapter = new NotificationCenterFragmentAdapter(tabs.Select(x => x.Name).ToList(), tabs.Select(x => x.Id).ToList(), this, SupportFragmentManager);
            FindViewById<TabLayout>(Resource.Id.notificationTabs).SetupWithViewPager(pager);
        }
    }
}
