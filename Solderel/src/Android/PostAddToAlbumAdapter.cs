/*
 * Supplies rows for a list that mixes headers and albums, where each entry is a
 * PostToAddAlbumListItems. An entry without an album is drawn as a header showing its header text;
 * otherwise it becomes an album row with a title and a round thumbnail. New data comes in through
 * UpdateData, which swaps the lists on the UI thread and refreshes the list. GetView chooses the
 * row kind through GetItemViewType and reuses recycled rows through view holders stored in each
 * row's Tag.
 */
namespace Solderel.Android
{
    using global::Android.Views;
    using global::Android.Widget;
    using Solderel.Core;
    using System;
    using System.Collections.Generic;
    using global::Android.Content.Res;
    using global::Android.Gestures;
    using Solderel.Core.Mint;
    using static Solderel.Android.GroupAlbumListAdapter;
    using global::Android.App;

    public class PostAddToAlbumAdapter : BaseAdapter<PostToAddAlbumListItems>
    {
        private List<PostToAddAlbumListItems> items;
        private Activity context;
        private List<string> photoIdLst;

        public PostAddToAlbumAdapter(Activity context)
        {
            this.context = context;
            this.items = new List<PostToAddAlbumListItems>();
            this.photoIdLst = new List<string>();
        }

        /// <summary>
        /// Both lists are taken by reference, not copied. The swap and NotifyDataSetChanged run
        /// together on the UI thread, because the list view may only be touched there. With a null
        /// context nothing changes.
        /// </summary>
        public void UpdateData(List<PostToAddAlbumListItems> items, List<string> photoIdLst)
        {
            try
            {
                if (context != null)
                {
                    context.RunOnUiThread(() =>
                    {
                        this.items = items;
                        this.photoIdLst = photoIdLst;
                        NotifyDataSetChanged();
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("RecommendAdapter", "UpdateData", ex);
            }
        }

        /// <summary>
        /// The position serves as the id, so an id points to whatever entry sits at that position
        /// after the next UpdateData.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override PostToAddAlbumListItems this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Returns 0 for a header, meaning the entry has no album, and 1 for an album row. If an
        /// error occurs, such as a position out of range, it is logged and 0 is returned.
        /// </summary>
        public override int GetItemViewType(int Position)
        {
            try
            {
                if (items[Position]._album == null)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PostAddToAlbumAdapter", "GetItemViewType", ex);
            }
            return 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View convert_view = convertView;
            try
            {
                int itemtype = GetItemViewType(position);
                if (itemtype == 0)
                {
                    convert_view = GeneratePostAddToAlbumHeaderView(convert_view, position, parent);
                }

                else if (itemtype == 1)
                {
                    convert_view = GeneratePostAddToAlbumView(convert_view, position, parent);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PostAddToAlbumAdapter", "GetView", ex);
            }
            return convert_view;
        }

        /// <summary>
        /// This must equal the number of distinct values GetItemViewType returns, so the list keeps
        /// separate recycling pools for headers and album rows.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return 2; }
        }

        private View GeneratePostAddToAlbumHeaderView(View existingView, int position, ViewGroup parent)
        {
            View convert_view = existingView;
            try
            {
                PostAddToAlbumHeaderViewHolder viewHolder = null;
                // If the recycled row holds a holder of the other kind, the as cast yields null
                // and a new row is inflated.
                if (convert_view != null)
                    viewHolder = convert_view.Tag as PostAddToAlbumHeaderViewHolder;
                if (viewHolder == null)
                {
                    viewHolder = new PostAddToAlbumHeaderViewHolder();
                    // Inflating with attachToRoot false leaves it to the list view to add the row.
                    convert_view = context.LayoutInflater.Inflate(Resource.Layout.list_group_header, parent, false);
                    viewHolder.txtGroupName = (TextView)convert_view.FindViewById(Resource.Id.txtGroupName);
                    convert_view.Tag = viewHolder;
                }
                viewHolder.txtGroupName.Text = items[position]._headerString;
            }
            catch (Exception ex)
            {
                Comman.MintException("PostAddToAlbumAdapter", "GeneratePostAddToAlbumHeaderView", ex);
            }

            return convert_view;
        }

        private View GeneratePostAddToAlbumView(View existingView, int position, ViewGroup parent)
        {
            View convert_view = existingView;
            try
            {
                PostAddToAlbumHolder viewHolder = null;

                if (convert_view != null)
                    viewHolder = convert_view.Tag as PostAddToAlbumHolder;

                if (viewHolder == null)
                {
                    viewHolder = new PostAddToAlbumHolder();
                    convert_view = this.context.LayoutInflater.Inflate(Resource.Layout.list_item_post_add_album, parent, false);
                    viewHolder.txtAlbumName = convert_view.FindViewById(Resource.Id.txtAlbumName) as TextView;
                    viewHolder.imgGroupPhoto = convert_view.FindViewById(Resource.Id.imgGroupPhoto) as ImageView;
                    convert_view.Tag = viewHolder;
                }
                // Scale and padding are reset on every bind, because a recycled row may still
                // carry the 5-pixel padding set earlier for a cover image.
                viewHolder.imgGroupPhoto.SetScaleType(ImageView.ScaleType.CenterCrop);
                viewHolder.imgGroupPhoto.SetPadding(0, 0, 0, 0);
                viewHolder.txtAlbumName.Text = items[position]._album.Title;
                // Three cases: a cover URL loads that image, the add-album entry gets its own
                // picture, and any other album gets the generic photo icon.
                if (!string.IsNullOrWhiteSpace(items[position]._album.CoverUrl))
                {
                    viewHolder.imgGroupPhoto.SetPadding(5, 5, 5, 5);
                    Util.SetRoundImageUrl(context, items[position]._album.CoverUrl, 80, Resource.Drawable.ic_photo_icon, viewHolder.imgGroupPhoto);
                }
                else
                {
                    // Only a title that matches this text exactly gets the add-album picture.
                    if (items[position]._album.Title.Equals("Create New Album . . ."))
                    {
                        Util.SetRoundImageResourceDrawable(context, 80, Resource.Drawable.default_add_album, viewHolder.imgGroupPhoto);
                    }
                    else
                    {
                        Util.SetRoundImageResourceDrawable(context, 80, Resource.Drawable.ic_photo_icon, viewHolder.imgGroupPhoto);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PtaGroupsAdapter", "GeneratePTAGroupView", ex);
            }

            return convert_view;
        }

        /// <summary>
        /// The holders extend Java.Lang.Object because View.Tag only accepts Java objects.
        /// </summary>
        public class PostAddToAlbumHeaderViewHolder : Java.Lang.Object
        {
            public TextView txtGroupName;
        }

        public class PostAddToAlbumHolder : Java.Lang.Object
        {
            public TextView txtAlbumName;
            public ImageView imgGroupPhoto;
        }
    }
}
