/*
 * Holds one group code record whose JSON uses short keys, which Newtonsoft attributes map onto the
 * readable property names below.
 */
using Newtonsoft.Json;
using SQLite;
namespace Solderel.Core
{
	public class GroupCode
	{
		[JsonPropertyAttribute("udt")]
		public string Udttime { get; set; }
		[JsonPropertyAttribute("c")]
		public string Code { get; set; }
		[JsonPropertyAttribute("ce")]
		public bool Ce { get; set; }
		[JsonPropertyAttribute("r")]
		public string Role { get; set; }
		[JsonPropertyAttribute("cid")]
		public string Cid { get; set; }
		[JsonPropertyAttribute("cdt")]
		public string Cdttime { get; set; }
	}

	 
}
