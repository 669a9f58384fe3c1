using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The pager of the code screen's tabs.
    /// </summary>
    public class CustomViewPager : ViewPager
    {
        public CustomViewPager(Context context) : base(context)
        {
        }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
