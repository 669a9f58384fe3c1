/*
 * Holds four settable string properties; it has no methods or logic.
 */
namespace Solderel.Android
{
    public class SearchList
    {
        public string ParentName { get; set; }
        public string Photo { get; set; }
        public string Signature { get; set; }
        public string selectedId { get; set; }
    }
}
