using System;
using System.Linq;

namespace Solderel.Core
{
    public partial class SQLClient
    {
        /// <summary>
        /// The kept contacts of one contacts tab, or null when that tab was never loaded.
        /// </summary>
        public ContactsNewData GetContactsNewData(string tabType, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<ContactsNewData>().Table<ContactsNewData>().Where(x => x.tabType == tabType && x.IsDemo == isDemo).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetContactsNewData", ex);
            }
            return null;
        }

        /// <summary>
        /// The stored copy of an announcement (from any group that lists it); null when it isn't
        /// stored.
        /// </summary>
        public Posts GetAnnouncementById(string announcementId)
        {
            try
            {
                var row = GetAllAnnouncementFeedsById(announcementId).FirstOrDefault();
                if (row != null && !string.IsNullOrEmpty(row.AnnouncementData))
                {
                    return row.AnnouncementData.Deserialize<Posts>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAnnouncementById", ex);
            }
            return null;
        }

        public void SaveContactsNewData(ContactsNewData contacts)
        {
            try
            {
                lock (_lock)
                {
                    Store(contacts);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "SaveContactsNewData", ex);
            }
        }
    }
}
