/*
 * Defines JSON shapes: a welcome card for teachers with its list of options, and records for
 * counts against allowed limits. The card reads camelCase keys through JsonProperty.
 * LimitsExceededInfo, AllowedLimits and ActualCount have no attributes, so their lower-case
 * property names serve as the JSON keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class WelcomeTeacherCard
    {
        [JsonProperty(PropertyName = "startPostingEnabled")]
        public bool StartPostingEnabled { get; set; }
        [JsonProperty(PropertyName = "dismissed")]
        public bool Dismissed { get; set; }
        /// <summary>
        /// Typed as a string, not a bool like the two flags above, so JSON that sends a boolean
        /// here may not bind.
        /// </summary>
        [JsonProperty(PropertyName = "getVerifiedCompleted")]
        public string GetVerifiedCompleted { get; set; }
        [JsonProperty(PropertyName = "options")]
        public List<WelcomeTeacherCardOptions> WelcomeTeacherCardOptionsLst { get; set; }
    }

    public class LimitsExceededInfo
    {
        public string featureName { get; set; }
        /// <summary>
        /// Typed as object, so any JSON shape can bind here and callers must cast or convert it;
        /// ActualCount is a separate type and is not used here.
        /// </summary>
        public object actualCount { get; set; }
        public int allowedLimit { get; set; }
    }

    public class AllowedLimits
    {
        public int classes { get; set; }
        public int classadminsperclass { get; set; }
        public int studentsperclass { get; set; }
        public int coteachersperclass { get; set; }
    }

    public class ActualCount
    {
        public string _id { get; set; }
        public string name { get; set; }
        public int count { get; set; }
    }

    public class WelcomeTeacherCardOptions
    {
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "completed")]
        public string Completed { get; set; }
        [JsonProperty(PropertyName = "groupSubType")]
        public string GroupSubType { get; set; }
        [JsonProperty(PropertyName = "groupType")]
        public string GroupType { get; set; }
        /// <summary>
        /// The JSON key "Create a Class" contains spaces, so it must match the payload exactly.
        /// </summary>
        [JsonProperty(PropertyName = "Create a Class")]
        public string CreateClass { get; set; }
        [JsonProperty(PropertyName = "creationSettingsId")]
        public string creationSettingsId { get; set; }
    }
}
