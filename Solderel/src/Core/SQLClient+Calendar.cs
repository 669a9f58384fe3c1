/*
 * Reads calendars, the groups tied to a calendar, a two-person message thread and the stored
 * calendar and volunteer feeds from the local database. Every method runs its queries inside the
 * shared _lock, logs any exception through Comman.MintException, and then returns an empty list or
 * null rather than throwing. The thread lookup first collects the threads the first profile is in,
 * then checks each thread's participants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Core
{
    public partial class SQLClient
    {
        /// <summary>
        /// The stored calendars with this id (non-external and external alike).
        /// </summary>
        public List<Calendars> GetCalendars(string calendarId)
        {
            try
            {
                // Held for the whole query so it cannot interleave with other SQLClient calls that
                // take the same lock.
                lock (_lock)
                {
                    return Db<Calendars>().Table<Calendars>().Where(x => x.CalendarId == calendarId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetCalendars", ex);
            }
            // Reached only after an exception; an empty list lets callers loop without a null
            // check.
            return new List<Calendars>();
        }

        /// <summary>
        /// The stored calendars with this id that the user may add events to.
        /// </summary>
        public List<Calendars> GetAllEditableCalendars(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    // Both conditions are tested in the same query, so read-only calendars with
                    // this id are not returned.
                    return Db<Calendars>().Table<Calendars>().Where(x => x.CalendarId == calendarId && x.IsEditable).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllEditableCalendars", ex);
            }
            return new List<Calendars>();
        }

        /// <summary>
        /// The stored groups whose calendar this is.
        /// </summary>
        public List<Groups> GetAllGroupsByCalendarId(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    return Db<Groups>().Table<Groups>().Where(x => x.CalendarId == calendarId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroupsByCalendarId", ex);
            }
            return new List<Groups>();
        }

        /// <summary>
        /// The stored thread that has exactly these two people in it, or null.
        /// </summary>
        public MessageThread GetMessageThreadId(string profileId, string otherProfileId)
        {
            try
            {
                lock (_lock)
                {
                    // ToList runs the query before Distinct, so a thread listed twice for this
                    // profile is checked once.
                    var threadIds = Db<MessageParticipatants>().Table<MessageParticipatants>()
                        .Where(x => x.MessageParticipatantId == profileId)
                        .ToList()
                        .Select(x => x.MessageThreadId)
                        .Distinct();
                    foreach (var threadId in threadIds)
                    {
                        // Distinct collapses duplicate participant rows: [A, B, B] gives [A, B],
                        // Count 2, so it still counts as a pair, while [A, B, C] is skipped.
                        var people = Db<MessageParticipatants>().Table<MessageParticipatants>().Where(x => x.MessageThreadId == threadId).ToList()
                            .Select(x => x.MessageParticipatantId).Distinct().ToList();
                        // profileId is always in this list because the thread was found through
                        // it, so Count 2 plus otherProfileId means exactly these two people.
                        if (people.Count == 2 && people.Contains(otherProfileId))
                        {
                            var thread = Db<MessageThread>().Table<MessageThread>().Where(x => x.MessageThreadId == threadId).FirstOrDefault();
                            // A participant row whose thread row is not stored is passed over, and
                            // the search goes on to the next thread.
                            if (thread != null)
                            {
                                return thread;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetMessageThreadId", ex);
            }
            // Null both when no matching pair thread is stored and after an exception.
            return null;
        }

        /// <summary>
        /// The stored calendar days of one calendar (null: the user's whole calendar), either the
        /// upcoming events or the user's own sign-ups, in day order.
        /// </summary>
        public List<CalendarEntryFeedNew> GetCalendarEntryFeedNew(string calendarId, bool isMySignUp, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // The rows are filtered in the query, then sorted by Day in memory after
                    // ToList.
                    return Db<CalendarEntryFeedNew>().Table<CalendarEntryFeedNew>()
                        .Where(x => x.CalendarId == calendarId && x.IsMySignUp == isMySignUp && x.IsDemo == isDemo)
                        .ToList()
                        .OrderBy(x => x.Day)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetCalendarEntryFeedNew", ex);
            }
            return new List<CalendarEntryFeedNew>();
        }

        /// <summary>
        /// The stored volunteer requests of one calendar ("" on the main screen: all of the user's),
        /// soonest first.
        /// </summary>
        public List<VolunteerEntryFeed> GetVolunteerEntryFeed(string calendarId, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // OrderBy is stable, so requests with the same NextOccurrence keep the order
                    // in which they were read.
                    return Db<VolunteerEntryFeed>().Table<VolunteerEntryFeed>()
                        .Where(x => x.CalendarId == calendarId && x.IsDemo == isDemo)
                        .ToList()
                        .OrderBy(x => x.NextOccurrence)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetVolunteerEntryFeed", ex);
            }
            return new List<VolunteerEntryFeed>();
        }
    }
}
