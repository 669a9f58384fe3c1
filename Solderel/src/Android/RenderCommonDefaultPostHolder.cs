/*
 * Groups the widget references for a default feed post in one internal class derived from
 * HomeFeedHeaderHolder. None of the auto-properties has an initializer, so each one starts as null
 * and must be set before use. Several alternative bottom bars are declared side by side, and
 * whichever code fills the holder decides which of them are set.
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

    internal class RenderCommonDefaultPostHolder : HomeFeedHeaderHolder
    {
        public TextView txtScheduledTime { get; set; }
        public RelativeLayout rlMainHeader { get; set; }
        public ImageView ivLike { get; set; }
        public ImageView ivEventType { get; set; }
        public TextView txtEventType { get; set; }
        public TextView txtTime { get; set; }
        public LinearLayout llCustomColorEvent { get; set; }
        public View viewHeaderLineColor { get; set; }
        public LinearLayout llbottom { get; set; }
        public LinearLayout lllike { get; set; }
        public TextView txtLike { get; set; }
        public LinearLayout llComments { get; set; }
        public TextView txtCommentCount { get; set; }
        public TextView txtShare { get; set; }



        /// <summary>
        /// Four bottom-bar containers and their matching label texts. The class keeps no flag
        /// saying which bar is active, so callers must decide that themselves.
        /// </summary>
        public LinearLayout llShowWelcomeBottom { get; set; }
        public LinearLayout llShowInviteBottom { get; set; }
        public LinearLayout llShowCalendarBottom { get; set; }
        public LinearLayout llShowEventActions { get; set; }
        public TextView txtWelcome { get; set; }
        public TextView txtInvite { get; set; }
        public TextView txtCalendar { get; set; }

        /// <summary>
        /// Each separator is its own View property, so each line can be changed without touching
        /// the texts beside it.
        /// </summary>
        public View vLineInvAndCal { get; set; }
        public View vLikeLine { get; set; }
        public View vCommentLine { get; set; }
        public View vShareLine { get; set; }


        public TextView txtViewed { get; set; }
        public ImageView imgViewed { get; set; }

        public TextView txtGoing { get; set; }
        public TextView txtDecline { get; set; }
        public TextView txtMaybe { get; set; }

        public LinearLayout llAlbumPhotoSharebottom { get; set; }
        public TextView txtAddPhotos { get; set; }

        /// <summary>
        /// An upload ProgressBar and its TextView are stored separately. Nothing here keeps them in
        /// step, so updating one leaves the other unchanged.
        /// </summary>
        public LinearLayout llRadomeView { get; set; }
        public ProgressBar progressBarUploadPhoto { get; set; }
        public TextView txtAprogressUploadPhoto { get; set; }

        public LinearLayout llShowProfileEditBottom { get; set; }
        public TextView txtShowProfileEdit { get; set; }

        public ImageView ivWebImgUrl { get; set; }
        public TextView txtToParentTitle1 { get; set; }
        public TextView txtToParentTitle2 { get; set; }

        public View viewFriendShipPost { get; set; }

        public LinearLayout llAddChildActivity { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public LinearLayout llMainView { get; set; }
        public TextView txtNewFlagForUpdate { get; set; }
        public RelativeLayout rlCustomHomeFeedHeader { get; set; }

        public TextView txtShowTodayFlag { get; set; }

        public View viewtitledesciptionview { get; set; }
        public View VwLineViewsingle { get; set; }
    }
}
