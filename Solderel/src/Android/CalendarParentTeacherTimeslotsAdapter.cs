/*
 * Drives a list of time slots grouped by date, using three row layouts: a date header, a slot or
 * break row, and an "add another" footer. Deletion is soft: handlers toggle isDeleted and
 * isDateDelete on the shared items list and then call NotifyDataSetChanged. The header click
 * deletes or restores a whole date, and each slot row has its own delete and undo controls. After
 * each change the live slots are recounted, which updates the activity's count label and its Save
 * button. When fromEdit is set, slots that already have sign-ups in Util.calendarEntryFeed go to
 * the activity's confirmation dialog and are not deleted directly.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views;
using Android.OS;
using Solderel.Core;
using System.Linq;

namespace Solderel.Android
{
	public class TimeSlotHolder : Java.Lang.Object
	{
		public int Position;

		public View View { get; set; }
		public TextView txtDate { get; set; }
		public TextView DueBy { get; set; }
		public TextView lblNotes { get; set; }
		public LinearLayout llMain { get; set; }
		public TextView lblItemName { get; set; }
		public TextView lblItemStatus { get; set; }
		public TextView lblItemDescription { get; set; }
		public Button btnTimeSlotSignUp { get; set; }
		public TextView btnTimeSlotFilled { get; set; }
		public LinearLayout llbuttonview { get; set; }
		
	}

	public class TimeSlotAttendeesHolder : Java.Lang.Object
	{
		public int Position;
		public TextView txtRemainingTime { get; set; }
		public TextView btnVolunteerJoin { get; set; }
		public LinearLayout llTopAttendee { get; set; }
		public LinearLayout linJoinbtn { get; set; }
		public View UpperLineView { get; set; }
		public TextView lblItemCount { get; set; }
		public View LowerLineView { get; set; }
		public ImageView imgAttendessPeople { get; set; }
		public TextView lblAttendeesName { get; set; }
		public TextView lblAttendeesPosition { get; set; }
		public TextView lblcomments { get; set; }
	}

	public class CalendarParentTeacherTimeSlotsAdapter : BaseAdapter<TimeSlotListItems>
	{
		private class HeaderViewHolder : Java.Lang.Object
		{
			public TextView txtDate { get; set; }
			public LinearLayout llSlotCount { get; set; }
			public TextView txtSlotCount { get; set; }
			public TextView txtNoSlot { get; set; }
			public ImageView imgDelete { get; set; }
		}

		private class FooterViewHolder : Java.Lang.Object
		{
			public TextView txtAddAnother { get; set; }
		}

		private class CommanViewHolder : Java.Lang.Object
		{
			public TextView txtDateTitle { get; set; }
			public ImageView imgDelete { get; set; }
			public TextView txtLunch { get; set; }
			public Button btnUndo { get; set; }
			public LinearLayout lnrMainView { get; set; }
			public TextView txtdeleteInfo { get; set; }
		}

		/// <summary>
		/// This is a flat list in display order. The slot arithmetic below expects each date to
		/// have one header item, then that date's slots and breaks, then one isAddNew footer.
		/// </summary>
		List<TimeSlotListItems> items;
		/// <summary>
		/// Holds the position of the footer clicked last, or of the single slot whose deletion is
		/// waiting on the activity's dialog.
		/// </summary>
		public int SelectedPosion = 0;
		/// <summary>
		/// When true, sign-ups in Util.calendarEntryFeed are checked before a slot or a whole date
		/// is deleted.
		/// </summary>
		bool fromEdit;
		CalendarPTCTimeSlotsActivity _calendarPTCTimeSlotsActivity;
		/// <summary>
		/// Holds the date of the header clicked last. It is set before any whole-date dialog is
		/// shown.
		/// </summary>
		public DateTime SelectedDate;
		public CalendarParentTeacherTimeSlotsAdapter(CalendarPTCTimeSlotsActivity context, bool fromEdit)
		{
			_calendarPTCTimeSlotsActivity = context;
			items = new List<TimeSlotListItems>();
			this.fromEdit = fromEdit;
		}

		/// <summary>
		/// The swap and the notify both run on the activity's UI thread, so a caller on another
		/// thread does not touch the ListView directly. The given list is then used by the adapter
		/// and changed in place by its handlers. Nothing happens if no activity was supplied.
		/// </summary>
		public void UpdateData(List<TimeSlotListItems> items)
		{
			try
			{
				if (_calendarPTCTimeSlotsActivity != null)
				{
					_calendarPTCTimeSlotsActivity.RunOnUiThread(() =>
					{
						this.items = items;
						this.NotifyDataSetChanged();
					});
				}
			}
			catch (Exception ex)
			{
				Comman.MintException(this.Class.SimpleName, "UpdateData", ex);
			}

		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override TimeSlotListItems this[int position] => items[position];

		public override int Count => items.Count;

		/// <summary>
		/// Gives 0 for a header, 2 for a footer and 1 for a slot or break. isHeader wins if both
		/// flags are set. Every value must stay below ViewTypeCount so that recycling returns a
		/// convertView of the matching layout.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (items[position].isHeader)
				return 0;
			else if (items[position].isAddNew)
				return 2;
			else
				return 1;
		}

		public override int ViewTypeCount => 3;

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View row = convertView;
			int type = this.GetItemViewType(position);
			if (type == 0)
				row = this.GenerateHeader(position, convertView);
			else if (type == 2)
				row = this.GenerateFooter(position, convertView);
			else
				row = this.GenerateView(position, convertView);
			return row;
		}

		View GenerateHeader(int position, View convertView)
		{
			var row = convertView;
			HeaderViewHolder holder = null;

			try
			{
				var item = items[position];
				// The row is inflated and its handlers attached only when there is no recycled
				// view. A recycled row keeps its holder in Tag and keeps its handlers, so a
				// handler is never added twice.
				if (row == null)
				{
					row = _calendarPTCTimeSlotsActivity.LayoutInflater.Inflate(Resource.Layout.Row_List_HeaderDate, null);
					holder = new HeaderViewHolder();
					holder.txtDate = row.FindViewById<TextView>(Resource.Id.row_headerdate_txtDate);
					holder.llSlotCount = row.FindViewById<LinearLayout>(Resource.Id.row_headerdate_llslotcount);
					holder.txtSlotCount = row.FindViewById<TextView>(Resource.Id.row_headerdate_txtslotcount);
					holder.txtNoSlot = row.FindViewById<TextView>(Resource.Id.row_headerdate_txtnoslot);
					holder.imgDelete = row.FindViewById<ImageView>(Resource.Id.row_DateHeader_deleteAll);
					holder.llSlotCount.Click += Holder_llSlotCount_Click;
					row.Tag = holder;
				}
				else
					holder = (HeaderViewHolder)row.Tag;
				// The position is written on every bind. Without this, a recycled row's click
				// would act on the position the row was first built for.
				holder.llSlotCount.Tag = position;

				// Dates are compared by their short-date text, which ignores the time of day. A
				// slot dated today at 15:00 still shows as today.
				if (DateTime.Today.ToString("d") == item.TimeSlotDate.ToString("d"))
					holder.txtDate.Text = _calendarPTCTimeSlotsActivity.Resources.GetString(Resource.String.today);
				else if (DateTime.Today.AddDays(1).ToString("d") == item.TimeSlotDate.ToString("d"))
					holder.txtDate.Text = _calendarPTCTimeSlotsActivity.Resources.GetString(Resource.String.tomorrow);
				else
					holder.txtDate.Text = item.TimeSlotDate.ToString("ddd, ") + Comman.GetStringFromDate(item.TimeSlotDate);

				// Counts the date's non-deleted items, takes away its breaks, then takes away 2
				// for the header and footer. Example: header, 3 slots (1 deleted), 1 break, footer
				// gives 5 − 1 − 2 = 2, shown as "2 Slots".
				int slotcount = items.Where(x => x.TimeSlotDate == item.TimeSlotDate && x.isDeleted == false).Count() 
							- items.Where(x => x.isBreak == true && x.TimeSlotDate == item.TimeSlotDate).Count() - 2;
				holder.txtSlotCount.SetTextColor(Color.ParseColor("#979797"));
				holder.txtNoSlot.Visibility = ViewStates.Gone;
				holder.imgDelete.Visibility = ViewStates.Visible;
				// With zero live slots the whole date counts as deleted. The header then shows
				// "Undo All" and a no-slot note instead of the delete icon.
				if (slotcount == 0)
				{
					holder.txtSlotCount.SetTextColor(Color.ParseColor("#019BD0"));
					holder.txtNoSlot.Visibility = ViewStates.Visible;
					holder.imgDelete.Visibility = ViewStates.Gone;
					holder.txtSlotCount.Text = "Undo All";
				}
				else if (slotcount > 1)
					holder.txtSlotCount.Text = slotcount.ToString() + " Slots";
				else
					holder.txtSlotCount.Text = slotcount.ToString() + " Slot";

			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "GenerateHeader", ex);
			}

			return row;
		}

		/// <summary>
		/// Toggles a whole date, identified by the position stored in the header's Tag. If no slots
		/// remain it restores them all; otherwise it deletes them all. It uses the same count
		/// formula as GenerateHeader.
		/// </summary>
		void Holder_llSlotCount_Click(object sender, EventArgs e)
		{
			try{
				var llSlotlayout = (LinearLayout)sender;
				var timeSlotItem = items[(int)llSlotlayout.Tag];
				SelectedDate = timeSlotItem.TimeSlotDate;
				int slotcount = items.Where(x => x.TimeSlotDate == timeSlotItem.TimeSlotDate && x.isDeleted == false).Count()
						   - items.Where(x => x.isBreak == true && x.TimeSlotDate == timeSlotItem.TimeSlotDate).Count() - 2;
				bool canDelete = false;
				if (slotcount == 0)
				{
					// ToList forces the lazy Select to run; without it no flag would change.
					// Headers, footers and breaks are never marked here.
					items.Where(w => w.TimeSlotDate == timeSlotItem.TimeSlotDate && !w.isHeader && !w.isAddNew && !w.isBreak)
						.Select(s =>
						{
							s.isDeleted = false;
							return s;
						}).ToList();
					items[(int)llSlotlayout.Tag].isDateDelete = false;
					canDelete = true;
				}
				else
				{
					if (fromEdit)
					{
						// Counts feed entries that start on the same calendar day and have a
						// non-null tasks list. Those entries are treated as already signed up.
						var signedUpCount = Util.calendarEntryFeed.tasks.Where(x => Comman.DateConverter(x.startTime).ToString("d") == timeSlotItem.TimeSlotDate.ToString("d"))
							.ToList().Where(x => x.tasks != null).Count();
						// When sign-ups exist, no flag changes here. The activity shows its dialog
						// with IsAllSlot set, and SelectedDate names the date involved.
						if (signedUpCount != 0)
						{
							_calendarPTCTimeSlotsActivity.DialogTitle = string.Format("{0} parents already signed up. Are you sure you want to delete?", signedUpCount);
							_calendarPTCTimeSlotsActivity.IsAllSlot = true;
							_calendarPTCTimeSlotsActivity.ShowTimeSlotDeleteOptionDialog(true);
						}
						else
						{
							items.Where(w => w.TimeSlotDate == timeSlotItem.TimeSlotDate && !w.isHeader && !w.isAddNew && !w.isBreak)
							.Select(s =>
							{
								s.isDeleted = true;
								return s;
							}).ToList();
							items[(int)llSlotlayout.Tag].isDateDelete = true;
							canDelete = true;
						}
					}
					else
					{
						items.Where(w => w.TimeSlotDate == timeSlotItem.TimeSlotDate && !w.isHeader && !w.isAddNew && !w.isBreak)
							.Select(s =>
							{
								s.isDeleted = true;
								return s;
							}).ToList();
						items[(int)llSlotlayout.Tag].isDateDelete = true;
						canDelete = true;
					}
				}
				// canDelete stays false only on the dialog path, so the refresh runs only after
				// flags have actually changed.
				if (canDelete)
				{
					NotifyDataSetChanged();
					var txttimeSlot = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_txtTimeslot);
					var btnSave = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_btnSave);
					if (txttimeSlot != null)
					{
						// Counts live slots across all dates, skipping headers, footers and
						// breaks. Example: 3 slots plus 2 slots with one deleted gives 4, shown as
						// "4 Time Slots". A count of 0 disables Save and turns it grey.
						var totalTimeSlot = items.Where(x => x.isDeleted == false && x.isBreak == false && x.isHeader == false && x.isAddNew == false).Count();
						// Save is enabled first and disabled again only when the count is zero.
						// btnSave is used without a null check whenever the label is found.
						btnSave.Enabled = true;
						btnSave.SetTextColor(Color.ParseColor("#019BD0"));
						if (totalTimeSlot == 0)
						{
							btnSave.Enabled = false;
							btnSave.SetTextColor(Color.ParseColor("#C3C3C3"));
							txttimeSlot.Text = "No Time Slots";
						}
						else if (totalTimeSlot > 1)
							txttimeSlot.Text = string.Format("{0} Time Slots", totalTimeSlot);
						else
							txttimeSlot.Text = string.Format("{0} Time Slot", totalTimeSlot);
						txttimeSlot.Invalidate();
						btnSave.Invalidate();
					}
				}
			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "Holder_llSlotCount_Click", ex);
			}
		}

		View GenerateFooter(int position, View convertView)
		{
			var row = convertView;
			FooterViewHolder holder = null;

			try
			{

				var item = items[position];
				if (row == null)
				{
					row = _calendarPTCTimeSlotsActivity.LayoutInflater.Inflate(Resource.Layout.Row_List_FooterAddNew, null);
					holder = new FooterViewHolder();
					holder.txtAddAnother = row.FindViewById<TextView>(Resource.Id.row_newtimeslot_footer_txtAdd);
					holder.txtAddAnother.Click += AddAnotherHandleClick;
					row.Tag = holder;
				}
				else
					holder = (FooterViewHolder)row.Tag;

				// Refreshed on every bind for the same recycling reason as the header tag.
				holder.txtAddAnother.Tag = position;

			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "GenerateFooter", ex);
			}
			return row;
		}

		/// <summary>
		/// The footer's position, read from the Tag set in GenerateFooter, is stored in
		/// SelectedPosion before control passes to the activity's AddAnother.
		/// </summary>
		void AddAnotherHandleClick(object sender, EventArgs e)
		{
			try
			{
				var button = (TextView)sender;
				SelectedPosion = (int)button.Tag;
				_calendarPTCTimeSlotsActivity.AddAnother();
			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "AddAnotherHandleClick", ex);
			}
		}

		View GenerateView(int position, View convertView)
		{
			var row = convertView;
			CommanViewHolder holder = null;

			try
			{
				var item = items[position];
				if (row == null)
				{
					row = _calendarPTCTimeSlotsActivity.LayoutInflater.Inflate(Resource.Layout.Row_List_ParentTimeslot, null);
					holder = new CommanViewHolder();
					holder.txtDateTitle = row.FindViewById<TextView>(Resource.Id.row_ParentTimeslot_txtTitle);
					holder.imgDelete = row.FindViewById<ImageView>(Resource.Id.row_ParentTimeslot_imgdelte);
					holder.txtLunch = row.FindViewById<TextView>(Resource.Id.row_ParentTimeslot_txtLunch);
					holder.btnUndo = row.FindViewById<Button>(Resource.Id.row_ParentTimeslot_btnUndo);
					holder.lnrMainView = row.FindViewById<LinearLayout>(Resource.Id.row_ParentTimeslot_LinearMainView);
					holder.txtdeleteInfo = row.FindViewById<TextView>(Resource.Id.row_ParentTimeslot_txtAssign);
					holder.imgDelete.Click += imgDeleteHandleClick;
					holder.btnUndo.Click += UndoHandleClick;
					row.Tag = holder;
				}
				else
					holder = (CommanViewHolder)row.Tag;

				// Both buttons carry the current position, because handlers attached at inflation
				// stay on recycled rows.
				holder.btnUndo.Tag = position;
				holder.imgDelete.Tag = position;
				holder.txtdeleteInfo.SetTypeface(FontFactory.GetFontGothamMedium(_calendarPTCTimeSlotsActivity), TypefaceStyle.Italic);

				//slot
				if (item.isDeleted)
				{
					holder.imgDelete.Visibility = ViewStates.Gone;
					holder.btnUndo.Visibility = ViewStates.Visible;
					// Assigning PaintFlags replaces every flag. The AntiAlias branch therefore
					// also clears a strike-through left behind by a recycled, deleted row.
					holder.txtDateTitle.PaintFlags = PaintFlags.StrikeThruText;
					holder.txtLunch.PaintFlags = PaintFlags.StrikeThruText;
					holder.txtdeleteInfo.Visibility = ViewStates.Visible;
				}
				else
				{
					holder.txtdeleteInfo.Visibility = ViewStates.Gone;
					holder.imgDelete.Visibility = ViewStates.Visible;
					holder.btnUndo.Visibility = ViewStates.Gone;
					holder.txtDateTitle.PaintFlags = PaintFlags.AntiAlias;
					holder.txtLunch.PaintFlags = PaintFlags.AntiAlias;
				}

				//break
				holder.txtLunch.Text = "Lunch/Class Break";
				if (item.isBreak)
				{
					holder.imgDelete.Visibility = ViewStates.Gone;
					holder.txtLunch.Visibility = ViewStates.Visible;
				}
				else
				{
					holder.txtLunch.Visibility = ViewStates.Gone;
					holder.imgDelete.Visibility = ViewStates.Visible;
				}
			
				// An assigned name reuses txtLunch, even on a row that is not a break. Its
				// strike-through follows the deleted state.
				if (!string.IsNullOrEmpty(item.TimeSlotAssigneName))
				{
					holder.txtLunch.Text = item.TimeSlotAssigneName;
					holder.txtLunch.Visibility = ViewStates.Visible;
					if (item.isDeleted)
						holder.txtLunch.PaintFlags = PaintFlags.StrikeThruText;
					else
						holder.txtLunch.PaintFlags = PaintFlags.AntiAlias;
				}
				
				holder.txtDateTitle.Text = item.TimeSlotTitle;
			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "GenerateView", ex);
			}

			return row;
		}

		/// <summary>
		/// Restores one slot only. The header's isDateDelete flag is left as it is, while the
		/// header's count is redrawn by the notify.
		/// </summary>
		void UndoHandleClick(object sender, EventArgs e)
		{
			try
			{
				var button = (Button)sender;
				items[(int)button.Tag].isDeleted = false;
				this.NotifyDataSetChanged();
				var txttimeSlot = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_txtTimeslot);
				var btnSave = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_btnSave);
				if (txttimeSlot != null)
				{
					var totalTimeSlot = items.Where(x => x.isDeleted == false && x.isBreak == false && x.isHeader == false && x.isAddNew == false).Count();
					btnSave.Enabled = true;
					btnSave.SetTextColor(Color.ParseColor("#019BD0"));
					if (totalTimeSlot == 0)
					{
						btnSave.Enabled = false;
						btnSave.SetTextColor(Color.ParseColor("#C3C3C3"));
						txttimeSlot.Text = "No Time Slots";
					}
					else if (totalTimeSlot > 1)
						txttimeSlot.Text = string.Format("{0} Time Slots", totalTimeSlot);
					else
						txttimeSlot.Text = string.Format("{0} Time Slot", totalTimeSlot);
					txttimeSlot.Invalidate();
					btnSave.Invalidate();
				}
			}
			catch(Exception ex)
			{
				Comman.MintException("CalendarParentTeacherTimeSlotsAdapter", "UndoHandleClick", ex);
			}
		}

		/// <summary>
		/// Soft-deletes one slot. When fromEdit is set and the slot has a sign-up, it hands over to
		/// the activity's dialog instead. Any exception here is discarded without logging.
		/// </summary>
		void imgDeleteHandleClick(object sender, EventArgs e)
		{
			try
			{
				var button = (ImageView)sender;
				var item = items[(int)button.Tag];
				bool candelete = false;
				if (fromEdit)
				{
					// Rebuilds the slot's start as the date text plus a 12-hour time such as
					// "09:30 AM", then parses it back. Feed entries match when their converted
					// start equals that value in UTC.
					string date = Comman.GetStringFromDate(items[(int)button.Tag].TimeSlotDate) + " " + items[(int)button.Tag].TimeSlotStartDate.ToString("hh:mm tt");
					DateTime startDate = Comman.GetDateFromString(date);
					var signedTask = Util.calendarEntryFeed.tasks.Where(x => x.tasks != null && Comman.DateConverter(x.startTime) == startDate.ToUniversalTime()).SelectMany(x => x.tasks).ToList();
					// With a sign-up, the first assignee's name goes into the dialog title and
					// SelectedPosion records the slot waiting for confirmation. Nothing is deleted
					// on this path.
					if (signedTask != null && signedTask.Count != 0)
					{
						_calendarPTCTimeSlotsActivity.DialogTitle = string.Format(_calendarPTCTimeSlotsActivity.Resources.GetString(Resource.String.timeslot_already_signup), signedTask[0].assignedto.name);
						_calendarPTCTimeSlotsActivity.IsAllSlot = false;
						_calendarPTCTimeSlotsActivity.ShowTimeSlotDeleteOptionDialog(false);
						SelectedPosion = (int)button.Tag;
					}
					else
						candelete = true;
				}
				else
					candelete = true;


				if (candelete)
				{
					item.isDeleted = true;
					this.NotifyDataSetChanged();
					var txttimeSlot = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_txtTimeslot);
					var btnSave = _calendarPTCTimeSlotsActivity.FindViewById<TextView>(Resource.Id.ptctimeSlotList_btnSave);
					if (txttimeSlot != null)
					{
						var totalTimeSlot = items.Where(x => x.isDeleted == false && x.isBreak == false && x.isHeader == false && x.isAddNew == false).Count();
						btnSave.Enabled = true;
						btnSave.SetTextColor(Color.ParseColor("#019BD0"));
						if (totalTimeSlot == 0)
						{
							btnSave.Enabled = false;
							btnSave.SetTextColor(Color.ParseColor("#C3C3C3"));
							txttimeSlot.Text = "No Time Slots";
						}
						else if (totalTimeSlot > 1)
							txttimeSlot.Text = string.Format("{0} Time Slots", totalTimeSlot);
						else
							txttimeSlot.Text = string.Format("{0} Time Slot", totalTimeSlot);
						txttimeSlot.Invalidate();
						btnSave.Invalidate();
					}
				}
			}
			catch 
			{
			}
		}
	}
}
