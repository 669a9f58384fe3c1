using System.Collections.Generic;

namespace Solderel.Core
{
    /// <summary>
    /// A property a recipient filter row can test (a label such as "Grade" or "Joined"), its value
    /// type ("text", "list" or "date"), the operators it allows and, for a list, the values to
    /// pick from.
    /// </summary>
    public class FilterProperty
    {
        public string label { get; set; }
        public string type { get; set; }
        public List<string> operators { get; set; }
        public List<FilterValue> values { get; set; }
    }

    public class FilterValue
    {
        public string id { get; set; }
        public string displayName { get; set; }
    }
}
