/*
 * JSON shapes for an award category reply: a status and a data wrapper whose category holds a
 * name, awards, milestone info, a summary and a color.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class AwardCategoryData
    {
        public AwardCategoryData() { }
        public string status { get; set; }
        public DataAwardCategoryData data { get; set; }
    }

    public class AwardCategory
    {
        public string name { get; set; }
        public List<Awards> award { get; set; }
        public MilestoneInfo milestoneInfo { get; set; }
        public Summary summary { get; set; }
        /// <summary>
        /// The JSON key color fills AwardColor, so the C# name can change without touching the wire
        /// format.
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        public string AwardColor { get; set; }
    }

    public class DataAwardCategoryData
    {
        public DataAwardCategoryData() { }
        public AwardCategory category { get; set; }
    }
}
