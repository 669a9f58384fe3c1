namespace Solderel.Android
{
    /// <summary>
    /// One row of the side menu: a group or class, a child, or a placeholder. IconId 10 marks the
    /// "Loading" placeholder, and IsChildHeder marks a child's name row above that child's classes.
    /// </summary>
    public class TrayItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string CollectionName { get; set; }
        public string Image { get; set; }
        public int IconId { get; set; }
        public string PrimarybgColor { get; set; }
        public bool IsHeader { get; set; }
        public bool IsChild { get; set; }
        public bool IsChildHeder { get; set; }
        public bool IsGroupModify { get; set; }
    }
}
