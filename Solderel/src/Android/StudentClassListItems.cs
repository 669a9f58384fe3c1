/*
 * Plain data for one class row: its name, id, member count and photo URL.
 */
namespace Solderel.Android
{
    public class StudentClassListItems
    {
        public string ClassName { get; set; }
        public string ClassId { get; set; }
        public int ClassMemberCount { get; set; }
        public string ClassPhoto { get; set; }

    }
}
