/*
 * Feeds a RecyclerView with the members of a recommendation card, one row per PostDisplayMembers
 * entry, in the order given. Each row is inflated from the feed member layout into a
 * FeedMemberViewHolder and bound with the member's name and photo. The list is held by reference,
 * so every count and bind reads it as it is at that moment.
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
    /// The people a recommendation card says have joined.
    /// </summary>
    public class RecommendedUserJoinedPostListAdapter : RecyclerView.Adapter
    {
        readonly Activity _activity;
        readonly List<PostDisplayMembers> _members;

        public RecommendedUserJoinedPostListAdapter(Activity activity, List<PostDisplayMembers> members)
        {
            _activity = activity;
            _members = members;
        }

        public override int ItemCount => _members.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new FeedMemberViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedMemberRowLayout, parent, false));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var row = (FeedMemberViewHolder)holder;
                // The text is written on every bind, so a recycled row never keeps a previous
                // member's name.
                row.txtMemberName.Text = _members[position].Name ?? string.Empty;
                Util.SetImageUrl(_activity, _members[position].Photo, 160, row.imgMemberPhoto);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnBindViewHolder", ex);
            }
        }
    }
}
