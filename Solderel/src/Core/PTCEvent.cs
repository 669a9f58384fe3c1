/*
 * Object graph for one calendar event with signups. PTCEvent is the root: it owns lists of target
 * groups, members, reminders and tasks, plus one schedule, one signature and one details object.
 * Every type has only settable properties and an empty constructor, so each list and child starts
 * null and a caller builds the tree by assigning every piece.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
	public class PTCEvent
	{
		public PTCEvent()
		{
		}

		public string title { get; set; }
		public string notes { get; set; }
		public string location { get; set; }
		public string tag { get; set; }
		public string calendarId { get; set; }
		/// <summary>
		/// Each group entry can narrow its audience by roles and by CriteriaItem filters, with
		/// filterName beside them.
		/// </summary>
		public List<PTCEventGroups> groups { get; set; }
		public List<string> members { get; set; }
		public List<int> reminders { get; set; }
		public bool needRsvp { get; set; }
		public PTCEventschedule schedule { get; set; }
		public PTCEventSignatures signature { get; set; }
		/// <summary>
		/// Separate from schedule; its slot, break and lunch fields are plain ints whose units this
		/// type does not fix.
		/// </summary>
		public PTCEventDetails ptdetails { get; set; }
		public List<PTCEventTask> tasks { get; set; }
		public bool keepSignupsPrivate { get; set; }
	}

	public class PTCEventGroups
	{
		public string groupId { get; set; }
		public List<string> roles { get; set; }
		public List<CriteriaItem> filters { get; set; }
		public string filterName { get; set; }
		public PTCEventGroups()
		{
		}
	}

	public class PTCEventSignatures
	{
		public string photo { get; set; }
		public string type { get; set; }
		public string title { get; set; }
		public PTCEventSignatures()
		{
		}
	}

	public class PTCEventschedule
	{
		public long startDateTime { get; set; }
		public int duration { get; set; }
		public bool allDay { get; set; }
		public PTCEventschedule()
		{
		}
	}

	public class PTCEventDetails
	{
		public int slotduration { get; set; }
		public int breakbetween { get; set; }
		public int lunchstart { get; set; }
		public int lunchend { get; set; }
		public string inviteMessage { get; set; }
		/// <summary>
		/// Holds several selected dates as long values, while the event schedule holds a single
		/// start.
		/// </summary>
		public List<long> selecteddatests { get; set; }
		public int maxsignupsperslot { get; set; }
		public PTCEventDetails()
		{
		}
	}

	public class PTCEventTask
	{
		public int count { get; set; }
		public string title { get; set; }
		public string notes { get; set; }
		public string type { get; set; }
		public string taskId { get; set; }
		public PTCEventTaskSchedule schedule { get; set; }
		public PTCEventTask()
		{
		}
	}

	public class PTCEventTaskSchedule
	{
		/// <summary>
		/// A task has its own start and end, unlike the event schedule, which uses a start and a
		/// duration.
		/// </summary>
		public long startDateTime { get; set; }
		public long endDateTime { get; set; }
		public PTCEventTaskSchedule()
		{
		}
	}
}
