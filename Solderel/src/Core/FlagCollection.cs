/*
 * Shape of a JSON payload whose collection key holds StudentFlagAwards entries, next to summaries
 * for week, month and year, milestoneInfo, a tab title, a showAll flag and a nextUrl string.
 * Newtonsoft fills each property from the key named in its attribute.
 */
using System.Collections.Generic;
using Android.Graphics;
using Newtonsoft.Json;

namespace Solderel.Core
{
	public class FlagCollection
    {
        [JsonProperty(PropertyName = "collection")]
        public List<StudentFlagAwards> collection { get; set; }

        [JsonProperty(PropertyName = "summary")]
        public Summary summary { get; set; }

        [JsonProperty(PropertyName = "summaryForMonth")]
        public SummaryForMonth summaryForMonth { get; set; }

        [JsonProperty(PropertyName = "milestoneInfo")]
        public MilestoneInfo milestoneInfo { get; set; }

        [JsonProperty(PropertyName = "nextUrl")]
        public string nextUrl { get; set; }

        [JsonProperty(PropertyName = "tabDisplayTitle")]
        public string tabDisplayTitle { get; set; }

        [JsonProperty(PropertyName = "summaryForYear")]
        public SummaryForYear summaryForYear { get; set; }

        /// <summary>
        /// If the key is missing, showAll stays false, because Newtonsoft keeps the bool default
        /// for keys it does not find.
        /// </summary>
        [JsonProperty(PropertyName = "showAll")]
        public bool showAll { get; set; }

        [JsonProperty(PropertyName = "summaryForWeek")]
        public SummaryForWeek summaryForWeek { get; set; }
    }
}
