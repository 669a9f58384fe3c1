/*
 * Adds two APIClient operations: one flattens a volunteer entry JSON object into a
 * VolunteerEntryFeed and saves it, and one sends a join request for the current profile to a
 * group. InsertVolunteerEntryFeed reads the top-level fields plus the nested schedule, start, end,
 * daysOfTheWeek and theme sections, then hands the finished record to SQLClient.Instance.
 * VerifyCommunityRequest posts through ProcessRequestAsync and, on a success status, saves the
 * returned group and starts a profile refresh. Both rely on the shared _defaultObject and
 * _defaultArray fallbacks so a missing section reads as empty rather than null.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Solderel.Extensions;
using Android.Content.Res;
using Solderel.Control;
using Android.Locations;
using Solderel.Util;

namespace Solderel.Core
{
    public partial class APIClient
    {
        /// <summary>
        /// Maps one volunteer entry JSON object into a VolunteerEntryFeed and saves it. Missing
        /// sections fall back to _defaultObject or _defaultArray, and absent keys read by
        /// SelectToken fall back to an empty string.
        /// </summary>
        public void InsertVolunteerEntryFeed(JObject res, string CalendarId, bool isDemo = false)
        {
            // Only WebException is caught here, so any other exception raised while mapping or
            // saving reaches the caller.
            try
            {
                var volunteerEntryFeed = new VolunteerEntryFeed();
                // The start, end and daysOfTheWeek lookups below depend on schedule, so schedule
                // must be resolved first; with a missing schedule they all read from the fallback
                // object.
                JObject schedule = res.GetWithDefault("schedule", _defaultObject);
                JObject start = schedule.GetWithDefault("start", _defaultObject);
                JObject end = schedule.GetWithDefault("end", _defaultObject);
                JArray daysOfTheWeek = schedule.GetWithDefault("daysOfTheWeek", _defaultArray);
                JObject jtheme = res.GetWithDefault("theme", _defaultObject);

                volunteerEntryFeed.IsDemo = isDemo;
                volunteerEntryFeed.NextOccurrenceItemCount = res.GetWithDefault("nextOccurrenceItemCount", 0);
                volunteerEntryFeed.PostId = res.GetWithDefault("postId", string.Empty);
                volunteerEntryFeed.HasVolunteerTasks = res.GetWithDefault("hasVolunteerTasks", false);
                volunteerEntryFeed.Subscribed = res.GetWithDefault("subscribed", false);
                volunteerEntryFeed.Title = res.GetWithDefault("title", string.Empty);
                volunteerEntryFeed.Muted = res.GetWithDefault("muted", false);
                // SelectToken returns null when "nextOccurrence" is absent, so an empty string is
                // stored instead.
                volunteerEntryFeed.NextOccurrence = res.SelectToken("nextOccurrence")?.ToString() ?? string.Empty;
                volunteerEntryFeed.CalendarName = res.GetWithDefault("calendarName", string.Empty);

                volunteerEntryFeed.Tag = res.GetWithDefault("tag", string.Empty);
                volunteerEntryFeed.ScheduleDuration = schedule.GetWithDefault("duration", 0);
                volunteerEntryFeed.ScheduleFrequency = schedule.GetWithDefault("frequency", string.Empty);
                volunteerEntryFeed.ScheduleIsAllDay = schedule.GetWithDefault("allDay", false);
                // Same rule as nextOccurrence: a schedule without start.date (or end.date below)
                // stores an empty string.
                volunteerEntryFeed.ScheduleStartdate = start.SelectToken("date")?.ToString() ?? string.Empty;
                volunteerEntryFeed.ScheduleEnddate = end.SelectToken("date")?.ToString() ?? string.Empty;
                volunteerEntryFeed.ScheduleWeekOfTheMonth = schedule.GetWithDefault("weekOfTheMonth", 0);
                volunteerEntryFeed.ScheduleDayOfTheMonth = schedule.GetWithDefault("dayOfTheMonth", 0);
                volunteerEntryFeed.ScheduleDayOfTheWeek = schedule.GetWithDefault("dayOfTheWeek", 0);
                volunteerEntryFeed.ScheduleOccurrences = schedule.GetWithDefault("occurrences", 0);
                volunteerEntryFeed.ScheduleDateEnddate = schedule.GetWithDefault("endDate", string.Empty);
                volunteerEntryFeed.ScheduleEndType = schedule.GetWithDefault("endType", 0);
                volunteerEntryFeed.ScheduleInterval = schedule.GetWithDefault("interval", 0);
                // Each day entry is converted to int, so a schedule with daysOfTheWeek [1,3,5]
                // yields the array {1,3,5}.
                volunteerEntryFeed.ScheduleDaysOfTheWeekArray = daysOfTheWeek.Select(jv => (int)jv).ToArray();
                // The same days are also kept as comma-joined text, so {1,3,5} becomes "1,3,5" and
                // an empty array becomes an empty string.
                volunteerEntryFeed.ScheduleDaysOfTheWeek = String.Join(",", volunteerEntryFeed.ScheduleDaysOfTheWeekArray);
                volunteerEntryFeed.helpCount = res.GetWithDefault("helpCount", 0);
                volunteerEntryFeed.ExternalCalendarEntryId = res.GetWithDefault("externalCalendarEntryId", string.Empty);
                volunteerEntryFeed.TotalInstances = res.GetWithDefault("totalInstances", 0);
                volunteerEntryFeed.FilledInstances = res.GetWithDefault("filledInstances", 0);
                volunteerEntryFeed.ThemeSecondaryFontColor = jtheme.GetWithDefault("secondaryFontColor", string.Empty);
                volunteerEntryFeed.ThemeSecondaryBGColor = jtheme.GetWithDefault("secondaryBgColor", string.Empty);
                volunteerEntryFeed.ThemeCoverUrl = jtheme.GetWithDefault("coverUrl", string.Empty);
                volunteerEntryFeed.ThemeUseSecondaryColor = jtheme.GetWithDefault("useSecondaryColor", false);
                volunteerEntryFeed.ThemePrimaryBGColor = jtheme.GetWithDefault("primaryBgColor", string.Empty);
                volunteerEntryFeed.ThemePrimaryFontColor = jtheme.GetWithDefault("primaryFontColor", string.Empty);
                volunteerEntryFeed.ThemeMascot = jtheme.GetWithDefault("mascot", string.Empty);
                // The calendar id comes from the caller, not from the JSON, so one entry is stored
                // under whichever calendar it was fetched for.
                volunteerEntryFeed.CalendarId = CalendarId;
                volunteerEntryFeed.FinishedPct = res.GetWithDefault("finishedPct", 0);
                volunteerEntryFeed.NextOccurrenceFinishedPct = res.GetWithDefault("nextOccurrenceFinishedPct", 0);
                volunteerEntryFeed.ItemCount = res.GetWithDefault("itemCount", 0);
                // The record's own id is read from the "id" key and becomes an empty string when
                // absent.
                volunteerEntryFeed.VolunteerEntryFeedId = res.GetWithDefault("id", string.Empty);
                volunteerEntryFeed.NextOccurrenceHelpCount = res.GetWithDefault("nextOccurrenceHelpCount", 0);
                // ptConfDetails is kept only as the string produced by the Serialize extension;
                // when the key is absent ptConfDetailsStr is left untouched.
                JToken ptConfDetails = res.SelectToken("ptConfDetails");
                if (ptConfDetails != null)
                {
                    volunteerEntryFeed.ptConfDetailsStr = ptConfDetails.Serialize();
                }
                // Saving happens only after every field is set, so a failure earlier in the block
                // stores nothing.
                SQLClient.Instance.SaveVolunteerEntryFeed(volunteerEntryFeed);
            }
            catch (WebException e)
            {
                // The error is logged and swallowed; the caller gets no signal that the entry was
                // not saved.
                global::System.Console.WriteLine("InsertVolunteerEntryFeed : " + e.Message);
            }
        }

        /// <summary>
        /// Returns true only when the server answers with a status of "success", ignoring case; any
        /// other status, an empty response or any exception gives false.
        /// </summary>
        public async Task<bool> VerifyCommunityRequest(string groupId, bool isDemo = false)
        {
            try
            {
                var param = new JObject();
                param.Add("action", "requestToJoinGroup");
                param.Add("isVerificationRequired", true);
                // The profile role is sent as is unless it matches one of two names, ignoring
                // case: "INSTRUCTOR" becomes "Teacher" and "roomparent" becomes "Member".
                var role = Comman.Profile.Role;
                if (Comman.Profile.Role.Equals("instructor", StringComparison.OrdinalIgnoreCase))
                {
                    role = "Teacher";
                }
                else if (Comman.Profile.Role.Equals("RoomParent", StringComparison.OrdinalIgnoreCase))
                {
                    role = "Member";
                }
                // The role is sent as a one-element roles array, together with the current profile
                // id as userId.
                param.Add("roles", new JArray(role));
                param.Add("userId", Comman.Profile.ProfileId);


                string URI = $"v9/group/{groupId}?includeSignatures=false";
                // The request is a POST with a JSON body to the group endpoint, with signatures
                // excluded by the query string.
                var response = await ProcessRequestAsync(URI, "application/json", "POST", param, isDemo);

                // HasValues is checked first so an empty response skips the status read; a
                // response that lacks status makes Equals fail, which lands in the catch block and
                // returns false.
                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                {
                    // When data is absent, the shared empty fallback object is passed on in its
                    // place.
                    var group = response.GetWithDefault("data", _defaultObject);
                    SaveAndUpdateGroups(group, groupId, isDemo, false, true, null, null);
                    // The refresh is started without await, so true is returned before it
                    // finishes.
                    RefreshProfileAsync(isDemo, null);
                    return true;
                }
            }
            catch (Exception e)
            {
                // Every failure, network or parsing, is written to standard error and turned into
                // a false result.
                Console.Error.WriteLine(e);
            }
            return false;
        }
    }
}
