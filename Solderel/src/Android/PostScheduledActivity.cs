/*
 * Lists scheduled posts for a group, or for the user's own profile id when no "GroupId" extra is
 * given, and keeps a count label in step. The count is refreshed both by a DataSetObserver on the
 * adapter and by PostScheduledAdapter's static after-delete event. Post deletions and translation
 * updates from APIClient are routed into the adapter. Every subscription made in OnCreate is
 * removed in OnDestroy.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The scheduled posts of the user or of a group ("GroupId"), drawn by PostScheduledAdapter
    /// through a HomeNewAdpter, with their count; a post deleted from here leaves the list and
    /// the count.
    /// </summary>
    [Activity(Label = "Scheduled Posts", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostScheduledActivity : BaseSolderelFragmentActivity
    {
        PostScheduledAdapter adapter;
        TextView txtScheduledCount;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.PostScheduledLayout);
                txtScheduledCount = FindViewById<TextView>(Resource.Id.txtScheduledCount);
                var groupId = Intent.GetStringExtra("GroupId") ?? Comman.Profile.ProfileId;
                adapter = new PostScheduledAdapter(this, new HomeNewAdpter(this, true), groupId, Util.IsDemo);
                // Any NotifyDataSetChanged on the adapter rewrites the count label.
                adapter.RegisterDataSetObserver(new CountObserver(ShowCount));
                FindViewById<ListView>(Resource.Id.lvPostScheduled).Adapter = adapter;
                // This is a static event that lives beyond this activity, so ShowCount must be
                // removed in OnDestroy. Otherwise the closed activity's label keeps being written
                // and the activity is kept reachable.
                PostScheduledAdapter.PostScheduledHeaderViewAfterDelete += ShowCount;
                APIClient.Instance.DeletePost += adapter.RemoveItemById;
                APIClient.Instance.UpdateTranslatePost += adapter.Instance_UpdateTranslatePost;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        protected override void OnDestroy()
        {
            PostScheduledAdapter.PostScheduledHeaderViewAfterDelete -= ShowCount;
            // Removes the same delegates added in OnCreate from the shared APIClient.Instance, so
            // this adapter stops receiving deletions and translation updates after the screen
            // closes.
            APIClient.Instance.DeletePost -= adapter.RemoveItemById;
            APIClient.Instance.UpdateTranslatePost -= adapter.Instance_UpdateTranslatePost;
            base.OnDestroy();
        }

        void ShowCount()
        {
            // feed_scheduled_posts is used as a format string, with the adapter's Count as its
            // first argument.
            txtScheduledCount.Text = string.Format(Resources.GetString(Resource.String.feed_scheduled_posts), adapter.Count);
        }

        /// <summary>
        /// Calls back whenever the list changes.
        /// </summary>
        class CountObserver : DataSetObserver
        {
            readonly Action _changed;

            public CountObserver(Action changed)
            {
                _changed = changed;
            }

            public override void OnChanged()
            {
                base.OnChanged();
                _changed();
            }
        }
    }
}
