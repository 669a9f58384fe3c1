/*
 * Shows a list of EventRepeatAlertListItem entries in an Android list, one row per item, with the
 * item's Name in a TextView. Rows are inflated once and then recycled: each row's views are cached
 * in a holder kept in the row's Tag.
 */
using System;
using Android.App;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Solderel.Objects;

namespace Solderel.Android
{
    public class EventRepeatAlertAdapter : BaseAdapter<EventRepeatAlertListItem>
    {
        /// <summary>
        /// Read directly on each access, so changes to this list appear once the list view
        /// re-queries the adapter.
        /// </summary>
        private List<EventRepeatAlertListItem> items;
        private Activity context;

        public EventRepeatAlertAdapter(Activity context, List<EventRepeatAlertListItem> items)
        {
            this.context = context;
            this.items = items;
        }
        /// <summary>
        /// The row position doubles as the id, so ids shift when items are inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override EventRepeatAlertListItem this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            EventRepeatAlertListItem item = items[position];
            View view = convertView;
            try
            {
                EventRepeatAlertViewHolder holder = null;
                // A recycled row is reused only if its Tag holds this adapter's holder type;
                // otherwise a fresh row is inflated.
                if (view != null)
                    holder = view.Tag as EventRepeatAlertViewHolder;
                if (holder == null)
                {
                    holder = new EventRepeatAlertViewHolder();

                    // Passing parent with attachToRoot false gives the row the parent's layout
                    // parameters without adding it yet.
                    view = context.LayoutInflater.Inflate(Resource.Layout.EventRepeatAlertListAdapterLayout, parent, false);
                    holder.txtraevent = view.FindViewById<TextView>(Resource.Id.tvEvntname);
                    holder.iv = view.FindViewById<ImageView>(Resource.Id.ivCheck);
                    view.Tag = holder;
                }
                // Set on every call, because a recycled row still shows the previous item's name.
                holder.txtraevent.Text = item.Name;
            }
            catch (Exception ex)
            {
                // Failures are logged and the row is still returned, as far as it was built.
                Comman.MintException("EventRepeatAlertAdapter", "GetView", ex);
            }
            return view;
        }
        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class EventRepeatAlertViewHolder : Java.Lang.Object
        {
            public TextView txtraevent { get; set; }
            public ImageView iv { get; set; }

        }

    }
    public class EventRepeatAlertListItem
    {
        public string Name { get; set; }

    }
}
