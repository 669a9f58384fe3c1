/*
 * Holds a folder's name, id, colour, cover image and assignment ids, bound to JSON by property
 * name since no member is renamed.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
    public class FolderDetail
    {
        public string name { get; set; }

        public List<string> assignments { get; set; }

        public string id { get; set; }

        public object coverImage { get; set; }

        public string color { get; set; }
    }

}
