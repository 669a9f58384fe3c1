/*
 * Fills the header of a calendar event screen from the loaded event feed. It rebuilds the shared
 * invitee list and picks which tab to show: volunteer, time slots, or neither. It awaits that
 * tab's data, then sets the text, visibility and layout weights of the header buttons. Because
 * SetLoadData is async void, callers cannot await it, and any exception, including one thrown
 * after an await, is caught and reported through Comman.MintException.
 */
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using System;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.OS;

namespace Solderel.Android
{
	public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
	{
		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="cHolder">C holder.</param>
	    private async void SetLoadData(CalendarHeaderViewHolder cHolder)
		{
	        try
	        {
		        // Without a holder or a loaded feed there is nothing to bind, so the views are
		        // left unchanged.
		        if (cHolder == null || calendarEntryFeed == null)
			        return;
					
		        // The tab strip starts hidden, and only the two tab branches below make it visible
		        // again.
		        cHolder.llVolTabs.Visibility = ViewStates.Gone;
				
				var CalInvitees = calendarEntryFeed.recipients;
				// The invitee list is shared and static, so it is cleared first, also for an event
				// without recipients. Otherwise invitees from a previously viewed event would
				// remain. Every entry is marked CanNotUpdate.
				Util._postGroupList.Clear();
				if (CalInvitees != null)
				{
					for (int i = 0; i < CalInvitees.Count; i++)
					{
						Util._postGroupList.Add(new PostGroupList()
						{
							CanNotUpdate = true,
							contextId = CalInvitees[i].id,
							contextType = CalInvitees[i].Type,
							name = CalInvitees[i].Name
						});
					}
				}

				// A screen opened with the IsFromVOL extra goes straight to the volunteer tab, but
				// only for a repeating event (RepeatOptions set and its type not None); otherwise
				// the task flags decide.
				if (Intent.GetBooleanExtra("IsFromVOL", false) && calendarEntryFeed.RepeatOptions != null && calendarEntryFeed.RepeatOptions.Type != RepeatType.None)
				{
					await LoadVolunteerData();
					cHolder.llVolTabs.Visibility = ViewStates.Visible;
					cHolder.llNonVolView.Visibility = ViewStates.Gone;
					cHolder.btnVolunteer.Visibility = ViewStates.Visible;
					cHolder.btnTimeSlots.Visibility = ViewStates.Gone;
					cHolder.btnVolunteer.Checked = true;
					SwitchTabView(TabView.Volunteer);
				}
				else if (calendarEntryFeed.hasVolunteerTasks && (calendarEntryFeed.tasks != null || isEdit))
				{
					// Tasks must be present or the screen be in edit mode; parent-teacher
					// conferences then get the time-slot tab instead of the volunteer tab.
					if (calendarEntryFeed.IsParentTeacherConf)
					{
						await LoadTimeSlotsData(false, null, false);
						cHolder.llVolTabs.Visibility = ViewStates.Visible;
						cHolder.btnVolunteer.Visibility = ViewStates.Gone;
						cHolder.btnTimeSlots.Visibility = ViewStates.Visible;
						llTimeSlots.Visibility = ViewStates.Visible;
						cHolder.btnTimeSlots.Checked = true;
						SwitchTabView(TabView.TimeSlots);
					}
					else
					{
						await LoadVolunteerData();
						cHolder.llVolTabs.Visibility = ViewStates.Visible;
						cHolder.llNonVolView.Visibility = ViewStates.Gone;
						cHolder.btnVolunteer.Visibility = ViewStates.Visible;
						cHolder.btnTimeSlots.Visibility = ViewStates.Gone;
						cHolder.btnVolunteer.Checked = true;
						SwitchTabView(TabView.Volunteer);
					}
				}
				else
				{
					// No tab applies, so the view without volunteer tabs is used.
					SwitchVolunteerView(cHolder);
				}

				((LinearLayout.LayoutParams)cHolder.settingweight.LayoutParameters).Weight = 3.0f;
				((LinearLayout.LayoutParams)cHolder.btnVolunteer.LayoutParameters).Weight = 1.0f;
				((LinearLayout.LayoutParams)cHolder.btnComments.LayoutParameters).Weight = 1.0f;
				((LinearLayout.LayoutParams)cHolder.btnGoing.LayoutParameters).Weight = 1.0f;

				// An accepted count wins the label, for example 5 accepted gives "5 Going".
				if (calendarEntryFeed.totalAcceptedCount != 0)
				{
					cHolder.btnGoing.Text = calendarEntryFeed.totalAcceptedCount + " Going";
				}
				else
				{
					if (calendarEntryFeed.recipients != null && calendarEntryFeed.recipients.Count > 0)
					{
						cHolder.btnGoing.Text = calendarEntryFeed.recipients.Count + " Invitees";
						InviteTitle = "Invite more";
					}
					else
					{
						cHolder.btnGoing.Visibility = ViewStates.Gone;
						((LinearLayout.LayoutParams)cHolder.settingweight.LayoutParameters).Weight = 3.0f;
						((LinearLayout.LayoutParams)cHolder.btnVolunteer.LayoutParameters).Weight = 1.5f;
						((LinearLayout.LayoutParams)cHolder.btnComments.LayoutParameters).Weight = 1.5f;
						InviteTitle = "Invite";
					}

					// This check runs after the branch above and overwrites its text. With RSVP
					// on, the count here is always zero, so the label reads "0 Going". Without
					// RSVP, a recipient list shows its size, for example 4 recipients gives "4
					// Invitees".
					if (calendarEntryFeed.needRsvp)
					{
						cHolder.btnGoing.Text = calendarEntryFeed.totalAcceptedCount + " Going";
					}
					else if (calendarEntryFeed.recipients != null)
					{
						cHolder.btnGoing.Text = calendarEntryFeed.recipients.Count + " Invitees";
					}
				}

				// For anyone but the owner, private signups hide the Going button. Time slots and
				// comments then each get weight 1.5 beside the settings weight of 3.
				if (calendarEntryFeed.keepSignupsPrivate && calendarEntryFeed.owner != null &&
					!Validations.IsOwnProfile(calendarEntryFeed.owner.id))
				{
					cHolder.btnGoing.Visibility = ViewStates.Gone;
					((LinearLayout.LayoutParams)cHolder.settingweight.LayoutParameters).Weight = 3.0f;
					((LinearLayout.LayoutParams)cHolder.btnTimeSlots.LayoutParameters).Weight = 1.5f;
					((LinearLayout.LayoutParams)cHolder.btnComments.LayoutParameters).Weight = 1.5f;
				}
				else if (calendarEntryFeed.recipients != null && calendarEntryFeed.recipients.Count > 0)
				{
					// Otherwise, with invitees, Going is shown again even if hidden above, and all
					// four buttons get an equal weight of 1.
					cHolder.btnGoing.Visibility = ViewStates.Visible;
					((LinearLayout.LayoutParams)cHolder.settingweight.LayoutParameters).Weight = 3.0f;
					((LinearLayout.LayoutParams)cHolder.btnVolunteer.LayoutParameters).Weight = 1.0f;
					((LinearLayout.LayoutParams)cHolder.btnTimeSlots.LayoutParameters).Weight = 1.0f;
					((LinearLayout.LayoutParams)cHolder.btnComments.LayoutParameters).Weight = 1.0f;
					((LinearLayout.LayoutParams)cHolder.btnGoing.LayoutParameters).Weight = 1.0f;
				}
			}
			catch (Exception ex)
	        {
		        // The report carries the class and method name.
		        Comman.MintException(this.Class.SimpleName, "SetLoadData", ex);
	        }
        }
	}
}
