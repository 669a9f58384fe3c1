using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The members of a member-verification card who ask to join, one photo and name each.
    /// UpdateHomeData tells the feeds to show their stored posts again once a request is dealt
    /// with.
    /// </summary>
    public class MultipleMemberVerificationPostAdpter : RecyclerView.Adapter
    {
        public static event Action UpdateHomeData;

        readonly Activity _activity;
        readonly List<PostsVerificationRequests> _requests;

        public MultipleMemberVerificationPostAdpter(Activity activity, List<PostsVerificationRequests> requests)
        {
            _activity = activity;
            _requests = requests;
        }

        public override int ItemCount => _requests.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new FeedMemberViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FeedMemberRowLayout, parent, false));
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                var row = (FeedMemberViewHolder)holder;
                row.txtMemberName.Text = _requests[position].ProfileDisplayTitle1 ?? string.Empty;
                Util.SetImageUrl(_activity, _requests[position].Profile?.Photo, 160, row.imgMemberPhoto);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnBindViewHolder", ex);
            }
        }
    }

    /// <summary>
    /// One person on a feed card's row of people.
    /// </summary>
    class FeedMemberViewHolder : RecyclerView.ViewHolder
    {
        public ImageView imgMemberPhoto { get; }
        public TextView txtMemberName { get; }

        public FeedMemberViewHolder(View view) : base(view)
        {
            imgMemberPhoto = view.FindViewById<ImageView>(Resource.Id.imgMemberPhoto);
            txtMemberName = view.FindViewById<TextView>(Resource.Id.txtMemberName);
        }
    }
}
