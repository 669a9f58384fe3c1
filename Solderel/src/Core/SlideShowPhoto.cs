/*
 * Holds one photo or video entry for a slideshow, with URLs, permission flags, like and comment
 * counts, caption and translation state.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class SlideShowPhoto
    {
		public string DownloadUrl { get; set; }

		public string CoverId { get; set; }

		public string ThumbnailUrl { get; set; }

		public string PhotosId { get; set; }

		public bool CanRemoveLogo { get; set; }

		public bool CanDelete { get; set; }

		public bool CanDownload { get; set; }
		public string ById { get; set; }
		public bool  isVideo { get; set; }

        public string TranslatedStr { get; set; }

        /// <summary>
        /// Parses TranslatedStr on every read and returns a fresh empty PostTranslated when it is
        /// null. [Ignore] and [JsonIgnore] keep this derived value out of SQLite and JSON.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public PostTranslated Translated
        {
            get
            {
                if(TranslatedStr != null )
                    return (SerializationExtension.Deserialize<PostTranslated>(TranslatedStr));
                return new PostTranslated();
            }
        }

        public bool ShowCaptionOption { get; set; }

		public bool Like { get; set; }
		public int Likecount { get; set; }
		public string Caption { get; set; }
		public int Commentcount { get; set; }
		public bool ShowTranslatedText { get; set; }
		public bool DisableComment { get; set; }

		public bool ShowTranslateLink { get; set; }
		public List<PostMainImagesUrls> ImageUrls { get; set; }
		/// <summary>
		/// Neither student field is stored by SQLite, though both are still serialized to JSON.
		/// </summary>
		[Ignore]
		public string studentResponseStatus {get; set;}
		[Ignore]
		public string studentName {get; set;}
    }
}
