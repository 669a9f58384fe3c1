/*
 * Holds references to the Android views of one text post row, so code that fills or updates the
 * row can reach each widget through a named property instead of looking it up again. Every member
 * is a public auto-property with no logic. Each one starts null until it is assigned, and nothing
 * here checks it.
 */
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// Deriving from PostHolder adds the bound Item and its Position, so one holder carries both
    /// the views and the data shown in them.
    /// </summary>
    internal class NormalTextPostHolder : PostHolder
    {
        // Variables
        public TextView txtScheduledTime { get; set; }

        public LinearLayout llHeaderLineColor { get; set; }
        public LinearLayout llMainHeader { get; set; }
        public ImageView ivProfile { get; set; }
        public TextView txtProfileName { get; set; }
        public TextView txtProfileDisc { get; set; }
        public ImageView imgDownArrow { get; set; }

        public LinearLayout rlCalendarMain { get; set; }
        public TextView txtCalendarComment { get; set; }
        public ImageView imgDownArrowc { get; set; }

        public TextView txtPostTitleName { get; set; }
        public TextView txtPostBody { get; set; }
        public LinearLayout llCustomColorEvent { get; set; }
        public ImageView ivEventType { get; set; }
        public TextView txtEventType { get; set; }
        public TextView txtTime { get; set; }

        public LinearLayout llbottom { get; set; }
        public LinearLayout lllike { get; set; }
        public ImageView ivLike { get; set; }
        public TextView txtLike { get; set; }
        public LinearLayout llComments { get; set; }
        public TextView txtCommentCount { get; set; }
        public TextView txtComments { get; set; }
        public TextView txtShare { get; set; }
        public View vLikeLine { get; set; }
        public View vCommentLine { get; set; }
        public View vShareLine { get; set; }
        public TextView txtViewed { get; set; }
        public View vViewedLine { get; set; }

        /// <summary>
        /// Edit, delete and publish each pair a TextView with its own separate View property, and
        /// setting one does not set the other.
        /// </summary>
        public TextView txtEditPost { get; set; }
        public TextView txtDelete { get; set; }
        public View vEditPostLine { get; set; }
        public View vDeleteLine { get; set; }
        public TextView txtPublishPost { get; set; }
        public View vPublishPostLine { get; set; }
        public RelativeLayout rlwaitingforapproal { get; set; }
        public View viewwaitingforapproval { get; set; }
    }
}
