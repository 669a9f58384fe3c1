/*
 * Holds two shapes of teacher data. TYMK is a flat SQLite row with an auto-incremented key.
 * TYMKResponse nests a status, then a titled collection of named groups, then id-and-name pairs
 * for each group's teachers.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
    public class TYMK
    {

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string teachersId { get; set; }

        public string teachersName { get; set; }
        public string TYMKName { get; set; }
    }

    public class TYMKResponse
    {
        public string Status { get; set; }
        public TYMKResponseData Data { get; set; }
    }

    public class TYMKResponseData
    {
        /// <summary>
        /// total is its own number and is not derived from the collection's length.
        /// </summary>
        public int total { get; set; }
        public string learnMoreUrl { get; set; }
        public string title { get; set; }
        public List<TYMKData> collection { get; set; }
    }

    public class TYMKData
    {
        public string name { get; set; }
        public int total { get; set; }
        public List<TYMKDataInstance> teachers { get; set; }
    }
    public class TYMKDataInstance
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
