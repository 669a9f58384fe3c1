/*
 * Maps a JSON object of recommendedGroups, left as untyped objects, and existingGroups, a typed
 * ExistingGroup list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class Collection
	{
		[JsonProperty("recommendedGroups")]
		public List<object> recommendedGroups { get; set; }

		[JsonProperty("existingGroups")]
		public List<ExistingGroup> existingGroups { get; set; }
	}
}
