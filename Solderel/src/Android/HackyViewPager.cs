using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The view pager of zoomable photo pages.
    /// </summary>
    public class HackyViewPager : ViewPager
    {
        public HackyViewPager(Context context) : base(context)
        {
        }

        public HackyViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
