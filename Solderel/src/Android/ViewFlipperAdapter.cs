/*
 * Feeds a pager with one ImageFragment per slide-show item. Each fragment gets the item's
 * thumbnail URL, a tag built from its position, its video flag, its download URL and the
 * share-image flag, all through its arguments bundle.
 */
using AndroidX.Fragment.App;
using Solderel.Core;
using System;
using System.Collections.Generic;
using Android.Util;
using Android.OS;

namespace Solderel.Android
{
    public class ViewFlipperAdapter : FragmentStatePagerAdapter
    {
        private readonly List<SlideShowPhoto> _items;
        bool _IsFromShareImage;
        public ViewFlipperAdapter(List<SlideShowPhoto> urls, FragmentManager manager, bool IsFromShareImage = false) : base(manager)
        {
            _items = new List<SlideShowPhoto>();
            // The caller's list is kept as is, so later changes to it show up in Count and
            // GetItem.
            _items = urls;
            _IsFromShareImage = IsFromShareImage;
        }
        public override int GetItemPosition(Java.Lang.Object objectValue)
        {
            // Returning PositionNone makes the pager treat every page as removed when the data set
            // changes, so all pages are rebuilt from _items.
            return PositionNone;
        }
        public override int Count
        {
            get
            {
                return _items.Count;
            }
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            var fragment = new ImageFragment
            {
                Arguments = new Bundle ()
            };
            var item = _items [position];

            fragment.Arguments.PutString(ImageFragment.Argument.Url,item.ThumbnailUrl);
            // The tag is unique per page; position 3 gives "img3".
            fragment.Arguments.PutString(ImageFragment.Argument.Tag,"img"+position.ToString());
            fragment.Arguments.PutBoolean(ImageFragment.Argument.isVideo, item.isVideo);
            fragment.Arguments.PutString(ImageFragment.Argument.VideoUrl, item.DownloadUrl);
            fragment.Arguments.PutBoolean(ImageFragment.Argument.IsFromShareImage, _IsFromShareImage);
            return fragment;
        }
    }
}
