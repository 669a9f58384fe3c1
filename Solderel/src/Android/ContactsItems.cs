using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A contact row of the recipient picker: the contact as the contacts list holds it.
    /// </summary>
    public class ContactsItems
    {
        public AllContacts Contacts { get; set; }
    }
}
