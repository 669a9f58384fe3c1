/*
 * Shows a calendar list of community events with pull-to-refresh, endless scrolling and an
 * optional help header that can expand and collapse. Setup is lazy. OnCreateView only inflates the
 * layout. fetchData wires the list, adapter, footer, refresher and API event subscriptions once
 * the page is visible, either right away in OnCreateView or later from the UserVisibleHint setter.
 * CallOnResume attaches the refresh, load-more and tab-change handlers and CalOnPause detaches
 * them, and the lifecycle overrides and the visibility setter call the pair as the page shows and
 * hides. OnDestroyView removes the API subscriptions and drops the adapter, with the flags
 * isFirst, isViewShown and isFirstResumeTime choosing which path runs.
 */
using System;

using Android.OS;
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Widget;
using Android.Views;
using Solderel.Core;
using ZXing;
using Org.Json;
using ZXing.Mobile;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Content.Res;
using Solderel.Core.Entities;
using Android.Views.InputMethods;
using Android.Net;
using AndroidX.AppCompat.Widget;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.App;
using Android.Text;
using Android.Util;
using Android.Text.Style;
using Android.Text.Method;
using Android.Text.Util;
using Solderel.Core.Entities.Download;
using ColorPickerLibrary.colorPicker;
using Java.Util;
using Plugin.CurrentActivity;
using Android.Locations;
using Firebase.Analytics;
using MPAndroidChart.Charts;
using MPAndroidChart;
using Solderel.Core.Entities.SwipeUpdate;
using Xamarin.Auth.Presenters;
using static Xamarin.Auth.Presenters.XamarinFormsGoogleSignInPresenter;
using Path = System.IO.Path;

namespace Solderel.Android
{
    /// <summary>
    /// Fragment page whose views and handlers are set up in fetchData and whose handler attachment
    /// follows page visibility as well as the fragment lifecycle.
    /// </summary>
    public class CalendarActivity : BaseFragment 
    { 
        #region Events
        /// <summary>
        /// Null until fetchData runs. OnStop hides it and OnStart shows it again.
        /// </summary>
        ListView CalendarListView;
        CommunitiesEventsNewAdapter communityAdapter;
        SwipeRefreshLayout refresher;
        /// <summary>
        /// Guards HandleRefresh against overlapping loads. It is set before the await and cleared
        /// after it or in the catch.
        /// </summary>
        bool refreshInProgress;

        /// <summary>
        /// Footer row inflated from Communities_Footer. A refresh with a non-null sender hides it,
        /// and every refresh that completes shows it again.
        /// </summary>
        ViewGroup footer;
        /// <summary>
        /// Its LoadMore event drives ScrollListener_LoadMore, and its loading flag is reset to
        /// false at setup and at the start of each refresh.
        /// </summary>
        EndlessScrollListener scroller;
        #endregion
        /// <summary>
        /// Analytics instance, fetched again in OnCreateView and in every CallOnResume.
        /// </summary>
        protected Solderel.Core.SolderelMixpanel Mixpanel { get; set; }
        /// <summary>
        /// Builds a new page and stores the tab position in its arguments under Util.ARG_POSITION.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment newInstance(int position)
        {
            CalendarActivity fragment = new CalendarActivity();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
        #region Oncreate
        /// <summary>
        /// Resets the lifecycle flags, then loads right away only if the page is already visible
        /// when inflated. isViewShown has just been cleared, so the check depends only on
        /// UserVisibleHint, and a hidden page is set up later by the UserVisibleHint setter.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                isFirst = true;
                isViewShown = false;
                isFirstResumeTime = true;
                Mixpanel = SolderelMixpanel.GetInstance(Activity);
                Util.SetMixpanelPeople(Mixpanel);
                // Inflated with no parent container. The returned view becomes the fragment's
                // View.
                MainView = inflater.Inflate(Resource.Layout.activity_calendar, null);
                if (!isViewShown && UserVisibleHint)
                {
                    fetchData();
                    // The first OnResume after creation only clears isFirstResumeTime, so this
                    // call attaches the handlers in its place.
                    CallOnResume();
                }
                
                return MainView;
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnCreateView", e);

            }
            // Reached only after a logged exception. MainView is still null here if inflation
            // itself threw.
            return MainView;
        }
        /// <summary>
        /// Clears isFirst first, so the UserVisibleHint setter will not run setup again even if a
        /// later step throws.
        /// </summary>
        void fetchData()
        {
            try
            {
                isFirst = false;
                CalendarListView = FindViewById<ListView>(Resource.Id.listViewCalendar);
                CalendarListView.SetFooterDividersEnabled(false);
                //Subpar Change Request Start 
                if (Validations.CanAddHeaderViewInCalendar())
                {
                    AddHeaderView();
                }
                //Subpar Change Request End

                communityAdapter = new CommunitiesEventsNewAdapter(Activity);
                CalendarListView.Adapter = communityAdapter;

                // Inflated with attachToRoot false so the list's layout params apply;
                // AddFooterView then attaches it as a footer row.
                footer = (ViewGroup)LayoutInflater.From(Activity).Inflate(Resource.Layout.Communities_Footer, CalendarListView, false);
                CalendarListView.AddFooterView(footer);
                scroller = new EndlessScrollListener();
                CalendarListView.SetOnScrollListener(scroller);
                // Starts with no page load marked in progress, so the first scroll to the end can
                // raise LoadMore.
                scroller.loading = false;


                refresher = FindViewById<SwipeRefreshLayout>(Resource.Id.refresher);
                // The four colors cycle in the pull-to-refresh spinner.
                refresher.SetColorScheme(global::Android.Resource.Color.HoloBlueBright,
                            global::Android.Resource.Color.HoloGreenLight,
                            global::Android.Resource.Color.HoloOrangeLight,
                            global::Android.Resource.Color.HoloRedLight);


                // Removing before adding keeps a single subscription if setup runs again on this
                // instance, because removing a handler that is not attached does nothing.
                APIClient.Instance.EventInvitationUpdated -= Instance_EventInvitationUpdated;
                APIClient.Instance.EventInvitationUpdated += Instance_EventInvitationUpdated;

                // The adapter's own handlers are subscribed directly. OnDestroyView unsubscribes
                // them through this same adapter instance, so it must do that before it clears
                // communityAdapter.
                APIClient.Instance.CalendarEventCreatedOrUpdated += communityAdapter.Instance_CalendarEventCreatedOrUpdated;
                APIClient.Instance.EventUpdateInvite += communityAdapter.Instance_EventUpdateInvite;
                APIClient.Instance.CalendarEventDeleted += communityAdapter.Instance_CalendarEventDeleted;

            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "fetchData", e);

            }
        }

        /// <summary>
        /// Reloads events through LoadMoreEvents(true) when an invitation changes. The handler is
        /// async void, so its exceptions are caught and logged here rather than reaching the
        /// caller.
        /// </summary>
        private async void Instance_EventInvitationUpdated()
        {
            try
            {
                if (communityAdapter != null)
                    await communityAdapter.LoadMoreEvents(true);
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "APIClient.Instance.EventInvitationUpdated", e);
            }
        }
        #endregion
        #region Event Handlers

        #region Other Methods
        /// <summary>
        /// A non-null sender with null args shows the spinner and hides the footer but does not
        /// scroll back to the top.
        /// </summary>
        void SlidingTabScrollView_UpdateTabsData(int tab)
        {
            if (tab == 1)   // Calendar
            {
                HandleRefresh("sender", null);
            }
        }

        /// <summary>
        /// Requests the next batch of events when the endless scroller raises LoadMore.
        /// </summary>
        void ScrollListener_LoadMore(object sender, EventArgs e)
        {
            communityAdapter.LoadMoreEvents(false);
        }

        /// <summary>
        /// sender and e choose the extras. A swipe passes the refresher and event args, so it shows
        /// the spinner and scrolls to the first row. The tab change passes ("sender", null), which
        /// gives the spinner but no scroll. A notification launch passes ("sender", new
        /// EventArgs()), which gives both.
        /// </summary>
        async void HandleRefresh(object sender, EventArgs e)
        {
            try
            {

                if (refreshInProgress)
                    return;

                // Clears a pending page-load flag so endless scrolling can fire again against the
                // reloaded list.
                if (scroller != null)
                    scroller.loading = false;

                refreshInProgress = true;

                if (sender != null)
                {
                    refresher.Refreshing = true;
                    footer.Visibility = ViewStates.Invisible;
                }

                if (communityAdapter != null)
                    await communityAdapter.LoadDataAsync();

                // The flag is reset after the await. If the load throws, the catch resets it.
                refreshInProgress = false;
                // Shown again even when the spinner branch above did not hide it.
                footer.Visibility = ViewStates.Visible;

                if (refresher != null)
                    refresher.Refreshing = false;

                if (e != null)
                {
                    // Row 0 is the help header when one was added, so this returns to the very top
                    // of the list.
                    CalendarListView.SetSelection(0);
                }
            }
            catch (Exception oEx)
            {
                // Clears the flag and spinner so a failed load does not block the next refresh.
                refreshInProgress = false;
                if (refresher != null)
                    refresher.Refreshing = false;
                Comman.MintException("CalendarActivity", "HandleRefresh", oEx);

            }
        }

        #endregion
        /// <summary>
        /// Detaches the three handlers attached in CallOnResume. C# events call a handler once per
        /// +=, so each CallOnResume must be matched by one call here. If fetchData never ran,
        /// refresher is null and the exception is logged by the catch.
        /// </summary>
        public void CalOnPause()
        {
            try
            {


                refresher.Refresh -= HandleRefresh;
                scroller.LoadMore -= ScrollListener_LoadMore;
                SlidingTabScrollView.UpdateTabsData -= SlidingTabScrollView_UpdateTabsData;
                
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnPause", e);

            }
        }

        /// <summary>
        /// Attaches the refresh, load-more and tab-change handlers, logs the calendar view to
        /// analytics and clears pending event notifications. If the hosting intent came from a
        /// notification, it also forces a refresh that scrolls to the top.
        /// </summary>
        public void CallOnResume()
        {
            try
            {
                Comman.GetCurrentTimeStamp("CalendarActivity  : CallOnResume : strat");

                refresher.Refresh += HandleRefresh;

                scroller.LoadMore += ScrollListener_LoadMore;
                SlidingTabScrollView.UpdateTabsData += SlidingTabScrollView_UpdateTabsData;
                Mixpanel = SolderelMixpanel.GetInstance(Activity);
                if (Mixpanel != null)
                    Mixpanel.Track(MixpanelEvents.MAINPANEL_CALENDAR_VIEW, new JSONObject());
                Util.ClearNotification(NotificationType.Event, Activity);
                // The extra is read but not cleared here, so every CallOnResume in an activity
                // started from a notification triggers this refresh.
                if (Activity.Intent.GetBooleanExtra("IsNotification", false))
                {
                    HandleRefresh("sender", new EventArgs());
                }

                // Runs only after setup has created the adapter.
                if (communityAdapter != null)
                    Util.IsDemo = false;

                
                // Clears the date selection held by the hosting MainActivity each time the
                // calendar is shown.
                if (Activity is MainActivity)
                    (Activity as MainActivity).strSelectedDate = string.Empty;

                Comman.GetCurrentTimeStamp("CalendarActivity  : CallOnResume : end");

            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnResume", e);

            }
        }

        /// <summary>
        /// Reattaches handlers and reloads quietly with LoadDataAsync(false) on later resumes of a
        /// visible, live page. When any check fails, the resume is only used to clear
        /// isFirstResumeTime, which is how the first resume after creation is skipped.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                if (View != null && !isFirstResumeTime && UserVisibleHint && !Activity.IsFinishing)
                {
                    CallOnResume();
                    if (communityAdapter != null)
                        communityAdapter.LoadDataAsync(false);
                }
                else
                    isFirstResumeTime = false;
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnResume22", e);
            }

        }

        /// <summary>
        /// Detaches handlers only when the page is visible, which mirrors the condition OnResume
        /// uses to attach them.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (View != null && UserVisibleHint)
                {
                    CalOnPause();
                }
                    
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnPause11", e);

            }
        }
        /// <summary>
        /// True until fetchData starts. The UserVisibleHint setter uses it to run setup once.
        /// </summary>
        private bool isFirst;
        /// <summary>
        /// Set by the UserVisibleHint setter when it is the one that runs setup.
        /// </summary>
        bool isViewShown;
        /// <summary>
        /// True from creation until the first OnResume, which clears it instead of attaching
        /// handlers.
        /// </summary>
        bool isFirstResumeTime;
        /// <summary>
        /// Opens CalendarEventActivity with a right-in, left-out slide transition.
        /// </summary>
        public void CalendarListViewHandleClick(object sender, EventArgs e)
        {
            try
            {
                Intent Calendar_intent = new Intent(Activity, typeof(CalendarEventActivity));
                StartActivity(Calendar_intent);
                OverridePendingTransition(Resource.Animation.right_in, Resource.Animation.left_out);
            }
            catch (Exception ee)
            {
                Comman.MintException("CalendarActivity", "CalendarListViewHandleClick", ee);
            }
        }

        //Subpar Change Request Start
        void AddHeaderView()
        {
            try
            {
                // Inflated with attachToRoot false and added as a list header. The layout shows a
                // short text with a "Learn more..." link and a hidden expanded section that has a
                // "Collapse" link.
                View _CalendarHeader = LayoutInflater.From(Activity).Inflate(Resource.Layout.CalendarHeader, CalendarListView, false);
                CalendarListView.AddHeaderView(_CalendarHeader);

                var _btnCalendarHelpClose = _CalendarHeader.FindViewById<ImageView>(Resource.Id.btnCalendarHelpColse);
                var _txtCalendarHeaderExpandsNormal = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsNormal);
                var _llCalendarExpands = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llCalendarExpands);
                var _txtCalendarHeaderExpandsLearnMore = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsLearnMore);
                var _txtCalendarHeaderExpandsBringing = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsBringing);
                var _txtCalendarHeaderExpandsScheduled = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsScheduled);
                var _txtCalendarHeaderExpandsScheduled_li1 = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsScheduled_li1);
                var _txtCalendarHeaderExpandsSignUp = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsSignUp);
                var _llCalendarExpandsSignUpLi = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llCalendarExpandsSignUpLi);
                var _llCalendarExpandsNormalLi = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llCalendarExpandsNormalLi);
                var _txtCalendarHeaderExpandsNormal_li1 = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsNormal_li1);

                // Scales the header text by screen density. Density 1.5 gives 12sp, while
                // densities of 1.0 or 2.0 fall to the else branch and get 14sp.
                if ((Resources.DisplayMetrics.Density > 1) && (Resources.DisplayMetrics.Density <= 1.5))
                {
                    _txtCalendarHeaderExpandsNormal.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsLearnMore.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsBringing.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsScheduled.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsScheduled_li1.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsSignUp.SetTextSize(ComplexUnitType.Sp, 12);
                    _txtCalendarHeaderExpandsNormal_li1.SetTextSize(ComplexUnitType.Sp, 12);
                }
                else 
                {
                    _txtCalendarHeaderExpandsNormal.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsLearnMore.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsBringing.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsScheduled.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsScheduled_li1.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsSignUp.SetTextSize(ComplexUnitType.Sp, 14);
                    _txtCalendarHeaderExpandsNormal_li1.SetTextSize(ComplexUnitType.Sp, 14);
                }
                // This row stays hidden in every case. The expanded section and the sign-up row
                // are toggled separately below.
                _llCalendarExpandsNormalLi.Visibility = ViewStates.Gone;

                // Removes the header from the list for this view and asks the server to stop
                // showing the tooltip. The returned task is not awaited.
                _btnCalendarHelpClose.Click += (object sender, EventArgs e) =>
                {
                    CalendarListView.RemoveHeaderView(_CalendarHeader);
                    APIClient.Instance.HideCalendarTooltipAsync();
                };


                // Reused by the three span sections below. Each section recomputes them from its
                // own string resource.
                int start = 0;
                SpannableString objSSDots = null;
                int stringlength = 0;

                //***********************************
                //Setup - Create Span for Normal text

                start = Resources.GetString(Resource.String.subpar_calendar_setup).IndexOf("Learn more...");
                // If the localized string lacks the phrase, start is -1 and SetSpan throws. The
                // catch then logs it and the rest of the header setup is skipped.
                objSSDots = new SpannableString(Resources.GetString(Resource.String.subpar_calendar_setup));

                URLSpanNoUnderline clickableSpanlink = new URLSpanNoUnderline();
                // Swaps the short text for the expanded section. The header row's height changes,
                // so the list is redrawn afterwards.
                clickableSpanlink.Click += delegate (View view)
                {
                    _txtCalendarHeaderExpandsNormal.Visibility = ViewStates.Gone;
                    _llCalendarExpands.Visibility = ViewStates.Visible;

                    Action objAction = null;
                    // A zero-delay post runs the redraw on the main looper after the click
                    // handling returns. The action then removes any further copies of itself from
                    // the handler.
                    global::Android.OS.Handler objHandler = new global::Android.OS.Handler();
                    objAction = new Action(() =>
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            // InvalidateViews makes the list redraw its rows, so the resized
                            // header is laid out again.
                            CalendarListView.InvalidateViews();
                        });
                        objHandler.RemoveCallbacks(objAction);
                    });
                    objHandler.PostDelayed(objAction, 0);


                };
                // "Learn more..." is 13 characters, so the span covers exactly that phrase from
                // start.
                stringlength = "Learn more...".Length;
                // ExclusiveExclusive keeps text inserted at either edge of the phrase out of the
                // span.
                objSSDots.SetSpan(clickableSpanlink, start, start + stringlength, SpanTypes.ExclusiveExclusive);

                // set the span text to textview   
                _txtCalendarHeaderExpandsNormal.TextFormatted = objSSDots;
                // Spans only receive taps when the TextView uses LinkMovementMethod.
                _txtCalendarHeaderExpandsNormal.MovementMethod = LinkMovementMethod.Instance;


                //***********************************

                //***********************************

                start = Resources.GetString(Resource.String.subpar_calendar_setup_collapse).IndexOf("Collapse");
                // Same approach as above, mirrored. "Collapse" restores the short text and hides
                // the expanded section.
                objSSDots = new SpannableString(Resources.GetString(Resource.String.subpar_calendar_setup_collapse));

                URLSpanNoUnderline clickableSpanlink2 = new URLSpanNoUnderline();
                clickableSpanlink2.Click += delegate (View view)
                {
                    _txtCalendarHeaderExpandsNormal.Visibility = ViewStates.Visible;
                    _llCalendarExpands.Visibility = ViewStates.Gone;

                    Action objAction = null;
                    global::Android.OS.Handler objHandler = new global::Android.OS.Handler();
                    objAction = new Action(() =>
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            CalendarListView.InvalidateViews();
                        });
                        objHandler.RemoveCallbacks(objAction);
                    });
                    // Same zero-delay redraw as the expand link.
                    objHandler.PostDelayed(objAction, 0);


                };
                // "Collapse" is 8 characters.
                stringlength = "Collapse".Length;
                objSSDots.SetSpan(clickableSpanlink2, start, start + stringlength, SpanTypes.ExclusiveExclusive);

                // set the span text to textview   
                _txtCalendarHeaderExpandsLearnMore.TextFormatted = objSSDots;
                _txtCalendarHeaderExpandsLearnMore.MovementMethod = LinkMovementMethod.Instance;


                //***********************************


                _txtCalendarHeaderExpandsBringing.Text = Resources.GetString(Resource.String.subpar_calendar_setup_title_bringing);
                _txtCalendarHeaderExpandsScheduled.Text = Resources.GetString(Resource.String.subpar_calendar_setup_title_schedule);
                _txtCalendarHeaderExpandsScheduled_li1.Text = Resources.GetString(Resource.String.subpar_calendar_setup_title_sign_up);



                //***********************************

                start = Resources.GetString(Resource.String.subpar_calendar_setup_title_sign_up_desc).IndexOf("sign up to volunteer");
                objSSDots = new SpannableString(Resources.GetString(Resource.String.subpar_calendar_setup_title_sign_up_desc));

                // A plain URLSpan opens its link through the system when tapped, unlike the two
                // local click spans above.
                URLSpan clickableSpanlink3 = new URLSpan("https://helpdesk.example/support/solutions/articles/62000080413-signing-up-to-be-a-volunteer");
                // The literal here is 20 characters, the same length as the phrase searched for
                // above.
                stringlength = "sing up to volunteer".Length;
                objSSDots.SetSpan(clickableSpanlink3, start, start + stringlength, SpanTypes.ExclusiveExclusive);

                // set the span text to textview   
                _txtCalendarHeaderExpandsSignUp.TextFormatted = objSSDots;
                // Needed so the link span receives taps.
                _txtCalendarHeaderExpandsSignUp.MovementMethod = LinkMovementMethod.Instance;


                //***********************************

                if (Validations.UserIsTeacher())
                {
                    _llCalendarExpandsSignUpLi.Visibility = ViewStates.Gone;

                    _txtCalendarHeaderExpandsBringing.Text = Resources.GetString(Resource.String.subpar_calendar_setup_title_bringing_teacher);
                }
                else if (Validations.UserIsParent())
                {
                    _llCalendarExpandsSignUpLi.Visibility = ViewStates.Visible;

                    _txtCalendarHeaderExpandsBringing.Text = Resources.GetString(Resource.String.subpar_calendar_setup_title_bringing_parent);
                }

            }
            catch (Exception objException)
            {
                Comman.MintException("CalendarActivity", "AddHeaderView", objException);
            }
        }
        //Subpar Change Request End

        #endregion
        public override void OnStop()
        {
            // Hides the list while stopped. OnStart shows it again, and both skip the step if
            // setup has not created the list.
            try
            {
                base.OnStop();
                if (CalendarListView != null)
                    CalendarListView.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnStop", e);

            }
        }
        public override void OnStart()
        {
            try
            {
                base.OnStart();
                if (CalendarListView != null)
                    CalendarListView.Visibility = ViewStates.Visible;
                
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnStop", e);

            }
        }
        /// <summary>
        /// Unsubscribes through the same adapter instance that fetchData subscribed, then drops it.
        /// A recreated view gets a new adapter only if fetchData runs again.
        /// </summary>
        public override void OnDestroyView()
        {
            try
            {
                base.OnDestroyView();
                if (communityAdapter != null)
                {
                    APIClient.Instance.CalendarEventCreatedOrUpdated -= communityAdapter.Instance_CalendarEventCreatedOrUpdated;
                    APIClient.Instance.EventUpdateInvite -= communityAdapter.Instance_EventUpdateInvite;
                    APIClient.Instance.CalendarEventDeleted -= communityAdapter.Instance_CalendarEventDeleted;
                }
                APIClient.Instance.EventInvitationUpdated -= Instance_EventInvitationUpdated;
                if (scroller != null)
                    scroller.LoadMore -= ScrollListener_LoadMore;
                communityAdapter = null;
            }
            catch (Exception e)
            {
                Comman.MintException("CalendarActivity", "OnDestroyView", e);

            }
        }

        /// <summary>
        /// Pager visibility hook. Becoming visible with a view runs setup on first show and then
        /// attaches handlers, and becoming hidden detaches them. If the view does not exist yet,
        /// nothing happens, and OnCreateView handles the load instead.
        /// </summary>
        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                try
                {
                    base.UserVisibleHint = value;
                    if (UserVisibleHint && View != null)
                    {
                        // isFirst is true only before fetchData has run, so setup happens once per
                        // instance.
                        if (View != null && isFirst)
                        {
                            isViewShown = true;
                            fetchData();
                        }
                        else
                        {
                            isViewShown = false;
                        }
                        // Runs on every show, including the first after setup, so each show must
                        // be matched by a hide or pause that calls CalOnPause.
                        CallOnResume();

                    }
                    else
                    {

                        try
                        {
                            if (View != null)
                            {
                                // Its own try keeps a failure in detaching from reaching the outer
                                // handler; both log through Comman.MintException.
                                CalOnPause();
                            }
                        }
                        catch (Exception oEx)
                        {
                            Comman.MintException("CalendarActivity", "UserVisibleHint ->OnPause", oEx);
                        }
                    }
                }
                catch (Exception oEx)
                {
                    Comman.MintException("CalendarActivity", "UserVisibleHint", oEx);
                }
            }
        }
    }
}
