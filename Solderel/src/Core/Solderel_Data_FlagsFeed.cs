/*
 * Maps a status and data envelope. data becomes FlagsCollection, whose collection and locations
 * keys land in FlagsLst and LocationLst, so any rename must keep the attributes.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Solderel.Core
{
	public class FlagsFeed
	{

		[JsonProperty(PropertyName = "status")]
		public string Status { get; set; }

		[JsonProperty(PropertyName = "data")]
		public FlagsCollection FlagsCollection { get; set; }

	}

	public class FlagsCollection
	{
		[JsonProperty(PropertyName = "collection")]
		public List<Flags> FlagsLst { get; set; }

		[JsonProperty (PropertyName = "locations") ]
		public List<string> LocationLst { get; set; }
	}
}
