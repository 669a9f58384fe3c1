using Android.Content;
using Android.Util;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// A slideshow photo that can be zoomed: Scale is the current zoom and m_MinScale the zoom at
    /// which the whole photo fits, so the pager knows when a drag pans the photo instead.
    /// </summary>
    public class ScaleImageView : ImageView
    {
        public float m_MinScale = 1f;

        public float Scale { get; set; } = 1f;

        public ScaleImageView(Context context) : base(context)
        {
        }

        public ScaleImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
