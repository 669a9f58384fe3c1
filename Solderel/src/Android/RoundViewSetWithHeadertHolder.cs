/*
 * Bundles the header widgets, member list views and list adapters for a post that shows a header
 * above a member list. The class only stores references, so the adapters are created and attached
 * to a list elsewhere.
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
    using Cheesebaron.HorizontalListView;
    using AndroidX.RecyclerView.Widget;
    using RoundCorneredLayout;

    internal class RoundViewSetWithHeadertHolder : PostHolder
    {
        public LinearLayout llGroupHeader { get; set; }
        public LinearLayout llShowWelcomeBottom1 { get; set; }
        public TextView txtName { get; set; }
        public ImageView ivProfilem { get; set; }
        public TextView txtProfileNamem { get; set; }
        public TextView txtProfileDiscm { get; set; }
        public ImageView imgDownArrow { get; set; }
        public LinearLayout llDownArrow { get; set; }
        public View ViewShowWelcomeBottom1 { get; set; }
        public TextView txtWelcome1 { get; set; }
        public RelativeLayout rlTbMain { get; set; }
        /// <summary>
        /// Both a HorizontalListView and a RecyclerView are declared for the member list. The class
        /// does not say which one is in use, so code that sets an adapter must choose the matching
        /// view.
        /// </summary>
        public HorizontalListView lstMemberList { get; set; }
        public RecyclerView recyclerViewMemberList { get; set; }
        public FriendAggregationPostAdpter friendAggregationPostAdpter { get; set; }

        public RelativeLayout rlMain { get; set; }
        public RelativeLayout rlbelow { get; set; }

        /// <summary>
        /// Three adapter properties of different types share this holder. Each is null until set,
        /// and nothing here prevents more than one from being assigned at the same time.
        /// </summary>
        public RecommendedUserJoinedPostListAdapter recommendedUserJoinedPostAdapter { get; set; }
        public MultipleMemberVerificationPostAdpter multipleMemberVerificationPostAdpter { get; set; }
        public TextView txtShowTodayFlag { get; set; }

        public ImageView imgMuteNotification { get; set; }
        public View VwLineView { get; set; }
    }
}
