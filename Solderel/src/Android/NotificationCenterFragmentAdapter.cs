/*
 * Supplies a view pager with one fragment per tab. The constructor stores parallel lists of titles
 * and ids, and the page count and titles come from the titles list. GetItem builds a fragment
 * whose arguments carry the id at that position as "TabName", plus the position. If the ids list
 * is null or shorter, a bare fragment without arguments is returned.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Solderel.Core;

namespace Solderel.Android
{
    public class NotificationCenterFragmentAdapter : FragmentStatePagerAdapter
    {
        List<string> _titles;
        Activity _activity;
        /// <summary>
        /// Read by index in step with _titles, so both lists must share ordering.
        /// </summary>
        List<string> _Ids;
        public NotificationCenterFragmentAdapter(List<string> titles,List<string> Ids, Activity activity, AndroidX.Fragment.App.FragmentManager fm) : base(fm)
        {
            try
            {
                this._titles = titles;
                this._Ids = Ids;
                this._activity = activity;
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "NotificationCenterAdapter()", ex);
            }
        }

        public override int Count => _titles.Count;

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(this._titles[position]);
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            try
            {
                if (_Ids != null)
                {
                    if (_Ids.Count > position)
                    {
                        var tabName = _Ids[position];
                        var fragment = NotificationCenterFragment.newInstance(position);
                        var bundle = new Bundle();
                        bundle.PutString("TabName", tabName);
                        bundle.PutInt("CurrentPosition", position);
                        // The arguments bundle is kept by the framework when it recreates the
                        // fragment, so the tab id survives.
                        fragment.Arguments = bundle;
                        return fragment;
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetItem", ex);
            }

            // Also reached after an exception has been logged.
            return new NotificationCenterFragment();
        }
    }
}
