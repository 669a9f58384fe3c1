/*
 * Models a calendar entry read from JSON and derives the texts shown for it. The raw Schedule
 * object is flattened into null-safe Schedule* properties; without a schedule they fall back to
 * zero, null, an empty string or a DateTime.MinValue string. EventTagText, RepeatOptions,
 * ScheduleEndTypeText and InSideEventTagText compute from those values on first read and keep the
 * result in private fields, so a stored result ignores later changes to the entry. The static
 * GenerateEventRepeatText overloads turn a RepeatOptions and a start date into a repeat summary.
 * The other classes are nested JSON shapes and the repeat settings.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using Android.Util;
using Solderel.ApiRequests;
using Solderel.Core;
using Solderel.Db.Queries;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class CalendarEntryFeedCollection
    {
        /// <summary>
        /// Cache for EventTagText. Null means not yet computed, while string.Empty is a computed
        /// result for an unrecognized tag.
        /// </summary>
        [JsonIgnore]
        private string _eventTagText;
        /// <summary>
        /// Cache for RepeatOptions, built on first read from the schedule values.
        /// </summary>
        private RepeatOptions _repeatOptions;
        /// <summary>
        /// Cache for ScheduleEndTypeText. It stays null for end types other than 1 and 2, so those
        /// are evaluated again on every read.
        /// </summary>
        private string _scheduleEndTypeText;
        /// <summary>
        /// Cache for InSideEventTagText, filled only for volunteer entries that are not
        /// parent-teacher conferences.
        /// </summary>
        private string _eventInsideTagText;

        public string createdDateTime { get; set; }
        public bool notify { get; set; }
        public List<CalendarEntryRecentAcceptedUsers> recentAcceptedUsers { get; set; }
        public bool subscribed { get; set; }
        public string title { get; set; }
        public bool important { get; set; }
        public bool hasVolunteerTasks { get; set; }
        public int totalAcceptedCount { get; set; }
        public bool taskEntryFlag { get; set; }
        public string postId { get; set; }
        public DisplayTime displayTime { get; set; }
        public int finishedPct { get; set; }
        public Schedule schedule { get; set; }
        public Owner owner { get; set; }
        public bool needRsvp { get; set; }
        public bool isICal { get; set; }
        public string tag { get; set; }
        public string eventOverallStatus { get; set; }
        public List<CalendarEntryFeedRecipients> recipients { get; set; }
        public List<ActualTask> tasks { get; set; }
        public string updatedDatetime { get; set; }
        public ScheduleUi scheduleUi { get; set; }
        public List<UserTask> userTasks { get; set; }
        public List<UserInfo> usersInfo { get; set; }
        public string id { get; set; }
        public string groupId { get; set; }
        public string notes { get; set; }
        public int helpCount { get; set; }
        public Responses responses { get; set; }
        public string calendarId { get; set; }
        public bool IsParentTeacherConf { get; set; }
        public int itemCount { get; set; }
        public string calendarName { get; set; }
        /// <summary>
        /// Reminder values; only the first one is exposed, through Reminder.
        /// </summary>
        public List<double> reminder { get; set; }
        public string location { get; set; }
        public string inviteMessage { get; set; }
        public string externalCalendarEntryId { get; set; }
        public string message { get; set; }
        public bool keepSignupsPrivate { get; set; }
        /// <summary>
        /// totalInstances and filledInstances feed the "X of Y upcoming days filled" text in
        /// InSideEventTagText when the schedule has occurrences.
        /// </summary>
        public int totalInstances { get; set; }
        public int filledInstances { get; set; }
        public Theme theme { get; set; }
        public PtConfDetails ptConfDetails { get; set; }
        public bool muted { get; set; }

        #region "ODATA Verb"

        /// <summary>
        /// A plain settable value. JsonIgnore keeps it from being read from JSON, and nothing in
        /// this class derives it from the schedule.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Day
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the raw start date string, or DateTime.MinValue formatted in the current culture
        /// when schedule or start is missing. GenerateEventRepeatText parses this string for the
        /// monthly suffix.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ScheduleStartDate => schedule != null && schedule.start != null ? schedule.start.date : DateTime.MinValue.ToString();

        [Newtonsoft.Json.JsonIgnore]
        public string ScheduleEndDate => schedule != null && schedule.end != null ? schedule.end.date : DateTime.MinValue.ToString();

        /// <summary>
        /// A null result sends RepeatOptions to the None type through the switch default.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ScheduleFrequency => schedule != null ? schedule.frequency : null;

        [Newtonsoft.Json.JsonIgnore]
        public bool ScheduleAllDay => schedule != null ? schedule.allDay : false;

        [Newtonsoft.Json.JsonIgnore]
        public double ScheduleDuration => schedule != null ? schedule.duration : 0;

        /// <summary>
        /// The value -1 makes RepeatOptions choose the weekday-in-month form (IsDayOfMonth false).
        /// Any other value, including the 0 returned without a schedule, selects the day-of-month
        /// form.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleDayOfTheMonth => schedule != null ? schedule.dayOfTheMonth : 0;

        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleWeekOfTheMonth => schedule != null ? schedule.weekOfTheMonth : 0;

        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleDayOfTheWeek => schedule != null ? schedule.dayOfTheWeek : 0;

        /// <summary>
        /// ScheduleEndTypeText gives meaning to 1 (a count of occurrences) and 2 (an end date);
        /// other values produce no text.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleEndType => schedule != null ? schedule.endType : 0;

        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleInterval => schedule != null ? schedule.interval : 0;

        /// <summary>
        /// Can be null even when schedule is set; RepeatOptions skips it when null for a weekly
        /// schedule.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<int> ScheduleDaysOfTheWeek => schedule != null ? schedule.daysOfTheWeek : null;

        /// <summary>
        /// Falls back to string.Empty rather than null, and this value goes straight to
        /// Comman.GetDateFromString for end type 2.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ScheduleMainEndDate => schedule != null ? schedule.endDate : string.Empty;

        /// <summary>
        /// A value above zero switches InSideEventTagText to its per-instance progress wording.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int ScheduleOccurrences => schedule != null ? schedule.occurrences : 0;

        /// <summary>
        /// The first reminder, or -1 when the list is null or empty; for reminder [30, 60] it
        /// returns 30. It has no JsonIgnore, so Newtonsoft writes it out when serializing the
        /// entry.
        /// </summary>
        public double Reminder => (reminder != null && reminder.Count != 0) ? reminder[0] : -1;

        #endregion "ODATA Verb"

        /// <summary>
        /// Computed on first read and cached in _eventTagText. Volunteer entries that are not
        /// parent-teacher conferences describe what is still needed; all other entries map their
        /// tag to a category label.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public string EventTagText
        {
            get
            {
                if(_eventTagText == null)
                {
                    if (hasVolunteerTasks && !IsParentTeacherConf)
                    {
                        StringBuilder builder = new StringBuilder();
                        // itemCount 1 gives "Need 1 item"; itemCount 3 gives "Need 3 items".
                        if (itemCount > 0)
                        {
                            builder.AppendFormat("Need {0} item{1}", itemCount, (itemCount == 1 ? string.Empty : "s"));
                        }

                        // When items are already listed, the people count is joined with " & " and
                        // no second "Need". So itemCount 2 and helpCount 3 give "Need 2 items & 3
                        // people", and helpCount 4 alone gives "Need 4 people".
                        if (helpCount > 0)
                        {
                            if (itemCount > 0)
                            {
                                builder.Append(" & ");
                            }
                            if (itemCount > 0)
                            {
                                builder.AppendFormat("{0} people", helpCount);
                            }
                            else
                            {
                                builder.AppendFormat("Need {0} people", helpCount);
                            }
                        }

                        // Both counts at zero or below means nothing is needed.
                        if (builder.Length == 0)
                        {
                            _eventTagText = "Request Filled";
                        }
                        else
                        {
                            _eventTagText = builder.ToString();
                        }
                    }
                    else
                    {
                        // The first three characters of the tag are dropped before matching, so a
                        // non-blank tag must be at least three characters long or Substring
                        // throws. A null or blank tag matches no case and yields string.Empty.
                        // Matching is case-sensitive.
                        switch (string.IsNullOrWhiteSpace(tag) ? string.Empty : tag.Substring(3, tag.Length - 3))
                        {
                            case "GeneralEvent":
                                _eventTagText = "Event";
                                break;

                            case "DropOff":
                                _eventTagText = "Pick Up/Drop Off";
                                break;

                            case "RegDeadline":
                                _eventTagText = "Reminder";
                                break;

                            case "Party":
                                _eventTagText = "No School Day";
                                break;

                            case "Birthday":
                                _eventTagText = "Birthday";
                                break;

                            case "FieldTrip":
                                _eventTagText = "Field Trip";
                                break;

                            case "PTMeeting":
                                _eventTagText = "Conferences/Office Hours";
                                break;

                            case "PlayDate":
                                _eventTagText = "Play Date";
                                break;

                            case "Volunteer":
                                _eventTagText = "Volunteer Help";
                                break;

                            // The empty string is non-null, so an unrecognized tag is cached too
                            // and is not examined again.
                            default:
                                _eventTagText = string.Empty;
                                break;
                        }
                    }
                    
                }

                return _eventTagText;
            }
        }

        /// <summary>
        /// Built on first read and cached, so every read returns the same instance.
        /// GenerateEventRepeatText sorts its weekly day list in place, which changes this cached
        /// object.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public RepeatOptions RepeatOptions
        {
            get
            {
                if(_repeatOptions == null)
                {
                    _repeatOptions = new RepeatOptions();

                    switch (ScheduleFrequency)
                    {
                        // Weekly repeats copy the interval as the week count, and copy the
                        // schedule's day numbers into the list cleared just before.
                        case "weekly":
                            _repeatOptions.Type = RepeatType.Weekly;
                            _repeatOptions.WeeklyParams.NumWeeks = ScheduleInterval;
                            _repeatOptions.WeeklyParams.DaysOfTheWeek.Clear();
                            if (ScheduleDaysOfTheWeek != null)
                            {
                                _repeatOptions.WeeklyParams.DaysOfTheWeek.AddRange(ScheduleDaysOfTheWeek);
                            }
                            break;

                        // Only IsDayOfMonth is set for monthly repeats. The day and week in the
                        // text are taken later from the start date, not from ScheduleDayOfTheMonth
                        // or ScheduleWeekOfTheMonth.
                        case "monthly":
                            _repeatOptions.Type = RepeatType.Monthly;
                            if (ScheduleDayOfTheMonth == -1)
                            {
                                _repeatOptions.IsDayOfMonth = false;
                            }
                            else
                            {
                                _repeatOptions.IsDayOfMonth = true;
                            }

                            break;

                        case "yearly":
                            _repeatOptions.Type = RepeatType.Yearly;
                            break;

                        case "daily":
                            _repeatOptions.Type = RepeatType.Daily;
                            break;

                        // Covers a null frequency (no schedule) and any string that is not exactly
                        // one of the four lowercase names.
                        default:
                            _repeatOptions.Type = RepeatType.None;
                            break;
                    }
                }
                return _repeatOptions;
            }
        }

        /// <summary>
        /// Any exception is swallowed and yields string.Empty instead of a repeat text. This
        /// includes the NullReferenceException from a null entry.
        /// </summary>
        public static string GenerateEventRepeatText(CalendarEntryFeedCollection entry, bool generateSuffix)
        {
            try
            {
                return GenerateEventRepeatText(entry.RepeatOptions, entry.ScheduleStartDate, generateSuffix);
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the repeat summary from the options alone, and startDate matters only for the
        /// monthly suffix. Daily, Yearly and None give fixed texts. The suffix flag adds day detail
        /// for monthly and weekly repeats.
        /// </summary>
        public static string GenerateEventRepeatText(RepeatOptions repeatOptions, string startDate, bool generateSuffix)
        {
            string repeatText = string.Empty;
            if (repeatOptions.Type == RepeatType.Daily)
            {
                repeatText = "Daily";
            }
            else if (repeatOptions.Type == RepeatType.Monthly)
            {
                repeatText = "Every Month";
                if (generateSuffix)
                {
                    DateTime dt;
                    // An unparseable start date falls back to the current local date, so the
                    // suffix still renders.
                    if (!DateTime.TryParse(startDate, out dt))
                    {
                        dt = DateTime.Now;
                    }

                    if (repeatOptions.IsDayOfMonth)
                    {
                        int dayOfMonth = dt.Day;
                        repeatText = repeatText + " (on " + Comman.AddOrdinal(dayOfMonth) + ")";
                    }
                    else
                    {
                        // The week of the month is the day number divided by 7, rounded up. Day 14
                        // gives 14 / 7 = 2, day 15 gives 15 / 7 + 1 = 3, and days 1 to 7 give 1.
                        int weekOfMonth = 1;
                        if ((dt.Day % 7) == 0)
                        {
                            weekOfMonth = dt.Day / 7;
                        }
                        else
                        {
                            weekOfMonth = (dt.Day / 7) + 1;
                        }

                        // The day name is the first three letters of the DayOfWeek enum name. A
                        // Tuesday start on the 15th therefore passes 3 to Comman.AddOrdinal along
                        // with "Tue".
                        repeatText = string.Format("{0} (on {1} {2})", repeatText, Comman.AddOrdinal(weekOfMonth),
                            dt.DayOfWeek.ToString().Substring(0, 3));
                    }
                }
            }
            else if (repeatOptions.Type == RepeatType.Weekly)
            {
                // An interval of 1 reads "Every Week". Any other value, 0 included, is printed as
                // a number, e.g. "Every 2 weeks".
                if (repeatOptions.WeeklyParams.NumWeeks == 1)
                {
                    repeatText = "Every Week";
                }
                else
                {
                    repeatText = string.Format("Every {0} weeks", repeatOptions.WeeklyParams.NumWeeks);
                }

                if (generateSuffix)
                {
                    // Sorts the caller's list in place, so Comman.GetDayName receives the day
                    // numbers in ascending order.
                    repeatOptions.WeeklyParams.DaysOfTheWeek.Sort();
                    string daysOfWeek = Comman.GetDayName(repeatOptions.WeeklyParams.DaysOfTheWeek);
                    if (!string.IsNullOrWhiteSpace(daysOfWeek))
                    {
                        // After "Every Week" the day text follows directly; after "Every N weeks"
                        // it is joined with " on ". A blank day text leaves the prefix unchanged.
                        if (repeatOptions.WeeklyParams.NumWeeks == 1)
                        {
                            repeatText = string.Format("{0} {1}", repeatText, daysOfWeek);
                        }
                        else
                        {
                            repeatText = string.Format("{0} on {1}", repeatText, daysOfWeek);
                        }
                    }
                }
            }
            else if (repeatOptions.Type == RepeatType.Yearly)
            {
                repeatText = "Yearly";
            }
            else
            {
                repeatText = "No Repeat";
            }

            return repeatText;
        }

        /// <summary>
        /// Cached only when the result is non-blank. An entry whose end type is neither 1 nor 2
        /// returns null and is checked again on each read.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public string ScheduleEndTypeText
        {
            get
            {
                if(string.IsNullOrWhiteSpace(_scheduleEndTypeText))
                {
                    if (ScheduleEndType == 1)
                    {
                        // occurrences 5 gives "5 times".
                        _scheduleEndTypeText = ScheduleOccurrences.ToString() + " times";
                    }
                    else if (ScheduleEndType == 2)
                    {
                        // The end date string is parsed and reformatted through the Comman helpers
                        // before "Ends on " is prefixed.
                        _scheduleEndTypeText = "Ends on " + Comman.GetStringFromDate(Comman.GetDateFromString(ScheduleMainEndDate));
                    }
                }
                return _scheduleEndTypeText;
            }
        }

        /// <summary>
        /// Detail-view counterpart of EventTagText. For entries that are not volunteer requests, or
        /// that are parent-teacher conferences, nothing is computed; the getter returns the cached
        /// field, which is null unless it was filled earlier.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public string InSideEventTagText
        {
            get
            {
                if (_eventInsideTagText == null && hasVolunteerTasks && !IsParentTeacherConf)
                {
                    StringBuilder builder = new StringBuilder();

                    // Recurring requests report instance progress: filledInstances 2 of
                    // totalInstances 5 gives "2 of 5 upcoming days filled". Equal counts add
                    // nothing, so the result becomes "Request Filled".
                    if (ScheduleOccurrences > 0)
                    {
                        if (filledInstances != totalInstances)
                        {
                            builder.AppendFormat("{0} of {1} upcoming days filled", filledInstances, totalInstances);
                        }
                    }
                    else
                    {
                        // One-off requests list items and people here, and the "Need " prefix is
                        // added afterwards. So itemCount 2 and helpCount 3 give "Need 2 items & 3
                        // people".
                        if (itemCount > 0)
                        {
                            builder.AppendFormat("{0} item{1}", itemCount, (itemCount == 1 ? string.Empty : "s"));
                        }

                        if (helpCount > 0)
                        {
                            if (itemCount > 0)
                            {
                                builder.Append(" & ");
                            }

                            builder.AppendFormat("{0} people", helpCount);
                        }
                    }

                    if (builder.Length == 0)
                    {
                        _eventInsideTagText = "Request Filled";
                    }
                    else
                    {
                        // The "Need " prefix applies only to non-recurring entries. Progress text
                        // for recurring entries is used as built.
                        if (ScheduleOccurrences == 0)
                        {
                            _eventInsideTagText = "Need " + builder.ToString();
                        }
                        else
                        {
                            _eventInsideTagText = builder.ToString();
                        }
                    }
                }
                return _eventInsideTagText;
            }
        }
    }

    /// <summary>
    /// Differs from AssignedTo only in the casing of its name and in also carrying a signature.
    /// SignedUpTask builds this one.
    /// </summary>
    public class Assignedto
    {
        public string name { get; set; }
        public string firstName { get; set; }
        public string photo { get; set; }
        public string gender { get; set; }
        public List<string> verificationTags { get; set; }
        public string id { get; set; }
        public Signature signature { get; set; }
    }

    /// <summary>
    /// Shared task fields inherited by SignedUpTask and ActualTask.
    /// </summary>
    public class BaseTask
    {
        public string eventId { get; set; }
        public string title { get; set; }
        public object notes { get; set; }
        public List<int> reminders { get; set; }
        public string id { get; set; }
        public int count { get; set; }
        public string comment { get; set; }
        public string startTime { get; set; }
        public object parentId { get; set; }
        public string endTime { get; set; }
        public string type { get; set; }
        public int remaining { get; set; }
        public string rootTaskId { get; set; }
    }


    /// <summary>
    /// These fields are typed object, so Newtonsoft assigns whatever JSON token shape it finds.
    /// </summary>
    public class PtConfDetails
    {
        public string inviteMessage { get; set; }
        public object lunchStartTime { get; set; }
        public object lunchEndTime { get; set; }
        public object timeSlotDuration { get; set; }
        public object breakBetweenDuration { get; set; }
        public List<DateTime> dates { get; set; }
    }


    public class SignedUpTask : BaseTask
    {
        /// <summary>
        /// Receives the JSON "assignedto" value through StringConverter, and is excluded from the
        /// SQLite table. The assignedto property interprets it.
        /// </summary>
        [Ignore, JsonProperty(PropertyName = "assignedto"), JsonConverter(typeof(StringConverter))]
        public string tempAssignedto { get; set; }

        /// <summary>
        /// Nothing is cached: every read deserializes tempAssignedto again. When that throws, the
        /// raw string is used as the assignee's id, so a plain id value still yields an Assignedto
        /// with only id set.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public Assignedto assignedto
        {
            get
            {
                try
                {
                    return tempAssignedto.Deserialize<Assignedto>();
                }
                catch (Exception ex)
                {
                    return new Assignedto() { id = tempAssignedto };
                }
            }
        }
    }

    public class ActualTask : BaseTask
    {
        public string Id { get; set; }

        /// <summary>
        /// Sign-ups under this task, each resolving its assignee through SignedUpTask.assignedto.
        /// </summary>
        public List<SignedUpTask> tasks { get; set; }

        /// <summary>
        /// Excluded from both JSON and the SQLite table, so it holds only what code sets on this
        /// instance.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public bool IsUpdated { get; set; }
    }


    public class Item
    {
        public string title { get; set; }
        public int quantity { get; set; }
        public string notes { get; set; }
        public string startdatetime { get; set; }
        public string enddatetime { get; set; }
        public string taskId { get; set; }
    }



    public class Start
    {
        public string date { get; set; }
    }

    public class End
    {
        public string date { get; set; }
    }

    /// <summary>
    /// The raw schedule from JSON. CalendarEntryFeedCollection reads it only through its null-safe
    /// Schedule* properties.
    /// </summary>
    public class Schedule
    {
        public bool allDay { get; set; }
        public double duration { get; set; }
        public Start start { get; set; }
        public string frequency { get; set; }
        public End end { get; set; }
        public int dayOfTheMonth { get; set; }
        public int weekOfTheMonth { get; set; }
        public int occurrences { get; set; }
        public int dayOfTheWeek { get; set; }
        public int endType { get; set; }
        public int interval { get; set; }
        public List<int> daysOfTheWeek { get; set; }
        public string endDate { get; set; }
    }

    public class Signature
    {
        public string photo { get; set; }
        public string type { get; set; }
        public string title { get; set; }
    }

    public class VolunteerUsersBase
    {
        public int IdMain { get; set; }
        public string Name { get; set; }
        public string Photo { get; set; }
        public string id { get; set; }
        public Signature signature { get; set; }

        /// <summary>
        /// Defaults to Decline, the enum's zero value, until it is set.
        /// </summary>
        public VolunteerRSVPType RSVPtype { get; set; }
        public enum VolunteerRSVPType
        {
            Decline,
            Accept,
            Tentative,
            Recipient,
            Organizer
        }
    }

    public class AssignedTo
    {
        public string name { get; set; }
        public string firstName { get; set; }
        public string photo { get; set; }
        public string gender { get; set; }
        public List<string> verificationTags { get; set; }
        public string id { get; set; }
    }

    public class UserInfo
    {
        public string userId { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string status { get; set; }
        public bool isStudent { get; set; }
    }

    public class UserTask
    {
        public bool needRsvp { get; set; }
        public string tag { get; set; }
        public bool notify { get; set; }
        public string id { get; set; }
        public bool subscribed { get; set; }
        public string title { get; set; }
        public Schedule schedule { get; set; }
        public AssignedTo assignedTo { get; set; }
        public object location { get; set; }
        public List<int> reminder { get; set; }
        public string type { get; set; }
        public string calendarName { get; set; }
        public string calendarId { get; set; }
        public object postId { get; set; }
        public int count { get; set; }
        public string eventEntryId { get; set; }
        public string createdDateTime { get; set; }
        public object notes { get; set; }
        public string important { get; set; }
        public string updatedDatetime { get; set; }
        public string eventOverallStatus { get; set; }


        /// <summary>
        /// count 2 and title "Juice" give "2 x Juice". A null or empty title gives string.Empty
        /// whatever the count.
        /// </summary>
        [Ignore]
        public string RequestFilledText
        {
            get
            {
                if (!string.IsNullOrEmpty(title))
                    return string.Format("{0} x {1}", count, title);
                else
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Repeat settings derived from a schedule and consumed by GenerateEventRepeatText.
    /// </summary>
    public class RepeatOptions
    {
        public RepeatType Type
        {
            get;
            set;
        }

        public RepeatWeeklyParams WeeklyParams
        {
            get;
            set;
        }

        public bool IsDayOfMonth
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as no repeat with the weekly defaults in place, so WeeklyParams is not null after
        /// construction.
        /// </summary>
        public RepeatOptions()
        {
            Type = RepeatType.None;
            WeeklyParams = new RepeatWeeklyParams();
        }
    }

    public class RepeatWeeklyParams
    {
        public int NumWeeks
        {
            get;
            set;
        }

        public List<int> DaysOfTheWeek
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to every week with an empty day list, which the RepeatOptions getter fills for
        /// weekly schedules.
        /// </summary>
        public RepeatWeeklyParams()
        {
            NumWeeks = 1;
            DaysOfTheWeek = new List<int>();
        }
    }
}
