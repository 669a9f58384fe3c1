/*
 * Plain data holders: Addparentsitem pairs a child name string with a list of ParentItem records,
 * each carrying four string fields.
 */
using System.Collections.Generic;

namespace Solderel.Android
{
    public class Addparentsitem
    {
        public string ChildName { get; set; }
        public List<ParentItem> parentItem { get; set; }
    }
    public class ParentItem
    {
        public string ParentName { get; set; }
        public string ParentId { get; set; }
        public string ParentEmail { get; set; }
        public string ParentPhoneNo { get; set; }
    }
}
