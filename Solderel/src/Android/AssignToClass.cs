/*
 * Holds two independent flags; nothing prevents both being true.
 */
namespace Solderel.Android
{
    public class AssignToClass
    {
        public bool IsParentInstruction { get; set; }
        public bool IsStudentInstruction { get; set; }
    }
}
