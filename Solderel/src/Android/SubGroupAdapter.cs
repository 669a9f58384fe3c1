/*
 * Keeps two arrays of subgroups. AllItems is the full set from UpdateData; MatchItems holds the
 * rows the list actually shows. The SuggestionsFilter built in the constructor receives this
 * adapter and narrows MatchItems, while ResetSearch restores MatchItems from AllItems on the UI
 * thread. A row with a display name shows that name with its title beneath; a header row shows the
 * collection name with a blank second line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A group's subgroups, searchable by name: rows with a null DisplayName are the collection
    /// headers, which the search keeps.
    /// </summary>
    public class SubGroupAdapter : BaseAdapter<SubGroups>, IFilterable
    {
        public Activity _activity;
        public AndroidX.Fragment.App.Fragment _fragment;
        /// <summary>
        /// Both arrays start empty, so Count is 0 before the first UpdateData rather than failing
        /// on null.
        /// </summary>
        public SubGroups[] AllItems = new SubGroups[0];
        public SubGroups[] MatchItems = new SubGroups[0];
        readonly Filter filter;

        public SubGroupAdapter(Activity activity, AndroidX.Fragment.App.Fragment fragment)
        {
            _activity = activity;
            _fragment = fragment;
            filter = new SuggestionsFilter(this);
        }

        public void UpdateData(List<SubGroups> items)
        {
            // ToArray makes two separate arrays, so the filter can replace MatchItems without
            // touching the full set.
            AllItems = items.ToArray();
            MatchItems = items.ToArray();
            NotifyDataSetChanged();
        }

        public void ResetSearch()
        {
            // Nothing happens once the activity has finished, so a late reset leaves a closed
            // screen alone.
            if (Util.IsActivityNotFinished(_activity))
            {
                _activity.RunOnUiThread(() =>
                {
                    // A fresh copy again, so later filtering never writes into AllItems.
                    MatchItems = AllItems.ToArray();
                    NotifyDataSetChanged();
                });
            }
        }

        public override SubGroups this[int position] => MatchItems[position];

        public override int Count => MatchItems.Length;

        public override long GetItemId(int position) => position;

        public Filter Filter => filter;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            try
            {
                // The holder is stored in the row's Tag; a row without one is inflated anew.
                var holder = view?.Tag as ManageSubgroupViewHolder;
                if (holder == null)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.rowsubgroup, parent, false);
                    holder = new ManageSubgroupViewHolder
                    {
                        txtName = view.FindViewById<TextView>(Resource.Id.txtSubgroupName),
                        txtSignature = view.FindViewById<TextView>(Resource.Id.txtSubgroupSignature)
                    };
                    view.Tag = holder;
                }
                var item = MatchItems[position];
                holder.txtName.Text = item.DisplayName ?? item.CollectionName;
                // Header rows have a null DisplayName, so they get no signature text.
                holder.txtSignature.Text = item.DisplayName == null ? string.Empty : item.Title;
            }
            catch (Exception ex)
            {
                Comman.MintException("SubGroupAdapter", "GetView", ex);
            }
            return view;
        }
    }
}
