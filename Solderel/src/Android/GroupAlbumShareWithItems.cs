namespace Solderel.Android
{
    /// <summary>
    /// A row of the album share picker: a class or group the album can be shared with, or the
    /// section header (isSection) that shows the count.
    /// </summary>
    public class GroupAlbumShareWithItems
    {
        public bool isSection { get; set; }
        public string GroupId { get; set; }
        public string GroupTitle { get; set; }
        public string GroupIcon { get; set; }
        public int GroupCount { get; set; }
        public bool HasInvitableSubgroups { get; set; }
        public string GroupType { get; set; }
        public int SubGroupCount { get; set; }
    }
}
