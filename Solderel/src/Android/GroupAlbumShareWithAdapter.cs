/*
 * Feeds a ListView two kinds of rows from one list. Entries flagged isSection become a header row
 * showing the adapter's header text, and the rest become group rows with a title, member count,
 * icon and checkbox. Each kind keeps its own holder type in the view's Tag, so a recycled view is
 * reused only for rows of its own kind. The check state is read from Util._postGroupList on every
 * bind, so the adapter keeps no selection of its own.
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
    /// The classes and groups an album can be shared with, under a section header that shows the
    /// count; a group is checked while it is in Util._postGroupList.
    /// </summary>
    public class GroupAlbumShareWithAdapter : BaseAdapter<GroupAlbumShareWithItems>
    {
        Activity context;
        /// <summary>
        /// Held by reference; Count and the indexer read it directly.
        /// </summary>
        List<GroupAlbumShareWithItems> items;
        /// <summary>
        /// The same text goes on every section row.
        /// </summary>
        string header;

        public GroupAlbumShareWithAdapter(Activity context, List<GroupAlbumShareWithItems> items, string header)
        {
            this.context = context;
            this.items = items;
            this.header = header;
        }

        /// <summary>
        /// The position doubles as the id, so ids do not stay with an item if the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override GroupAlbumShareWithItems this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override int ViewTypeCount
        {
            // There are two kinds, section and group, so GetItemViewType has to return only 0 or
            // 1.
            get { return 2; }
        }

        public override int GetItemViewType(int position)
        {
            return items[position].isSection ? 0 : 1;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            try
            {
                var item = items[position];
                if (item.isSection)
                {
                    // A recycled view of the other kind has a different holder type, so the
                    // as-cast gives null and a fresh view is inflated.
                    var sectionHolder = view?.Tag as GroupAlbumShareWithSectionHolder;
                    if (sectionHolder == null)
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.list_group_header, parent, false);
                        sectionHolder = new GroupAlbumShareWithSectionHolder { txtGroupName = view.FindViewById<TextView>(Resource.Id.txtGroupName) };
                        view.Tag = sectionHolder;
                    }
                    sectionHolder.txtGroupName.Text = header;
                }
                else
                {
                    var holder = view?.Tag as GroupAlbumShareWithHolder;
                    if (holder == null)
                    {
                        view = context.LayoutInflater.Inflate(Resource.Layout.row_group_album_share_with, parent, false);
                        holder = new GroupAlbumShareWithHolder
                        {
                            imgGroupIcon = view.FindViewById<ImageView>(Resource.Id.imgGroupIcon),
                            txtGroupTitle = view.FindViewById<TextView>(Resource.Id.txtGroupTitle),
                            txtGroupCount = view.FindViewById<TextView>(Resource.Id.txtGroupCount),
                            chkGroupSelected = view.FindViewById<CheckBox>(Resource.Id.chkGroupSelected)
                        };
                        view.Tag = holder;
                    }
                    holder.txtGroupTitle.Text = item.GroupTitle;
                    // GroupCount fills the resource format's first placeholder.
                    holder.txtGroupCount.Text = string.Format(context.Resources.GetString(Resource.String.group_member_count), item.GroupCount);
                    // Checked when any entry in Util._postGroupList has a contextId equal to this
                    // GroupId. The box is set on every bind, so a recycled row never keeps an old
                    // check state.
                    holder.chkGroupSelected.Checked = Util._postGroupList.Any(x => x.contextId == item.GroupId);
                    // A blank or whitespace icon URL gets the default drawable instead.
                    if (!string.IsNullOrWhiteSpace(item.GroupIcon))
                    {
                        Util.SetRoundImageUrl(context, item.GroupIcon, 80, Resource.Drawable.ic_photo_icon, holder.imgGroupIcon);
                    }
                    else
                    {
                        Util.SetRoundImageResourceDrawable(context, 80, Resource.Drawable.ic_photo_icon, holder.imgGroupIcon);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithAdapter", "GetView", ex);
            }
            // If binding throws, the returned view may be the unbound recycled one, or null when
            // none was given and inflation failed.
            return view;
        }

        public class GroupAlbumShareWithSectionHolder : Java.Lang.Object
        {
            public TextView txtGroupName;
        }

        public class GroupAlbumShareWithHolder : Java.Lang.Object
        {
            public ImageView imgGroupIcon;
            public TextView txtGroupTitle;
            public TextView txtGroupCount;
            public CheckBox chkGroupSelected;
        }
    }
}
