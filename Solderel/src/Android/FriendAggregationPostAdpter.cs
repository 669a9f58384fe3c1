/*
 * Binds a fixed list of friend-connection records to member rows, one row per record, using
 * FeedMemberViewHolder and the member row layout.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The new connections of a friends card: who connected with whom.
    /// </summary>
    public class FriendAggregationPostAdpter : RecyclerView.Adapter
    {
        readonly Activity _activity;
        /// <summary>
        /// Held as given, not copied. ItemCount reads its count directly, so later changes to the
        /// list appear only after a notify call.
        /// </summary>
        readonly List<PostsFriendAggr> _friends;

        public FriendAggregationPostAdpter(Activity activity, List<PostsFriendAggr> friends)
        {
            _activity = activity;
            _friends = friends;
        }

        public override int ItemCount => _friends.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with attachToRoot false, because RecyclerView attaches rows itself.
            return new FeedMemberViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedMemberRowLayout, parent, false));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var row = (FeedMemberViewHolder)holder;
                var friend = _friends[position];
                // ToUser is preferred and FromUser is the fallback, for both the name and the
                // photo.
                row.txtMemberName.Text = friend.ToUser?.Name ?? friend.FromUser?.Name ?? string.Empty;
                Util.SetImageUrl(_activity, (friend.ToUser ?? friend.FromUser)?.Photo, 160, row.imgMemberPhoto);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnBindViewHolder", ex);
            }
        }
    }
}
