/*
 * Holds the header layout, a horizontal member list, a RecyclerView and a today flag for one row,
 * on top of HomeFeedHeaderHolder.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Cheesebaron.HorizontalListView;

namespace Solderel.Android
{
    internal class RoundViewSetWithHeaderNewHolder : HomeFeedHeaderHolder
    {
        public RelativeLayout rltMainHeader { get; set; }
        public HorizontalListView lstMemberList { get; set; }
        public RecyclerView RecyclerVw { get; set; }
        public RelativeLayout rlMain { get; set; }
        public TextView txtShowTodayFlag { get; set; }
    }
}
