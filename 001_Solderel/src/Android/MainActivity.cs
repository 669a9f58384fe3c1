using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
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
        public ImageView imgSearchIcon;
        public ExpandableListView listMenu;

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
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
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
            return new List<string> { "Feed", "Interactions", "Portfolios", "Signups" };
        }
    }
}
