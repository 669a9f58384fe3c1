/*
 * Maps the assignment folders reply, a status plus a data list of Folders. Each Folders row can
 * also be stored by SQLite, with its assignment ids kept as text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class Folders
	{
        /// <summary>
        /// Local table key that SQLite fills on insert, separate from the server's id string.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int primaryId { get; set; }

		[JsonProperty("id")]
		public string id { get; set; }

		[JsonProperty("name")]
		public string name { get; set; }

		[JsonProperty("type")]
		public string type { get; set; }

		[JsonProperty("count")]
		public int count { get; set; }

        [JsonProperty("assignmentIds")]
        [JsonConverter(typeof(StringConverter))]
        public string assignmentIdsStr { get; set; }

        /// <summary>
        /// Deserialized from assignmentIdsStr on every read, and null when that text is null or
        /// empty, so check before iterating.
        /// </summary>
        [Ignore]
        [JsonIgnore]
		public List<string> activityIds { 
            get 
            {
                return string.IsNullOrEmpty(assignmentIdsStr) ? null : assignmentIdsStr.Deserialize<List<string>>();
            }
        }

		[JsonProperty("color")]
		public string color { get; set; }
	}

	public class AssignmentFoldersResponse
	{
        [JsonProperty("status")]
        public string status { get; set; }

		[JsonProperty("data")]
        public List<Folders> data { get; set; }
	}
}
