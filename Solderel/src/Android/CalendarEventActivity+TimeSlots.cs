/*
 * Shows the time-slot tasks of a calendar entry and opens a health report screen for a chosen
 * user. LoadTimeSlotsData reads the shared calendarEntryFeed and fills both header view holders
 * with a slot count. It then sorts the feed's tasks by start time and writes the sorted list back
 * to the feed. The tasks are wrapped as one day's single instance and handed to a new
 * TimeSlotsSectionAdapter on the time-slot list. The submit-report click handler takes a user
 * index from the tapped view's Tag and passes that user's details in an Intent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Xamarin.Auth;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Webkit;

using Square.Timessquare;
using Solderel.Utils;
using Solderel.Core;
using Markdig;
using Plugin.CurrentActivity;

using System.Net.Http;
using System.Threading.Tasks;

namespace Solderel.Android
{
	public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
	{
		private enum TabView
		{
			Volunteer,
			Going,
			Comments,
			TimeSlots,
			Default
		}
		public enum RSVPStatus
		{
			Going, Maybe, Decline
		}
		private async Task LoadTimeSlotsData(bool fromDelete = false, string deleteDate = "", bool fromAdapter = false)
		{
			try
			{
				// The list is rebuilt when tasks exist, or after a delete even if that delete
				// emptied the list, so the removed slot disappears from the screen.
				if (calendarEntryFeed.tasks != null && (calendarEntryFeed.tasks.Count > 0 || fromDelete))
				{
					ListCalendarHeaderViewHolder.txteventtype.Text = Resources.GetString(Resource.String.txtEventMultiSignupTimeSlots);
					LayoutCalendarHeaderViewHolder.txteventtype.Text = Resources.GetString(Resource.String.txtEventMultiSignupTimeSlots);

					// For example, helpCount 3 gives "3 slots available" and 1 gives "1 slot
					// available". Zero or a negative count shows " Slots Filled".
					if (calendarEntryFeed.helpCount > 0)
					{
						int helpCount = calendarEntryFeed.helpCount;
						if (helpCount > 1)
						{
							ListCalendarHeaderViewHolder.txteventVR.Text = string.Format("{0} slots available", helpCount);
							LayoutCalendarHeaderViewHolder.txteventVR.Text = string.Format("{0} slots available", helpCount);
						}
						else
						{
							ListCalendarHeaderViewHolder.txteventVR.Text = string.Format("{0} slot available", helpCount);
							LayoutCalendarHeaderViewHolder.txteventVR.Text = string.Format("{0} slot available", helpCount);
						}
					}
					else
					{
						ListCalendarHeaderViewHolder.txteventVR.Text = " Slots Filled";
						LayoutCalendarHeaderViewHolder.txteventVR.Text = " Slots Filled";
					}

					TimeSlotsAdapter = new TimeSlotsSectionAdapter(this);
					TimeSlotsAdapter.isShowHeader = false;
					// The header with the deleted date is shown only when a delete left no tasks
					// and a date was given.
					if(fromDelete && calendarEntryFeed.tasks.Count == 0 && !string.IsNullOrWhiteSpace(deleteDate))
					{
						TimeSlotsAdapter.isShowHeader = true;
						TimeSlotsAdapter.deletedDate = deleteDate;
					}
					// DateTime.Parse throws on an unparsable startTime. The catch below then logs
					// it and no adapter is attached.
					List<ActualTask> activetask = calendarEntryFeed.tasks.ToList().OrderBy(x => DateTime.Parse(x.startTime)).ToList();
					// Storing the sorted list back means later readers of calendarEntryFeed.tasks
					// see tasks in start-time order.
					calendarEntryFeed.tasks = activetask;
					// All tasks go into one instance under ScheduleStartDate, so the adapter shows
					// them as a single day.
					var events = new RecurrentEventsForDay()
					{
						Day = calendarEntryFeed.ScheduleStartDate,
						Collection = new List<RecurrentEventInstance>()
							{
								   new RecurrentEventInstance()
								  {
									  Tasks = calendarEntryFeed.tasks
								  }
							}
					};

					if (fromAdapter || string.IsNullOrWhiteSpace(this.SelectedDate) || (this.SelectedDate != null && Comman.GetDateFromString(this.SelectedDate).ToString("d") == DateTime.Now.ToString("d")))
					{
						TimeSlotsAdapter.HasOtherDates = false;
					}
					else
					{
						TimeSlotsAdapter.HasOtherDates = true; //Show the change event timings link
					}
					TimeSlotsAdapter.HasOtherDates = false; // Now no longer being used
					TimeSlotsAdapter.AddItem(events);
					TimeSlotsTaskList.DividerHeight = 0;
					// Assigning a new adapter replaces whatever the list showed before, so
					// repeated loads do not duplicate rows.
					TimeSlotsTaskList.Adapter = TimeSlotsAdapter;
					TimeSlotsTaskList.Focusable = false;
				}
			}
			catch (Exception ex)
			{
				Comman.MintException("CalendarEventActivity", "LoadTimeSlotsData", ex);
			}

		}

		private async void btnsubmitreport_Click(object sender, EventArgs e)
		{
			try
			{
				// The button's Tag must hold an int index into usersInfo. A missing Tag or an
				// out-of-range index throws and is logged below.
				int position = (int)((View)sender).Tag;
				var user = calendarEntryFeed.usersInfo[position];

				Intent intent = new Intent(this, typeof(HealthReportCardActivity));
				intent.PutExtra("ProfileId", user.userId);
				intent.PutExtra("GroupId", calendarEntryFeed.groupId);
				intent.PutExtra("name", user.firstname);
				intent.PutExtra("calendarEntryId", calendarEntryFeed.externalCalendarEntryId);
				StartActivity(intent);
				// EnterAnim runs after StartActivity so it applies to the transition into the
				// report screen.
				this.EnterAnim();

			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "txtsubmitreport.Click", ex);

			}
		}
	}
}
