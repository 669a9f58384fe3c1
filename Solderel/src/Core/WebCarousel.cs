/*
 * Maps carousel entries and their actions from JSON. Each WebCarousel pairs an image with a target
 * URL, and ActionType adds a type and a data block of title, description, images, videos and URL
 * strings.
 */
using System;
using Newtonsoft.Json;

namespace Solderel.Core
{
	public class WebCarousel
	{
		[JsonProperty(PropertyName = "img")]
		public string Image { get; set; }

		[JsonProperty(PropertyName = "url")]
		public string ActionUrl { get; set; }
	}

	public class ActionType
	{
		[JsonProperty(PropertyName = "url")]
		public string Url { get; set; }

		[JsonProperty(PropertyName = "type")]
		public string Type { get; set; }

		/// <summary>
		/// Read from the data key; it stays null when the JSON has none.
		/// </summary>
		[JsonProperty(PropertyName = "data")]
		public ActionTypeData ActionTypeData { get; set; }
	}

	public class ActionTypeData
	{
		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "desc")]
		public string desc { get; set; }

		[JsonProperty(PropertyName = "images")]
		public System.Collections.Generic.List<ActionTypeDataImage> dataImage { get; set; }

		[JsonProperty(PropertyName = "videos")]
		public System.Collections.Generic.List<ActionTypeDataVideo> dataVideos { get; set; }

		/// <summary>
		/// The urls key is read as plain strings, not as ActionTypeDataSnippet objects.
		/// </summary>
		[JsonProperty(PropertyName = "urls")]
		public System.Collections.Generic.List<String> dataSnippet { get; set; }
	}

	public class ActionTypeDataImage
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "url")]
		public string URL { get; set; }
	}

	/// <summary>
	/// Besides the video URL, this carries the cover image URL and its id.
	/// </summary>
	public class ActionTypeDataVideo
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "url")]
		public string URL { get; set; }

		[JsonProperty(PropertyName = "cover")]
		public string CoverURL { get; set; }

		[JsonProperty(PropertyName = "coverId")]
		public string CoverId { get; set; }
	}

	/// <summary>
	/// Holds id, description, title and URL, mapped from the same key names as the other data
	/// classes.
	/// </summary>
	public class ActionTypeDataSnippet
	{
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "desc")]
		public string Desc { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "url")]
		public string URL { get; set; }
	}
}
