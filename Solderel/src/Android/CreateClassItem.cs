/*
 * Plain data holder with a class name, a list of ClassGrade strings, and a CanDelete flag.
 */
using System.Collections.Generic;

namespace Solderel.Android
{
    public class CreateClassItem
    {
        public string ClassName { get; set; }
        public List<string> ClassGrade { get; set; }
        public bool CanDelete { get; set; }
    }
}
