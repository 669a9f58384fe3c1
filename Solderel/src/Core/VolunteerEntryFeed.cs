/*
 * Stored calendar entry with volunteer-task counts, a flattened schedule and theme values, kept as
 * a SQLite row. Two computed properties, ignored by both SQLite and JSON, rebuild richer objects
 * from the flat columns. PtConfDetails runs the Deserialize extension on ptConfDetailsStr on every
 * read. RepeatOptions is built from the schedule columns on first read and then cached.
 * GenerateEventRepeatText turns a RepeatOptions and a start date string into a short repeat label,
 * and its entry overload feeds it through that cached property.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Solderel.Core
{
    public class VolunteerEntryFeed
    {
        /// <summary>
        /// Null until RepeatOptions is first read, then reused for every later read.
        /// </summary>
        private RepeatOptions _repeatOptions;
        public VolunteerEntryFeed()
        {
        }

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public bool IsDemo { get; set; }
        public string CalendarId { get; set; }
        public string PostId { get; set; }
        public bool HasVolunteerTasks { get; set; }
        public bool Subscribed { get; set; }
        public string Title { get; set; }
        public bool Muted { get; set; }
        public string CalendarName { get; set; }
        public string Tag { get; set; }
        public string ExternalCalendarEntryId { get; set; }
        public int helpCount { get; set; }
        public int TotalInstances { get; set; }
        public int FinishedPct { get; set; }
        public int ItemCount { get; set; }
        public string VolunteerEntryFeedId { get; set; }
        public int FilledInstances { get; set; }
        public int NextOccurrenceItemCount { get; set; }
        public int NextOccurrenceHelpCount { get; set; }
        public int NextOccurrenceFinishedPct { get; set; }
        public string NextOccurrence { get; set; }
        public string ScheduleStartdate { get; set; }
        public string ScheduleEnddate { get; set; }
        public string ScheduleFrequency { get; set; }
        public int ScheduleDuration { get; set; }
        public bool ScheduleIsAllDay { get; set; }
        public int ScheduleWeekOfTheMonth { get; set; }
        public int ScheduleDayOfTheMonth { get; set; }
        public int ScheduleDayOfTheWeek { get; set; }
        public int ScheduleOccurrences { get; set; }
        public string ScheduleDateEnddate { get; set; }
        public int ScheduleEndType { get; set; }
        public int ScheduleInterval { get; set; }
        public string ScheduleDaysOfTheWeek { get; set; }
        /// <summary>
        /// Not stored; the RepeatOptions getter fills it from ScheduleDaysOfTheWeek only when the
        /// frequency is weekly.
        /// </summary>
        [SQLite.Ignore]
        public int[] ScheduleDaysOfTheWeekArray { get; set; }
        public string ThemeMascot { get; set; }
        public string ThemePrimaryBGColor { get; set; }
        public string ThemePrimaryFontColor { get; set; }
        public string ThemeSecondaryBGColor { get; set; }
        public string ThemeSecondaryFontColor { get; set; }
        public string ThemeCoverUrl { get; set; }
        public bool ThemeUseSecondaryColor { get; set; }
        /// <summary>
        /// Only this text form is stored, and PtConfDetails reads from it.
        /// </summary>
        public string ptConfDetailsStr { get; set; }

        [SQLite.Ignore]
        [Newtonsoft.Json.JsonIgnore]
        public PtConfDetails PtConfDetails
        {
            get
            {
                // Blank text gives null, and any exception from Deserialize is also swallowed into
                // null, so callers must handle null and cannot tell bad text from missing text.
                try
                {
                    if (!string.IsNullOrWhiteSpace(ptConfDetailsStr))
                    {
                        return ptConfDetailsStr.Deserialize<PtConfDetails>();
                    }
                }
                catch (Exception)
                {
                    return null;
                }
                return null;
            }
        }

        [SQLite.Ignore]
        [JsonIgnore]
        public RepeatOptions RepeatOptions
        {
            get
            {
                // Built once, so a later change to ScheduleFrequency or the other schedule fields
                // is not reflected in the returned object.
                if (_repeatOptions == null)
                {
                    _repeatOptions = new RepeatOptions();
                    // Matching is case-sensitive, and null, 'once' and any unlisted text, such as
                    // 'Weekly', all fall to RepeatType.None.
                    switch (ScheduleFrequency)
                    {
                        case "weekly":
                            _repeatOptions.Type = RepeatType.Weekly;
                            // GenerateEventRepeatText later reads NumWeeks for its 'Every N weeks'
                            // label.
                            _repeatOptions.WeeklyParams.NumWeeks = this.ScheduleInterval;
                            _repeatOptions.WeeklyParams.DaysOfTheWeek.Clear();
                            // Splits the comma list and drops empty pieces, so '1,,3,' gives [1,
                            // 3]; a null ScheduleDaysOfTheWeek or a non-integer piece makes this
                            // throw.
                            ScheduleDaysOfTheWeekArray = Array.ConvertAll(ScheduleDaysOfTheWeek.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => int.Parse(s));
                            _repeatOptions.WeeklyParams.DaysOfTheWeek.AddRange(ScheduleDaysOfTheWeekArray.ToList());
                            break;
                        case "monthly":
                            _repeatOptions.Type = RepeatType.Monthly;
                            // -1 selects the weekday-position form and any other value, 0
                            // included, selects the day-of-month form; the choice only changes the
                            // label suffix.
                            if (ScheduleDayOfTheMonth == -1)
                            {
                                _repeatOptions.IsDayOfMonth = false;
                            }else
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
                        case "once":
                            _repeatOptions.Type = RepeatType.None;
                            break;
                        default:
                            _repeatOptions.Type = RepeatType.None;
                            break;
                    }
                }
                return _repeatOptions;
            }
        }

        public static string GenerateEventRepeatText(VolunteerEntryFeed entry, bool generateSuffix)
        {
            // Reading entry.RepeatOptions builds and caches it on the entry if this is the first
            // access.
            return GenerateEventRepeatText(entry.RepeatOptions, entry.ScheduleStartdate, generateSuffix);

        }

        public static string GenerateEventRepeatText(RepeatOptions repeatOptions, string startDate,bool generateSuffix)
        {
            string repeat = string.Empty;
            if (repeatOptions.Type == RepeatType.Daily)
            {
                repeat = "Daily";
            }
            else if (repeatOptions.Type == RepeatType.Monthly)
            {
                repeat = "Every month";
                // Only monthly repeats get a suffix; the other types ignore generateSuffix.
                if (generateSuffix)
                {
                    DateTime selD;
                    // An unparsable or null start date falls back to the current local time, so
                    // the suffix then describes today.
                    if (!DateTime.TryParse(startDate, out selD))
                        selD = DateTime.Now;
                    if (repeatOptions.IsDayOfMonth)
                    {
                        var day = selD.Day;
                        // Appends ' (on X)', where X is Comman.AddOrdinal of the start day number.
                        repeat += " (on " + Comman.AddOrdinal(day) + ")";
                    }
                    else
                    {
                        int weekNo = 1;

                        // This is the day divided by 7, rounded up: day 7 gives 1, day 14 gives 2,
                        // day 15 gives 3, and days 29 to 31 give 5.
                        if (selD.Day % 7 == 0)
                            weekNo = selD.Day / 7;
                        else
                            weekNo = (selD.Day / 7) + 1;
                        // DayOfWeek names are the English enum names, so the first three letters
                        // give forms like Tue or Sat regardless of culture.
                        repeat = string.Format("{0} (on {1} {2})", repeat, Comman.AddOrdinal(weekNo), selD.DayOfWeek.ToString().Substring(0, 3));
                    }
                }
            }
            else if (repeatOptions.Type == RepeatType.Weekly)
            {
                // Weekly text uses only NumWeeks, so 1 gives 'Every week' and 3 gives 'Every 3
                // weeks'; the chosen days are not shown.
                if (repeatOptions.WeeklyParams.NumWeeks == 1)
                {
                    repeat = "Every week";
                }
                else
                {
                    repeat = string.Format("Every {0} weeks", repeatOptions.WeeklyParams.NumWeeks);
                }

            }
            else if (repeatOptions.Type == RepeatType.Yearly)
            {
                repeat = "Every year";
            }else
            {
                // None, which includes 'once' and unknown frequencies, reads 'No Repeat'.
                repeat = "No Repeat";
            }

            return repeat;
        }
    }
}
