/*
 * Supplies a view pager with one page per entry in a list of tab titles, picking each page's
 * fragment by the exact text of its title. Count, GetPageTitleFormatted and GetItem all index the
 * same stored list, so its order sets page order. Titles that match no known tab fall through to
 * an award fragment that is given the title.
 */
using System;
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Solderel.Core;
using Java.Lang;

namespace Solderel.Android
{
    public class StudentTimeLineFragmentAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// The caller's list is stored by reference, not copied, so later changes to it change
        /// Count and the titles.
        /// </summary>
        List<string> _titles;

        public StudentTimeLineFragmentAdapter(List<string> titles, FragmentManager fragment) : base(fragment)
        {
            try
            {
                _titles = titles;
            }
            catch (System.Exception e)
            {
                Comman.MintException(Class.SimpleName, "TabPagerAdapter()", e);
            }
        }

        public override int Count
        {
            // The constructor only stores the list, so a null list fails here rather than there.
            get { return _titles.Count; }
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_titles[position]);
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            string tabName = _titles[position];
            // Comparisons are exact and case-sensitive, so "drafts" would reach the final branch.
            if (tabName == "Drafts")
            {
                return DraftListFragment.newInstance(position);
            }
            else if (tabName == "Templates")
            {
                return TemplateListFragment.newInstance(position);
            }
            else if (tabName == "Portfolio")
            {
                return StudentTimelineFragment.newInstance(position);
            }
            else if (tabName == "Flags")
            {
                return StudentFlagsFragment.newInstance(position);
            }
            else if (tabName == "Health")
            {
                return HealthRecordTimeLineFragment.newInstance(position);
            }
            else if (tabName == "Updates")
            {
                return MemberDetailUpdateFragment.newInstance(position);
            }
            else if (tabName == "Assignments")
            {
                return AssignmentMainFragment.newInstance(position);
            }
            else
            {
                var frag = StudentAwardFragment.newInstance(position);
                var args = new global::Android.OS.Bundle();
                args.PutString("TabName", tabName);
                // Assigning Arguments replaces any bundle set by newInstance with one holding only
                // the title under "TabName".
                frag.Arguments = args;
                return frag;
            }
        }
    }
}
