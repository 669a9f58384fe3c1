/*
 * Models a portfolio timeline response. PortfolioTimeLineFeed is a SQLite row whose JSON "data"
 * value is kept as a string in DataStr and parsed on demand into titled sections of child entries.
 * Award and Child are small JSON shapes that map lowercase keys to PascalCase properties.
 */
using System;
using System.Collections.Generic;
using Solderel.Core;
using Java.Lang;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class PortfolioTimeLineFeed
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string status { get; set; }

        /// <summary>
        /// The JSON "data" value arrives through StringConverter into this string, and this string
        /// is what the table stores.
        /// </summary>
        [JsonProperty(PropertyName = "data"), JsonConverter(typeof(StringConverter))]
        public string DataStr { get; set; }

        /// <summary>
        /// Not part of the JSON, but still a column because it has no Ignore attribute.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string GroupId { get; set; }


        /// <summary>
        /// don't store in DB
        /// </summary>
        [Ignore, Newtonsoft.Json.JsonIgnore]
        public List<TimeLineFeedCollection> Data
        {
            // Parses DataStr on every read and returns an empty list for blank text. Parse errors
            // are not caught here.
            get
            {
                if (!string.IsNullOrWhiteSpace(DataStr))
                    return DataStr.Deserialize<List<TimeLineFeedCollection>>();
                else
                    return new List<TimeLineFeedCollection>();
            }
        }
    }


    public class TimeLineFeedCollection
    {
        public string title { get; set; }

        /// <summary>
        /// The inner JSON "data" array lands here, so "data" means different things at the feed and
        /// section levels.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<PortfolioChildrenData> portfolioChildrenData { get; set; }
    }

    /// <summary>
    /// Deriving from Java.Lang.Object lets instances be passed to Android APIs that take Java
    /// objects.
    /// </summary>
    public class PortfolioChildrenData : Java.Lang.Object
    {
        [JsonProperty(PropertyName = "childId")]
        public string childId { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string firstName { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string lastName { get; set; }

        [JsonProperty(PropertyName = "childName")]
        public string childName { get; set; }

        [JsonProperty(PropertyName = "imageUrl")]
        public string imageUrl { get; set; }

        [JsonProperty(PropertyName = "classes")]
        public List<StudentGroups> classes { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "studentId")]
        public string studentId { get; set; }

        [JsonProperty(PropertyName = "updatedOn")]
        public string updatedOn { get; set; }
    }

    public class Award
    {
        [JsonProperty(PropertyName = "name")]
        public string AwardName { get; set; }

        /// <summary>
        /// Nullable, so a missing or null "value" stays null instead of becoming 0.
        /// </summary>
        [JsonProperty(PropertyName = "value")]
        public int? AwardValue { get; set; }
    }

    public class Child
    {
        [JsonProperty(PropertyName = "childName")]
        public string ChildName { get; set; }

        [JsonProperty(PropertyName = "childId")]
        public string ChildId { get; set; }
    }
}
