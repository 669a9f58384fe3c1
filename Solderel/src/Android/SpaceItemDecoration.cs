/*
 * Reserves a fixed gap of spaceHeight pixels beneath each RecyclerView item through its item
 * offsets.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Solderel.Android
{
    public class SpaceItemDecoration : RecyclerView.ItemDecoration
    {
        private int spaceHeight;

        public SpaceItemDecoration(int spaceHeight)
        {
            this.spaceHeight = spaceHeight;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            // Only the bottom edge is set here; the other sides keep what the base call left.
            outRect.Bottom = spaceHeight;
        }
    }

}
