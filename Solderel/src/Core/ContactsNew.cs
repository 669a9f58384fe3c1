/*
 * Holds a contacts snapshot as a SQLite row whose two JSON payloads, the flat list and the grouped
 * list, are kept as raw strings. They become AllContacts and MainContactsGrouped objects only when
 * the all and Grouped getters are read. AllContacts also derives display values from its signature
 * and verificationTags lists, so views can read them without checking for null.
 */
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using static Solderel.Globals;

namespace Solderel.Core
{
    /// <summary>
    /// One stored row per snapshot; SQLite assigns Id on insert, and tabType and IsDemo are plain
    /// columns beside the two JSON strings.
    /// </summary>
    public class ContactsNewData
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string tabType { get; set; }
        /// <summary>
        /// The "grouped" and "all" JSON fields land in string properties through StringConverter,
        /// so each is stored as one text column.
        /// </summary>
        [JsonProperty("grouped")]
        [JsonConverter(typeof(StringConverter))]
        public string strContactsDataGrouped { get; set; }
        [JsonProperty("all")]
        [JsonConverter(typeof(StringConverter))]
        public string strContactsData { get; set; }
        public bool IsDemo { get; set; }

        /// <summary>
        /// This is neither a column nor serialized. Each read runs Deserialize on strContactsData
        /// again, with no caching. Null or empty text yields null rather than an empty list, so
        /// callers must check for null.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<AllContacts> all
        {
            get
            {
                if (!string.IsNullOrEmpty(strContactsData))
                {
                    return strContactsData.Deserialize<List<AllContacts>>();
                }
                return null;
            }
        }
        /// <summary>
        /// This follows the same pattern as all, for strContactsDataGrouped: it deserializes on
        /// every read and returns null when the text is null or empty.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<MainContactsGrouped> Grouped
        {
            get
            {
                if (!string.IsNullOrEmpty(strContactsDataGrouped))
                {
                    return strContactsDataGrouped.Deserialize<List<MainContactsGrouped>>();
                }
                return null;
            }
        }
    }

    public class AllContacts
    {
        public List<string> signature { get; set; }

        public List<string> verificationTags { get; set; }

        public string type { get; set; }
        public string name { get; set; }
        public List<AllContactChild> children { get; set; }
        public string firstName { get; set; }
        public string photo { get; set; }
        public string photoUrl { get; set; }

        public string displayTitle { get; set; }
        public string userRegistrationStatus { get; set; }
        public string id { get; set; }
        public string lastName { get; set; }

        public object gender { get; set; }

        public int studentCount { get; set; }

        public int memberCount { get; set; }

        public int adminCount { get; set; }

        public int roomParentCount { get; set; }

        public int parentCount { get; set; }

        public int teacherCount { get; set; }        

        public string email { get; set; }

        public string userRole { get; set; }

        /// <summary>
        /// This is excluded from JSON in both directions, so a server payload never fills it.
        /// </summary>
        [JsonIgnore]
        public string photoId { get; set; }

        /// <summary>
        /// Returns 0 when verificationTags is null, so a missing tag list counts the same as an
        /// empty one.
        /// </summary>
        [JsonIgnore]
        public int VerificationTagsCount
        {
            get
            {
                return verificationTags?.Count ?? 0;
            }
        }

        /// <summary>
        /// Returns the first signature or an empty string; e.g. ["A","B"] gives "A", while null or
        /// [] gives "".
        /// </summary>
        [JsonIgnore]
        public string ContactSignatures1
        {
            get
            {
                if (signature != null && signature.Count > 0)
                {
                    return signature[0];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the second signature only when at least two exist; ["A"] gives "" and ["A","B"]
        /// gives "B".
        /// </summary>
        [JsonIgnore]
        public string ContactSignatures2
        {
            get
            {
                if (signature != null && signature.Count > 1)
                {
                    return signature[1];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Joins every signature with a bare comma, e.g. ["A","B"] gives "A,B"; null or empty gives
        /// "".
        /// </summary>
        [JsonIgnore]
        public string SignaturesStr
        {
            get
            {
                if (signature != null && signature.Count > 0)
                {
                    return string.Join(",", signature);
                }
                return string.Empty;
            }
        }
    }

    public class AllContactChild
    {
        public string name { get; set; }
        public string firstName { get; set; }
        public string photo { get; set; }
        public object userRegistrationStatus { get; set; }
        public string id { get; set; }
        public string lastName { get; set; }
        public string gender { get; set; }
    }

    /// <summary>
    /// This is the shape of each element in the grouped payload: a type and its named groups, with
    /// each group listing its entries as strings in collection.
    /// </summary>
    public class MainContactsGrouped
    {
        public string type { get; set; }
        public List<InnerContactsGrouped> grouped { get; set; }
    }

    public class InnerContactsGrouped
    {
        public string displayName { get; set; }
        public List<string> collection { get; set; }
    }
}
