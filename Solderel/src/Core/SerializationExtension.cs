/*
 * Provides the JSON helpers the other models rely on: Deserialize and Serialize extension methods
 * that share one set of Json.NET settings. The same file also holds the chat message, behavior
 * setting, goal-reached and translate-type models. ChatMessage keeps its data payload as a string
 * and converts it in both directions through Data. GroupSetting rebuilds its key-to-label map on
 * every access and offers lookups in both directions, logging thrown errors through
 * Comman.MintException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;
using Newtonsoft.Json;
using Org.Json;
using SQLite;

namespace Solderel.Core
{
    public class ChatMessage
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        [JsonIgnore]
        public string GroupId { get; set; }
        [JsonIgnore]
        public bool OthersThreads { get; set; }
        [JsonIgnore]
        public bool StudentThreads { get; set; }
        [JsonProperty(PropertyName = "data")]
        [JsonConverter(typeof(StringConverter))]
        public string DataStr { get; set; }

        /// <summary>
        /// Data parses DataStr on each get and returns an empty MessageThreadData when the string
        /// is null or empty. The setter serializes the value back into DataStr, so changes made to
        /// a returned object are kept only if that object is assigned back.
        /// </summary>
        [Ignore]
        public MessageThreadData Data
        {
            get { return string.IsNullOrEmpty(DataStr) ? new MessageThreadData() : DataStr.Deserialize<MessageThreadData>(); }
            set { DataStr = value.Serialize(); }
        }
    }

    public class BehaviorSettingDisplayData
    {
        public string id { get; set; }
        public string Type { get; set; }
        public bool isSelected { get; set; }
    }

    public static class SerializationExtension
    {
        /// <summary>
        /// JSON keys with no matching property are skipped, and JSON nulls leave properties at
        /// their defaults. Malformed JSON still throws. A null input string makes JsonConvert throw
        /// ArgumentNullException, which is why callers check for empty text first.
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            });
        }
        /// <summary>
        /// Null-valued properties are left out of the output. MissingMemberHandling has no effect
        /// when writing.
        /// </summary>
        public static string Serialize<T>(this T json)
        {
            return JsonConvert.SerializeObject(json, new JsonSerializerSettings
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore
            });
        }
    }

    public class GoalReachedResponse
    {
        public ThemeImageUrl themeImageUrl { get; set; }
        public List<StudentmilestoneAwardImageUrl> studentmilestoneAwardImageUrls { get; set; }
        public string status { get; set; }
        public ClassGoalMilestoneImageUrl classGoalMilestoneImageUrl { get; set; }
    }

    public class ThemeImageUrl
    {
        public string themeImageUrl { get; set; }
    }

    public class StudentmilestoneAwardImageUrl
    {
        public string milestoneImageUrl { get; set; }
        public string studentId { get; set; }
        public string milestoneCharacterName { get; set; }
    }

    public class ClassGoalMilestoneImageUrl
    {
        public string groupId { get; set; }
        public string classGoalReachedImageUrl { get; set; }
    }

    public class GroupSetting
    {
        public GroupSetting()
        {

        }

        /// <summary>
        /// A new dictionary is built on every read. It maps server keys to display labels; for
        /// example, endOfWeek maps to End of week.
        /// </summary>
        public static Dictionary<string, string> WhenToResetPoint
        {
            get
            {
                return new Dictionary<string, string>() {
                            {"afterGoalReached","After goal reached"},
                            {"endOfDay","End of day"},
                            {"endOfWeek","End of week"},
                            {"endOfMonth","End of month"},
                            {"dontAutoReset","Don't auto reset"},
                       };
            }
        }

        /// <summary>
        /// Returns the label for a key: endOfDay gives End of day. An unknown key makes the indexer
        /// throw KeyNotFoundException, and a null key throws ArgumentNullException. Both are logged
        /// and turned into an empty string.
        /// </summary>
        public static string GetWhenToResetPointString(string key)
        {
            try
            {
                return WhenToResetPoint[key];
            }
            catch (System.Exception ex)
            {
                Comman.MintException("GroupSetting", "GetWhenToResetPointString", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reverse lookup that scans for the first pair whose label matches: Don't auto reset gives
        /// dontAutoReset. An unmatched label yields the default pair, so the result is null rather
        /// than an empty string.
        /// </summary>
        public static string GetWhenToResetPointName(string value)
        {
            try
            {
                var element = WhenToResetPoint.FirstOrDefault(x => x.Value == value);
                return element.Key;
            }
            catch (System.Exception ex)
            {
                Comman.MintException("GroupSetting", "GetWhenToResetPointName", ex);
            }
            return string.Empty;
        }
    }

    public class TranslateType
    {
        public const string Post = "post";
        public const string Comment = "comment";
        public const string Message = "message";
        public const string Media = "media";
    }
}
