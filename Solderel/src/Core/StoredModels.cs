using Newtonsoft.Json.Linq;
using SQLite;
using System.Collections.Generic;

namespace Solderel.Core
{
    /// <summary>
    /// An announcement as cached for a group: the server's JSON kept whole in AnnouncementData.
    /// </summary>
    public class AnnouncementFeeds
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string AnnouncementId { get; set; }
        public string GroupId { get; set; }
        public string AnnouncementData { get; set; }
        public bool IsDemo { get; set; }
        public string ShareableDeepLink { get; set; }
    }

    public class AnnouncementRecipients
    {
    }

    /// <summary>
    /// A calendar the user can see, the group's own or a subscribed external one, with its theme.
    /// </summary>
    public class Calendars
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CalendarId { get; set; }
        public string Name { get; set; }
        public bool Status { get; set; }
        public bool IsDemo { get; set; }
        public bool IsEditable { get; set; }
        public bool IsSubscribed { get; set; }
        public bool IsExternalCalendars { get; set; }
        public bool ShareWithSpouse { get; set; }
        public string OwnerId { get; set; }
        public string Url { get; set; }
        public string ThemeMascot { get; set; }
        public string ThemePrimaryBGColor { get; set; }
        public string ThemePrimaryFontColor { get; set; }
        public string ThemeSecondaryBGColor { get; set; }
        public string ThemeSecondaryFontColor { get; set; }
    }

    /// <summary>
    /// A group's photo album with what the user may do with it; the groups it is shared with are
    /// kept as one comma-separated string.
    /// </summary>
    public class Album
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string AlbumId { get; set; }
        public string GroupId { get; set; }
        public string contextGroupId { get; set; }
        public string Title { get; set; }
        public string CoverUrl { get; set; }
        public string AlbumGroupCategory { get; set; }
        public int NumPictures { get; set; }
        public string SharedWithGroupsList { get; set; }
        public bool ContributeAllowed { get; set; }
        public bool CanUploadToAlbum { get; set; }
        public bool CanDeleteAlbum { get; set; }
        public bool CanEditAlbum { get; set; }
        public bool CanRemoveAlbumFromGroup { get; set; }
    }

    /// <summary>
    /// An image of a sent message; the values are the reply's JSON values as received.
    /// </summary>
    public class MessageImage
    {
        public JToken path { get; set; }
        public string type { get; set; }
        public string url { get; set; }

        public List<MessageImage> ToList()
        {
            return new List<MessageImage>();
        }
    }

    public class MessageFileDetails
    {
        public JToken SourceUrl { get; set; }
        public JToken FileName { get; set; }
        public JToken fileType { get; set; }
    }
}

namespace Solderel.Core
{
    /// <summary>
    /// A calendar entry of the user's calendars as cached locally: the entry's JSON in Data, keyed
    /// by EventId. IsExist tells whether the row came from the database.
    /// </summary>
    public class CalendarFeed
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string EventId { get; set; }
        public string GroupId { get; set; }
        public string PushId { get; set; }
        public string Data { get; set; }
        public bool IsDemo { get; set; }
        [Ignore]
        public bool IsExist { get; set; }
    }
}
