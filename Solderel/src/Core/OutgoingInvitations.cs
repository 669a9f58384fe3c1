/*
 * Stored record of one invitation between two people, kept as a SQLite row; sender and recipient
 * details sit in parallel From and To fields beside a status, a request type and a viewed flag.
 */
using System;
namespace Solderel.Core
{
    public class OutgoingInvitations
    {
        public OutgoingInvitations()
        {
            
        }

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string status { get; set; }

        /// <summary>
        /// A string identifier kept separately from the local integer row key Id.
        /// </summary>
        public string OutgoingInvitationsId { get; set; }

        /// <summary>
        /// False for a newly constructed row.
        /// </summary>
        public bool viewed { get; set; }
        public string requestType { get; set; }
        public String FromId { get; set; }
        public string FromName { get; set; }
        public string FromEmail { get; set; }
        public string FromPhoto { get; set; }
        public string FromGender { get; set; }
        public string ToId { get; set; }
        public string ToName { get; set; }
        public string ToEmail { get; set; }
        public string ToPhoto { get; set; }
        public string ToGender { get; set; }

    }


}
