/*
 * Shapes a response whose data holds categories, each with a name and a list of CreatableGroup
 * items. Property names match the lowercase JSON keys.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
    public class GroupTypeResponse
    {
        public GroupTypeData data { get; set; }
        public string status { get; set; }
    }
    public class GroupTypeData {
        public List<GroupTypeCategory> categories { get; set; }
    }
    public class GroupTypeCategory {
        public string name { get; set; }
        public List<CreatableGroup> items { get;set;}
    }

}
