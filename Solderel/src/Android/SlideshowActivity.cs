/*
 * Reads the serialized photo list from the starting intent and hands it to a ViewFlipperAdapter
 * together with the IsFromShareImage flag. A position counter is kept in step with the pager: both
 * the PageSelected handler and the first call go through ShowCount. ShowCount reads the count from
 * the photos field, the same list the adapter was built with.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Swiping through a post's photos and videos ("strImages", the serialized list), one
    /// ImageFragment page each, in a pager that leaves drags to a zoomed photo.
    /// </summary>
    [Activity(Label = "Photos", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SlideshowActivity : BaseSolderelFragmentActivity
    {
        List<SlideShowPhoto> photos = new List<SlideShowPhoto>();
        CustomViewPagerForImage pager;
        TextView txtSlideCount;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.SlideshowLayout);
                var strImages = Intent.GetStringExtra("strImages");
                // A missing or empty extra leaves the empty list, so the pager shows no pages and
                // the counter stays blank.
                if (!string.IsNullOrEmpty(strImages))
                {
                    photos = strImages.Deserialize<List<SlideShowPhoto>>();
                }
                txtSlideCount = FindViewById<TextView>(Resource.Id.txtSlideCount);
                pager = FindViewById<CustomViewPagerForImage>(Resource.Id.slideshowPager);
                pager.Adapter = new ViewFlipperAdapter(photos, SupportFragmentManager, Intent.GetBooleanExtra("IsFromShareImage", false));
                pager.PageSelected += (sender, e) => ShowCount(e.Position);
                // PageSelected does not fire for the page shown at start, so the counter is filled
                // by hand for position 0.
                ShowCount(0);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void ShowCount(int position)
        {
            // Positions are zero-based: with 3 photos, position 0 fills the resource string with 1
            // and 3.
            txtSlideCount.Text = photos.Count == 0 ? string.Empty : string.Format(Resources.GetString(Resource.String.feed_slide_count), position + 1, photos.Count);
        }
    }
}
