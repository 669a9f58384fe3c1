/*
 * Supplies the pages of a ViewPager tab strip, one per title string, where each page is a
 * StudentActivitiesFeedingFragment given its title and position. The title list starts empty, so
 * Count is zero until UpdateData swaps in a new list on the activity's UI thread and notifies the
 * pager. Each time GetItem builds a page, it also sets the host activity's undo button from that
 * activity's pending skill award list and its FromBehaviorSetting flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.Fragment.App;
using Solderel.Core;
using AndroidX.ViewPager.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace Solderel.Android
{
    public class
    StudentActivitiesFragmentAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// Page titles: their count is the page count, and each title becomes one page's activity
        /// type.
        /// </summary>
        List<string> _titles;
        List<Fragment> _fragments;
        /// <summary>
        /// Host activity, used to post work to the UI thread and, in GetItem, cast to
        /// StudentActivitiesActivity to set its undo button.
        /// </summary>
        Activity _activity;
        public StudentActivitiesFragmentAdapter(FragmentManager fm, Activity activity) : base(fm)
        {
            try
            {
                _titles = new List<string>();
                _fragments = new List<Fragment>();
                _activity = activity;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "StudentActivitiesFragmentAdapter()", ex);
            }
        }

        /// <summary>
        /// The parameter shadows the field, so the assignment must go through this._titles. The
        /// caller's list is kept by reference. If no activity was given, the update is dropped.
        /// </summary>
        public void UpdateData(List<string> _titles)
        {
            try
            {
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
                    {
                        this._titles = _titles;
                        // Swapping the list and notifying in the same UI thread step keeps Count
                        // in step with the titles the pager reads.
                        NotifyDataSetChanged();
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(nameof(StudentActivitiesFragmentAdapter), nameof(UpdateData), ex);
            }
        }

        public override int Count
        {
            get
            {
                return _titles.Count;
            }
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // Wraps the title in a Java string because the pager expects a character sequence.
            return new Java.Lang.String(_titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            // Each page checks the title at its own position.
            string TabTitles = _titles[position];
            Fragment tabs = StudentActivitiesFeedingFragment.newInstance(position);
            if (tabs is StudentActivitiesFeedingFragment)
            {
                ((tabs as StudentActivitiesFeedingFragment))._strActivityType = TabTitles;
                ((tabs as StudentActivitiesFeedingFragment))._TabPosition = position;
               
                // Example: with titles Feeding and Nap, position 1 gives a page of type Nap. Undo
                // is enabled if any pending award has Type Nap or FromBehaviorSetting is true;
                // otherwise it is disabled.
                if (((_activity as StudentActivitiesActivity).tempSkillAwardsList.Count > 0) && ( _titles.Count > 0)
                    && (((_activity as StudentActivitiesActivity).tempSkillAwardsList.Any(x => x.Type == _titles[position]))))
                {
                (_activity as StudentActivitiesActivity).btnundoenabledisable(true);
                }
                else if ((_activity as StudentActivitiesActivity).FromBehaviorSetting)
                {
                    (_activity as StudentActivitiesActivity).btnundoenabledisable(true);
                }
                else
                {
                    (_activity as StudentActivitiesActivity).btnundoenabledisable(false);
                }
                
            }
            return tabs;
        }

    }
}
