using SQLite;

namespace Solderel.Core.Model
{
    /// <summary>
    /// A photo of an album or post as kept in the local database; PhotosId is the server id and
    /// ResourceId the album or post it belongs to. The translation and URL list are JSON text.
    /// </summary>
    public class Photos
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string PhotosId { get; set; }
        public string ResourceId { get; set; }
        public string Caption { get; set; }
        public bool Like { get; set; }
        public int Likecount { get; set; }
        public int Commentcount { get; set; }
        public bool ShowTranslateLink { get; set; }
        public string TranslatedStr { get; set; }
        public string MediaType { get; set; }
        public string VideoUrl { get; set; }
        public string Language { get; set; }
        public bool CanSetAsProfilePic { get; set; }
        public bool CanDownload { get; set; }
        public bool CanDelete { get; set; }
        public string ById { get; set; }
        public string ByName { get; set; }
        public string ImageUrlStr { get; set; }
    }

    public class RecommendLink
    {
        public string Body { get; set; }
        public string Link { get; set; }
        public string Subject { get; set; }
        public string BccEmail { get; set; }
    }
}
