/*
 * Pairs a Type string, matched by name, with JSON's isSelected flag.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class PostPermission
	{
		public string Type { get; set; }
		[JsonProperty(PropertyName = "isSelected")]
		public bool isSelected { get; set; }
	}
}
