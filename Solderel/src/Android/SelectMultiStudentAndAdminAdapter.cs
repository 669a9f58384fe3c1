/*
 * Filters a SubGroupAdapter's items by search text, and holds the views of one list row.
 * PerformFiltering builds the matches and keeps them in a field. PublishResults then copies that
 * field into the adapter's MatchItems and refreshes the list, so the two calls share state and
 * must run in that order. An empty search shows all items again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    class SuggestionsFilter : Filter
    {
        readonly SubGroupAdapter _adapter;
        /// <summary>
        /// Written by PerformFiltering and read by PublishResults. FilterResults.Values only gets
        /// an array of the right length, not the matches themselves.
        /// </summary>
        List<SubGroups> matchList;

        public SuggestionsFilter(SubGroupAdapter adapter)
        {
            this._adapter = adapter;
        }

        protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
        {
            var filterResults = new FilterResults();
            try
            {
                if (!string.IsNullOrEmpty(constraint.ToString()))
                {
                    var searchFor = constraint.ToString().ToLower();
                    matchList = new List<SubGroups>();
                    // Matching is a case-insensitive substring test on DisplayName, so "ma" keeps
                    // "Math" but not "Art". Items with a null DisplayName pass here so the loop
                    // below can check them, while empty names never match.
                    var results = _adapter.AllItems.Where(x => ((x.DisplayName == null)) || (!(string.IsNullOrEmpty(x.DisplayName)) && (x.DisplayName.ToLower().Contains(searchFor)))).ToList();
                    foreach (var match in results)
                    {
                        if (match.DisplayName == null)
                        {
                            // A null-name item is kept only when another result in the same
                            // CollectionName has a name, so it never shows up with no entries
                            // under it.
                            if (results.Count(x => x.CollectionName == match.CollectionName && x.DisplayName != null) > 0)
                                matchList.Add(match);
                        }
                        else
                            matchList.Add(match);
                    }
                    filterResults.Values = new Java.Lang.Object[matchList.Count];
                    filterResults.Count = matchList.Count;
                    // Toggles the fragment's no-item text on the UI thread, and only while the
                    // activity is not finished.
                    if (_adapter._fragment is SubGroupFragment && Util.IsActivityNotFinished(_adapter._activity))
                        _adapter._activity.RunOnUiThread(() =>
                        {
                            if (matchList.Count == 0)
                            {
                                (_adapter._fragment as SubGroupFragment).txtnoitem.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                (_adapter._fragment as SubGroupFragment).txtnoitem.Visibility = ViewStates.Gone;
                            }
                        });
                }
                else
                {
                    _adapter.ResetSearch();
                }
            }
            catch (Exception ex)
            {
                /*Mint Exception*/
                Comman.MintException("SelectMultiStudentAndAdminAdapter", "PerformFiltering", ex);
            }
            return filterResults;
        }

        protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
        {
            try
            {
                // An empty search restores the full AllItems list instead of reading matchList.
                if (string.IsNullOrEmpty(constraint.ToString()))
                {
                    _adapter.MatchItems = _adapter.AllItems.ToArray();
                }
                else
                {
                    _adapter.MatchItems = matchList.ToArray();
                }
                _adapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "PublishResults", ex);
            }
        }
    }

    /// <summary>
    /// Holds one row's child views. Deriving from Java.Lang.Object lets an instance be stored on an
    /// Android view.
    /// </summary>
    class ManageSubgroupViewHolder : Java.Lang.Object
    {
        public TextView txtName { get; set; }

        public TextView txtSignature { get; set; }

        public ImageView imgIcon { get; set; }

        public ImageView imgoption { get; set; }

        public ImageView ivcheck { get; set; }

        public RelativeLayout rlMain { get; set; }

    }


}
