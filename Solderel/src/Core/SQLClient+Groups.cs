using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Core
{
    public partial class SQLClient
    {
        /// <summary>
        /// The stored groups in the order GetGroupsAsync stored them: each collection's header row
        /// (no GroupId) followed by its groups.
        /// </summary>
        public List<Groups> GetAllGroupsWithHeader(bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<Groups>().Table<Groups>().Where(x => x.isDemo == isDemo).OrderBy(x => x.Id).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllGroupsWithHeader", ex);
            }
            return new List<Groups>();
        }

        public List<TYMK> GetAllTYMK()
        {
            try
            {
                lock (_lock)
                {
                    return Db<TYMK>().Table<TYMK>().ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllTYMK", ex);
            }
            return new List<TYMK>();
        }

        /// <summary>
        /// Every stored contact once, keyed by contact id, from all the stored contact lists.
        /// </summary>
        public Dictionary<string, AllContacts> GetAllContactsAsDict(bool isDemo)
        {
            var contacts = new Dictionary<string, AllContacts>();
            try
            {
                List<ContactsNewData> rows;
                lock (_lock)
                {
                    rows = Db<ContactsNewData>().Table<ContactsNewData>().Where(x => x.IsDemo == isDemo).ToList();
                }
                foreach (var contact in rows.SelectMany(x => x.all ?? new List<AllContacts>()).Where(x => !string.IsNullOrEmpty(x.id)))
                {
                    contacts[contact.id] = contact;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllContactsAsDict", ex);
            }
            return contacts;
        }

        /// <summary>
        /// The stored posts that wait for review (or, with isDiscardedPosts, that were deleted in
        /// review) of a profile or group, as GetMorePostsAsync stored them.
        /// </summary>
        public List<Posts> GetAllReviewPosts(string groupId, bool isDemo, bool isDiscardedPosts = false)
        {
            try
            {
                List<PostFeeds> rows;
                lock (_lock)
                {
                    var query = Db<PostFeeds>().Table<PostFeeds>().Where(x => x.GroupId == groupId && x.IsDemo == isDemo);
                    rows = (isDiscardedPosts ? query.Where(x => x.IsDiscardedPosts) : query.Where(x => x.IsReview)).OrderBy(x => x.Id).ToList();
                }
                return rows.Select(x => x.PostData.Deserialize<Posts>()).Where(x => x != null).ToList();
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllReviewPosts", ex);
            }
            return new List<Posts>();
        }
    }
}
