/*
 * Group calendar calls against the v2 group calendars endpoint, plus one calendar-entry reminder
 * call. Adding a calendar posts the caller's payload. On success, SaveAndUpdateGroupJoinPolicies
 * writes the returned calendar into the local group-join-calendar table, choosing update or insert
 * by comparing the caller's calendar id with the returned id. Removing a calendar sends a
 * removeCalendar action and deletes the local row. Both paths invoke
 * EventUpdateGroupSettingCalendar only after the local store has changed. The reminder call only
 * relays the server's status text.
 */
using System.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace Solderel.Core
{
    public partial class APIClient
    {
        #region Group Calendar

        /// <summary>
        /// Parameterless callback signature; the calendar calls below invoke
        /// EventUpdateGroupSettingCalendar the same way, with no arguments.
        /// </summary>
        public delegate void UpdateGroupSettingCalendar();

        /// <summary>
        /// Posts the calendar payload to the group, then mirrors the returned calendar into the
        /// local database before raising EventUpdateGroupSettingCalendar, so listeners read the
        /// saved row. Returns the server message on "Failure" and the exception's message after an
        /// exception, otherwise an empty string.
        /// </summary>
        public async Task<string> GroupCalendarAsync(string groupId, JObject payload, string CalendarId, bool isDemo = false)
        {
            JObject response;
            try
            {
                var uri = $"v2/{groupId}/calendars";

                // The status field of the returned JObject decides the branch; a response with
                // values but no status field makes Equals throw on null, and the catch then
                // returns that exception's message.
                response = await NewProcessRequestAsync(uri, "application/json", "POST", payload, isDemo);
                if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    // The database write runs on a worker thread but is awaited, so an exception
                    // it lets through surfaces in the catch below and becomes the returned
                    // message.
                    await Task.Run(() =>
                    {
                        var resData = response.GetWithDefault(JsonConstant.DATA, _defaultObject);
                        SaveAndUpdateGroupJoinPolicies(resData, groupId, CalendarId);
                    });
                    if (EventUpdateGroupSettingCalendar != null)
                        EventUpdateGroupSettingCalendar();
                }
                else if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals("Failure", StringComparison.OrdinalIgnoreCase))
                {
                    return response.GetWithDefault(JsonConstant.ERROR, new JObject()).GetWithDefault(JsonConstant.MESSAGE, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return ex.Message;
            }
            // An empty string covers both success and any status other than success or Failure, so
            // callers cannot tell these apart.
            return string.Empty;
        }

        /// <summary>
        /// Returns true only when the server confirms removal; only then are the local row deleted
        /// and listeners notified, and any exception is logged and yields false.
        /// </summary>
        public async Task<bool> DeleteGroupCalendarAsync(string groupId, string CalendarId, bool isDemo = false)
        {
            try
            {
                var payload = new JObject
                {
                    {JsonConstant.ACTION, "removeCalendar"},
                    {"calendarId",CalendarId}
                };
                var url = $"v2/{groupId}/calendars";
                var response = await ProcessRequestAsync(url, "application/json", "POST", payload, isDemo);
                if (response.HasValues && response.Value<string>(JsonConstant.STATUS).Equals(JsonConstant.SUCCESS, StringComparison.OrdinalIgnoreCase))
                {
                    SQLClient db = SQLClient.Instance;
                    // The local row is removed only after server success, so a failed call leaves
                    // the locally stored calendars unchanged.
                    db.DeleteGroupJoinCalendars(CalendarId);

                    if (EventUpdateGroupSettingCalendar != null)
                        EventUpdateGroupSettingCalendar();

                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            return false;
        }
        #endregion

        #region Save GroupJoinPolicies

        /// <summary>
        /// Loads the stored row by the caller's calendar id or starts a new one, overwrites group,
        /// status, name, url, colours and id from resData, then updates or inserts. Only
        /// WebException is caught here, so database errors propagate to GroupCalendarAsync's catch.
        /// </summary>
        private void SaveAndUpdateGroupJoinPolicies(JObject resData, string GroupId, string GroupCalendarId)
        {
            try
            {
                var DbGroup = SQLClient.Instance;
                var data = DbGroup.GetAllGroupJoinCalendarsByCalendarId(GroupCalendarId);
                if (data == null)
                    data = new GroupJoinCalendars();

                data.GroupId = GroupId;
                // Every row written here is marked active regardless of what the server sent.
                data.GroupJoinCalendarStatus = true;
                data.GroupJoinCalendarName = resData.GetWithDefault<string>("name");
                data.GroupJoinCalendarUrl = resData.GetWithDefault<string>("url");
                data.GroupJoinCalendarBgColor = resData.GetWithDefault<string>("bgColor");
                data.GroupJoinCalendarFontColor = resData.GetWithDefault<string>("fontColor");
                data.GroupJoinCalendarId = resData.GetWithDefault<string>(JsonConstant.ID);


                // The row is updated when the caller's id matches the returned id ignoring case,
                // e.g. "cal1" against "CAL1"; when the caller's id differs from the id the server
                // returns, a new row is saved instead. A null GroupCalendarId makes this Equals
                // call throw.
                if (GroupCalendarId.Equals(resData.GetWithDefault<string>(JsonConstant.ID), StringComparison.OrdinalIgnoreCase))
                    DbGroup.UpdateGroupJoinCalendars(data);
                else
                    DbGroup.SaveGroupJoinCalendars(data);
            }
            catch (WebException e)
            {
                System.Console.WriteLine("SaveAndUpdateGroupJoinPolicies : " + e.Message);
            }
        }
        #endregion

       

        #region Send Calendar Entry Feed Reminder : NEW API

        /// <summary>
        /// Asks the server to send a reminder for one calendar entry, passing the timezone as the
        /// tz query value. Returns the raw status text when the response has values; otherwise, or
        /// after a logged exception, it returns an empty string, leaving the caller to interpret
        /// the status.
        /// </summary>
        public async Task<string> SendCalendarEntryFeedReminderAsync(string calendarEntryFeedId, string timezone, bool isDemo = false)
        {
            try
            {
                var payload = new JObject { { JsonConstant.ACTION, "sendReminder" } };
                var url = $"calendarentry/{calendarEntryFeedId}?&tz={timezone}";
                JObject response = await ProcessRequestAsync(url, JsonConstant.APPLICATION_JSON, JsonConstant.POST, payload, isDemo);

                if (response.HasValues)
                {
                    return response.Value<string>(JsonConstant.STATUS);
                }
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex);
            }
            return string.Empty;
        }
        #endregion
    }
}
