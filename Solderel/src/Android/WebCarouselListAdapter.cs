/*
 * Binds a list of WebCarousel items to RecyclerView rows, each loading the item's Image into an
 * ImageView through Util.SetImageUrl. Row taps go from WebCarouselViewHolder to the adapter's
 * OnClick, which raises ItemClick with the tapped position. UpdateItems swaps in a new list and
 * redraws every row.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using System;
using System.Collections.Generic;

namespace Solderel.Android
{
    public class WebCarouselListAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Raised with the row's layout position when a row is tapped.
        /// </summary>
        public event EventHandler<int> ItemClick;
        List<WebCarousel> _lstWebCarousel;
        Activity _context;
        /// <summary>
        /// Written by UpdateItems with the position passed to it.
        /// </summary>
        public int _currentPosition;

        public WebCarouselListAdapter(Activity context, List<WebCarousel> lstWebCarousel)
        {
            _lstWebCarousel = lstWebCarousel;
            _context = context;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder1, int position)
        {
            try
            {

                var item = _lstWebCarousel[position];

                if (holder1 is WebCarouselViewHolder)
                {
                    var holder = (holder1 as WebCarouselViewHolder);
                    // Edge padding is 15 dp on the left of the first row and 25 dp on the right of
                    // the last row. The last-row check needs position > 0, so a single item keeps
                    // only its left padding. With 3 items, row 0 gets 15 dp on the left, row 1
                    // gets none and row 2 gets 25 dp on the right. The padding is reset on every
                    // bind because holders are recycled.
                    if(position == 0)
                    {
                        holder.lnrMain.SetPadding(Util.DpToPixels(15), 0, 0, 0);
                    }else
                    {
                        holder.lnrMain.SetPadding(0, 0, 0, 0);
                    }
                    if(position > 0 && position == _lstWebCarousel.Count -1)
                    {
                        holder.lnrMain.SetPadding(0, 0, Util.DpToPixels(25), 0);
                    }
                    // The image view's id is set to the bound position, and each rebind overwrites
                    // it.
                    holder.imgWebCarouselView.Id = position;
                    // The home_no_image drawable resource is passed to Util.SetImageUrl along with
                    // the item's image URL.
                    Util.SetImageUrl(_context, item.Image, 420, Resource.Drawable.home_no_image, holder.imgWebCarouselView);

                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnBindViewHolder", ex);
            }
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            WebCarouselViewHolder WebCarouselViewholder = null;
            try
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.WebCarouselImageLayout, parent, false);

                WebCarouselViewholder = new WebCarouselViewHolder(itemView, OnClick, _context);

                return WebCarouselViewholder;

            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreateViewHolder", ex);
            }
            // Null is returned when inflation or holder construction failed; the error has been
            // logged first.
            return WebCarouselViewholder;
        }

        public override int ItemCount
        {
            get
            {
                return _lstWebCarousel.Count;
            }
        }

        void OnClick(int position)
        {
            // Nothing happens when no handler is subscribed to ItemClick.
            if (ItemClick != null)
                ItemClick(this, position);

        }

        /// <summary>
        /// Replaces the list reference, stores pos in _currentPosition and redraws all rows.
        /// </summary>
        public void UpdateItems(List<WebCarousel> lstWebCarousel, int pos)
        {
            try
            {
                _lstWebCarousel = lstWebCarousel;
                _currentPosition = pos;
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateItems", ex);
            }
        }
    }

    class WebCarouselViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public ImageView imgWebCarouselView { get; set; }
        public LinearLayout lnrWebCarouselView { get; set; }
        public LinearLayout lnrMain { get; set; }
        public WebCarouselViewHolder(View view, Action<int> listener, Activity _context)
            : base(view)
        {
            imgWebCarouselView = view.FindViewById<ImageView>(Resource.Id.imgWebCarouselView);
            lnrWebCarouselView = view.FindViewById<LinearLayout>(Resource.Id.lnrWebCarouselView);
            lnrMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);
            // LayoutPosition is read at tap time, so the reported position matches the row's
            // current place even if the list has changed since the row was bound.
            view.Click += (sender, e) => listener(this.LayoutPosition);
        }
    }
}
