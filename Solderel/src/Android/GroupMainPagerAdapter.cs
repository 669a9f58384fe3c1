/*
 * Gives the group screen's pager one page per tab title. It chooses each fragment by comparing the
 * title with the localised attendance and sign-ups strings.
 */
using System;
using System.Collections.Generic;
using Android.App;
using AndroidX.Fragment.App;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The pages of a group's screen, one a tab title: "Attendance" is the class's attendance,
    /// "Signups" the group's volunteer requests.
    /// </summary>
    public class GroupMainPagerAdapter : FragmentStatePagerAdapter
    {
        readonly List<string> _titles;
        readonly Activity _activity;

        public GroupMainPagerAdapter(List<string> titles, FragmentManager fm, Activity activity) : base(fm)
        {
            _titles = titles;
            _activity = activity;
        }

        public override int Count => _titles.Count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_titles[position]);
        }

        public override Fragment GetItem(int position)
        {
            try
            {
                // Pages are chosen by display text, so the titles must come from the same string
                // resources, as GroupMainActivity builds them.
                if (_titles[position] == _activity.Resources.GetString(Resource.String.tab_attendance))
                {
                    return StudentAttandanceFragment.newInstance(position);
                }
                if (_titles[position] == _activity.Resources.GetString(Resource.String.tab_signups))
                {
                    return VolunteerFragment.newInstance(position);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupMainPagerAdapter", "GetItem", ex);
            }
            // An unmatched title, or a caught exception, ends here with an empty Fragment, so the
            // pager still receives a page.
            return new Fragment();
        }
    }
}
