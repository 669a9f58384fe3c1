/*
 * Pairs one Posts item with its numeric ItemId and a list of sponsor ad collections.
 */
using System.Collections.Generic;

namespace Solderel.Core
{
    public class PostsWrapper
    {
        public Posts Item { get; set; }
        public long ItemId { get; set; }
        public List<SponsorAdsCollection> sponsorAdsCollections { get; set; }
    }
}
