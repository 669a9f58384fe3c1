/*
 * Holds references to the Android views of one regular feed post row, on top of what
 * HomeFeedHeaderHolder provides. It covers header, media, link preview, action bar, comment and
 * approval views, so one instance serves every kind of content such a row can show. All members
 * are auto-properties with no logic. Any property that is never assigned stays null, so code using
 * this holder must check it before touching it.
 */
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    internal class RegularPostHolder : HomeFeedHeaderHolder
    {
        // Globals
        public LinearLayout llMainAddRoundView { get; set; }
        /// <summary>
        /// rlMainHeader and rltMainHeader are separate properties with different names, and
        /// assigning one leaves the other null.
        /// </summary>
        public RelativeLayout rlMainHeader { get; set; }
        public ImageView ivEventType { get; set; }
        public TextView txtEventType { get; set; }
        public TextView txtScheduledTime { get; set; }
        public TextView txtTime { get; set; }
        public LinearLayout llPostTitle { get; set; }

        public ImageView ivLike { get; set; }
        public LinearLayout llCustomColorEvent { get; set; }
        public View viewHeaderLineColor { get; set; }
        public LinearLayout llbottom { get; set; }
        public TextView txtLike { get; set; }
        public LinearLayout llComments { get; set; }
        public TextView txtComments { get; set; }
        public TextView txtShare { get; set; }
        public View vLikeLine { get; set; }
        public View vCommentLine { get; set; }
        public View vShareLine { get; set; }
        /// <summary>
        /// llRandomeView and llRadomeView, and also ViewRecentRadomeView and
        /// ViewRecentRadomeViewLine, are distinct properties, so code must use the exact name it
        /// assigned.
        /// </summary>
        public LinearLayout llRandomeView { get; set; }
        public TextView txtRecentCommentHeader { get; set; }
        public TextView txtRecentNewFlagForComment { get; set; }
        public View ViewRecentRadomeView { get; set; }
        public LinearLayout llRecentRadomeView { get; set; }
        public LinearLayout llShowInviteBottom { get; set; }
        public LinearLayout llShowCalendarBottom { get; set; }
        public LinearLayout llvideoView { get; set; }
        /// <summary>
        /// rlMain is typed LinearLayout despite its prefix, so it accepts only a LinearLayout, and
        /// assigning a RelativeLayout will not compile.
        /// </summary>
        public LinearLayout rlMain { get; set; }
        public RelativeLayout rltMainHeader { get; set; }
        public TextView txtShowCalendarBottom { get; set; }
        public View vLineInvAndCal { get; set; }
        public TextView txtEditPost { get; set; }
        public TextView txtDelete { get; set; }
        public View vEditPostLine { get; set; }
        public View vDeleteLine { get; set; }
        public TextView txtViewed { get; set; }
        public ImageView imgViewed { get; set; }
        public TextView txtPublishPost { get; set; }
        public View vPublishPostLine { get; set; }
        public RelativeLayout rlwaitingforapproal { get; set; }
        public View viewwaitingforapproval { get; set; }
        public ImageView ivProfileComment { get; set; }
        public TextView txtName1 { get; set; }
        public TextView txtdiscription1 { get; set; }
        public TextView txtbtmPrivateReply { get; set; }
        public View vbtmPrivateReply { get; set; }
        /// <summary>
        /// Video, single image and multi-image views all live on the same holder, and only the ones
        /// that have been assigned are usable.
        /// </summary>
        public ImageView imgPlayVideo { get; set; }
        public ImageView ivImgUrlVideo { get; set; }
        public ImageView ivPostImage { get; set; }
        public View viewMultiImage { get; set; }
        public ImageView imgCoverPhoto { get; set; }
        public TextView txtNumPictures { get; set; }
        public View ViewSnippet { get; set; }
        public ImageView imgWebDelete { get; set; }

        public TextView txtWebTitle { get; set; }
        public TextView txtWebUrl { get; set; }
        public TextView txtWebDescription { get; set; }
        public ImageView imgWebUrl { get; set; }

        public RelativeLayout rltSetColor { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowNewFlagComment { get; set; }
        public TextView txtCommentTime { get; set; }

        public LinearLayout llMainView { get; set; }

        public TextView txtlnkCommentReadMore { get; set; }
        public TextView txtlnkCommentTranslate { get; set; }
        /// <summary>
        /// HolderPosition is a plain int that starts at 0, which is also the index of the first
        /// row, so an unassigned value cannot be told apart from position 0.
        /// </summary>
        public int HolderPosition { get; set; }

        /// <summary>
        /// Approve and reject each have a TextView and a separate View property, and the two are
        /// assigned independently.
        /// </summary>
        public TextView txtapproveComment { get; set; }
        public TextView txtrejectComment { get; set; }
        public View vApproveComment { get; set; }
        public View vRejectComment { get; set; }

        public View viewbottomline { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        public LinearLayout llRadomeView { get; set; }

        public RelativeLayout rlAudioVoiceView { get; set; }
        public ImageView ivAudioVoiceview { get; set; }
        public LinearLayout llclassgoal { get; set; }
        public View ViewRecentRadomeViewLine { get; set; }
        public LinearLayout llbottomviewmain { get; set; }
        public TextView txtsendNote { get; set; }
        public TextView txtdismiss { get; set; }
    }
}
