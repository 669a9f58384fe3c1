/*
 * Supplies the pages of a tabbed pager: each tab title string is shown as the page title and is
 * also matched in GetItem to choose which fragment to build. The title list given to the
 * constructor sets the page count and order. GetItem checks whether the host activity is a
 * MainActivity flagged as single-portfolio and, if so, builds student-level fragments for the
 * Interactions and Portfolios tabs. Pages are managed by the host fragment's child fragment
 * manager, so the pager lives inside that fragment.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

using Solderel.Core.Model.Data;
using Solderel.Core;
using Solderel.Core.Model.Response.V4;
using Com.Squareup.Timessquare;
using Android.Media;
using MediaPlayer = Android.Media.MediaPlayer;
using Java.IO;
using Android.Content.PM;
using AndroidX.AppCompat.Widget;
using Solderel.Core.Model.Setting;
using Solderel.Core.Model.View;
using Solderel.Core.Model.Enum;

namespace Solderel.Android
{
    public class MainHomeFeedFragmentAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// Held by reference rather than copied, so Count and titles follow the caller's list.
        /// </summary>
        List<string> lstFragmentName;

        Activity _activity;

        /// <summary>
        /// The base call reads fragment.ChildFragmentManager before the try block runs, so a null
        /// fragment throws out of the constructor rather than being logged.
        /// </summary>
        public MainHomeFeedFragmentAdapter(List<string> lststringName, Activity activity, AndroidX.Fragment.App.Fragment fragment) : base(fragment.ChildFragmentManager)
        {
            try
            {

                lstFragmentName = lststringName;
                _activity = activity;
            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "MainHomeFeedFragmentAdapter", e);
            }
        }


        public override int Count
        {
            // Must match the list used by GetItem and the titles, or the pager asks for positions
            // with no title.
            get { return lstFragmentName.Count; }

        }
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // Indexes the list directly, so a position outside 0..Count-1 throws from the List
            // indexer.
            return new Java.Lang.String(lstFragmentName[position]);

        }


        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            try
            {

                bool isSinglePortfolio = false;
                // Any other activity type leaves the flag false and gets the multi-portfolio
                // fragments.
                if (_activity is MainActivity)
                {
                    isSinglePortfolio = (_activity as MainActivity).isSinglePortfolio;
                }

                AndroidX.Fragment.App.Fragment frag = null;

                string mKind = lstFragmentName[position];

                // Matching is exact and case-sensitive; a title not listed here falls to default
                // and GetItem returns null for that page.
                switch (mKind)
                {
                    case "Feed":
                        {

                            frag = HomeNewActivity.newInstance(position);

                            break;
                        }
                    case "Interactions":
                        if (isSinglePortfolio)
                        {
                            frag = StudentAwardFragment.newInstance(position);
                            // Stores the tab title under "TabName", the same key the "Your Awards"
                            // case sets, so both uses of StudentAwardFragment carry their tab
                            // name.
                            var bundle = new Bundle();
                            bundle.PutString("TabName", mKind);
                            // Assigning Arguments replaces any bundle that newInstance may have
                            // set.
                            frag.Arguments = bundle;
                        }
                        else
                        {
                            frag = MainBehaviorFragment.newInstance(position);
                        }

                        break;
                    case "Portfolios":
                        if (isSinglePortfolio)
                        {
                            frag = StudentTimelineFragment.newInstance(position);
                        }
                        else
                        {
                            frag = MainPortfoliosFragment.newInstance(position);
                        }

                        break;
                    case "Calendar":
                        frag = CalendarActivity.newInstance(position);
                        break;
                    case "Signups":
                        {

                            frag = VolunteerFragment.newInstance(position);

                            break;
                        }
                    case "Report":
                        {

                            frag = MainReportFragment.newInstance(position);

                            break;
                        }

                    case "Your Awards":
                        {

                            frag = StudentAwardFragment.newInstance(position);
                            var bundle = new Bundle();
                            bundle.PutString("TabName", mKind);
                            frag.Arguments = bundle;

                            break;
                        }

                    case "Assignments":
                        {
                            frag = AssignmentMainFragment.newInstance(position);
                        }
                        break;
                    default:
                        break;
                }
                return frag;

            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "GetItem", e);
            }
            // Reached only after an exception is logged, so the pager gets an empty fragment
            // instead of failing.
            return new AndroidX.Fragment.App.Fragment();

        }

    }
}
