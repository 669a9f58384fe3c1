/*
 * Lists the posts waiting for the user's review in a ListView. The list's header shows a count of
 * deleted submissions, and its footer carries help text with a link. OnCreate builds the header
 * and footer first. It then wraps a HomeNewAdpter in RequireYourReviewAdapter, which receives the
 * footer view, and hooks that adapter to the delete, update and translate events of the APIClient
 * singleton. The header count is refreshed through the singleton's PostScheduledHeaderView event.
 * OnResume reloads the list from the database when the singleton's EventUpdatePostData flag is
 * set. Every handler added to the singleton is removed again in OnDestroy.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Shows the posts that require review
    /// </summary>
    [Activity(Label = "Require Your Review Screen", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/ThemeAppCompatCustomToolbar")]
    public class RequireYourReviewActivity : BaseSolderelActivity
    {
        /// <summary>
        /// Assigned by AddFooterView. It must be set before the adapter is built, because OnCreate
        /// hands it to the RequireYourReviewAdapter constructor.
        /// </summary>
        public View _footerview;
        private TextView txtHeading;

        private ListView lvPostScheduled;

        private LinearLayout llback, lnrScheduledHeaderView;

        /// <summary>
        /// Set in OnCreate and cleared to null in OnDestroy after its APIClient handlers are
        /// removed. OnResume checks for null before using it.
        /// </summary>
        public RequireYourReviewAdapter adapter;

        /// <summary>
        /// Copied from Util.IsDemo once in OnCreate and passed to the adapter, so later changes to
        /// Util.IsDemo are not seen by this screen.
        /// </summary>
        private bool isDemo;
        private View postScheduledHeaderView;
        private TextView txtReviewHeaderView;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.RequireYourReviewActivity);

                isDemo = Util.IsDemo;

                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                lvPostScheduled = (ListView)FindViewById(Resource.Id.lvPostScheduled);
                txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);

                var SaveTextView = FindViewById<TextView>(Resource.Id.txtsave);
                SaveTextView.Visibility = ViewStates.Gone;
                txtHeading.Text = "Requires Your Review";


                // Id starts as the current profile's id and is replaced by the GroupId extra
                // whenever that extra is present and not blank. With no profile and no extra, it
                // stays empty.
                string Id = string.Empty;

                if (Comman.Profile != null)
                {
                    Id = Comman.Profile.ProfileId;
                }

                if (!string.IsNullOrWhiteSpace(Intent.GetStringExtra("GroupId") ?? string.Empty))
                {
                    Id = Intent.GetStringExtra("GroupId") ?? Comman.Profile.ProfileId;
                }


                // Inflating with the list as parent but attachToRoot false gives the header the
                // list's layout parameters without adding it as a child. AddHeaderView then places
                // it above the rows.
                lnrScheduledHeaderView = (LinearLayout)LayoutInflater.From(this)
                        .Inflate(Resource.Layout.ScheduledPostHeaderView, lvPostScheduled,
                                               false);

                lvPostScheduled.AddHeaderView(lnrScheduledHeaderView);

                // Header and footer are added before the adapter is set, which ListView requires
                // on older Android versions. AddFooterView must also run before the adapter
                // constructor below reads _footerview.
                GenerateDeletedHeaderView();
                AddFooterView();

                // HomeNewAdpter is created in review mode and wrapped by RequireYourReviewAdapter,
                // which also receives the resolved Id, the demo flag and the footer.
                var listhomenewadapter = new HomeNewAdpter(this,
                                                     false,
                                                     fromReview: true
                                                     );

                adapter = new RequireYourReviewAdapter(this, listhomenewadapter, Id, isDemo, _footerview);

                lvPostScheduled.Adapter = adapter;

                if (adapter != null)
                {
                    // These subscriptions on the singleton keep the adapter reachable from it.
                    // OnDestroy removes the same three.
                    APIClient.Instance.DeletePost += adapter.Instance_DeletePost;
                    APIClient.Instance.UpdatePostData += adapter.Instance_UpdatePostData;
                    APIClient.Instance.UpdateTranslatePost += adapter.Instance_UpdateTranslatePost;
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "OnCreate", ex);
            }
        }



        /// <summary>
        /// Nests the deleted-submissions header inside the scheduled-post header and hides its
        /// discarded-posts text and arrow. It then shows an underlined count, for example "3
        /// deleted" when Comman.GetDiscardedPostsCount returns 3. The view starts visible even at a
        /// count of 0, since only setPostScheduledHeaderViewText switches it to Gone.
        /// </summary>
        private void GenerateDeletedHeaderView()
        {
            try
            {
                postScheduledHeaderView = LayoutInflater.Inflate(Resource.Layout.DeletedSubmissionsHeaderView, null);
                lnrScheduledHeaderView.AddView(postScheduledHeaderView);
                var txtDiscardedPosts = postScheduledHeaderView.FindViewById<TextView>(Resource.Id.txtDiscardedPosts);
                txtDiscardedPosts.Visibility = ViewStates.Gone;
                txtReviewHeaderView = postScheduledHeaderView.FindViewById<TextView>(Resource.Id.txtDeletedPosts);
                var frlt_ShowRightArrow = postScheduledHeaderView.FindViewById<LinearLayout>(Resource.Id.frlt_ShowRightArrow);
                frlt_ShowRightArrow.Visibility = ViewStates.Gone;
                // This handler is removed in OnDestroy, so the singleton does not keep a
                // reference to this activity after it is destroyed.
                APIClient.Instance.PostScheduledHeaderView += setPostScheduledHeaderViewText;
                var deletedCount = string.Format("{0} deleted", Comman.GetDiscardedPostsCount());
                Util.SetUnderLineInText(txtReviewHeaderView, deletedCount);

                // The count is read again on each tap, so the deleted-submissions screen opens
                // only while at least one discarded post exists. At 0, a tap does nothing.
                txtReviewHeaderView.Click += (sender, e) =>
                {
                    try
                    {
                        if (Comman.GetDiscardedPostsCount() > 0)
                        {
                            Intent intent = new Intent(this, typeof(DeletedSubmissionsActivity));
                            StartActivity(intent);
                            OverridePendingTransition(Resource.Animation.enter, Resource.Animation.slide_out);//Exit
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(nameof(RequireYourReviewActivity), "txtReviewHeaderView", ex);
                    }
                };
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "GenerateDeletedHeaderView", ex);
            }
        }

        /// <summary>
        /// Raised through APIClient.Instance.PostScheduledHeaderView. The work is posted to the UI
        /// thread because view changes must happen there, and it is skipped once the activity is
        /// finishing. A count above 0 shows the header with fresh text, while 0 hides the whole
        /// nested header.
        /// </summary>
        private void setPostScheduledHeaderViewText()
        {
            try
            {
                if (!IsFinishing)
                {
                    this.RunOnUiThread(() =>
                    {
                        if (Comman.GetDiscardedPostsCount() > 0)
                        {
                            postScheduledHeaderView.Visibility = ViewStates.Visible;
                            var deletedCount = string.Format("{0} deleted", Comman.GetDiscardedPostsCount());
                            Util.SetUnderLineInText(txtReviewHeaderView, deletedCount);
                        }
                        else
                        {
                            postScheduledHeaderView.Visibility = ViewStates.Gone;
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "setPostScheduledHeaderViewText", ex);
            }
        }


        /// <summary>
        /// Inflates the footer, attaches it to the list and fills its heading and four lines from
        /// string resources. It then turns the words Click here in the last line into a link. The
        /// rlt_ParentView container inside the footer is set to Gone here, so the filled text stays
        /// hidden while it is Gone.
        /// </summary>
        public void AddFooterView()
        {
            try
            {
                _footerview = LayoutInflater.From(this).Inflate(Resource.Layout.SolderelDemoClass_Footer, null, false);
                lvPostScheduled.AddFooterView(_footerview);

                var Txt_bottomheading = _footerview.FindViewById<TextView>(Resource.Id.Txt_bottomheading);
                var txtBottom1 = _footerview.FindViewById<TextView>(Resource.Id.txtBottom1);
                var txtBottom2 = _footerview.FindViewById<TextView>(Resource.Id.txtBottom2);
                var txtBottom3 = _footerview.FindViewById<TextView>(Resource.Id.txtBottom3);
                var txtBottomLast = _footerview.FindViewById<TextView>(Resource.Id.txtBottomLast);

                var rlt_ParentView = _footerview.FindViewById<LinearLayout>(Resource.Id.rlt_ParentView);
                rlt_ParentView.Visibility = ViewStates.Gone;

                Txt_bottomheading.Text = this.Resources.GetString(Resource.String.SolderelDemoClass_Heading);
                txtBottom1.Text = this.Resources.GetString(Resource.String.SolderelDemoClass_Line1);
                txtBottom2.Text = this.Resources.GetString(Resource.String.SolderelDemoClass_Line2);
                txtBottom3.Text = this.Resources.GetString(Resource.String.SolderelDemoClass_Line3);
                txtBottomLast.Text = this.Resources.GetString(Resource.String.SolderelDemoClass_Line4);

                using (var ss = new SpannableString(this.Resources.GetString(Resource.String.SolderelDemoClass_Line4)))
                {
                    // IndexOf returns -1 when the resource text lacks Click here. SetSpan would
                    // then get a negative start and throw, which the catch below logs, leaving the
                    // last line as the plain text set above.
                    var clickHereStart = this.Resources.GetString(Resource.String.SolderelDemoClass_Line4).IndexOf("Click here");
                    var clickableSpan = new MyClickableSpan();
                    clickableSpan.Click += (widget) =>
                    {
                    };

                    // The span covers exactly the Click here characters, for example indexes 20 to
                    // 30 when the phrase starts at 20. ExclusiveExclusive keeps text inserted at
                    // either edge out of the link.
                    ss.SetSpan(new URLSpan("https://help.example/support/solutions/articles/62000077610-how-to-review-student-work-\n\t"), clickHereStart, clickHereStart + "Click here".Length, SpanTypes.ExclusiveExclusive);
                    txtBottomLast.TextFormatted = ss;
                    // LinkMovementMethod routes taps on the TextView to the URLSpan; without it,
                    // the link is drawn but does not respond.
                    txtBottomLast.MovementMethod = new LinkMovementMethod();
                }

            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "AddFooterView", ex);
            }
        }

        private void Llback_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// The back handler is attached here and detached in OnPause, so each resume adds exactly
        /// one subscription.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                llback.Click += Llback_Click;
                if (APIClient.Instance.EventUpdatePostData && adapter != null)
                {
                    // The flag is cleared before reloading so that a pending update is consumed
                    // once. The adapter then refetches its posts from the database and redraws the
                    // list.
                    APIClient.Instance.EventUpdatePostData = false;
                    try
                    {
                        // OnResume already runs on the UI thread, where RunOnUiThread executes the
                        // action at once instead of queueing it.
                        this.RunOnUiThread(() =>
                        {
                            adapter.GetPostDataFromDB();
                            adapter.NotifyDataSetChanged();
                        });
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(nameof(RequireYourReviewActivity), "APIClient.Instance.EventUpdatePostData ", ex);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "OnResume", ex);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                llback.Click -= Llback_Click;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "OnPause", ex);
            }
        }

        /// <summary>
        /// Finishes without calling the base method and plays the enter/slide_out transition in
        /// place of the default one.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                this.Finish();
                OverridePendingTransition(Resource.Animation.enter, Resource.Animation.slide_out);//Exit
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "OnBackPressed", ex);
            }
        }

        /// <summary>
        /// Removes each handler added to the APIClient singleton, then drops the adapter. The null
        /// check matters because OnCreate may have failed before the adapter was created.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                APIClient.Instance.PostScheduledHeaderView -= setPostScheduledHeaderViewText;

                if (adapter != null)
                {
                    APIClient.Instance.DeletePost -= adapter.Instance_DeletePost;
                    APIClient.Instance.UpdatePostData -= adapter.Instance_UpdatePostData;
                    APIClient.Instance.UpdateTranslatePost -= adapter.Instance_UpdateTranslatePost;
                }
                adapter = null;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(RequireYourReviewActivity), "OnDestroy", ex);
            }
        }
    }
}
