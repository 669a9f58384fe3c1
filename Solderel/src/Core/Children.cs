/*
 * Holds a child record that serves both as the JSON shape and as an SQLite table row. Nested data
 * (activity memberships, class info, activity center) is kept as raw strings so each fits in one
 * column. Read-only properties parse those strings into objects on every read. A null or empty
 * string yields a new empty object or list instead of null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class Children
    {
        /// <summary>
        /// The table key, filled from the JSON "id" field.
        /// </summary>
        [PrimaryKey]
        [JsonProperty(PropertyName = "id")]
        public string ChildId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string Dateofbirth { get; set; }
        public string Color { get; set; }
        public string Photo { get; set; }
        public int Downloaded { get; set; }

        /// <summary>
        /// Marked Ignore, so this flag and the next are not table columns and live only on the
        /// in-memory object; JSON still carries them.
        /// </summary>
        [Ignore]
        public bool Isselected { get; set; }
        [Ignore]
        public bool IsNotSelectable { get; set; }
        /// <summary>
        /// Raw memberships text that is stored as a column; the ActivityMemberships getter parses
        /// it.
        /// </summary>
        [JsonProperty(PropertyName = "activitymemberships")]
        [JsonConverter(typeof(StringConverter))]
        public string ActivityMemberShipStr { get; set; }

        /// <summary>
        /// Overwritten on every read of the property and never read itself, so it caches nothing.
        /// </summary>
        System.Collections.Generic.List<ActivityMemberships> _ActivityMemberships;
        [JsonIgnore]
        [Ignore]
        public System.Collections.Generic.List<ActivityMemberships> ActivityMemberships
        {
            get
            {
                // Each read parses the string again and returns a new list, so edits to that list
                // are not kept; only assigning ActivityMemberShipStr changes what is stored. Null
                // or "" gives a list with Count 0, so callers can iterate it without a null check.
                if (string.IsNullOrEmpty(ActivityMemberShipStr))
                {
                    _ActivityMemberships = new System.Collections.Generic.List<ActivityMemberships>();
                }
                else
                {
                    _ActivityMemberships = ActivityMemberShipStr.Deserialize<List<ActivityMemberships>>();
                }
                return _ActivityMemberships;
            }
        }
        
        /// <summary>
        /// Raw class-info text, parsed by the ClassInfo getter in the same way as the memberships.
        /// </summary>
        [JsonProperty(PropertyName = "classInfo")]
        [JsonConverter(typeof(StringConverter))]
        public string classInfoStr { get; set; }
        ClassInfo _ClassInfo;
        [JsonIgnore]
        [Ignore]
        public ClassInfo ClassInfo
        {
            get
            {
                // With no stored text, the result is a ClassInfo whose Class and Community are
                // null, never a null ClassInfo.
                if (string.IsNullOrEmpty(classInfoStr))
                {
                    _ClassInfo = new ClassInfo();
                }
                else
                {
                    _ClassInfo = classInfoStr.Deserialize<ClassInfo>();
                }
                return _ClassInfo;
            }
        }
    }

    public class ActivityMemberships
    {
        public string Id { get; set; }
        public string ActivityType { get; set; }

        /// <summary>
        /// The center is kept as text inside each membership, so it is parsed a second time, after
        /// the memberships list itself.
        /// </summary>
        [JsonProperty(PropertyName = "activityCenter")]
        [JsonConverter(typeof(StringConverter))]
        public string activityCenterStr { get; set; }
        ActivityCenter _ActivityCenter;
        [Ignore]
        [JsonIgnore]
        public ActivityCenter ActivityCenter
        {
            get
            {
                // Null or "" gives an ActivityCenter with all fields null; like the other getters,
                // it parses again on every read.
                if (string.IsNullOrEmpty(activityCenterStr))
                {
                    _ActivityCenter = new ActivityCenter();
                }
                else
                {
                    _ActivityCenter = activityCenterStr.Deserialize<ActivityCenter>();
                }
                return _ActivityCenter;
            }
        }
    }

    public class ClassInfo
    {
        public string Class { get; set; }
        public string Community { get; set; }
    }
    public class ActivityCenter
    {
        public string City { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Phone { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Id { get; set; }
    }
}
