/*
 * Shows two swipe-refreshable lists on one page: all volunteer requests, and the user's own
 * sign-ups, with an All/My header that switches between them. FetchData does the setup once per
 * created view: it finds the views, adds footers and headers, binds the adapters and subscribes to
 * APIClient and tab-strip events. It runs from OnCreateView if the page is already visible, or
 * later from the UserVisibleHint setter, with isFirst stopping a second run. CallOnResume and
 * CallOnPause attach and detach the swipe and click handlers as visibility and lifecycle change,
 * and OnDestroyView drops the event subscriptions. The host activity picks the branch: a
 * MainActivity host shows everything, while a group host needs a verified group or gets an
 * unverified view.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.SwipeRefreshLayout.Widget;
using Solderel.Core;
using Google.Android.Material.Dialog;
using Org.Json;
using Refractored.Controls;
using System;
using System.Linq;

namespace Solderel.Android
{
	/// <summary>
	/// Volunteer fragment.
	/// </summary>
	public class VolunteerFragment : BaseFragment
	{
		#region Declaration
		/// <summary>
		/// The group identifier.
		/// </summary>
		private string GroupId;

		/// <summary>
		/// The calender identifier.
		/// </summary>
		private string CalenderId;

		/// <summary>
		/// The volunteer list view.
		/// </summary>
		private ListView VolunteerListView;

		/// <summary>
		/// The my sign up list view.
		/// </summary>
		private ListView lstMySignUp;

		/// <summary>
		/// The groups lst.
		/// </summary>
		private Groups currentGroup;

		/// <summary>
		/// The volunteer adapter.
		/// </summary>
		private VolunteerAdapter volunteerAdapter;
		/// <summary>
		/// Backs lstMySignUp and is set only in BindAdapter. It stays null for an unverified group,
		/// and the refresh and event handlers check for null before reloading My Sign-ups.
		/// </summary>
		private MySignUpAdapter mySignUpAdapter;

		/// <summary>
		/// The refresher.
		/// </summary>
		private SwipeRefreshLayout refresher;
		/// <summary>
		/// Wraps the My Sign-ups list. The tab click handlers show it in place of refresher when
		/// the My tab is selected.
		/// </summary>
		private SwipeRefreshLayout refresherMySignUp;

		/// <summary>
		/// The footer.
		/// </summary>
		private ViewGroup footer;

		/// <summary>
		/// The refresh in progress.
		/// </summary>
		private bool refreshInProgress;

		/// <summary>
		/// The header count.
		/// </summary>
		private int HeaderCount;
		/// <summary>
		/// Used only to hold the unverified-group view as a list header. It is hidden on a
		/// MainActivity host and shown by GroupSignupData for an unverified group.
		/// </summary>
		private ListView llUnverified;
		/// <summary>
		/// Bound in AddHeaderViewSignUp to the labels of the switcher copy on the All list. The tab
		/// click handlers set these two labels' fonts.
		/// </summary>
		private TextView txtMySignup;
		private TextView txtAllSignup;
		/// <summary>
		/// isFirst is true until FetchData runs, so the visibility setter loads data just once per
		/// created view. isFirstResumeTime lets the first OnResume after creation skip
		/// CallOnResume, since OnCreateView or the setter has already called it.
		/// </summary>
		private bool isFirst;
		private bool isViewShown;
		private bool isFirstResumeTime;

		/// <summary>
		/// Gets or sets the mixpanel.
		/// </summary>
		/// <value>The mixpanel.</value>
		protected SolderelMixpanel Mixpanel { get; set; }
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="VolunteerFragment"/> class.
		/// </summary>
		public VolunteerFragment()
		{
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is all sign up.
		/// 
		/// </summary>
		/// <value><c>true</c> if this instance is all sign up; otherwise, <c>false</c>.</value>
		public bool isAllSignUp = true;

		/// <summary>
		/// Returns New Fragment classic Instance 
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="position">position.</param>
		public static Fragment newInstance(int position)
		{
			// The position goes into the arguments Bundle rather than a field, because Android
			// keeps a fragment's arguments when it re-creates the fragment.
			VolunteerFragment fragment = new VolunteerFragment();
			Bundle args = new Bundle();
			args.PutInt(Util.ARG_POSITION, position);
			fragment.Arguments = args;
			return fragment;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Ons the create view.
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			try
			{
				// The flags are reset each time the view is created, so a re-created view runs
				// FetchData again and skips the next first OnResume.
				this.isFirst = true;
				this.isViewShown = false;
				this.isFirstResumeTime = true;
				// MainView is kept on the base class. FetchData looks up its lists and refresh
				// layouts through it.
				MainView = inflater.Inflate(Resource.Layout.volunteerlist, null);
				Mixpanel = SolderelMixpanel.GetInstance(global::Android.App.Application.Context);
				Util.SetMixpanelPeople(Mixpanel);
				// isViewShown was just set to false, so only the visibility hint decides. A page
				// that is already visible loads and wires its handlers now. A hidden page waits
				// for the UserVisibleHint setter to do it when it becomes visible.
				if (!this.isViewShown && this.UserVisibleHint)
				{
					FetchData();
					CallOnResume();
				}

			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed, so the inflated MainView is still
				// returned.
				Comman.MintException(Class.SimpleName, "OnCreateView", ex);
			}
			return MainView;
		}

		private void FetchData()
		{
			try
			{
				// Cleared first, so the visibility setter does not call FetchData again even if a
				// later step throws.
				isFirst = false;
				// When there is no GroupId extra, currentGroup and CalenderId stay unset. CalenderId
				// is then null in the sign-up requests below.
				GroupId = Activity.Intent.GetStringExtra("GroupId") ?? string.Empty;
				if (!string.IsNullOrEmpty(GroupId))
				{
					currentGroup = Validations.GroupsGetGroupDataFromGroupId(GroupId, Activity.Intent);
					CalenderId = currentGroup.CalendarId;
				}

				// Restores the All/My choice kept on the host activity, which SetIsAllSignup
				// writes, so a re-created fragment reopens on the same tab.
				if (Activity is MainActivity)
				{
					isAllSignUp = (Activity as MainActivity).isAllSignUp;
				}
				else if (Activity is GroupMainActivity)
				{
					isAllSignUp = (Activity as GroupMainActivity).isAllSignUp;
				}

				VolunteerListView = MainView.FindViewById<ListView>(Resource.Id.listVolunteer);
				lstMySignUp = MainView.FindViewById<ListView>(Resource.Id.lstMySignUp);
				llUnverified = FindViewById<ListView>(Resource.Id.llUnverified);
				// Turns off the divider above the footers, so the footer rows are drawn without
				// one.
				VolunteerListView.SetFooterDividersEnabled(false);
				lstMySignUp.SetFooterDividersEnabled(false);
				refresher = MainView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresher);
				refresherMySignUp = MainView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresher1);
				refresher.SetColorScheme(global::Android.Resource.Color.HoloBlueLight, global::Android.Resource.Color.HoloGreenLight, global::Android.Resource.Color.HoloOrangeLight, global::Android.Resource.Color.HoloRedLight);
				refresherMySignUp.SetColorScheme(global::Android.Resource.Color.HoloBlueLight, global::Android.Resource.Color.HoloGreenLight, global::Android.Resource.Color.HoloOrangeLight, global::Android.Resource.Color.HoloRedLight);
				// The footer is inflated against the list for its layout params but not attached,
				// then added as a footer. It is also passed to VolunteerAdapter with refresher,
				// and HandleRefresh hides it when a refresh starts.
				footer = (ViewGroup)LayoutInflater.From(Activity).Inflate(Resource.Layout.listview_footer, VolunteerListView, false);
				VolunteerListView.AddFooterView(footer);
				// A view has one parent, so My Sign-ups gets its own footer, hidden as a refresh
				// leaves the first one.
				var mySignUpFooter = LayoutInflater.From(Activity).Inflate(Resource.Layout.listview_footer, lstMySignUp, false);
				mySignUpFooter.Visibility = ViewStates.Invisible;
				lstMySignUp.AddFooterView(mySignUpFooter);
				// A MainActivity host has no unverified state, so it binds the lists straight
				// away. A group host goes through GroupSignupData, which checks verification
				// first.
				if (isMainActivity())
				{
					llUnverified.Visibility = ViewStates.Gone;
					if (Validations.CanAddHeaderViewInCalendar()
						&& !(Activity is MainActivity))
					{
						AddHeaderView();
					}
					// Adds the empty-state footers to both lists and then binds both adapters.
					LoadRequireData();
				}
				else
				{
					GroupSignupData();
				}

				// Event subscriptions come before the switcher header. The header's PerformClick
				// needs refresher and refresherMySignUp, which were found above.
				BindTabData();
				// Adds the All/My header, raises HeaderCount for the item-click offset, and
				// selects the stored tab.
				AddHeaderViewSignUp();

				// First load of My Sign-ups for CalenderId. The returned task is not awaited, so
				// FetchData returns before the request finishes.
				APIClient.Instance.GetMySignUpAsynk(CalenderId, DateTime.Today, Util.IsDemo);
			}
			catch (Exception ex)
			{
				Comman.MintException(Class.SimpleName, "fetchData", ex);
			}
		}

		/// <summary>
		/// Volunteers the list view item click.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void VolunteerListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				// e.Position counts header rows, so HeaderCount is subtracted. Example: with the
				// help header and the switcher, HeaderCount is 2, so a tap at position 2 opens
				// item 0. A header tap gives a negative value, and a footer tap gives a value at
				// or past Count; both are ignored.
				var actualposition = e.Position - HeaderCount;
				if (actualposition >= 0
					&& (volunteerAdapter.items.Count > actualposition)
					&& volunteerAdapter.items.Count != 0)
				{
					var item = volunteerAdapter.items[actualposition];
					// Rebuilds the entry in the CalendarEntryFeedCollection shape from the adapter
					// item's flat fields, schedule included.
					var calendarEntryFeed = new CalendarEntryFeedCollection
					{
						id = item.VolunteerEntryFeedId,
						title = item.Title,
						tag = item.Tag,
						hasVolunteerTasks = item.HasVolunteerTasks,
						helpCount = item.helpCount,
						itemCount = item.ItemCount,
						totalInstances = item.TotalInstances,
						filledInstances = item.FilledInstances
					};

					Schedule schedule = new Schedule();
					schedule.allDay = item.ScheduleIsAllDay;
					schedule.duration = item.ScheduleDuration;
					schedule.frequency = item.ScheduleFrequency;
					schedule.interval = item.ScheduleInterval;
					schedule.weekOfTheMonth = item.ScheduleWeekOfTheMonth;
					schedule.dayOfTheMonth = item.ScheduleDayOfTheMonth;
					schedule.dayOfTheWeek = item.ScheduleDayOfTheWeek;
					// With no weekday array, daysOfTheWeek keeps its default.
					if (item.ScheduleDaysOfTheWeekArray != null)
					{
						schedule.daysOfTheWeek = item.ScheduleDaysOfTheWeekArray.ToList();
					}
					schedule.occurrences = item.ScheduleOccurrences;
					schedule.endType = item.ScheduleEndType;
					schedule.endDate = item.ScheduleEnddate;
					schedule.start = new Start { date = item.ScheduleStartdate };
					schedule.end = new End { date = item.ScheduleEnddate };
					calendarEntryFeed.schedule = schedule;
					calendarEntryFeed.postId = item.PostId;

					// The entry is handed to the next screen through the static
					// Util.calendarEntryFeed, not the intent, so each click overwrites it.
					Util.calendarEntryFeed = calendarEntryFeed;

					Intent intent = new Intent(Activity, typeof(CalendarEventActivity));
					intent.PutExtra("NextOccurance", item.NextOccurrence);
					intent.PutExtra("CalendarId", item.VolunteerEntryFeedId);
					intent.PutExtra("IsFromVOL", true);
					// Marks the launch as coming from a group host. A MainActivity host sends no
					// such extra.
					if (!isMainActivity())
					{
						intent.PutExtra("GroupActivity", "GroupActivity");
					}
					Activity.StartActivity(intent);
					Util.EnterAnim(Activity);
				}
			}
			catch (Exception _e)
			{
				Comman.MintException("VolunteerActivity", "VolunteerListView.ItemClick", _e);
			}
		}

		/// <summary>
		/// Events the list view refresh.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private async void HandleRefresh(object sender, EventArgs e)
		{
			try
			{
				// Ignores a second refresh while one is awaiting. All the calls come on the UI
				// thread, so a plain bool is enough.
				if (!refreshInProgress)
				{
					// The selected tab decides which list is reloaded.
					if (isAllSignUp)
					{
                        if (footer != null)
                        {
                            footer.Visibility = ViewStates.Invisible;
                        }
							refreshInProgress = true;
						// A swipe passes the refresh layout as sender, and
						// TabScrollView_UpdateTabsData passes a string. Both are non-null, so the
						// spinner is turned on for tab updates too, where no swipe started it.
						if (sender != null && refresher != null)
						{
							refresher.Refreshing = true;
						}

						if (volunteerAdapter != null)
						{
							// A MainActivity host refreshes with an empty calendar id. A group
							// host uses its group's CalendarId. A group host with no loaded group
							// skips the reload but still clears the flag and spinner.
							if (isMainActivity())
							{
								await volunteerAdapter.RefreshData(string.Empty);
							}
							else if (Util.IsActivityNotFinished(Activity) && currentGroup != null)
							{
								await volunteerAdapter.RefreshData(currentGroup.CalendarId);
							}
						}
						// The flag and spinner are reset after the await. If RefreshData throws,
						// the catch resets them.
						refreshInProgress = false;
						if (refresher != null)
						{
							refresher.Refreshing = false;
						}
						// Tab updates pass a null e, so only a real swipe scrolls the list back to
						// the top.
						if (this.VolunteerListView != null && e != null)
						{
							this.VolunteerListView.SetSelection(0);
						}
					}
					else
					{
						// The All list's footer is hidden here as well, even though the My tab is
						// showing.
						if (footer != null)
						{
							footer.Visibility = ViewStates.Invisible;
						}
						refreshInProgress = true;
						if (sender != null && refresherMySignUp != null)
						{
							refresherMySignUp.Refreshing = true;
						}

						if (mySignUpAdapter != null)
						{
							// Reloads by asking APIClient for the sign-ups again; mySignUpAdapter
							// itself is not called here.
							await APIClient.Instance.GetMySignUpAsynk(CalenderId, DateTime.Today, Util.IsDemo);
						}
						refreshInProgress = false;
						if (refresherMySignUp != null)
						{
							refresherMySignUp.Refreshing = false;
						}

						if (lstMySignUp != null && e != null)
						{
							lstMySignUp.SetSelection(0);
						}
					}
				}
			}
			catch (Exception _e)
			{
				// Both spinners are reset, because the failing branch is not known here.
				Comman.MintException(this.Class.SimpleName, "HandleRefresh", _e);
				refreshInProgress = false;
				if (refresher != null)
				{
					refresher.Refreshing = false;
				}
				if (refresherMySignUp != null)
				{
					refresherMySignUp.Refreshing = false;
				}
			}
		}

		/// <summary>
		/// Bind volunteer adapter with data
		/// </summary>
		/// 
		private void BindAdapter()
		{
			try
			{
				// A group host with a loaded group scopes the All list to that group's calendar.
				// Any other case passes an empty calendar id.
				if (Activity is GroupMainActivity && currentGroup != null)
				{
					volunteerAdapter = new VolunteerAdapter(Activity,
					currentGroup.CalendarId, footer, refresher);
					VolunteerListView.Adapter = volunteerAdapter;
				}
				else
				{
					volunteerAdapter = new VolunteerAdapter(Activity,
					string.Empty, footer, refresher);
					VolunteerListView.Adapter = volunteerAdapter;
				}

				// On a MainActivity host, GroupId may be empty and CalenderId null, since
				// FetchData sets them only when a GroupId extra is present.
				mySignUpAdapter = new MySignUpAdapter(Activity, GroupId, CalenderId, true);
				lstMySignUp.Adapter = mySignUpAdapter;
			}
			catch (Exception _e)
			{
				Comman.MintException(Class.SimpleName, "BindAdapter", _e);
			}
		}

		/// <summary>
		/// Adds the footer view.
		/// </summary>
		/// 
		private void AddFooterView(ListView list)
		{
			try
			{
				// This empty-state block goes at the end of both lists, one copy each, as a view
				// has one parent. It carries role-dependent help text and links.
				using (View footer = LayoutInflater.From(Activity).Inflate(Resource.Layout.vol_header_footer, list, false))
				{
					// The footer is added before its views are filled in. Disposing at the end of
					// the using block releases only the managed wrapper; the list still holds the
					// view.
					list.AddFooterView(footer);
					TextView txtTitle = footer.FindViewById<TextView>(Resource.Id.txtVolFriendlyLine0);
					TextView txtHeader = footer.FindViewById<TextView>(Resource.Id.txtVolFriendlyLine2);
					TextView txtCaption = footer.FindViewById<TextView>(Resource.Id.txtVolFriendlyLine1);
					TextView txtHelpLink = footer.FindViewById<TextView>(Resource.Id.txtVolFriendlyLine3);
					LinearLayout llCreateVolunteerRequests = footer.FindViewById<LinearLayout>(Resource.Id.llCreateVolunteerRequests);

					TextView txtCreateVolunteerRequests = footer.FindViewById<TextView>(Resource.Id.txtCreateVolunteerRequests);

					LinearLayout llFindItems = footer.FindViewById<LinearLayout>(Resource.Id.llFindItems);
					LinearLayout llShareItems = footer.FindViewById<LinearLayout>(Resource.Id.llShareItems);
					LinearLayout llNeedItems = footer.FindViewById<LinearLayout>(Resource.Id.llNeedItems);

					// Hidden by default. Only the admin branch below shows the create-requests row
					// again.
					llCreateVolunteerRequests.Visibility = ViewStates.Gone;

					// The link covers the phrase found by IndexOf, for its length. If the string
					// resource lacks the phrase, startIndex is -1 and SetSpan throws. The catch
					// below then skips the rest of this footer.
					int startIndex = Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5).IndexOf("sign up to volunteer");
					using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5)))
					{
						spannable.SetSpan(new global::Android.Text.Style.URLSpan("https://support.example/solutions/articles/signing-up-to-be-a-volunteer"), startIndex, startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), startIndex, startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						txtHelpLink.TextFormatted = spannable;
						txtHelpLink.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
					}

					// On a MainActivity host the find/share rows are hidden, and the title depends
					// on the user's role.
					if (isMainActivity())
					{
						llFindItems.Visibility = ViewStates.Gone;
						llShareItems.Visibility = ViewStates.Gone;
						txtCaption.Text = Resources.GetString(Resource.String.str_adapter_footer);
						// Teachers and parents get the no-sign-ups title. Any other role gets the
						// no-volunteer title.
						if (!Validations.UserIsTeacher())
						{
							if (Validations.UserIsParent())
							{
								txtTitle.Text = Resources.GetString(Resource.String.str_no_volunteer_sign_ups);
							}
							else
							{
								txtTitle.Text = Resources.GetString(Resource.String.str_activity_volunteer_no_volunteer);
							}
						}
						else
						{
							txtTitle.Text = Resources.GetString(Resource.String.str_no_volunteer_sign_ups);
						}
					}
					else
					{
						// On a group host the find/share rows are shown, and the texts are chosen
						// from the group's type and the user's role in it.
						llFindItems.Visibility = ViewStates.Visible;
						llShareItems.Visibility = ViewStates.Visible;

						startIndex = Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5).IndexOf("sign up to volunteer");
						using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5)))
						{
							spannable.SetSpan(new global::Android.Text.Style.URLSpan("https://support.example/solutions/articles/signing-up-to-be-a-volunteer"), startIndex, startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
							spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), startIndex, startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
							txtHelpLink.TextFormatted = spannable;
							txtHelpLink.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
						}

						txtHeader.Text = Resources.GetString(Resource.String.str_activity_volunteer_no_volunteer_requests);
						txtTitle.Text = Resources.GetString(Resource.String.str_no_volunteer_sign_ups);
						// currentGroup must be set here, since this branch is only reached for group
						// hosts after GroupSignupData loaded it.
						if (Validations.GroupIsClass(currentGroup.Type)
							|| Validations.GroupIsCommunity(currentGroup.Type))
						{
							if (currentGroup.CanEditSettings)
							{
								txtCaption.Text = Resources.GetString(Resource.String.str_teacher_volunteerlist_header_caption);
							}
							else
							{
								llNeedItems.Visibility = ViewStates.Gone;
							}
						}

						// A daycare room overrides the caption set above. Room parents lose the
						// need-items row.
						if (Validations.IsDayCareRoom(currentGroup))
						{
							txtCaption.Text = Resources.GetString(Resource.String.str_teacher_volunteerlist_header_caption_common);
							if (currentGroup.IsRoomParent)
							{
								llNeedItems.Visibility = ViewStates.Gone;
							}
						}

						// Enters for a plain group, or for a daycare room where the user is admin.
						// Inside, both tests reduce to IsAdmin. Example: a daycare room admin
						// takes the admin branch, and a non-admin group member falls to the member
						// branch.
						if (Validations.GroupIsGroup(currentGroup.Type) ||
							(Validations.IsDayCareRoom(currentGroup) && currentGroup.IsAdmin))
						{
							if (currentGroup.IsAdmin
								|| (Validations.IsDayCareRoom(currentGroup) && currentGroup.IsAdmin))
							{
								llCreateVolunteerRequests.Visibility = ViewStates.Visible;
								txtTitle.Text = Resources.GetString(Resource.String.str_no_volunteer_sign_ups);
								txtCaption.Text = Resources.GetString(Resource.String.str_volunteer_have_no_requests);
								txtHeader.Text = Resources.GetString(Resource.String.str_group_no_signup_dialog_msg);
								txtHelpLink.Text = Resources.GetString(Resource.String.str_check_back_latter_msg);
								txtCreateVolunteerRequests.Text = Resources.GetString(Resource.String.str_create_volunteer_request);

								// A daycare admin gets admin wording in place of the texts just
								// set.
								if (Validations.IsDayCareRoom(currentGroup) && currentGroup.IsAdmin)
								{
									txtHeader.Text = Resources.GetString(Resource.String.str_group_no_signup_dialog_msg_for_admin);
									txtHelpLink.Text = Resources.GetString(Resource.String.str_group_no_signup_dialog_msg_for_admin_line2);
									txtCreateVolunteerRequests.Text = Resources.GetString(Resource.String.str_create_volunteer_request_for_admin);
								}

								// The caption is rebuilt from the same string with its "Create
								// Volunteer Requests" phrase made clickable. This replaces the
								// plain text set above.
								int _startIndex = Resources.GetString(Resource.String.str_volunteer_have_no_requests).IndexOf("Create Volunteer Requests");
								using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_volunteer_have_no_requests)))
								{
									var clickableSpanLine1 = new MyClickableSpan();
									clickableSpanLine1.Click += (widget) =>
									{
										try
										{
											Intent intent = new Intent(Activity, typeof(SignupSheetActivity));
											// The group id comes from the host's groupsLst, or is
											// empty when the host is not a group activity.
											intent.PutExtra("GroupId", Activity is GroupMainActivity ? (Activity as GroupMainActivity).groupsLst.GroupId : string.Empty);
											if (Activity is MainActivity)
											{
												// Passes the day currently selected on the host, so
												// the new request opens on that date.
												intent.PutExtra("Day", (Activity as MainActivity).strSelectedDate);
											}
											else if (Activity is GroupMainActivity)
											{
												intent.PutExtra("Day", (Activity as GroupMainActivity).strSelectedDate);
											}
											Util.EnterAnim(Activity);
											Activity.StartActivity(intent);

										}
										catch (System.Exception ex)
										{

											Comman.MintException("HomeGroupFragment", "AddFooterView -> clickableSpanLine1.Click", ex);
										}
									};

									spannable.SetSpan(clickableSpanLine1, _startIndex, _startIndex + ("Create Volunteer Requests").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
									spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), _startIndex, _startIndex + ("Create Volunteer Requests").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
									txtCaption.TextFormatted = spannable;
									txtCaption.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
								}
							}
							else if (currentGroup.IsMember)
							{
								txtTitle.Text = Resources.GetString(Resource.String.str_no_volunteer_sign_ups);
								txtCaption.Text = Resources.GetString(Resource.String.str_members_no_sign_up_request);
								txtHeader.Text = Resources.GetString(Resource.String.str_check_back_latter_msg);
								int _startIndex = Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5).IndexOf("sign up to volunteer");
								using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5)))
								{
									spannable.SetSpan(new global::Android.Text.Style.URLSpan("https://support.example/solutions/articles/signing-up-to-be-a-volunteer"), _startIndex, _startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
									spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), _startIndex, _startIndex + ("sign up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
									txtHelpLink.TextFormatted = spannable;
									txtHelpLink.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "AddFooterView", ex);
			}
		}

		/// <summary>
		/// Calls the on resume.
		/// </summary>
		/// 
		private void CallOnResume()
		{
			try
			{
				// Skipped once the host is finishing, so no handlers are attached to a closing
				// screen.
				if (Util.IsActivityNotFinished(Activity))
				{
					// Swipe-to-refresh on the All list is wired only for a MainActivity host or a
					// verified group. For an unverified group, GroupSignupData also disables that
					// layout.
					if (isMainActivity()
						|| (Activity is GroupMainActivity
							&& currentGroup != null
							&& Validations.IsVerifiedGroup(currentGroup, (Activity as GroupMainActivity).isAdmin)))
					{
						refresher.Refresh += HandleRefresh;
					}

					// CallOnPause detaches the two refresh handlers and the item click added here.
					refresherMySignUp.Refresh += HandleRefresh;
					this.VolunteerListView.ItemClick += VolunteerListView_ItemClick;
					txtMySignup.Click += TxtMySignup_Click;
					// Each call tracks a volunteer-view event with no properties. It runs on every
					// CallOnResume, so each time the page is shown.
					Mixpanel = SolderelMixpanel.GetInstance(Activity);
					if (Mixpanel != null)
					{
						Mixpanel.Track(MixpanelEvents.MAINPANEL_VOLUNTEER_VIEW, new JSONObject());
					}

					// The search icon is hidden on whichever host activity is showing this page.
					if (Activity != null && Activity is MainActivity)
					{
						(Activity as MainActivity).imgSearchIcon.Visibility = ViewStates.Gone;
					}
					else if (Activity != null && Activity is GroupMainActivity)
					{
						(Activity as GroupMainActivity).imgSearchIcon.Visibility = ViewStates.Gone;
					}
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(Class.SimpleName, "CallOnResume", ex);
			}
		}

		/// <summary>
		/// Calls the on pause.
		/// </summary>
		/// 
		private void CallOnPause()
		{
			try
			{
				// Each view is checked for null, because OnDestroyView clears VolunteerListView
				// and this can run after it.
				if (VolunteerListView != null)
				{
					VolunteerListView.ItemClick -= VolunteerListView_ItemClick;
				}
				if (refresher != null)
				{
					refresher.Refresh -= HandleRefresh;
				}
				if (refresherMySignUp != null)
				{
					refresherMySignUp.Refresh -= HandleRefresh;
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(Class.SimpleName, "CallOnPause", ex);
			}
		}

		/// <summary>
		/// Raises the destroy view event.
		/// </summary>
		/// 
		public override void OnDestroyView()
		{
			try
			{
				base.OnDestroyView();
				// APIClient.Instance and the two tab-strip types keep their subscribers, so each
				// subscription is removed here. Without this, events would call into a fragment
				// whose view is gone.
				GroupId = null;
				VolunteerListView = null;
				currentGroup = null;
				volunteerAdapter = null;
				APIClient.Instance.CalendarEventCreatedOrUpdated -= APIClient_Instance_CalendarEventCreatedOrUpdated;
				PagerSlidingTabStrip.PagerSlidingTabStrip.UpdateTabsData -= TabScrollView_UpdateTabsData;
				SlidingTabScrollView.UpdateTabsData -= TabScrollView_UpdateTabsData;
				APIClient.Instance.UpdateMySignUp -= Instance_UpdateMySignUp;
				APIClient.Instance.CalendarEventDeleted -= Instance_CalendarEventDeleted;
				Util.UnbindDrawables(View);
			}
			catch (Exception ex)
			{
				Comman.MintException(Class.SimpleName, "OnDestroyView", ex);
			}
		}

		/// <summary>
		/// Adds the header view.
		/// </summary>
		/// 
		private void AddHeaderView()
		{
			try
			{
				using (View _CalendarHeader = LayoutInflater.From(Activity).Inflate(Resource.Layout.vol_header_enable, VolunteerListView, false))
				{
					VolunteerListView.AddHeaderView(_CalendarHeader);
					// Each header added to VolunteerListView must be counted, because
					// VolunteerListView_ItemClick uses HeaderCount to map a tapped row to an item.
					HeaderCount++;
					var btnClose = _CalendarHeader.FindViewById<ImageView>(Resource.Id.imgHeaderClose);
					var txtCalendarHeaderExpandsNormal = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsNormal);
					var llCalendarExpands = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llCalendarExpands);
					var txtCalendarHeaderExpandsCollapse = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsCollapse);
					var txtCalendarHeaderExplainFirst = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExplainFirst);
					var txtCalendarHeaderExplainSecond = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExplainSecond);
					var txtCalendarHeaderExplainThird = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExplainThird);
					var txtCalendarHeaderVolunteerJustWaitBold = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderVolunteerJustWaitBold);
					LinearLayout llParenRsvp = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llParenRsvp);
					LinearLayout llRsvp = _CalendarHeader.FindViewById<LinearLayout>(Resource.Id.llRsvp);
					var txtCalendarHeaderExpandsBold = _CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeaderExpandsBold);
					// Chooses the header text size from screen density. Example: density 1.5 gives
					// 12sp, while 1.0 or 2.0 gives 14sp.
					float textSizeSp = 0;
					if (Resources.DisplayMetrics.Density > 1.0 && Resources.DisplayMetrics.Density <= 1.5)
					{
						textSizeSp = 12;
					}
					else
					{
						textSizeSp = 14;
					}
					txtCalendarHeaderExpandsNormal.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderExpandsBold.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderExpandsCollapse.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderExplainFirst.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderExplainSecond.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderExplainThird.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					txtCalendarHeaderVolunteerJustWaitBold.SetTextSize(global::Android.Util.ComplexUnitType.Sp, textSizeSp);
					// The RSVP row is hidden for every user. Only the parent RSVP row depends on
					// the user's role, below.
					llRsvp.Visibility = ViewStates.Gone;
					// Closing removes the whole help header from the list.
					btnClose.Click += (sender, e) =>
					{
						VolunteerListView.RemoveHeaderView(_CalendarHeader);
					};
					// The "Learn more..." phrase expands the help text, and the "Collapse" phrase
					// below reverses it.
					int startIndex = Resources.GetString(Resource.String.str_fragment_volunteer_help_line2).IndexOf("Learn more...");
					using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_volunteer_help_line2)))
					{
						var clickableSpan = new URLSpanNoUnderline();
						clickableSpan.Click += (widget) =>
						{
							txtCalendarHeaderExpandsNormal.Visibility = ViewStates.Gone;
							llCalendarExpands.Visibility = ViewStates.Visible;
							Action objAction = null;
							// The redraw is posted to the handler with zero delay, so it runs
							// after this click has been handled and the visibility changes are in
							// place.
							global::Android.OS.Handler objHandler = new global::Android.OS.Handler();
							objAction = new Action(delegate
							{
								Activity.RunOnUiThread(() =>
								{
									VolunteerListView.InvalidateViews();
								});
								objHandler.RemoveCallbacks(objAction);
							});
							objHandler.PostDelayed(objAction, 0);
						};
						spannable.SetSpan(clickableSpan, startIndex, startIndex + ("Learn more...").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), startIndex, startIndex + ("Learn more...").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						txtCalendarHeaderExpandsNormal.TextFormatted = spannable;
						txtCalendarHeaderExpandsNormal.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
					}

					startIndex = Resources.GetString(Resource.String.str_fragment_volunteer_help_line2_second).IndexOf("Collapse");
					using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_volunteer_help_line2_second)))
					{
						var clickableSpan = new URLSpanNoUnderline();
						clickableSpan.Click += (widget) =>
						{
							txtCalendarHeaderExpandsNormal.Visibility = ViewStates.Visible;
							llCalendarExpands.Visibility = ViewStates.Gone;
							Action objAction = null;
							global::Android.OS.Handler objHandler = new global::Android.OS.Handler();
							objAction = new Action(delegate
							{
								Activity.RunOnUiThread(() =>
								{
									VolunteerListView.InvalidateViews();
								});
								objHandler.RemoveCallbacks(objAction);
							});
							objHandler.PostDelayed(objAction, 0);
						};
						spannable.SetSpan(clickableSpan, startIndex, startIndex + ("Collapse").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), startIndex, startIndex + ("Collapse").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						txtCalendarHeaderExpandsCollapse.TextFormatted = spannable;
						txtCalendarHeaderExpandsCollapse.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
					}

					txtCalendarHeaderExplainFirst.Text = Resources.GetString(Resource.String.str_fragment_volunteer_help_line3);
					txtCalendarHeaderExplainSecond.Text = Resources.GetString(Resource.String.str_fragment_volunteer_help_line4);
					txtCalendarHeaderExplainThird.Text = Resources.GetString(Resource.String.str_fragment_volunteer_help_line5);

					// Same help link as in the footers, shown in the expanded help text.
					startIndex = Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5).IndexOf("sign up to volunteer");
					using (var spannable = new global::Android.Text.SpannableString(Resources.GetString(Resource.String.str_fragment_calender_phone_help_line5)))
					{
						spannable.SetSpan(new global::Android.Text.Style.URLSpan("https://support.example/solutions/articles/signing-up-to-be-a-volunteer"), startIndex, startIndex + ("sing up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						spannable.SetSpan(new global::Android.Text.Style.ForegroundColorSpan(Activity.Resources.GetColor(Resource.Color.solderel)), startIndex, startIndex + ("sing up to volunteer").Length, global::Android.Text.SpanTypes.ExclusiveExclusive);
						txtCalendarHeaderVolunteerJustWaitBold.TextFormatted = spannable;
						txtCalendarHeaderVolunteerJustWaitBold.MovementMethod = new global::Android.Text.Method.LinkMovementMethod();
					}

					// Teachers get their own first line and no parent RSVP row. Parents see that
					// row. Other roles keep the layout's default visibility.
					if (Validations.UserIsTeacher())
					{
						llParenRsvp.Visibility = ViewStates.Gone;
						txtCalendarHeaderExplainFirst.Text = Resources.GetString(Resource.String.str_activity_calender_teacher_headerexpandnormal);
					}
					else if (Validations.UserIsParent())
					{
						llParenRsvp.Visibility = ViewStates.Visible;
						txtCalendarHeaderExplainFirst.Text = Resources.GetString(Resource.String.str_fragment_calender_phone_help_line1);
					}
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "AddHeaderView", ex);
			}
		}

		/// <summary>
		/// The All/My switcher is added to both lists as a header, so it stays visible on either
		/// tab. A view has one parent, so My Sign-ups gets its own copy, which shows only on that
		/// tab: its My label is bold and its All label switches back.
		/// </summary>
		private void AddHeaderViewSignUp()
		{
			try
			{
				using (View col_signup_header = LayoutInflater.From(Activity).Inflate(Resource.Layout.vol_signup_SwitcherView, VolunteerListView, false))
				using (View mySignUpHeader = LayoutInflater.From(Activity).Inflate(Resource.Layout.vol_signup_SwitcherView, lstMySignUp, false))
				{
					VolunteerListView.AddHeaderView(col_signup_header);
					lstMySignUp.AddHeaderView(mySignUpHeader);
					mySignUpHeader.FindViewById<TextView>(Resource.Id.txtAllSignup).Click += TxtAllSignup_Click;
					mySignUpHeader.FindViewById<TextView>(Resource.Id.txtMySignup).SetTypeface(FontFactory.GetFontGothamBold(Activity), global::Android.Graphics.TypefaceStyle.Normal);
					// Counts the switcher on the All list. The My Sign-ups copy is not counted,
					// since HeaderCount is used only for the All list's item clicks.
					HeaderCount++;

					txtMySignup = col_signup_header.FindViewById<TextView>(Resource.Id.txtMySignup);
					txtAllSignup = col_signup_header.FindViewById<TextView>(Resource.Id.txtAllSignup);
					// Removing before adding keeps a single subscription if this runs again.
					txtAllSignup.Click -= TxtAllSignup_Click;

					txtAllSignup.Click += TxtAllSignup_Click;
					txtMySignup.Click -= TxtMySignup_Click;
					txtMySignup.Click += TxtMySignup_Click;

					// PerformClick runs the click handler at once. It applies the stored tab's
					// list visibility and fonts, and writes the choice back to the host.
					if (isAllSignUp)
					{
						txtAllSignup.PerformClick();
					}
					else
					{
						txtMySignup.PerformClick();
					}
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "AddHeaderView", ex);
			}
		}

		private bool isMainActivity()
		{
			// A finishing host counts as not main, even when it is a MainActivity.
			return Util.IsActivityNotFinished(Activity) && Activity is MainActivity;
		}

		private void LoadRequireData()
		{
			try
			{
				// The footers are added before the adapters are set.
				AddFooterView(VolunteerListView);
				AddFooterView(lstMySignUp);
				BindAdapter();
			}
			catch (Exception _e)
			{
				Comman.MintException(Class.SimpleName, "LoadRequireData", _e);
			}
		}

		private void GroupSignupData()
		{
			try
			{
				// Looks up the group from GroupId again. The cast below throws if the host is not
				// a GroupMainActivity, and the catch logs it.
				currentGroup = Validations.GroupsGetGroupDataFromGroupId(GroupId, Activity.Intent);
				GroupMainActivity _Activity = (GroupMainActivity)Activity;
				// A verified group gets its lists bound. Otherwise the adapters are never created,
				// so the refresh and event handlers skip their reloads.
				if (Validations.IsVerifiedGroup(currentGroup, _Activity.isAdmin))
				{
					LoadRequireData();
				}
				else
				{
					View unverifiedView = Util.UnVerifiedView(Activity, currentGroup);
					LinearLayout leaveEvent = unverifiedView.FindViewById<LinearLayout>(Resource.Id.llLeaveEvent);
					// The leave option is shown only when the user has no derived access to the
					// group.
					if (currentGroup != null && !currentGroup.HasDerivedAccess && leaveEvent != null)
					{
						leaveEvent.Visibility = ViewStates.Visible;
					}
					if (unverifiedView != null)
					{
						llUnverified.Visibility = ViewStates.Visible;
						// Disables swipe on the All list while the unverified view is shown in
						// llUnverified, which gets no adapter.
						refresher.Enabled = false;
						this.llUnverified.AddHeaderView(unverifiedView);
						this.llUnverified.Adapter = null;
					}
				}

			}
			catch (Exception _e)
			{
				Comman.MintException(Class.SimpleName, "GroupSignupData", _e);
			}
		}

		private void TabScrollView_UpdateTabsData(int tab)
		{
			try
			{
				if (Util.IsActivityNotFinished(Activity) && this.UserVisibleHint)
				{
					// Refreshes only when this page is visible. The non-null sender turns the
					// spinner on, and the null e leaves the scroll position alone.
					this.HandleRefresh("sender", null);
				}
			}
			catch (Exception _e)
			{
				Comman.MintException(Class.SimpleName, "SlidingTabScrollView_UpdateTabsData", _e);
			}
		}

		private void BindTabData()
		{
			try
			{
				// Each subscription is removed before it is added, so a repeated FetchData after
				// the view is re-created leaves one handler per event. OnDestroyView removes them
				// all.
				APIClient.Instance.CalendarEventCreatedOrUpdated -= APIClient_Instance_CalendarEventCreatedOrUpdated;
				APIClient.Instance.CalendarEventCreatedOrUpdated += APIClient_Instance_CalendarEventCreatedOrUpdated;
				SlidingTabScrollView.UpdateTabsData -= TabScrollView_UpdateTabsData;
				SlidingTabScrollView.UpdateTabsData += TabScrollView_UpdateTabsData;
				PagerSlidingTabStrip.PagerSlidingTabStrip.UpdateTabsData -= TabScrollView_UpdateTabsData;
				PagerSlidingTabStrip.PagerSlidingTabStrip.UpdateTabsData += TabScrollView_UpdateTabsData;
				APIClient.Instance.UpdateMySignUp -= Instance_UpdateMySignUp;
				APIClient.Instance.UpdateMySignUp += Instance_UpdateMySignUp;

				APIClient.Instance.CalendarEventDeleted -= Instance_CalendarEventDeleted;
				APIClient.Instance.CalendarEventDeleted += Instance_CalendarEventDeleted;
			}
			catch (Exception _e)
			{
				Comman.MintException(Class.SimpleName, "BindTabData", _e);
			}
		}

		private async void APIClient_Instance_CalendarEventCreatedOrUpdated(string calendarEntryId)
		{
			try
			{
				// The entry id is not used; both lists are reloaded in full. The My Sign-ups
				// request is not awaited.
				if (mySignUpAdapter != null)
				{
					APIClient.Instance.GetMySignUpAsynk(CalenderId, DateTime.Today, Util.IsDemo);
				}

				if (volunteerAdapter != null)
				{
					// The calendar id is chosen as in BindAdapter: the group's CalendarId on a
					// group host with a loaded group, otherwise empty.
					if (Activity is GroupMainActivity && currentGroup != null)
					{
						await volunteerAdapter.RefreshData(currentGroup.CalendarId);
					}
					else
					{
						await volunteerAdapter.RefreshData(string.Empty);
					}
				}
			}
			catch (Exception _e)
			{
				Comman.MintException(this.Class.SimpleName, "  APIClient.Instance.CalendarEventCreatedOrUpdated ", _e);
			}
		}
		#endregion

		private void TxtMySignup_Click(object sender, EventArgs e)
		{
			try
			{
				// The choice is stored first, then the refresh layouts are swapped so only the My
				// Sign-ups list shows, with its label in bold.
				SetIsAllSignup(false);
				refresher.Visibility = ViewStates.Gone;
				refresherMySignUp.Visibility = ViewStates.Visible;
				txtAllSignup.SetTypeface(FontFactory.GetFontGothamRG(Activity), global::Android.Graphics.TypefaceStyle.Normal);
				txtMySignup.SetTypeface(FontFactory.GetFontGothamBold(Activity), global::Android.Graphics.TypefaceStyle.Normal);
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "TxtMySignup_Click", ex);
			}
		}

		protected void TxtAllSignup_Click(object sender, EventArgs e)
		{
			try
			{
				// Same as the My tab handler in reverse: the All list is shown and its label is
				// bolded.
				SetIsAllSignup(true);
				refresher.Visibility = ViewStates.Visible;
				refresherMySignUp.Visibility = ViewStates.Gone;
				txtMySignup.SetTypeface(FontFactory.GetFontGothamRG(Activity), global::Android.Graphics.TypefaceStyle.Normal);
				txtAllSignup.SetTypeface(FontFactory.GetFontGothamBold(Activity), global::Android.Graphics.TypefaceStyle.Normal);
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "TxtAllSignup_Click", ex);
			}
		}

		private void Instance_UpdateMySignUp()
		{
			try
			{
				if (mySignUpAdapter != null)
				{
					// LoadDataAsync is not awaited, so the handler returns at once.
					mySignUpAdapter.LoadDataAsync();
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "Instance_UpdateMySignUp", ex);
			}
		}

		private async void Instance_CalendarEventDeleted(string calendarEntryId, string day)
		{
			try
			{
				// Both arguments are ignored; the lists are reloaded as in the created-or-updated
				// handler.
				if (mySignUpAdapter != null)
				{
					APIClient.Instance.GetMySignUpAsynk(CalenderId, DateTime.Today, Util.IsDemo);
				}

				if (volunteerAdapter != null)
				{
					if (Activity is GroupMainActivity && currentGroup != null)
					{
						await volunteerAdapter.RefreshData(currentGroup.CalendarId);
					}
					else
					{
						await volunteerAdapter.RefreshData(string.Empty);
					}
				}
			}
			catch (Exception _e)
			{
				Comman.MintException(this.Class.SimpleName, "Instance_CalendarEventDeleted", _e);
			}
		}

		private void SetIsAllSignup(bool isSignUp)
		{
			try
			{
				// The choice is kept on the host activity too, so FetchData can restore it when
				// the fragment is re-created.
				if (Activity is MainActivity)
				{
					(Activity as MainActivity).isAllSignUp = isSignUp;
				}
				else if (Activity is GroupMainActivity)
				{
					(Activity as GroupMainActivity).isAllSignUp = isSignUp;
				}
				isAllSignUp = isSignUp;
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "SetIsAllSignup", ex);
			}
		}

		public override void OnResume()
		{
			try
			{
				base.OnResume();
				// The first resume after creation skips CallOnResume, since OnCreateView or the
				// visibility setter already called it, and clears the flag. Example: a page
				// created visible is wired in OnCreateView and skipped here, then a later pause
				// and resume wires it again.
				if (View != null && !this.isFirstResumeTime && this.UserVisibleHint && !Activity.IsFinishing)
				{
					CallOnResume();
				}
				else
				{
					this.isFirstResumeTime = false;
				}
			}
			catch (Exception ex)
			{
				Comman.MintException("CalendarActivity", "OnResume22", ex);
			}
		}

		public override void OnPause()
		{
			try
			{
				base.OnPause();

				// Only the visible page detaches here. A hidden page was already detached by the
				// UserVisibleHint setter.
				if (View != null && this.UserVisibleHint)
				{
					CallOnPause();
				}
			}
			catch (Exception ex)
			{
				Comman.MintException("CalendarActivity", "OnPause11", ex);
			}
		}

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
					// The base value is set first, so the check below reads the new value. Before
					// the view exists nothing happens, and OnCreateView checks the hint itself.
					base.UserVisibleHint = value;
					if (this.UserVisibleHint && View != null)
					{
						// The first time the page is visible with a view, FetchData runs. Later
						// showings only wire the handlers again.
						if (View != null && isFirst)
						{
							isViewShown = true;
							FetchData();
						}
						else
						{
							isViewShown = false;
						}
						CallOnResume();
					}
					else
					{
						try
						{
							// Hiding the page detaches its refresh and item-click handlers when a
							// view exists.
							if (View != null)
							{
								CallOnPause();
							}
						}
						catch (Exception ex)
						{
							Comman.MintException(this.Class.SimpleName, "UserVisibleHint ->OnPause", ex);
						}
					}
				}
				catch (Exception ex)
				{
					Comman.MintException(this.Class.SimpleName, "UserVisibleHint", ex);
				}
			}
		}
	}
}
