/*
 * Shows the invite screen as one RecyclerView with two view types: headings and tappable rows.
 * UpdateData swaps in a new list and redraws every row. Only row holders get a click handler, and
 * it raises ItemClick with the row's current adapter position. Binding fills a row's title, and
 * fills its count line only for group rows and the "Add to try Solderel" row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The rows of the invite screen: section headings, then the groups to invite into with their
    /// member counts, and the "Other" rows. A tap on a row that is not a heading raises ItemClick
    /// with its position.
    /// </summary>
    public class InviteRecycleAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// These are the values returned by GetItemViewType and checked in OnCreateViewHolder.
        /// </summary>
        const int SectionType = 0, RowType = 1;
        readonly Activity _activity;
        List<InviteItems> _items = new List<InviteItems>();

        public event EventHandler<int> ItemClick;

        public InviteRecycleAdapter(Activity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// A null list becomes an empty one, so ItemCount and binding never work on null.
        /// </summary>
        public void UpdateData(List<InviteItems> items)
        {
            _items = items ?? new List<InviteItems>();
            NotifyDataSetChanged();
        }

        public override int ItemCount => _items.Count;

        public override int GetItemViewType(int position) => _items[position].isSection ? SectionType : RowType;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Heading holders get no click handler, so headings never raise ItemClick.
            if (viewType == SectionType)
            {
                return new SectionHolder(_activity.LayoutInflater.Inflate(Resource.Layout.InviteSectionRow, parent, false));
            }
            var holder = new RowHolder(_activity.LayoutInflater.Inflate(Resource.Layout.InviteRow, parent, false));
            // The handler is attached once, when the holder is created, so a recycled holder does
            // not collect extra handlers. The position is read when the row is tapped, not when it
            // is bound.
            holder.ItemView.Click += (sender, e) =>
            {
                try
                {
                    // AdapterPosition is -1 (NO_POSITION) while the item is being removed or the
                    // layout is pending, and such taps are ignored.
                    if (holder.AdapterPosition >= 0)
                    {
                        ItemClick?.Invoke(this, holder.AdapterPosition);
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException("InviteRecycleAdapter", "ItemView_Click", ex);
                }
            };
            return holder;
        }

        /// <summary>
        /// A group row counts its members; "Add to try Solderel" counts the teachers you may know.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var item = _items[position];
                if (holder is SectionHolder section)
                {
                    section.txtInviteSection.Text = item.Heading;
                    return;
                }
                var row = (RowHolder)holder;
                row.txtInviteTitle.Text = item.GroupTitle;
                string count = null;
                // A row with a GroupId shows its member count. Otherwise only the row whose title
                // is exactly "Add to try Solderel" shows SubgroupCount as teachers. Every other
                // row ends with count null.
                if (!string.IsNullOrEmpty(item.GroupId))
                {
                    count = Util.GetCountString(item.GroupCount, "member");
                }
                else if (item.GroupTitle == "Add to try Solderel")
                {
                    count = Util.GetCountString(item.SubgroupCount, "teacher");
                }
                row.txtInviteCount.Text = count ?? string.Empty;
                // A null count hides the line, so "Other" rows show only their title.
                row.txtInviteCount.Visibility = count == null ? ViewStates.Gone : ViewStates.Visible;
            }
            catch (Exception ex)
            {
                Comman.MintException("InviteRecycleAdapter", "OnBindViewHolder", ex);
            }
        }

        class SectionHolder : RecyclerView.ViewHolder
        {
            public TextView txtInviteSection;

            public SectionHolder(View view) : base(view)
            {
                txtInviteSection = view.FindViewById<TextView>(Resource.Id.txtInviteSection);
            }
        }

        class RowHolder : RecyclerView.ViewHolder
        {
            public TextView txtInviteTitle, txtInviteCount;

            public RowHolder(View view) : base(view)
            {
                txtInviteTitle = view.FindViewById<TextView>(Resource.Id.txtInviteTitle);
                txtInviteCount = view.FindViewById<TextView>(Resource.Id.txtInviteCount);
            }
        }
    }
}
