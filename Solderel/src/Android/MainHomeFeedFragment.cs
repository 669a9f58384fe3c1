/*
 * Inflates the main screen's pager and tab strip. It fills the pager from the tab names of the
 * host MainActivity and links the tabs to the pager.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Hosts the main screen's tabs; their pages live in this fragment's child fragment manager,
    /// as MainHomeFeedFragmentAdapter expects.
    /// </summary>
    public class MainHomeFeedFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.MainHomeFeedFragmentLayout, container, false);
                var pager = FindViewById<ViewPager>(Resource.Id.mainPager);
                // The host is cast with as, so a host that is not MainActivity gives null, and the
                // resulting exception is caught and logged below. Passing this gives the adapter
                // the fragment whose child manager owns the pages.
                pager.Adapter = new MainHomeFeedFragmentAdapter((Activity as MainActivity).GetTabNames(), Activity, this);
                // SetupWithViewPager creates the tabs from the adapter's page titles and keeps the
                // tabs and pages in step.
                FindViewById<TabLayout>(Resource.Id.mainTabs).SetupWithViewPager(pager);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }
    }
}
