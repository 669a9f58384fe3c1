/*
 * Shows the onboarding slides by giving the slide pager an adapter built on the support fragment
 * manager, so each slide is a fragment. Setup errors are reported through Comman.MintException
 * instead of ending the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.ViewPager.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The onboarding slides (HomePagerFragmentAdaptor): what the app is for, then its parts.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomePagerActivity : BaseSolderelFragmentActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.HomePagerLayout);
                // The adapter gets SupportFragmentManager, so the slide fragments belong to this
                // activity.
                FindViewById<ViewPager>(Resource.Id.slidePager).Adapter = new HomePagerFragmentAdaptor(SupportFragmentManager);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
