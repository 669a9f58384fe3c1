/*
 * Lists the user's discarded posts. OnCreate builds a RequireYourReviewAdapter in discarded mode
 * around a HomeNewAdpter flagged as coming from deleted submissions, then binds it to the single
 * list view.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The posts and work submissions the user deleted in review.
    /// </summary>
    [Activity(Label = "Deleted submissions", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeletedSubmissionsActivity : BaseSolderelActivity
    {
        RequireYourReviewAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate sits outside the try, so only the layout and adapter setup are guarded
            // by the catch below.
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.DeletedSubmissionsLayout);
                adapter = new RequireYourReviewAdapter(this, new HomeNewAdpter(this, fromDeleteSubmission: true), Comman.Profile.ProfileId, Util.IsDemo, null, isDiscardedPosts: true);
                FindViewById<ListView>(Resource.Id.lvDeletedPosts).Adapter = adapter;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
