using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A row of the templates and drafts list: a section header (isHeader with its DisplayName)
    /// or one saved template or draft post.
    /// </summary>
    public class CreateFromItems
    {
        public bool isHeader { get; set; }
        public string DisplayName { get; set; }
        public bool IsSelected { get; set; }
        public Posts templates { get; set; }
        public Posts drafts { get; set; }
    }
}
