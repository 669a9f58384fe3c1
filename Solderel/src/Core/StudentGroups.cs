/*
 * JSON reply shape: a status plus a list of groups, each with only a name and an id.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
    public class StudentGroupsData
    {
        public string status { get; set; }
        public List<StudentGroups> data { get; set; }
    }

    public class StudentGroups
    {
        public string name { get; set; }
        public string id { get; set; }
    }
}
