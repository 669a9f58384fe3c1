using System.Collections.Generic;

namespace Solderel.Core
{
    /// <summary>
    /// A recipient picked for a post or an album: a group, class or person, by its context id and
    /// type, with the name the pickers show.
    /// </summary>
    public class PostGroupList
    {
        public string contextId { get; set; }
        public string contextType { get; set; }
        public string name { get; set; }
        public bool isAdmin { get; set; }
        public string mainGroupId { get; set; }
        public string fName { get; set; }
        public string lName { get; set; }
        public string PhotoId { get; set; }
        public string Email { get; set; }
        public string PhoneNo { get; set; }
        public List<ClassStudentParents> classStudentParents { get; set; }
        public string primaryColor { get; set; }
        public string primaryFontColor { get; set; }
        public List<RecipientRole> RTypelst { get; set; }
        public string SelectedFilterName { get; set; }
        public FilterData selectedFilterItem { get; set; }

        /// <summary>
        /// Set on recipients the screen was opened with; clearing a selection keeps them.
        /// </summary>
        public bool CanNotUpdate { get; set; }
    }
}
