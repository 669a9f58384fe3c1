/*
 * Keeps the app's models in one local SQLite file through a single sqlite-net connection, shared
 * process-wide through Instance. Every public method takes _lock, gets the connection through
 * Db<T> (which creates T's table the first time it is used), and runs one query or write. On any
 * exception it logs through Comman.MintException and returns an empty list, null or nothing, so
 * errors never reach callers. Saves go through Store and StoreAll, which choose plain insert or
 * insert-or-replace by the auto-increment key. Some saves first look up a row with the same
 * business values and copy its key, so the save replaces that row. DeleteAllData swaps in a fresh
 * file and empties the table cache, so later calls recreate their tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Newtonsoft.Json.Linq;
using Solderel.Core.Model;
using SQLite;

namespace Solderel.Core
{
    /// <summary>
    /// The app's local SQLite database (sqlite-net). Each instance keeps one connection, used by
    /// every thread under a lock; a model's table is created the first time it is used.
    /// </summary>
    public partial class SQLClient
    {
        /// <summary>
        /// Volatile because of the double-checked creation in Instance. A thread that reads it
        /// outside the lock must see a fully constructed object.
        /// </summary>
        static volatile SQLClient _instance;
        /// <summary>
        /// Guards only the creation of the shared instance. It has no part in database access,
        /// which uses _lock.
        /// </summary>
        static readonly object SyncObject = new object();

        /// <summary>
        /// Serialises all use of _connection and _tables. Monitor locks are re-entrant, so a method
        /// holding it can call another method that takes it again on the same thread.
        /// </summary>
        readonly object _lock = new object();
        /// <summary>
        /// Records which model types have had CreateTable run on the current connection. A HashSet
        /// is not safe for use by several threads at once, so it is read and changed only under
        /// _lock.
        /// </summary>
        readonly HashSet<Type> _tables = new HashSet<Type>();
        /// <summary>
        /// Not readonly because DeleteAllData replaces it with a connection to the recreated file.
        /// </summary>
        SQLiteConnection _connection;

        /// <summary>
        /// Created on first access. The constructor reads Settings and Application.Context, so the
        /// first access must happen once the Android application is running.
        /// </summary>
        public static SQLClient Instance
        {
            get
            {
                // This first check skips the lock once the instance exists, which covers every
                // call after the first.
                if (_instance == null)
                {
                    lock (SyncObject)
                    {
                        // The second check is needed because another thread may have created the
                        // instance while this one waited for SyncObject. Without it, a second
                        // connection would be opened.
                        if (_instance == null)
                        {
                            _instance = new SQLClient();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// The constructor is public, so more instances can be created beside Instance. Each one
        /// has its own connection, lock and table cache.
        /// </summary>
        public SQLClient()
        {
            var path = Solderel.Android.Settings.Instance.DbPath;
            // On the first run no path is stored, so the file goes in the app's private files
            // directory as solderel.db3. The path is then saved so later launches open the same
            // file.
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Application.Context.FilesDir.AbsolutePath, "solderel.db3");
                Solderel.Android.Settings.Instance.DbPath = path;
            }
            // sqlite-net's default open flags create the file when it does not exist, so a first
            // run starts with an empty database.
            _connection = new SQLiteConnection(path);
        }

        /// <summary>
        /// Returns the connection with T's table in place. Callers hold _lock.
        /// </summary>
        SQLiteConnection Db<T>() where T : new()
        {
            // CreateTable runs once per type for each connection. sqlite-net creates the table if
            // it is missing and adds any columns the model has gained, so a newer model works
            // against an older file.
            if (!_tables.Contains(typeof(T)))
            {
                _connection.CreateTable<T>();
                // The type is added only after CreateTable returns. If CreateTable throws, the
                // type stays unrecorded and the next call tries again.
                _tables.Add(typeof(T));
            }
            return _connection;
        }

        /// <summary>
        /// A row whose auto-increment key is still 0 has never been stored and is inserted (OR
        /// REPLACE would write it under key 0 and overwrite the previous new row); any other row is
        /// inserted or replaced by its key.
        /// </summary>
        void Store<T>(T item) where T : new()
        {
            // Callers hold _lock. Db<T> also makes sure T's table exists before the mapping is
            // read.
            var db = Db<T>();
            // PK is null when T has no mapped primary key. Such rows always take the
            // InsertOrReplace branch.
            var pk = db.GetMapping<T>().PK;
            // Convert.ToInt64 accepts int or long keys. Example: a new Album with Id 0 is
            // inserted, and sqlite-net writes the assigned key back into the object. An Album with
            // Id 7 replaces row 7.
            if (pk != null && pk.IsAutoInc && Convert.ToInt64(pk.GetValue(item)) == 0)
            {
                db.Insert(item);
            }
            else
            {
                db.InsertOrReplace(item);
            }
        }

        /// <summary>
        /// StoreAll ignores a null list. An empty list runs an empty transaction.
        /// </summary>
        void StoreAll<T>(List<T> items) where T : new()
        {
            if (items == null)
                return;
            // The whole batch is one transaction. sqlite-net rolls it back and rethrows if any
            // Store fails, so either every item is written or none is. The rethrown exception
            // reaches the caller's catch.
            Db<T>().RunInTransaction(() =>
            {
                foreach (var item in items)
                {
                    // Each Store looks at that item's own key, so one batch can mix new inserts
                    // and replacements.
                    Store(item);
                }
            });
        }

        /// <summary>
        /// The stored row of a calendar entry, or a new unsaved one when the entry is not stored yet.
        /// </summary>
        public CalendarFeed GetOrCreatePost(CalendarEntry entry, string eventId)
        {
            // The entry argument is not read. The lookup uses only eventId, and the first matching
            // row wins.
            try
            {
                lock (_lock)
                {
                    var stored = Db<CalendarFeed>().Table<CalendarFeed>().Where(x => x.EventId == eventId).FirstOrDefault();
                    if (stored != null)
                    {
                        // IsExist is set only on rows found here. A returned object without it is
                        // a new, unsaved row.
                        stored.IsExist = true;
                        return stored;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error, such as a bad query, is logged and falls through to a new
                // CalendarFeed. A failed lookup therefore looks like "not stored yet".
                Comman.MintException("SQLClient", "GetOrCreatePost", ex);
            }
            return new CalendarFeed();
        }

        public void SaveCalendarFeed(CalendarFeed feed)
        {
            try
            {
                lock (_lock)
                {
                    // Store inserts when the feed's auto-increment key is still 0, otherwise it
                    // replaces by key. A feed from GetOrCreatePost keeps the key it was read with.
                    Store(feed);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveCalendarFeed", ex);
            }
        }

        public void UpdateCalendarFeed(CalendarFeed feed)
        {
            try
            {
                lock (_lock)
                {
                    // sqlite-net's Update writes by primary key. The feed must carry the key it
                    // was read with; an unknown key changes no row.
                    Db<CalendarFeed>().Update(feed);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateCalendarFeed", ex);
            }
        }

        public void SaveGroups(List<Groups> groups)
        {
            try
            {
                lock (_lock)
                {
                    // StoreAll's transaction runs inside _lock, so other threads wait for the
                    // whole batch.
                    StoreAll(groups);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveGroups", ex);
            }
        }

        public void SaveSubGroup(SubGroups subGroup)
        {
            try
            {
                lock (_lock)
                {
                    Store(subGroup);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveSubGroup", ex);
            }
        }

        public void DeleteClassStudentByGroupId(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Translated into a single DELETE statement that removes every stored student
                    // of the class, suspended ones included.
                    Db<ClassStudent>().Table<ClassStudent>().Delete(x => x.GroupId == groupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteClassStudentByGroupId", ex);
            }
        }

        public void SaveClassStudents(List<ClassStudent> students)
        {
            try
            {
                lock (_lock)
                {
                    // Students are added or replaced by their local key. Stale rows of a class are
                    // removed only through DeleteClassStudentByGroupId.
                    StoreAll(students);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveClassStudents", ex);
            }
        }

        public void SaveSkills(List<Skills> skills)
        {
            try
            {
                lock (_lock)
                {
                    StoreAll(skills);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveSkills", ex);
            }
        }

        public void DeleteNewPostsByGroupId(string groupId, bool isScheduled, bool isReview, bool isDiscardedPosts, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // All five values must match. Example: a group's live, scheduled,
                    // not-in-review, not-discarded posts are deleted, and its other post lists
                    // stay.
                    Db<PostFeeds>().Table<PostFeeds>().Delete(x => x.GroupId == groupId && x.IsScheduled == isScheduled && x.IsReview == isReview && x.IsDiscardedPosts == isDiscardedPosts && x.IsDemo == isDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteNewPostsByGroupId", ex);
            }
        }

        public void DeleteAllPreferredLanguage()
        {
            try
            {
                lock (_lock)
                {
                    // DeleteAll empties the table but keeps it, so _tables stays correct.
                    Db<PreferredLanguage>().DeleteAll<PreferredLanguage>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllPreferredLanguage", ex);
            }
        }

        public void SavePreferredLanguage(PreferredLanguage language)
        {
            try
            {
                lock (_lock)
                {
                    Store(language);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SavePreferredLanguage", ex);
            }
        }

        /// <summary>
        /// Starts the local database afresh, as when the user signs out.
        /// </summary>
        public void DeleteAllData()
        {
            try
            {
                lock (_lock)
                {
                    // The path is read before Close because the new connection must open the same
                    // file.
                    var path = _connection.DatabasePath;
                    _connection.Close();
                    // File.Delete does not throw when the file is already missing. The next line
                    // then opens a new, empty file at that path.
                    File.Delete(path);
                    _connection = new SQLiteConnection(path);
                    // The new file has no tables. Without clearing this set, Db<T> would skip
                    // CreateTable and every query would fail because its table does not exist.
                    _tables.Clear();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllData", ex);
            }
        }

        /// <summary>
        /// The class's students as stored; suspended students only when asked for.
        /// </summary>
        public List<ClassStudent> GetClassStudent(string groupId, bool withSuspended = false)
        {
            try
            {
                lock (_lock)
                {
                    var query = Db<ClassStudent>().Table<ClassStudent>().Where(x => x.GroupId == groupId);
                    // The second Where is joined to the first with AND. Example: withSuspended
                    // false returns only the class's rows with IsSuspended false.
                    if (!withSuspended)
                    {
                        query = query.Where(x => !x.IsSuspended);
                    }
                    return query.ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetClassStudent", ex);
            }
            return new List<ClassStudent>();
        }

        public ClassStudent GetClassStudentById(string groupId, string classStudentId)
        {
            try
            {
                lock (_lock)
                {
                    // Both ids must match. Null means either no such student or a failed query.
                    return Db<ClassStudent>().Table<ClassStudent>().Where(x => x.GroupId == groupId && x.ClassStudentId == classStudentId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetClassStudentById", ex);
            }
            return null;
        }

        /// <summary>
        /// The action runs on the calling thread while holding _lock, so other threads wait until
        /// it ends. Because the lock is re-entrant, the action may call this instance's other
        /// public methods. Those methods catch and log their own errors, so such an error does not
        /// undo the other steps. Only an exception that escapes the action rolls the transaction
        /// back, and it is then logged here.
        /// </summary>
        public void RunInTransaction(Action action)
        {
            try
            {
                lock (_lock)
                {
                    _connection.RunInTransaction(action);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "RunInTransaction", ex);
            }
        }

        #region Groups

        public List<Groups> GetAllGroups(bool isDemo = false)
        {
            try
            {
                lock (_lock)
                {
                    // The default isDemo of false gives the live groups. Passing true gives only
                    // the demo ones.
                    return Db<Groups>().Table<Groups>().Where(x => x.isDemo == isDemo).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroups", ex);
            }
            return new List<Groups>();
        }

        public List<Groups> GetAllGroupsById(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Returns every stored row with that GroupId. GetGroupById below returns just
                    // the first of them.
                    return Db<Groups>().Table<Groups>().Where(x => x.GroupId == groupId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroupsById", ex);
            }
            return new List<Groups>();
        }

        public Groups GetGroupById(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // No ORDER BY, so when several rows share the id, SQLite decides which one
                    // comes back.
                    return Db<Groups>().Table<Groups>().Where(x => x.GroupId == groupId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetGroupById", ex);
            }
            return null;
        }

        public void DeleteAllGroups()
        {
            try
            {
                lock (_lock)
                {
                    Db<Groups>().DeleteAll<Groups>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllGroups", ex);
            }
        }

        public void DeleteGroupByDemo()
        {
            try
            {
                lock (_lock)
                {
                    // Removes the rows whose isDemo is true and leaves the live groups.
                    Db<Groups>().Table<Groups>().Delete(x => x.isDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteGroupByDemo", ex);
            }
        }

        public void DeleteGroupById(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    Db<Groups>().Table<Groups>().Delete(x => x.GroupId == groupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteGroupById", ex);
            }
        }

        public void DeleteSubGroupById(string subGroupId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes one sub group by its own id. DeleteAllSubGroupById below removes all
                    // sub groups of a main group.
                    Db<SubGroups>().Table<SubGroups>().Delete(x => x.SubGroupId == subGroupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteSubGroupById", ex);
            }
        }

        public void DeleteAllSubGroupById(string mainGroupId)
        {
            try
            {
                lock (_lock)
                {
                    Db<SubGroups>().Table<SubGroups>().Delete(x => x.MainGroupId == mainGroupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllSubGroupById", ex);
            }
        }

        public GroupMembers GetGroupMembersById(string memberId, string subGroupId)
        {
            try
            {
                lock (_lock)
                {
                    // The member must be stored under that sub group. The same member id in
                    // another sub group is a different row.
                    return Db<GroupMembers>().Table<GroupMembers>().Where(x => x.GroupMemberId == memberId && x.SubGroupId == subGroupId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetGroupMembersById", ex);
            }
            return null;
        }

        public void UpdateGroupMembers(GroupMembers member)
        {
            try
            {
                lock (_lock)
                {
                    // Written by primary key, so the member must carry the key it was read with.
                    Db<GroupMembers>().Update(member);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateGroupMembers", ex);
            }
        }

        public List<GroupSignatures> GetAllGroupsSignatureByType(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Filters only by GroupId and returns all of the group's stored signatures.
                    return Db<GroupSignatures>().Table<GroupSignatures>().Where(x => x.GroupId == groupId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroupsSignatureByType", ex);
            }
            return new List<GroupSignatures>();
        }

        public void SaveGroupSignatures(GroupSignatures signature)
        {
            try
            {
                lock (_lock)
                {
                    // A signature with key 0 is added as a new row, so saving the same signature
                    // again unkeyed stores it twice.
                    Store(signature);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveGroupSignatures", ex);
            }
        }

        public void DeleteAllGroupSignaturesById(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes all of the group's signatures at once.
                    Db<GroupSignatures>().Table<GroupSignatures>().Delete(x => x.GroupId == groupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllGroupSignaturesById", ex);
            }
        }

        public GroupJoinCalendars GetAllGroupJoinCalendarsByCalendarId(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    // First row whose GroupJoinCalendarId equals calendarId, or null.
                    return Db<GroupJoinCalendars>().Table<GroupJoinCalendars>().Where(x => x.GroupJoinCalendarId == calendarId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroupJoinCalendarsByCalendarId", ex);
            }
            return null;
        }

        public void SaveGroupJoinCalendars(GroupJoinCalendars calendar)
        {
            try
            {
                lock (_lock)
                {
                    Store(calendar);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveGroupJoinCalendars", ex);
            }
        }

        public void UpdateGroupJoinCalendars(GroupJoinCalendars calendar)
        {
            try
            {
                lock (_lock)
                {
                    // Update matches by primary key and not by GroupJoinCalendarId.
                    Db<GroupJoinCalendars>().Update(calendar);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateGroupJoinCalendars", ex);
            }
        }

        public void DeleteGroupJoinCalendars(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes every row with that calendar id.
                    Db<GroupJoinCalendars>().Table<GroupJoinCalendars>().Delete(x => x.GroupJoinCalendarId == calendarId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteGroupJoinCalendars", ex);
            }
        }

        public void SaveCreateableGroups(List<CreatableGroup> groups)
        {
            try
            {
                lock (_lock)
                {
                    // The whole list is stored in one transaction, as in StoreAll.
                    StoreAll(groups);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveCreateableGroups", ex);
            }
        }

        public void DeteleCreateableGroups()
        {
            try
            {
                lock (_lock)
                {
                    // Empties the table so the next SaveCreateableGroups writes into an empty
                    // table.
                    Db<CreatableGroup>().DeleteAll<CreatableGroup>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeteleCreateableGroups", ex);
            }
        }

        public CreationSettings GetCreationSettings()
        {
            try
            {
                lock (_lock)
                {
                    // There is no filter or ORDER BY. With more than one stored row, SQLite
                    // decides which is returned; with none, or on error, the result is null.
                    return Db<CreationSettings>().Table<CreationSettings>().FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetCreationSettings", ex);
            }
            return null;
        }

        public void SaveCreationSettings(CreationSettings settings)
        {
            try
            {
                lock (_lock)
                {
                    Store(settings);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveCreationSettings", ex);
            }
        }

        public void DeleteCreationSettings()
        {
            try
            {
                lock (_lock)
                {
                    // Clears every stored settings row.
                    Db<CreationSettings>().DeleteAll<CreationSettings>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteCreationSettings", ex);
            }
        }

        #endregion

        #region Behavior, awards and portfolio

        public void SaveGroupBehaviorThemes(List<GroupBehaviorThemes> themes)
        {
            try
            {
                lock (_lock)
                {
                    // Stored in one transaction. Rows with key 0 are added and keyed rows
                    // replaced.
                    StoreAll(themes);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveGroupBehaviorThemes", ex);
            }
        }

        public void DeleteGroupBehaviorThemes()
        {
            try
            {
                lock (_lock)
                {
                    // Removes all themes, for every group.
                    Db<GroupBehaviorThemes>().DeleteAll<GroupBehaviorThemes>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteGroupBehaviorThemes", ex);
            }
        }

        public void SaveBehaviorFeed(BehaviorFeed feed)
        {
            try
            {
                lock (_lock)
                {
                    // Store inserts or replaces by key; see Store.
                    Store(feed);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveBehaviorFeed", ex);
            }
        }

        public void DeleteAllBehaviorFeed()
        {
            try
            {
                lock (_lock)
                {
                    // Clears every behavior feed row.
                    Db<BehaviorFeed>().DeleteAll<BehaviorFeed>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllBehaviorFeed", ex);
            }
        }

        public void SavePortfolioTimeLineFeed(PortfolioTimeLineFeed feed)
        {
            try
            {
                lock (_lock)
                {
                    Store(feed);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SavePortfolioTimeLineFeed", ex);
            }
        }

        public void DeletePortfolioTimelineById(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes only the given group's timeline rows.
                    Db<PortfolioTimeLineFeed>().Table<PortfolioTimeLineFeed>().Delete(x => x.GroupId == groupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeletePortfolioTimelineById", ex);
            }
        }

        public void SaveAwards(List<Awards> awards)
        {
            try
            {
                lock (_lock)
                {
                    // StoreAll adds or replaces each award by its local key.
                    StoreAll(awards);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveAwards", ex);
            }
        }

        public void DeleteAwardsByID(string awardId)
        {
            try
            {
                lock (_lock)
                {
                    // Compares the model's Id with the string awardId.
                    Db<Awards>().Table<Awards>().Delete(x => x.Id == awardId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAwardsByID", ex);
            }
        }

        public void DeleteAllAwards()
        {
            try
            {
                lock (_lock)
                {
                    // Clears every award row.
                    Db<Awards>().DeleteAll<Awards>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllAwards", ex);
            }
        }

        public void SaveSkillIcons(List<SkillIcons> icons)
        {
            try
            {
                lock (_lock)
                {
                    // One transaction for the whole list.
                    StoreAll(icons);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveSkillIcons", ex);
            }
        }

        public void DeleteAllSkillIcons()
        {
            try
            {
                lock (_lock)
                {
                    // Clears every skill icon row.
                    Db<SkillIcons>().DeleteAll<SkillIcons>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllSkillIcons", ex);
            }
        }

        #endregion

        #region Calendar

        /// <summary>
        /// Calendars are saved again on every load, so a calendar already stored with the same id,
        /// kind (external or not) and demo flag is replaced rather than added twice.
        /// </summary>
        public void SaveCalendar(Calendars calendar)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<Calendars>();
                    // Only unkeyed calendars are matched. Example: a reload brings calendar "abc",
                    // not external, not demo, with Id 0. A stored row with those three values has
                    // Id 12, so Id becomes 12 and Store replaces row 12 instead of adding a second
                    // one.
                    if (calendar.Id == 0)
                    {
                        var calendarId = calendar.CalendarId;
                        var isExternal = calendar.IsExternalCalendars;
                        var isDemo = calendar.IsDemo;
                        // All three values must match. A demo copy and a live copy of the same
                        // calendar stay separate rows.
                        var existing = db.Table<Calendars>().Where(x => x.CalendarId == calendarId && x.IsExternalCalendars == isExternal && x.IsDemo == isDemo).FirstOrDefault();
                        if (existing != null)
                        {
                            calendar.Id = existing.Id;
                        }
                    }
                    // With a copied key this replaces the stored row. With no match, Id is still 0
                    // and a new row is inserted.
                    Store(calendar);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveCalendar", ex);
            }
        }

        public Calendars GetCalendarsById(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    // Matches CalendarId only, whatever the kind or demo flag. The first row
                    // SQLite returns wins.
                    return Db<Calendars>().Table<Calendars>().Where(x => x.CalendarId == calendarId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetCalendarsById", ex);
            }
            return null;
        }

        public void UpdateExternalCalendars(Calendars calendar)
        {
            try
            {
                lock (_lock)
                {
                    // Writes by primary key, so the calendar must carry its stored Id.
                    Db<Calendars>().Update(calendar);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateExternalCalendars", ex);
            }
        }

        public void DeleteExternalCalendars(string calendarId)
        {
            try
            {
                lock (_lock)
                {
                    // Only external calendars with that id are removed, in both demo and live
                    // data. A non-external calendar with the same id stays.
                    Db<Calendars>().Table<Calendars>().Delete(x => x.CalendarId == calendarId && x.IsExternalCalendars);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteExternalCalendars", ex);
            }
        }

        public void SaveMySignUp(List<CalendarEntryFeedNew> days)
        {
            try
            {
                lock (_lock)
                {
                    // Each day is added or replaced by its local key inside one transaction.
                    StoreAll(days);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveMySignUp", ex);
            }
        }

        /// <summary>
        /// Removes the demo class's stored calendar days (its feed and sign-ups), as the demo
        /// class is deleted.
        /// </summary>
        public void DeleteMySignUpByCalendarId()
        {
            try
            {
                lock (_lock)
                {
                    Db<CalendarEntryFeedNew>().Table<CalendarEntryFeedNew>().Delete(x => x.IsDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteMySignUpByCalendarId", ex);
            }
        }

        public void DeleteMySignUpByCalendarId(string calendarId, bool isMySignUp, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // All three values must match. Example: deleting the live sign-up days of one
                    // calendar keeps its feed days and its demo days.
                    Db<CalendarEntryFeedNew>().Table<CalendarEntryFeedNew>().Delete(x => x.CalendarId == calendarId && x.IsMySignUp == isMySignUp && x.IsDemo == isDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteMySignUpByCalendarId", ex);
            }
        }

        /// <summary>
        /// Stored days keep their entries as a JSON array in strCollection, so the entry is taken
        /// out of that array on every stored day, or only on the given day.
        /// </summary>
        public void DeleteCalendarEntryFeedbyId(string calendarEntryId, string day = null)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<CalendarEntryFeedNew>();
                    // A null or empty day loads every stored day. Otherwise only rows whose Day
                    // equals it are loaded.
                    var rows = string.IsNullOrEmpty(day)
                        ? db.Table<CalendarEntryFeedNew>().ToList()
                        : db.Table<CalendarEntryFeedNew>().Where(x => x.Day == day).ToList();
                    // All rewrites share one transaction. If any row's strCollection is not a JSON
                    // array, JArray.Parse throws, every rewrite is rolled back, and the error is
                    // logged.
                    db.RunInTransaction(() =>
                    {
                        foreach (var row in rows)
                        {
                            // A blank collection has nothing to remove and would not parse, so the
                            // row is left untouched.
                            if (string.IsNullOrWhiteSpace(row.strCollection))
                                continue;
                            var entries = JArray.Parse(row.strCollection);
                            // Items that are not objects are skipped. A null calendarEntryId
                            // matches every object that has no "id" value. Matches are gathered
                            // into a list first so the array is not changed while it is being
                            // walked.
                            var matches = entries.Where(x => x is JObject && (string)x["id"] == calendarEntryId).ToList();
                            if (matches.Count == 0)
                                continue;
                            foreach (var match in matches)
                            {
                                // Every copy is removed. Example:
                                // [{"id":"a"},{"id":"b"},{"id":"a"}] with calendarEntryId "a"
                                // leaves [{"id":"b"}].
                                match.Remove();
                            }
                            // JToken.ToString writes indented JSON, so the stored text changes
                            // layout even for the entries that are kept. Rows without a match are
                            // never rewritten.
                            row.strCollection = entries.ToString();
                            db.Update(row);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteCalendarEntryFeedbyId", ex);
            }
        }

        public void SaveVolunteerEntryFeed(VolunteerEntryFeed entry)
        {
            try
            {
                lock (_lock)
                {
                    Store(entry);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveVolunteerEntryFeed", ex);
            }
        }

        public void DeleteVolunteerEntryFeedByCalendarId(string calendarId, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // Removes the calendar's volunteer entries for the given demo flag only.
                    Db<VolunteerEntryFeed>().Table<VolunteerEntryFeed>().Delete(x => x.CalendarId == calendarId && x.IsDemo == isDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteVolunteerEntryFeedByCalendarId", ex);
            }
        }

        public void SavePreferredTimeZone(PreferredTimezone timezone)
        {
            try
            {
                lock (_lock)
                {
                    // Store inserts or replaces by the local key, as for other models.
                    Store(timezone);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SavePreferredTimeZone", ex);
            }
        }

        public void DeleteAllPreferredTimezone()
        {
            try
            {
                lock (_lock)
                {
                    // Clears all stored timezone rows.
                    Db<PreferredTimezone>().DeleteAll<PreferredTimezone>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllPreferredTimezone", ex);
            }
        }

        #endregion

        #region Posts, photos and documents

        public AnnouncementFeeds GetAnnouncementFeedsById(string announcementId, string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Both ids must match. The same announcement can be stored once per group.
                    return Db<AnnouncementFeeds>().Table<AnnouncementFeeds>().Where(x => x.AnnouncementId == announcementId && x.GroupId == groupId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAnnouncementFeedsById", ex);
            }
            return null;
        }

        public List<AnnouncementFeeds> GetAllAnnouncementFeedsById(string announcementId)
        {
            try
            {
                lock (_lock)
                {
                    // Returns the announcement's rows across all groups.
                    return Db<AnnouncementFeeds>().Table<AnnouncementFeeds>().Where(x => x.AnnouncementId == announcementId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllAnnouncementFeedsById", ex);
            }
            return new List<AnnouncementFeeds>();
        }

        public void SaveAnnouncement(AnnouncementFeeds announcement)
        {
            try
            {
                lock (_lock)
                {
                    Store(announcement);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveAnnouncement", ex);
            }
        }

        public void UpdateAnnouncement(AnnouncementFeeds announcement)
        {
            try
            {
                lock (_lock)
                {
                    // Written by primary key and not by AnnouncementId.
                    Db<AnnouncementFeeds>().Update(announcement);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateAnnouncement", ex);
            }
        }

        public void DeleteAnnouncementFeeds(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes all of the group's announcements.
                    Db<AnnouncementFeeds>().Table<AnnouncementFeeds>().Delete(x => x.GroupId == groupId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAnnouncementFeeds", ex);
            }
        }

        public void SaveAlbum(Album album)
        {
            try
            {
                lock (_lock)
                {
                    Store(album);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveAlbum", ex);
            }
        }

        public void DeleteAllAlbum()
        {
            try
            {
                lock (_lock)
                {
                    // Removes every album of every profile and group, unlike the per-resource
                    // lookup in the albums part.
                    Db<Album>().DeleteAll<Album>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllAlbum", ex);
            }
        }

        public PostFeeds GetNewPostsById(string postsId, string groupId = null)
        {
            try
            {
                lock (_lock)
                {
                    var query = Db<PostFeeds>().Table<PostFeeds>().Where(x => x.PostsId == postsId);
                    // Only null skips the group filter. An empty string still filters, for GroupId
                    // equal to "". Without a group, the first post with that id from any group is
                    // returned.
                    if (groupId != null)
                    {
                        query = query.Where(x => x.GroupId == groupId);
                    }
                    return query.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetNewPostsById", ex);
            }
            return null;
        }

        public void SaveNewPosts(PostFeeds post)
        {
            try
            {
                lock (_lock)
                {
                    // Store adds the post when its key is 0, otherwise it replaces it by key.
                    Store(post);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveNewPosts", ex);
            }
        }

        public void UpdateNewPosts(PostFeeds post)
        {
            try
            {
                lock (_lock)
                {
                    Db<PostFeeds>().Update(post);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateNewPosts", ex);
            }
        }

        public Photos GetPhotosById(string photoId, string resourceId)
        {
            try
            {
                lock (_lock)
                {
                    // The same photo can be stored under several resources, so both ids are
                    // matched.
                    return Db<Photos>().Table<Photos>().Where(x => x.PhotosId == photoId && x.ResourceId == resourceId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetPhotosById", ex);
            }
            return null;
        }

        public List<Photos> GetPhotosByPhotoId(string photoId)
        {
            try
            {
                lock (_lock)
                {
                    // Returns every stored copy of the photo, one per resource.
                    return Db<Photos>().Table<Photos>().Where(x => x.PhotosId == photoId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetPhotosByPhotoId", ex);
            }
            return new List<Photos>();
        }

        public void SavePhotos(Photos photo)
        {
            try
            {
                lock (_lock)
                {
                    Store(photo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SavePhotos", ex);
            }
        }

        public void UpdatePhotos(Photos photo)
        {
            try
            {
                lock (_lock)
                {
                    // Written by primary key, so only the copy that was read is changed.
                    Db<Photos>().Update(photo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdatePhotos", ex);
            }
        }

        public void DeletePhotosById(string photoId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes every copy of the photo, from every resource.
                    Db<Photos>().Table<Photos>().Delete(x => x.PhotosId == photoId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeletePhotosById", ex);
            }
        }

        public void DeletePhotosByResourceId(string resourceId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes all photos stored under the resource.
                    Db<Photos>().Table<Photos>().Delete(x => x.ResourceId == resourceId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeletePhotosByResourceId", ex);
            }
        }

        public void RemovePhotoFromAlbum(string albumId, string photoId)
        {
            try
            {
                lock (_lock)
                {
                    // The album id is matched against ResourceId, so only that album's copy of the
                    // photo is removed.
                    Db<Photos>().Table<Photos>().Delete(x => x.ResourceId == albumId && x.PhotosId == photoId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "RemovePhotoFromAlbum", ex);
            }
        }

        public DocumentsFolders GetDocumentsFoldersById(string folderId, string groupId)
        {
            try
            {
                lock (_lock)
                {
                    // Both the folder id and the group id must match.
                    return Db<DocumentsFolders>().Table<DocumentsFolders>().Where(x => x.DocumentsFoldersId == folderId && x.GroupId == groupId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetDocumentsFoldersById", ex);
            }
            return null;
        }

        public void SaveDocumentsFolders(DocumentsFolders folder)
        {
            try
            {
                lock (_lock)
                {
                    Store(folder);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveDocumentsFolders", ex);
            }
        }

        public void UpdateDocumentsFolders(DocumentsFolders folder)
        {
            try
            {
                lock (_lock)
                {
                    // Update matches by primary key, not by DocumentsFoldersId.
                    Db<DocumentsFolders>().Update(folder);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateDocumentsFolders", ex);
            }
        }

        public void DeleteAllDocumentsFolders()
        {
            try
            {
                lock (_lock)
                {
                    // Clears folders of every group.
                    Db<DocumentsFolders>().DeleteAll<DocumentsFolders>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllDocumentsFolders", ex);
            }
        }

        #endregion

        #region Messages

        public List<MessageThread> GetAllMessageThread(bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    // Demo and live threads are kept apart by isDemo.
                    return Db<MessageThread>().Table<MessageThread>().Where(x => x.isDemo == isDemo).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllMessageThread", ex);
            }
            return new List<MessageThread>();
        }

        public void SaveMessageThread(MessageThread thread)
        {
            try
            {
                lock (_lock)
                {
                    // Store inserts an unkeyed thread and replaces a keyed one.
                    Store(thread);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveMessageThread", ex);
            }
        }

        /// <summary>
        /// Removes the demo or live threads of one list (others' threads or the user's own; student
        /// threads are kept) together with their participants.
        /// </summary>
        public void DeleteMessageThread(bool isDemo, bool othersThreads)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<MessageThread>();
                    // Called only so that the participants table exists before the transaction
                    // below queries it. Without it, the second delete could fail because the table
                    // does not exist.
                    Db<MessageParticipatants>();
                    db.RunInTransaction(() =>
                    {
                        // The thread flag is CanViewStudentsThreads and the participant flag is
                        // StudentThreads. Both deletes must keep the same split, and the
                        // transaction removes both sets or neither.
                        db.Table<MessageThread>().Delete(x => x.isDemo == isDemo && x.OthersThreads == othersThreads && !x.CanViewStudentsThreads);
                        db.Table<MessageParticipatants>().Delete(x => x.isDemo == isDemo && x.OthersThreads == othersThreads && !x.StudentThreads);
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteMessageThread", ex);
            }
        }

        /// <summary>
        /// Student threads are the ones stored with CanViewStudentsThreads set.
        /// </summary>
        public void DeleteStudentMessageThread(bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<MessageThread>();
                    // Creates the participants table if needed before the transaction, as in
                    // DeleteMessageThread.
                    Db<MessageParticipatants>();
                    db.RunInTransaction(() =>
                    {
                        // The exact opposite of DeleteMessageThread's filters: only student rows
                        // of the given demo flag go.
                        db.Table<MessageThread>().Delete(x => x.isDemo == isDemo && x.CanViewStudentsThreads);
                        db.Table<MessageParticipatants>().Delete(x => x.isDemo == isDemo && x.StudentThreads);
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteStudentMessageThread", ex);
            }
        }

        /// <summary>
        /// A participant already stored for the same thread and list is replaced, not added again.
        /// </summary>
        public void SaveMessageParticipatants(MessageParticipatants participant)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<MessageParticipatants>();
                    // Only unkeyed participants are matched. Example: participant "p1" of thread
                    // "t1", live, others' list, not student, arrives with Id 0. A stored row with
                    // those five values has Id 30, so Id becomes 30 and Store replaces row 30.
                    if (participant.Id == 0)
                    {
                        var threadId = participant.MessageThreadId;
                        var participantId = participant.MessageParticipatantId;
                        var isDemo = participant.isDemo;
                        var othersThreads = participant.OthersThreads;
                        var studentThreads = participant.StudentThreads;
                        var existing = db.Table<MessageParticipatants>().Where(x => x.MessageThreadId == threadId && x.MessageParticipatantId == participantId && x.isDemo == isDemo && x.OthersThreads == othersThreads && x.StudentThreads == studentThreads).FirstOrDefault();
                        if (existing != null)
                        {
                            participant.Id = existing.Id;
                        }
                    }
                    // With no match, Id stays 0 and Store inserts a new row.
                    Store(participant);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveMessageParticipatants", ex);
            }
        }

        public string GetLatestMessageId(string messageThreadId)
        {
            try
            {
                lock (_lock)
                {
                    // Rows without a server MessageId are local copies not yet confirmed. They are
                    // skipped so the id returned is always one the server knows.
                    var latest = Db<Messages>().Table<Messages>()
                        .Where(x => x.MessageThreadId == messageThreadId && x.MessageId != null && x.MessageId != "")
                        .OrderByDescending(x => x.timestamp)
                        .FirstOrDefault();
                    // An empty string means no confirmed message, and is also what a failed query
                    // returns.
                    return latest != null ? latest.MessageId : string.Empty;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetLatestMessageId", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Local copies that the server has not confirmed: no server id yet, or marked not sent.
        /// </summary>
        public List<Messages> GetAllUnsendMessageByMessageThreadId(string messageThreadId)
        {
            try
            {
                lock (_lock)
                {
                    var sent = MessagesSendingStatus.Sent;
                    // Example: a row with MessageId "m1" and a status other than Sent is returned.
                    // A row with no MessageId is returned even if marked Sent.
                    return Db<Messages>().Table<Messages>()
                        .Where(x => x.MessageThreadId == messageThreadId && (x.MessageId == null || x.MessageId == "" || x.SendingStatus != sent))
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllUnsendMessageByMessageThreadId", ex);
            }
            return new List<Messages>();
        }

        /// <summary>
        /// The message may come straight from the server without its local key; it then replaces
        /// the stored row that has the same server id. A message that is not stored is ignored.
        /// </summary>
        public void UpdateMessage(Messages message)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<Messages>();
                    // A message that already has its local key skips the lookup and is updated
                    // directly.
                    if (message.Id == 0)
                    {
                        var messageId = message.MessageId;
                        // First row with that server id. A row never confirmed by the server has
                        // none and cannot be found this way.
                        var existing = db.Table<Messages>().Where(x => x.MessageId == messageId).FirstOrDefault();
                        // Returning inside lock still releases it. Nothing is inserted for a
                        // message not already stored.
                        if (existing == null)
                            return;
                        message.Id = existing.Id;
                        if (string.IsNullOrEmpty(message.SyncMessageId))
                        {
                            // The stored SyncMessageId is kept when the incoming copy has none.
                            // Otherwise Update would blank it, and UpdateMessageStatus,
                            // UpdateMessagesObject and DeleteMessage could no longer find the row.
                            message.SyncMessageId = existing.SyncMessageId;
                        }
                    }
                    db.Update(message);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateMessage", ex);
            }
        }

        /// <summary>
        /// Fills the local copy of a sent message (found by its SyncMessageId) from the server's
        /// echo and marks it sent. The server id is id, or messageId when id is empty.
        /// </summary>
        public void UpdateMessagesObject(MessagesResponse response, string id, string messageId)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<Messages>();
                    var syncMessageId = response.SyncMessageId;
                    // An empty id would select every row stored with an empty SyncMessageId and
                    // mark them all sent, so nothing is changed.
                    if (string.IsNullOrEmpty(syncMessageId))
                        return;
                    // Example: id "" and messageId "m9" give "m9". When both are empty, MessageId
                    // is left as stored.
                    var serverId = !string.IsNullOrEmpty(id) ? id : messageId;
                    // Every local row sharing the sync id is filled the same way. No transaction
                    // is used, so each row is written on its own.
                    var rows = db.Table<Messages>().Where(x => x.SyncMessageId == syncMessageId).ToList();
                    foreach (var row in rows)
                    {
                        if (!string.IsNullOrEmpty(serverId))
                        {
                            row.MessageId = serverId;
                        }
                        // Text and sender are taken only when the response has them, so an empty
                        // echo does not blank the local copy.
                        if (!string.IsNullOrEmpty(response.MessageText))
                        {
                            row.MessageText = response.MessageText;
                        }
                        if (!string.IsNullOrEmpty(response.PostedBy))
                        {
                            row.PostedBy = response.PostedBy;
                        }
                        if (response.MessagesImageStr != null)
                        {
                            var url = response.MessagesImageStr.url;
                            // The one returned url fills the single urls entry, the thumbnail and
                            // the download link alike.
                            row.MessagesImageStr = new JObject
                            {
                                { "urls", new JArray { new JObject { { "url", url } } } },
                                { "thumbnailUrl", url },
                                { "downloadUrl", url }
                            }.ToString();
                        }
                        if (response.MessagesFileStr != null)
                        {
                            // The null-conditional ToString calls turn a missing value into a JSON
                            // null instead of throwing.
                            row.MessagesFileStr = new JObject
                            {
                                { "downloadUrl", response.MessagesFileStr.SourceUrl?.ToString() },
                                { "name", response.MessagesFileStr.FileName?.ToString() },
                                { "fileType", response.MessagesFileStr.fileType?.ToString() }
                            }.ToString();
                        }
                        // Set for every matched row, including rows where none of the fields above
                        // was present.
                        row.SendingStatus = MessagesSendingStatus.Sent;
                        db.Update(row);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateMessagesObject", ex);
            }
        }

        public void UpdateMessageStatus(string syncMessageId, MessagesSendingStatus status)
        {
            try
            {
                lock (_lock)
                {
                    var db = Db<Messages>();
                    // Every local row with that sync id gets the new status.
                    var rows = db.Table<Messages>().Where(x => x.SyncMessageId == syncMessageId).ToList();
                    foreach (var row in rows)
                    {
                        row.SendingStatus = status;
                        db.Update(row);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateMessageStatus", ex);
            }
        }

        public void DeleteMessage(string syncMessageId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes every local row with that sync id, whatever its status.
                    Db<Messages>().Table<Messages>().Delete(x => x.SyncMessageId == syncMessageId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteMessage", ex);
            }
        }

        #endregion

        #region Profile, notifications and invitations

        public void SaveProfile(Profile profile)
        {
            try
            {
                lock (_lock)
                {
                    // Store inserts an unkeyed profile and replaces a keyed one.
                    Store(profile);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveProfile", ex);
            }
        }

        public NotificationsCenterTab GetNotificationCenterById(string id)
        {
            try
            {
                lock (_lock)
                {
                    // The Id compared here is the model's string Id.
                    return Db<NotificationsCenterTab>().Table<NotificationsCenterTab>().Where(x => x.Id == id).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetNotificationCenterById", ex);
            }
            return null;
        }

        public void SaveNotificationCenter(NotificationsCenterTab tab)
        {
            try
            {
                lock (_lock)
                {
                    // Store decides between insert and replace by the tab's mapped key.
                    Store(tab);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveNotificationCenter", ex);
            }
        }

        public void UpdateNotificationCenter(NotificationsCenterTab tab)
        {
            try
            {
                lock (_lock)
                {
                    // Written by primary key, so the tab must be the stored one.
                    Db<NotificationsCenterTab>().Update(tab);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "UpdateNotificationCenter", ex);
            }
        }

        public void DeleteOutgoingInvitationsbyID(string invitationId)
        {
            try
            {
                lock (_lock)
                {
                    // Removes every stored copy of that invitation.
                    Db<OutgoingInvitations>().Table<OutgoingInvitations>().Delete(x => x.OutgoingInvitationsId == invitationId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteOutgoingInvitationsbyID", ex);
            }
        }

        public void SaveTYMK(TYMK tymk)
        {
            try
            {
                lock (_lock)
                {
                    // Store adds the row when its auto-increment key is 0.
                    Store(tymk);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveTYMK", ex);
            }
        }

        public void DeleteAllTYMK()
        {
            try
            {
                lock (_lock)
                {
                    // Clears every TYMK row.
                    Db<TYMK>().DeleteAll<TYMK>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteAllTYMK", ex);
            }
        }

        #endregion
    }
}
