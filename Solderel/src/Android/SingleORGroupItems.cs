/*
 * Wraps one selectable row that can hold a group, contact, class student or friend. It also
 * carries selection state, a grouping id, a display name and a header flag.
 */
using Solderel.Core;

namespace Solderel.Android
{
    public class SingleORGroupItems
    {
        public Groups _groupsItem { get; set; }
        public ContactsItems _contactsItems { get; set; }
        public ClassStudent _classStudent { get; set; }
        public Friend _friend { get; set; }
        public bool isSelected { get; set; }
        public string GroupedId { get; set; }
        public string DisplayName { get; set; }
        public bool IsHeader { get; set; }

    }
}
