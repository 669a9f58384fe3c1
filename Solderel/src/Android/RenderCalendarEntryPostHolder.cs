/*
 * Holds widget references for a calendar entry as plain settable properties with no logic. The
 * members fall into groups of TextView, ImageView, LinearLayout, RelativeLayout and View, and
 * nothing here ties one group to another. Keeping the groups consistent with each other is left to
 * whichever code fills and reads them.
 */
namespace Solderel.Android
{
	using global::Android.App;
	using global::Android.Content;
	using global::Android.OS;
	using global::Android.Provider;
	using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using RoundCorneredLayout;

    /// <summary>
    /// Marked internal, so only code in the same assembly can create or use this holder, unlike the
    /// public album holder. It derives from HomeFeedHeaderHolder.
    /// </summary>
    internal class RenderCalendarEntryPostHolder : HomeFeedHeaderHolder
    {
        public LinearLayout llMainView { get; set; }
        public RelativeLayout rlMainHeader { get; set; }
        public ImageView ivDownIconCalendar { get; set; }
        public LinearLayout lnrHeader { get; set; }
        public TextView txtTime { get; set; }

        public TextView txtCommentCount { get; set; }
        public ImageView ivComment { get; set; }
        public LinearLayout llShowEventActions { get; set; }
        public LinearLayout llcomentCount { get; set; }
        public View vCommentLine { get; set; }

        /// <summary>
        /// Three response texts and one separator View. Nothing here links the separator to the
        /// texts, so code that hides or changes one of them must also handle the others.
        /// </summary>
        public TextView txtGoing { get; set; }
        public TextView txtDecline { get; set; }
        public TextView txtMaybe { get; set; }
        public View vDeclineLine { get; set; }

        public RelativeLayout rlCalendarMain { get; set; }
        public TextView txtCalendarComment { get; set; }
        public TextView txtCalendarCommentLine2 { get; set; }
        public View calEntyView { get; set; }

        public LinearLayout linerMainRecentAccepated { get; set; }
        public TextView txtAttendees { get; set; }
        public LinearLayout linerRecentAccepated { get; set; }

        public RelativeLayout rltComments { get; set; }
        public TextView txtCommentsNew { get; set; }
        public ImageView ivCalendarCommentPhoto { get; set; }

        public TextView txtTitle1 { get; set; }
        public TextView txtdiscription { get; set; }

        public LinearLayout linerMainChanges { get; set; }
        public TextView txtEventUpdates { get; set; }
        public TextView txtEventDetails { get; set; }


        public TextView txtMonths { get; set; }
        public TextView txtDates { get; set; }
        public TextView txtDays { get; set; }


        public TextView txtCalName { get; set; }
        public TextView txtCalDetails { get; set; }
        public TextView txtCalTime { get; set; }


        public ImageView ivEventtype { get; set; }
        public TextView txtEvent { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        public TextView txtShowNewFlagComment { get; set; }
        public TextView txtNewFlagForUpdate { get; set; }
        public TextView txtCommentTime { get; set; }

        public LinearLayout llBottom { get; set; }
        public View viewComment { get; set; }

        public TextView txtDismiss { get; set; }
        public View viewDismiss { get; set; }
        public TextView txtsubmitnowfor { get; set; }
        public View viewsubmitnowfor { get; set; }
        /// <summary>
        /// The only value-type member here. It starts at 0 rather than null, so this field alone
        /// cannot tell a holder that was never given a position apart from one at position 0.
        /// </summary>
        public int position { get; set; }

        public View vwCommentHeaderLayout { get; set; }
        public TextView txtNewFlagforComment { get; set; }

        public TextView txtCommentDiscription { get; set; }
        public ImageView imgDownArrowforComment { get; set; }
        public TextView txtUpdateEvent { get; set; }
        public TextView txtAcceptEvent { get; set; }
        /// <summary>
        /// A container and two texts for approving or rejecting a comment. Like every other
        /// reference here, each starts as null, so it must be assigned before listeners or other
        /// settings are applied to it.
        /// </summary>
        public LinearLayout llApproveRejectcomment { get; set; }
        public TextView txtapproveComment { get; set; }
        public TextView txtrejectComment { get; set; }


        public ImageView imgtranslate { get; set; }
        public View viewbottomlinemain { get; set; }

    }
}
