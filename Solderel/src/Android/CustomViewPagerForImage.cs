/*
 * Decides whether a horizontal drag goes to a zoomed image or to page swiping. CanScroll uses the
 * base check unless the view is a ScaleImageView that is not at its minimum scale. In that case
 * imageViewTouchCanScroll compares the view's local bounds with its on-screen visible rectangle.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    public class CustomViewPagerForImage : HackyViewPager
    {
        public bool IsSwipeEnabled;

        public CustomViewPagerForImage(Context context) : base(context)
        {
            IsSwipeEnabled = true;
        }

        public CustomViewPagerForImage(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            IsSwipeEnabled = true;
        }

        protected override bool CanScroll(View v, bool checkV, int dx, int x, int y)
        {
            if (v is ScaleImageView)
            {
                var view = (ScaleImageView)v;
                if (view.Scale == view.m_MinScale)
                {
                    return base.CanScroll(v, checkV, dx, x, y);
                }
                // Returning true leaves the drag to the zoomed image, so the pager does not turn
                // the page.
                return imageViewTouchCanScroll(view, dx);
            }
            return base.CanScroll(v, checkV, dx, x, y);
        }

        private bool imageViewTouchCanScroll(ScaleImageView v, int direction)
        {
            using (var r = new RectF(0, 0, v.Width, v.Height))
            using (var rect = new Rect())
            {
                v.GetGlobalVisibleRect(rect);
                if (r == null) return false;
                // Negative dx compares the right edges and any other dx compares the left edges.
                // For example, rect.Left 0 against r.Left 0 gives 0, which is not over 1, so the
                // pager takes the swipe.
                if (direction < 0)
                {
                    return Math.Abs(r.Right - rect.Right) > 1;
                }
                else
                {
                    return Math.Abs(r.Left - rect.Left) > 1;
                }
            }
        }
    }
}
