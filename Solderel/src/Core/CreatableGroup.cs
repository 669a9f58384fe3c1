/*
 * Stores one creatable group type as an SQLite row keyed by an auto-numbered Id. GroupTypeCategory
 * lists these as items, and each row also carries its own categoryName string.
 */
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class CreatableGroup
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }

        public string displayName { get; set; }

        public string type { get; set; }

        public string description { get; set; }
        public string creationSettingsId { get; set; }

        public string subType { get; set; }

        public string logoUrl { get; set; }

        public string externalUrl { get; set; }

        public string categoryName { get; set; }
    }
}
