/*
 * Defines JSON models for recommended and existing groups. RecommendationsGroups keeps the JSON
 * "collection" value as a string and parses it into a Collection on each read of Data.
 * ExistingGroup mirrors a group record with counts, members and display fields.
 */
using System.Collections.Generic;
using Solderel.Core;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class RecommendationsGroups
    {
        [JsonProperty(PropertyName = "collection"), JsonConverter(typeof(StringConverter))]
        public string strCollection { get; set; }

        /// <summary>
        /// A blank string yields an empty Collection. There is no try/catch here, so whatever
        /// Deserialize throws reaches the caller.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public Collection Data
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(strCollection))
                    return strCollection.Deserialize<Collection>();
                else
                    return new Collection();
            }
        }
    }

    public class ExistingGroup
    {
        public bool shareWithSpouse { get; set; }
        public int memberCount { get; set; }
        public string calendarId { get; set; }
        public List<object> tags { get; set; }
        public int teacherCount { get; set; }
        public List<object> infoList { get; set; }
        public List<object> contacts { get; set; }
        public Owner owner { get; set; }
        public int adminCount { get; set; }
        public object subType { get; set; }
        public string subTypeToShortNameMappingResource { get; set; }
        public string id { get; set; }
        public List<string> grades { get; set; }
        public Theme theme { get; set; }
        public int roomParentCount { get; set; }
        public List<string> parentIds { get; set; }
        public string displayName { get; set; }
        public int studentCount { get; set; }
        public string subTypeToNameMappingResource { get; set; }
        public string type { get; set; }
        public int parentCount { get; set; }
        /// <summary>
        /// Excluded from JSON and from SQLite columns, so it stays null until code assigns it.
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public string PhotoUrl { get; set; }
    }
}
