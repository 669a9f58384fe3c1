/*
 * Binds a list of StudentClassListItems to list rows for choosing classes. GetView reuses a
 * recycled row when its Tag holds a view holder, and otherwise inflates the row layout and caches
 * the row's child views in a new holder. Each bind fills in the name and member count, shows the
 * round group image, and checks the row when its ClassId is in the shared Util._postGroupList
 * selection.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.App;

namespace Solderel.Android
{
    public class StudentSelectClassesAdapter : BaseAdapter<StudentClassListItems>
    {

        /// <summary>
        /// Held by reference, and read directly by Count and the indexer.
        /// </summary>
        List<StudentClassListItems> items;
        Activity context;
        public StudentSelectClassesAdapter(Activity context, List<StudentClassListItems> items)
        {
            this.context = context;
            this.items = items;
        }
        /// <summary>
        /// The position serves as the id, so an id stays the same only while the list order doesn't
        /// change.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override StudentClassListItems this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            StudentClassListItems item = items[position];
            View view = convertView;    //returns the prev used view if possible
            try
            {
                StudentClassListItemsViewHolder holder = null;

                // A recycled row without a holder in its Tag is treated as missing, and a new row
                // is inflated.
                if (view != null)
                    holder = view.Tag as StudentClassListItemsViewHolder;


                if (holder == null)
                {
                    holder = new StudentClassListItemsViewHolder();
                    view = context.LayoutInflater.Inflate(Resource.Layout.migration_community_activity_list, parent, false);

                    holder.ivcheck = view.FindViewById<ImageView>(Resource.Id.migration_community_activity_list_unchecked);
                    holder.ivchecked = view.FindViewById<ImageView>(Resource.Id.migration_community_activity_list_checked);
                    holder.imgParentIcon = view.FindViewById<ImageView>(Resource.Id.migration_community_activity_list_logo);
                    holder.imgGroupIcon = view.FindViewById<ImageView>(Resource.Id.migration_community_activity_list_group_logo);
                    holder.txtName = view.FindViewById<TextView>(Resource.Id.migration_community_activity_list_title);
                    holder.txtSignature = view.FindViewById<TextView>(Resource.Id.migration_community_activity_list_detail);

                    view.Tag = holder;
                    holder.imgParentIcon.SetScaleType(ImageView.ScaleType.CenterCrop);
                }

                // The singular form is used only for exactly 1, so other counts read as "0
                // members" or "3 members".
                if (item.ClassMemberCount == 1)
                {
                    holder.txtSignature.Text = string.Format("{0} member", item.ClassMemberCount);
                }
                else
                {
                    holder.txtSignature.Text = string.Format("{0} members", item.ClassMemberCount);
                }

                holder.txtName.Text = item.ClassName;

                holder.imgParentIcon.Visibility = ViewStates.Gone;
                holder.imgGroupIcon.Visibility = ViewStates.Visible;
                // The image view's Tag keeps the photo URL it last loaded, so a recycled row that
                // already shows this photo skips the reload. Otherwise the default round drawable
                // is set first, so the row doesn't keep the previous class's picture.
                if (holder.imgGroupIcon.Tag == null || !holder.imgGroupIcon.Tag.Equals(item.ClassPhoto))
                {
                    Util.SetRoundImageResourceDrawable(context, 420, Resource.Drawable.default_category_480, holder.imgGroupIcon, false);
                    if (!string.IsNullOrWhiteSpace(item.ClassPhoto))
                    {
                        Util.SetRoundImageUrl(context, item.ClassPhoto, 160, Resource.Drawable.default_category_480, holder.imgGroupIcon);
                        holder.imgGroupIcon.Tag = item.ClassPhoto;
                    }
                }


                bool isChosen = false;
                // The row counts as chosen if any entry in the shared selection has this ClassId,
                // and the loop scans the whole list.
                for (int i = 0; i < Util._postGroupList.Count; i++)
                {
                    if (Util._postGroupList[i].contextId == item.ClassId)
                    {
                        isChosen = true;
                    }
                }
                // Exactly one of the two check icons is made visible on every bind, because a
                // recycled row still holds its old state.
                if (isChosen)
                {
                    holder.ivcheck.Visibility = ViewStates.Gone;
                    holder.ivchecked.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.ivcheck.Visibility = ViewStates.Visible;
                    holder.ivchecked.Visibility = ViewStates.Gone;
                }


            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown, so the returned row may be only partly
                // filled.
                Solderel.Core.Comman.MintException("JoinCommunityChildClassItemAdapter", "GetView", ex);
            }

            return view;

        }
        /// <summary>
        /// Deriving from Java.Lang.Object lets the holder be stored in View.Tag.
        /// </summary>
        private class StudentClassListItemsViewHolder : Java.Lang.Object
        {
            public TextView txtName { get; set; }
            public TextView txtSignature { get; set; }
            public ImageView ivcheck { get; set; }
            public ImageView ivchecked { get; set; }
            public ImageView imgParentIcon { get; set; }
            public ImageView imgGroupIcon { get; set; }

        }
    }
}
