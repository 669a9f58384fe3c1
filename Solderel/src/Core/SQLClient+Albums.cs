/*
 * Adds album and group lookups to SQLClient, following the pattern of the main file. Each lookup
 * takes the instance lock, gets the connection through Db<T> (which creates the table on first
 * use), and returns the matching rows. On any error it logs through Comman.MintException and
 * returns an empty list, so a failure looks the same as having no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Core
{
    public partial class SQLClient
    {
        #region Albums

        /// <summary>
        /// The albums stored for one profile or group, as GetAlbumsAsync keyed them.
        /// </summary>
        public List<Album> GetAllAlbumByResourceId(string resourceId)
        {
            try
            {
                lock (_lock)
                {
                    // GroupId is compared with resourceId. A profile's albums and a group's albums
                    // therefore sit in the same column and are told apart only by the id value.
                    return Db<Album>().Table<Album>().Where(x => x.GroupId == resourceId).ToList();
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Control falls through to the empty list below, so
                // callers never see the exception.
                Comman.MintException("SQLClient", "GetAllAlbumByResourceId", ex);
            }
            return new List<Album>();
        }

        /// <summary>
        /// The stored groups whose parent is parentId.
        /// </summary>
        public List<Groups> GetGroupByParentId(string parentId)
        {
            try
            {
                lock (_lock)
                {
                    // This is a plain equality in the generated SQL, so a row matches only when
                    // its whole ParentIds value equals parentId.
                    return Db<Groups>().Table<Groups>().Where(x => x.ParentIds == parentId).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetGroupByParentId", ex);
            }
            return new List<Groups>();
        }

        #endregion
    }
}
