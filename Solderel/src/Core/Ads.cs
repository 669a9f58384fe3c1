/*
 * Holds sponsored-ad records for a SQLite table. SponsorAds keeps its ads as one JSON string in
 * CollectionStr, and Collections turns that string back into SponsorAdsCollection objects. Each of
 * those objects nests its videos, calls to action, sponsor and sponsor signature. Only the flat
 * SponsorAds properties become columns.
 */
using System;
using System.Collections.Generic;
using Solderel.Core;
using SQLite;

namespace Solderel.Core
{
    public class SponsorAds
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CollectionStr { get; set; }


        public string GroupId { get; set; }

        public bool isDemo { get; set; }

        /// <summary>
        /// SQLite's Ignore keeps this out of the table. Each read deserializes CollectionStr again,
        /// so edits to the returned list are never written back to CollectionStr.
        /// </summary>
        [Ignore]
        public List<SponsorAdsCollection> Collections
        {
            get
            {
                if (!string.IsNullOrEmpty(CollectionStr))
                {
                    try
                    {
                        return CollectionStr.Deserialize<List<SponsorAdsCollection>>();
                    }
                    catch (Exception ex)
                    {
                        // A failed parse is handed to Comman.MintException and then falls through
                        // to the null return, the same result as an empty CollectionStr.
                        Comman.MintException("SponsorAds", "Collections", ex);
                    }
                }
                return null;
            }
        }
    }


    public class SponsorAdsCollection
    {
        public string body { get; set; }
        public List<Videos> videos { get; set; }
        public string redirectUrl { get; set; }
        public SponsorBy by { get; set; }
        public string title { get; set; }
        public string id { get; set; }
        public List<string> images { get; set; }
        public List<Cta> cta { get; set; }
        public string viewUrl { get; set; }
        public bool isSendViewedCount { get; set; }
    }

    public class Cta
    {
        public string link { get; set; }
        public string title { get; set; }
    }

    public class SponsorBy
    {
        public string imageUrl { get; set; }
        public string displayName { get; set; }
        public SignatureSponsorBy signature { get; set; }
    }

    public class SignatureSponsorBy
    {
        public string displayTitle { get; set; }
    }

    public class Videos
    {
        public string coverUrl { get; set; }
        public string videoUrl { get; set; }
    }


}
