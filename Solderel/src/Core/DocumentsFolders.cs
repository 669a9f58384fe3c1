/*
 * Plain data row for a folder entry, stored in a SQLite table keyed by an auto-incremented Id.
 */
using System;

namespace Solderel.Core
{
    public class DocumentsFolders
    {

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public int count { get; set; }
        public string DocumentsFoldersId { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string GroupId { get; set; }
    }
}
