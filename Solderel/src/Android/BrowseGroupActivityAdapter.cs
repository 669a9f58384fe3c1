/*
 * Supplies the pages of a tabbed pager from a list of tab names. The page count and each tab title
 * come straight from that list. GetItem builds a page by matching the name at a position against
 * localized resource strings.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Solderel.Core;
using Java.Lang;

using ICharSequence = Java.Lang.ICharSequence;

namespace Solderel.Android
{
    public class BrowseGroupActivityAdapter : FragmentStatePagerAdapter
    {
        List<string> _lststringName;
        List<AndroidX.Fragment.App.Fragment> _fragments;
        Activity _activity;
        public BrowseGroupActivityAdapter(List<string> lststringName, AndroidX.Fragment.App.FragmentManager fm, Activity activity) : base(fm)
        {
            try
            {
                this._lststringName = lststringName;
                _fragments = new List<AndroidX.Fragment.App.Fragment>();
                _activity = activity;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "BrowseGroupActivityAdapter()", ex);
            }
        }


        public override int Count => _lststringName.Count;

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            // The name is wrapped in a Java string because the pager reads titles as
            // ICharSequence.
            return new Java.Lang.String(_lststringName[position]);
        }



        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            string name = _lststringName[position];


            // Names are compared with the current resource strings, so the list must hold those
            // exact localized texts. Each match creates a new fragment that is given its position.
            if (name == _activity.Resources.GetString(Resource.String.txt_suggested))
            {
                return SuggestedFragment.newInstance(position);
            }

            if (name == _activity.Resources.GetString(Resource.String.txt_browseparents))
            {
                return BrowseParentsFragment.newInstance(position);
            }
            if (name == _activity.Resources.GetString(Resource.String.txt_browsestudents))
            {
                return BrowseStudentsFragment.newInstance(position);
            }

            // A name that matches none of the three strings gives no fragment.
            return null;
        }

    }
}
