/*
 * Holds one row of the time-slot list: a date header, an isAddNew footer, a break or a slot.
 * isDeleted and isDateDelete are soft-delete flags that the adapter toggles instead of removing
 * items.
 */
using System;
namespace Solderel.Android
{
	public class TimeSlotListItems
	{
		public string TimeSlotTitle { get; set; }
		public DateTime TimeSlotDate { get; set; }
		public DateTime TimeSlotStartDate { get; set; }
		public DateTime TimeSlotEndDate { get; set; }
		public int TimeSlotCount { get; set; }
		public bool isBreak { get; set; }
		public bool isHeader { get; set; }
		public bool isAddNew { get; set; }
		public bool isFirstView { get; set; }
		public bool isDeleted { get; set; }
		public string TimeSlotAssigneName { get; set; }
		public bool isDateDelete { get; set; }
	}
}
