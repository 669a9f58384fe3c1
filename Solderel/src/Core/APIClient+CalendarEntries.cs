/*
 * Wraps the server's calendar-entry, calendar-list and group endpoints as async methods on the
 * shared APIClient. Each method builds a relative URL or a JSON body with an "action" field, sends
 * it through GetDataAsync, ProcessRequestAsync or NewProcessRequestAsync, and turns the JObject
 * reply into CalendarEntryFeedCollection or other data-model objects. Calendars, sign-up feeds,
 * groups and group signatures are written to the local store through SQLClient.Instance, usually
 * inside Task.Run so the database work leaves the calling thread. Listeners learn of changes
 * through nullable delegate events, which are raised only after the server reply has been
 * accepted. Most failures are caught and written to the console, and the caller gets null, false
 * or an empty object instead of an exception.
 */
namespace Solderel.Core
{
    using Solderel.Entities;
    using Solderel.Android;
    using Solderel.Core.DataModel.Base;
    using Solderel.Core.DataModel;
    using Solderel.Core.DataModel.CalendarEntry;
    using Solderel.Core.DataModel.Calendars;
    using Solderel.Core.DataModel.ChooseStudents;
    using Solderel.Core.DataModel.CreateExitCard;
    using Solderel.Core.DataModel.Daily;
    using Solderel.Core.DataModel.Feed;
    using Solderel.Core.DataModel.Group;
    using Solderel.Core.DataModel.NewMainBehavior;
    using Solderel.Core.DataModel.Notifications;
    using Solderel.Core.DataModel.PointSystem;
    using Solderel.Core.DataModel.PT;
    using Solderel.Core.DataModel.RecurrentEvent;
    using Solderel.Core.DataModel.SharesException;
    using Solderel.Core.DataModel.Students;
    using Solderel.Core.DataModel.Update;
    using Solderel.Core.DataModel.XPBadges.Response;
    using Solderel.Core.Extensions;
    using Solderel.DataAccess.Databases;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;

    public partial class APIClient
    {
        #region Calendarentry

        /// <summary>
        /// Gets the calendar event details.
        /// </summary>
        /// <returns>The calendar event.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="SelectedDate">Selected date.</param>
        public async Task<CalendarEntryFeedCollection> GetCalendarEntryAsync(string id, string SelectedDate = "", bool _isnormal = false, bool isDemo = false, bool isFromdetailes = false)
        {
            // The whole request is wrapped so that any parse, network or conversion error ends in
            // the null return at the bottom and never reaches the caller.
            try
            {
                // The time zone name goes into the query string through EscapeDataString, so
                // characters such as "/" or "+" in it cannot break the URL.
                var tz = Comman.RenameTimeZone("");

                string url = string.Empty;
                // Without a date the server returns the entry as a whole. With a date it returns
                // the single occurrence on that day, which matters for recurring entries.
                if (string.IsNullOrWhiteSpace(SelectedDate))
                {
                    url = string.Format("calendarentry/{0}?tz={1}", id, System.Uri.EscapeDataString(tz));
                }
                else
                {
                    // SelectedDate is parsed with the current culture. ToUniversalTime then treats
                    // a DateTime of unspecified kind as local time before the Unix seconds are
                    // taken.
                    int TimeStamp = 0;
                    DateTime StartDateofMonth = Convert.ToDateTime(SelectedDate);
                    StartDateofMonth = StartDateofMonth.ToUniversalTime();
                    TimeStamp = (int)StartDateofMonth.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                    // Appending "000" to the seconds gives milliseconds. A UTC instant 86400
                    // seconds after the epoch becomes "instanceDate=86400000".
                    url = string.Format("calendarentry/{0}?instanceDate={1}000&tz={2}", id, TimeStamp, System.Uri.EscapeDataString(tz));
                }

                // This is the untyped GetDataAsync overload, so the reply is inspected as a raw
                // JObject before it is converted.
                var resultObj = await GetDataAsync(url, isDemo);

                if (resultObj.HasValues)
                {
                    // Listeners are notified with an empty id whenever the reply has content and
                    // _isnormal is false, even if the check below then returns null.
                    if (!_isnormal && CalendarEventCreatedOrUpdated != null)
                        CalendarEventCreatedOrUpdated(string.Empty);

                    // A reply with content but no "id" token is not treated as an entry, and the
                    // caller gets null.
                    if (resultObj.SelectToken("id") == null)
                    {
                        return null;
                    }

                    // CreateCalendarEntry returns an empty collection instead of throwing when the
                    // JSON does not fit the model.
                    var data = CreateCalendarEntry(resultObj, string.Empty, isDemo);
                    // Only callers that pass isFromdetailes push the parsed entry to
                    // CalendarEventDetails listeners. Everyone else just gets the return value.
                    if (isFromdetailes && CalendarEventDetails != null)
                        CalendarEventDetails(data);

                    return data;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetCalendarEntryAsync : " + ex.Message);
            }

            // This null covers three cases: a reply with no values, a reply without an id, and an
            // exception.
            return null;
        }

        /// <summary>
        /// Fetches the occurrences of a recurring volunteer event as a typed list. A null reply
        /// becomes an empty list, while an exception ends in null, so callers can tell "nothing
        /// found" apart from "request failed".
        /// </summary>
        public async Task<List<RecurrentEventsForDay>> GetCalendarEventVolunteerOccurences(string calendarEventId, string SelectedDate = "", bool isDemo = false)
        {
            try
            {
                var tz = Comman.RenameTimeZone("");

                string url = string.Empty;
                // A non-blank SelectedDate switches to the instanceDate form of the URL. The
                // timestamp is built from today's local midnight converted to UTC, in seconds with
                // "000" appended.
                if (!string.IsNullOrWhiteSpace(SelectedDate))
                {
                    int TimeStamp = 0;
                    SelectedDate = DateTime.Now.Date.ToString();
                    DateTime StartDateofMonth = Convert.ToDateTime(SelectedDate);
                    StartDateofMonth = StartDateofMonth.ToUniversalTime();
                    TimeStamp = (int)StartDateofMonth.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                    url = string.Format("calendarrecurentry/{0}?instanceDate={1}000&tz={2}", calendarEventId, TimeStamp, System.Uri.EscapeDataString(tz));
                }
                else
                {
                    url = string.Format("calendarrecurentry/{0}?tz={1}", calendarEventId, System.Uri.EscapeDataString(tz));
                }

                // The typed GetDataAsync overload deserializes straight into the list. It is
                // called with no cancellation.
                var resultObj = await this.GetDataAsync<List<RecurrentEventsForDay>>(url, CancellationToken.None, isDemo);

                if (resultObj != null)
                {
                    return resultObj;
                }
                else
                {
                    return new List<RecurrentEventsForDay>();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetCalendarEventVolunteerOccurences : " + ex.Message);
            }

            // Reached only when an exception was caught above.
            return null;
        }
        /// <summary>
        /// Deletes the class event.
        /// </summary>
        /// <param name="calendarEntryId">Calendar entry identifier.</param>
        /// <param name="day">Day.</param>
        public async Task<bool> DeleteCalendarEntryFeedByDateAsync(string calendarEntryId, string day, bool isDemo = false, bool fromweek = false)
        {
            try
            {
                // The server reads the "deleteInstance" action as removing a single occurrence,
                // the one on the given day, not the whole entry.
                JObject bodyContent = new JObject();
                bodyContent.Add("action", "deleteInstance");
                bodyContent.Add("date", day);

                // ProcessRequestAsync sends the JSON body as a POST to the versioned entry
                // endpoint.
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", bodyContent, isDemo);

                // The reply must contain "status" equal to "success" (case-sensitive). Any other
                // status falls through to the false return without touching local data.
                if (response.HasValues && response["status"].ToString() == "success")
                {
                    // The local rows are removed by the id the server echoes back as
                    // "calendarEntryId", with an empty string when it is missing, together with
                    // the day. The request's own id is not used for this.
                    await Task.Run(() =>
                    {
                        SQLClient.Instance.DeleteCalendarEntryFeedbyId(response.GetWithDefault("calendarEntryId", string.Empty), day);
                    });

                    // fromweek chooses which listeners hear about the deletion: the week view's
                    // event or the general one. Both receive the request's entry id and the day.
                    if (fromweek)
                    {
                        if (CalendarWeekEventDeletedorUpdate != null)
                            CalendarWeekEventDeletedorUpdate(calendarEntryId, day);
                    }
                    else
                    {
                        if (CalendarEventDeleted != null)
                            CalendarEventDeleted(calendarEntryId, day);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("DeleteCalendarEntryFeedAsync" + ex.Message);
            }

            // False means the server did not confirm the deletion or an exception was logged, and
            // no event was raised.
            return false;
        }
        /// <summary>
        /// Deletes the class event.
        /// </summary>
        /// <param name="calendarEntryId">Calendar entry identifier.</param>
        public async Task<bool> DeleteCalendarEntryFeedAsync(string calendarEntryId, string Date, bool isDemo = false, bool fromweek = false)
        {
            try
            {
                JObject bodyContent = new JObject();
                // A blank Date deletes the whole entry. Otherwise "deleteFuture" with the date
                // removes that occurrence and the ones after it.
                if (string.IsNullOrWhiteSpace(Date))
                {
                    bodyContent.Add("action", "deleteEvent");
                }
                else
                {
                    bodyContent.Add("action", "deleteFuture");
                    bodyContent.Add("date", Date);

                }
                // This uses the same endpoint and success test as the single-instance delete
                // above, and only the body differs.
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", bodyContent, isDemo);
                if (response.HasValues && response["status"].ToString() == "success")
                {
                    // The local deletion passes only the returned entry id, with no day, so every
                    // stored row for that entry is removed.
                    await Task.Run(() =>
                    {
                        SQLClient.Instance.DeleteCalendarEntryFeedbyId(response.GetWithDefault("calendarEntryId", string.Empty));
                    });

                    // Listeners get an empty day string, which marks the deletion as covering the
                    // whole entry or its future rather than one date.
                    if (fromweek)
                    {
                        if (CalendarWeekEventDeletedorUpdate != null)
                            CalendarWeekEventDeletedorUpdate(calendarEntryId, string.Empty);
                    }
                    else
                    {
                        if (CalendarEventDeleted != null)
                            CalendarEventDeleted(calendarEntryId, string.Empty);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("DeleteCalendarEntryFeedAsync" + ex.Message);
            }

            // The same false return as the per-day delete: the status was not success, or an
            // exception occurred.
            return false;
        }
        /// <summary>
        /// Removes the Volunteer task from my tasks in the calendar
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="isDemo"></param>
        public async Task RemoveVolunteerTaskSignUpAsync(string taskId, bool isDemo = false)
        {
            try
            {
                // This sends the same "deleteEvent" action used to delete a whole calendar entry,
                // addressed by the task's id, and does not change local storage or raise any
                // event.
                JObject bodyContent = new JObject();
                bodyContent.Add("action", "deleteEvent");
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + taskId, "application/json", "POST", bodyContent, isDemo);
                if (response.HasValues)
                {
                    response["status"].ToString().Equals("success", StringComparison.CurrentCultureIgnoreCase);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("RemoveVolunteerTaskSignUpAsync : " + ex.Message);
            }
        }

        /// <summary>
        /// Updates the class event.
        /// </summary>
        /// <param name="calendarEntryId">Calendar entry identifier.</param>
        /// <param name="body">Body.</param>
        public async Task<CalendarEntryFeedCollection> UpdateCalendarEntryFeedAsync(string calendarEntryId, JObject body, string day, bool isDemo = false)
        {
            try
            {
                // Updates go through NewProcessRequestAsync, unlike the deletes, which use
                // ProcessRequestAsync.
                JObject response = await NewProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", body, isDemo);

                // Any reply with content counts as success here. Listeners are told the entry id
                // before the reply is converted.
                if (response.HasValues)
                {
                    if (CalendarEventCreatedOrUpdated != null)
                    {
                        CalendarEventCreatedOrUpdated(calendarEntryId);
                    }

                    // UpdateCalendarEntryFeed deserializes the reply on a worker thread and
                    // returns an empty collection if it cannot.
                    return await UpdateCalendarEntryFeed(response, calendarEntryId, day, isDemo);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateCalendarEntryFeedAsync : " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Updates the class event.
        /// </summary>
        /// <param name="calendarEntryId">Calendar entry identifier.</param>
        /// <param name="body">Body.</param>
        public async Task<CalendarEntryFeedCollection> UpdatePTCCalendarEntryFeedAsync(string calendarEntryId, JObject body, string day, bool isDemo = false)
        {
            try
            {
                // For this variant the reply must also carry "subscribed" set to true. Otherwise
                // the method returns null even though the server received the update.
                JObject response = await NewProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", body, isDemo);
                var subscribed = response.GetWithDefault("subscribed", false);

                if (response.HasValues & subscribed)
                {
                    // The entry is parsed first, so CalendarEventDetails listeners below receive
                    // the new data, while CalendarEventCreatedOrUpdated receives only the id.
                    var data = await UpdatePTCCalendarEntryFeed(response, calendarEntryId, day);

                    if (CalendarEventCreatedOrUpdated != null)
                    {
                        CalendarEventCreatedOrUpdated(calendarEntryId);
                    }

                    if (CalendarEventDetails != null)
                        CalendarEventDetails(data);

                    try
                    {
                        return data;
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdatePTCCalendarEntryFeedAsync : " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// This overload sends the body with isDemo false, does not wait for a reply to convert,
        /// and raises no events, unlike the four-argument overload.
        /// </summary>
        public async Task UpdateCalendarEntryFeedAsync(string calendarEntryId, JObject body)
        {
            try
            {
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", body, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateCalendarEntryFeedAsync : " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the calendar entry feed async.
        /// </summary>
        /// <returns>The calendar entry feed async.</returns>
        public async Task<Tuple<CalendarEntryFeedCollection, string>> SetCalendarEntryFeedAsync(double Timestamp, string timezone, JObject body, string day, bool isDemo = false)
        {
            try
            {
                // The entry is created under the current profile's feed URL. A Timestamp of 1.5e9
                // seconds is cut to an int and becomes startDate=1500000000000.
                string url = string.Format("{0}/calendarEntryFeed?startDate={1}000&tz={2}", Comman.Profile.ProfileId, (int)Timestamp, timezone);

                var response = await NewProcessRequestAsync(url, "application/json", "POST", body, isDemo);

                // Any "error" token turns the result into (null, message). The error's "backtrace"
                // is used when the message is empty.
                if (response.SelectToken("error") != null)
                {
                    if (!string.IsNullOrEmpty(response.SelectToken("error.message").ToString()))
                        return new Tuple<CalendarEntryFeedCollection, string>(null, response.SelectToken("error") != null ? response.SelectToken("error.message").ToString() : "Failed to create");
                    else
                        return new Tuple<CalendarEntryFeedCollection, string>(null, response.SelectToken("error") != null ? response.SelectToken("error.backtrace").ToString() : "Failed to create");
                }
                else
                {
                    // On success the tuple holds the parsed entry and an empty string. Listeners
                    // get the new entry's id from the parsed data.
                    var data = await UpdateCalendarEntryFeed(response, string.Empty, day, isDemo);

                    if (CalendarEventCreatedOrUpdated != null)
                    {
                        CalendarEventCreatedOrUpdated(data.id);
                    }
                    return new Tuple<CalendarEntryFeedCollection, string>(data, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SetCalendarEntryFeedAsync : " + ex.Message);
            }

            // Null, and not a tuple, is returned only when an exception was caught. Callers must
            // check for it before reading the tuple's items.
            return null;
        }

        public async Task<CalendarEntryFeedCollection> NewSetCalendarEntryFeedAsync(double Timestamp, string timezone, JObject body, string day, bool isDemo = false)
        {
            try
            {
                // This uses the same endpoint and URL format as SetCalendarEntryFeedAsync, but
                // returns only the entry and drops the error text.
                string url = string.Format("{0}/calendarEntryFeed?startDate={1}000&tz={2}", Comman.Profile.ProfileId, (int)Timestamp, timezone);

                var response = await NewProcessRequestAsync(url, "application/json", "POST", body, isDemo);

                // Success needs a non-empty reply whose "error" object, defaulting to an empty
                // JObject, has no values. A reply such as {"error":{"message":"x"}} therefore
                // returns null.
                if (response.HasValues && !(response.GetWithDefault("error", new JObject()).HasValues))
                {
                    var data = await UpdateCalendarEntryFeed(response, string.Empty, day, isDemo);

                    if (CalendarEventCreatedOrUpdated != null)
                    {
                        CalendarEventCreatedOrUpdated(data.id);
                    }
                    return data;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("NewSetCalendarEntryFeedAsync : " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Updates the reminder of the calendar entry.
        /// </summary>
        public async Task UpdateReminderCalendarAsync(string calendarEntryId, int alertTime, bool isDemo = false)
        {
            try
            {
                // The reminder is sent as a one-element array. An alertTime of 15 yields
                // {"action":"updateReminder","reminders":[15]}.
                JArray arrayAlertArray = new JArray();
                arrayAlertArray.Add(alertTime);

                JObject bodyContent = new JObject();
                bodyContent.Add("action", "updateReminder");
                bodyContent.Add("reminders", arrayAlertArray);
                JObject response = await ProcessRequestAsync("v2/calendarentry/" + calendarEntryId, "application/json", "POST", bodyContent, isDemo);

                if (response.HasValues)
                {
                    // The reply is converted with UpdateCalendarEntryFeed, but no event is raised.
                    await UpdateCalendarEntryFeed(response, string.Empty, string.Empty, isDemo);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateReminderCalendarAsync : " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Gets the calendar events.
        /// </summary>
        /// <returns>False if a request is already in progress.</returns>
        /// <param name="lastDate">Last date.</param>
        public async Task<bool> GetEventsAfterAsync(string Id, DateTime lastDate, string timezone, List<string> calendars = null, bool isFirst = false, bool? isToday = null, bool isDemo = false, string CalendarId = null)
        {
            // The check and the setting of GetCalendarEntriesInProgress happen under one lock. Two
            // callers that arrive together cannot both pass, and the second gets false at once.
            lock (this)
            {
                if (!GetCalendarEntriesInProgress)
                {
                    GetCalendarEntriesInProgress = true;
                }
                else
                {
                    return false;
                }
            }
            try
            {
                // lastDate is converted to UTC seconds since the Unix epoch. The URLs below add
                // "000" to turn them into milliseconds.
                int TimeStamp = (int)lastDate.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                var url = "";
                // A null isToday asks for the general entry feed. Otherwise the events endpoint is
                // used with isToday=true, either for the single CalendarId when no list is given
                // or for the comma-joined calendars list.
                if (isToday == null)
                {
                    url = string.Format("{0}/calendarEntryFeed?startDate={1}000&tz={2}", Id, TimeStamp, timezone);
                }
                else if (calendars == null && !string.IsNullOrEmpty(CalendarId))
                {
                    // The fifth format argument has no placeholder, so only the first four values
                    // reach the URL.
                    url = string.Format("{0}/events?calendarIds={1}&isToday=true&startDate={2}000&tz={3}", Id, CalendarId, TimeStamp, timezone, isToday);
                }
                else
                {
                    // A calendars list of ["a","b"] produces calendarIds=a,b.
                    url = string.Format("{0}/events?calendarIds={1}&isToday=true&startDate={2}000&tz={3}", Id, string.Join(",", calendars), TimeStamp, timezone, isToday);
                }

                GetCalendarEntriesInProgress = false;
                var data = await GetDataAsync(url, isDemo);
                if (data.HasValues)
                {
                    await Task.Run(() =>
                {
                    // The reply's "collection" is an array of day objects, and each of those holds
                    // its own "collection" of entries.
                    if (data.GetWithDefault("collection", _defaultArray).Count != 0)
                    {
                        var dayFeeds = new List<CalendarEntryFeedNew>();
                        foreach (JObject dayObj in data.GetWithDefault("collection", _defaultArray))
                        {
                            var dayFeed = new CalendarEntryFeedNew();
                            dayFeed.IsDemo = isDemo;
                            dayFeed.CalendarId = CalendarId;
                            dayFeed.IsMySignUp = false;
                            // The entries for a day are kept as a raw JSON string, strCollection,
                            // and are not parsed into objects here.
                            dayFeed.strCollection = dayObj.GetWithDefault("collection", _defaultArray).ToString();
                            dayFeed.Day = dayObj.GetWithDefault("day", string.Empty);
                            dayFeeds.Add(dayFeed);
                        }

                        // This is exact DateTime equality, so only a lastDate of today at midnight
                        // clears the stored sign-ups for CalendarId before the new days are saved.
                        // A lastDate that carries a time of day keeps the old rows.
                        if (lastDate == DateTime.Now.Date)
                        {
                            SQLClient.Instance.DeleteMySignUpByCalendarId(CalendarId, false, isDemo);
                        }

                        // All day feeds are saved in a single call after the loop. An empty outer
                        // collection skips both the clear and the save.
                        SQLClient.Instance.SaveMySignUp(dayFeeds);
                    }
                });

                    // Only the first load tells EventUpdateUpcomingEvent listeners, and only when
                    // the reply had content.
                    if (isFirst)
                    {
                        if (EventUpdateUpcomingEvent != null)
                            EventUpdateUpcomingEvent();
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                // The flag is cleared in finally, so a failed request does not block later calls.
                GetCalendarEntriesInProgress = false;
            }
            // True means the call was not turned away by the in-progress guard. It does not mean
            // that data arrived.
            return true;
        }

        #region call reset calendar invitation
        public async Task ResetCalendarInvitationsAsync()
        {
            // The body asks the server to mark every pending calendar invitation as viewed for the
            // current profile.
            JObject bodyContent = new JObject
            {
                {"action", "viewAllCalendarRequests" }
            };
            try
            {
                JObject resultObj = await ProcessRequestAsync(Comman.Profile.ProfileId + "/calendarinvites", "application/json", "POST", bodyContent);
                if (resultObj.HasValues)
                {
                    string status = resultObj.Value<string>("status");
                    // A missing or non-success status is thrown as an exception so that it reaches
                    // the same catch-and-log path as network errors.
                    if (string.IsNullOrWhiteSpace(status) || !status.Equals("success", StringComparison.CurrentCultureIgnoreCase))
                        throw new Exception("Failed to set the viewAllInvitations flag");
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        #endregion

        /// <summary>
        /// Inserts the calendars async.
        /// </summary>
        /// <param name="calendars">Calendars.</param>
        public async Task InsertCalendars(JObject calendars, bool isDemo = false)
        {
            try
            {
                await Task.Run(() =>
                  {
                      // Both loops sit under this check, so external calendars are not saved
                      // either when calendars.IsNullOrEmpty("all") reports true.
                      if (!calendars.IsNullOrEmpty("all"))
                      {
                          foreach (JObject item in calendars.GetWithDefault("all", _defaultArray))
                          {
                              // When "theme" is missing, _defaultObject stands in, and every theme
                              // field then takes its default app colour.
                              JObject theme = item.GetWithDefault("theme", _defaultObject);
                              var calendar = new Calendars();
                              calendar.IsDemo = isDemo;
                              calendar.CalendarId = item.GetWithDefault("id", string.Empty);
                              calendar.Name = item.GetWithDefault("name", string.Empty);
                              calendar.IsEditable = item.GetWithDefault("isEditable", false);
                              calendar.IsSubscribed = item.GetWithDefault("subscribed", false);
                              calendar.IsExternalCalendars = false;
                              calendar.Url = item.GetWithDefault("url", string.Empty);
                              calendar.OwnerId = item.GetWithDefault("ownerId", string.Empty);
                              calendar.ThemeMascot = theme.GetUriWithDefault("mascot");
                              calendar.ThemePrimaryBGColor = theme.GetWithDefault("primaryBgColor", Comman.DefaultAppColor);
                              // Only the font colours pass through FixColorFormat. Background
                              // colours are stored as received or as the default.
                              calendar.ThemePrimaryFontColor = FixColorFormat(theme.GetWithDefault("primaryFontColor", Comman.DefaultAppFontColor));
                              calendar.ThemeSecondaryBGColor = theme.GetWithDefault("secondaryBgColor", Comman.DefaultAppColor);
                              calendar.ThemeSecondaryFontColor = FixColorFormat(theme.GetWithDefault("secondaryFontColor", Comman.DefaultAppFontColor));

                              SQLClient.Instance.SaveCalendar(calendar);
                          }

                          // External calendars get the extra Status and ShareWithSpouse fields and
                          // are marked IsExternalCalendars, so they can be told apart from the
                          // calendars in "all".
                          foreach (JObject item in calendars.GetWithDefault("externalCalendars", _defaultArray))
                          {
                              JObject theme = item.GetWithDefault("theme", _defaultObject);
                              var calendar = new Calendars();
                              calendar.IsDemo = isDemo;
                              calendar.Status = item.GetWithDefault("status", false);
                              calendar.CalendarId = item.GetWithDefault("id", string.Empty);
                              calendar.Name = item.GetWithDefault("name", string.Empty);
                              calendar.IsEditable = item.GetWithDefault("isEditable", false);
                              calendar.IsSubscribed = item.GetWithDefault("subscribed", false);
                              calendar.IsExternalCalendars = true;
                              calendar.OwnerId = item.GetWithDefault("ownerId", string.Empty);
                              calendar.Url = item.GetWithDefault("url", string.Empty);
                              calendar.ShareWithSpouse = item.GetWithDefault("shareWithSpouse", false);
                              // When this check is false the theme fields keep whatever values a
                              // new Calendars object starts with, and the app defaults are not
                              // applied.
                              if (theme != null)
                              {
                                  calendar.ThemeMascot = theme.GetUriWithDefault("mascot");
                                  calendar.ThemePrimaryBGColor = theme.GetWithDefault("primaryBgColor", Comman.DefaultAppColor);
                                  calendar.ThemePrimaryFontColor = FixColorFormat(theme.GetWithDefault("primaryFontColor", Comman.DefaultAppFontColor));
                                  calendar.ThemeSecondaryBGColor = theme.GetWithDefault("secondaryBgColor", Comman.DefaultAppColor);
                                  calendar.ThemeSecondaryFontColor = FixColorFormat(theme.GetWithDefault("secondaryFontColor", Comman.DefaultAppFontColor));
                              }

                              // Calendars are saved one at a time. If an item throws partway
                              // through, those already saved stay stored.
                              SQLClient.Instance.SaveCalendar(calendar);
                          }
                      }


                  });
            }
            catch (Exception ex)
            {
                Console.WriteLine("InsertCalendars : " + ex.Message);
            }
        }

        /// <summary>
        /// Updates the calendar entry feed.
        /// </summary>
        /// <returns>The calendar entry feed.</returns>
        /// <param name="calendarJsonObject">Calendar json object.</param>
        /// <param name="calendarEntryId">Calendar entry identifier.</param>
        public async Task<CalendarEntryFeedCollection> UpdateCalendarEntryFeed(JObject calendarJsonObject, string calendarEntryId, string day, bool isDemo = false)
        {
            try
            {
                // The whole reply is deserialized into the collection. calendarEntryId, day and
                // isDemo play no part in the result.
                return await Task.Run(async () =>
                {
                    return calendarJsonObject.ToString().Deserialize<CalendarEntryFeedCollection>();
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateCalendarEntryFeed : " + ex.Message);
            }

            // After an exception the caller gets a new empty collection rather than null, so
            // members such as id can be read without a null check.
            return new CalendarEntryFeedCollection();
        }

        /// <summary>
        /// This is the synchronous form of UpdateCalendarEntryFeed used by GetCalendarEntryAsync.
        /// The JSON that failed to parse is written to the error stream in full.
        /// </summary>
        private static CalendarEntryFeedCollection CreateCalendarEntry(JObject calendarJsonObject, string day, bool isDemo = false, bool IsMySignup = false)
        {
            try
            {
                return calendarJsonObject.ToString().Deserialize<CalendarEntryFeedCollection>();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                Console.Error.WriteLine("Failed to parse calendarentry : {0}", calendarJsonObject);
            }

            return new CalendarEntryFeedCollection();
        }

        #region GetGroup
        /// <summary>
        /// Gets the groups from the server.
        /// </summary>
        public async Task GetGroupsAsync(string Id, bool isdemo = false, bool IsUpdateTab = false)
        {
            try
            {
                // IsGroupAutoRefreshed is a re-entry guard: a call made while a fetch is running
                // does nothing. The flag is cleared after the request returns or in the catch.
                if (!IsGroupAutoRefreshed)
                {
                    IsGroupAutoRefreshed = true;
                    // LoadCalendars is started here without being awaited, so the calendar refresh
                    // runs alongside the group request.
                    LoadCalendars(isdemo);
                    string url = "v10/" + Id + "/groups?includeSignatures=false";
                    JObject data = await GetDataAsync(url, isdemo);
                    IsGroupAutoRefreshed = false;
                    // The groups reply must report status "success". Any other reply leaves the
                    // stored groups untouched.
                    if (data.HasValues && data.SelectToken("status") != null && data.SelectToken("status").Value<string>() == "success")
                    {
                        // to delete current data
                        await Task.Factory.StartNew(() =>
                        {
                            // Stored groups are cleared in a transaction before the new ones are
                            // inserted. A normal refresh wipes every group, while a demo refresh
                            // removes only the demo groups.
                            SQLClient.Instance.RunInTransaction(async () =>
                            {
                                //to delete all group else remove group by demo
                                if (!isdemo)
                                {
                                    SQLClient.Instance.DeleteAllGroups();
                                }
                                else
                                {
                                    SQLClient.Instance.DeleteGroupByDemo();
                                }
                            });
                        });

                        //to insert group into database
                        await this.InsertGroups(data, isdemo);
                        // The tab layout is rebuilt only when the caller asks for it, after the
                        // new groups are in the database.
                        if (IsUpdateTab)
                        {
                            //to update tab based on group
                            if (UpdateTabBasedOnGroups != null)
                                UpdateTabBasedOnGroups();
                        }

                        #region GetMainBehaviourPoint
                        // The groups are read back from the database, not from the reply, so the
                        // feature checks below see exactly what InsertGroups stored.
                        List<Groups> groupLst = SQLClient.Instance.GetAllGroups(isdemo);
                        try
                        {
                            // The behavior feed is requested only when at least one group has
                            // behavior enabled for itself or its parents and the profile's role is
                            // not the student role, compared without regard to case.
                            if (groupLst != null && groupLst.Count > 0 && groupLst.Any(x => x.BehaviorEnabled || x.ParentBehaviorEnabled) && !Comman.Profile.Role.ToLower().Equals(Solderel.Android.Util.RoleStudent.ToLower()))
                            {
                                APIClient.Instance.GetMainBehaviorFeed(Comman.Profile.ProfileId);
                            }

                            // The timeline feed depends only on portfolio settings and is
                            // requested for every role.
                            if (groupLst != null && groupLst.Count > 0 && groupLst.Any(x => x.PortfolioEnabled || x.ParentPortfolioEnabled))
                            {
                                APIClient.Instance.GetTimeLineFeed(Comman.Profile.ProfileId);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("GetGroupsAsync : GetMainBehaviorFeed" + ex.Message);
                        }
                        #endregion

                        // Signatures are fetched only for groups that have none stored, so
                        // repeated refreshes do not ask the server again for groups that already
                        // have them.
                        for (int i = 0; i < groupLst.Count; i++)
                        {
                            var groupSignatures = SQLClient.Instance.GetAllGroupsSignatureByType(groupLst[i].GroupId);
                            if (groupSignatures.Count == 0)
                            {
                                string signaturesUrl = "v2/signatures?groupIds=" + groupLst[i].GroupId;
                                var response = await GetDataAsync(signaturesUrl, isdemo);
                                if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Existing signatures for the group are removed before saving,
                                    // so a retry after a partial save does not leave duplicates.
                                    SQLClient.Instance.DeleteAllGroupSignaturesById(groupLst[i].GroupId);

                                    var arrData = response.GetWithDefault("data", _defaultArray);

                                    if (arrData.Count != 0)
                                    {
                                        // Only the first element of "data" is read, because the
                                        // request names a single group id.
                                        foreach (JObject groupSignature in arrData[0].GetWithDefault("signatures", _defaultArray))
                                        {
                                            var objSignature = new GroupSignatures
                                            {
                                                IsDemo = isdemo,
                                                GroupId = groupLst[i].GroupId,
                                                Photo = groupSignature.GetUriWithDefault("photo"),
                                                Type = groupSignature.GetWithDefault("type", string.Empty),
                                                Title = groupSignature.GetWithDefault("title", string.Empty)
                                            };
                                            SQLClient.Instance.SaveGroupSignatures(objSignature);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The guard is also reset here. Otherwise a failure would block every later group
                // refresh.
                IsGroupAutoRefreshed = false;
                Console.WriteLine("GetGroupsAsync : " + ex.Message);
            }
        }

        /// <summary>
        /// This wraps GetCalendarsAsync so the group refresh can start the calendar load with one
        /// call.
        /// </summary>
        private async Task LoadCalendars(bool isdemo)
        {
            //Load Calendars
            await GetCalendarsAsync(isdemo);
        }
        
        /// <summary>
        /// Loads the archived classes and passes them to UpdateArchivedClassesList as one flat
        /// list. Nothing is stored locally.
        /// </summary>
        public async Task GetArchivedClassesAsync(string Id, bool isDemo = false)
        {
            try
            {
                string url = Id + "/archiveGroups";
                var resultObj = await this.GetDataAsync<ArchivedClassesResponce>(url, CancellationToken.None, isDemo);

                // Listeners are notified only when at least one archive group exists. An empty
                // reply leaves them without a call.
                if (resultObj.collection != null && resultObj.collection.Count > 0)
                {
                    var lstArchievedClass = new List<CollectionArchiveGroup>();
                    foreach (var item in resultObj.collection)
                    {
                        if (item.collection != null && item.collection.Count > 0)
                        {
                            // Each class is tagged with its parent group's name before flattening.
                            // Groups "A" with two classes and "B" with none give a list of two
                            // classes, both named "A".
                            item.collection.ForEach(x => x.collectionName = item.name);
                            lstArchievedClass.AddRange(item.collection);
                        }
                    }

                    if (UpdateArchivedClassesList != null)
                    {
                        UpdateArchivedClassesList(lstArchievedClass);
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("GetArchivedClassesAsync : " + ex.Message);
            }
        }
        #endregion
    }
}
