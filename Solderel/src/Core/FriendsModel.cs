/*
 * Stores a friend list in a SQLite row keyed by an auto-increment Id and tagged with a ProfileId.
 * The friends themselves are held as a JSON string in FriendsCollectionStr. FriendsCollections
 * rebuilds Friend objects from that string, each with its children and signatures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Solderel.Core;
namespace Solderel.Core
{
    public class Friends
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string ProfileId { get; set; }

        public bool isDemo { get; set; }

        public string FriendsCollectionStr { get; set; }

        /// <summary>
        /// don't store in DB
        /// </summary>
        [Ignore]
        public List<Friend> FriendsCollections
        {
            // Deserializes on every read, so edits to the returned list are not saved back.
            // Returns null both for an empty string and when parsing throws, after handing the
            // exception to Comman.MintException.
            get
            {
                if (!string.IsNullOrEmpty(FriendsCollectionStr))
                {
                    try
                    {
                        return FriendsCollectionStr.Deserialize<List<Friend>>();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("Friends", "FriendsCollections", ex);
                    }
                }
                return null;
            }
        }
    }

    public class FriendCollection
    {
        public List<Friend> friends { get; set; }
    }

    public class Friend
    {
        public string userRegistrationStatus { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public List<object> signatures { get; set; }
        public string photo { get; set; }
        public string lastName { get; set; }
        public List<FriendsChild> children { get; set; }
        public string firstName { get; set; }
        public string gender { get; set; }
        public List<object> verificationTags { get; set; }
        public string displayTitle { get; set; }
        public string presence { get; set; }
        /// <summary>
        /// Nullable, so a missing or null JSON value stays null rather than becoming 0.
        /// </summary>
        public double? lastUpdated { get; set; }


        /// <summary>
        /// Joins each signature's string form with commas, so two signatures "a" and "b" give
        /// "a,b". A null or empty list gives string.Empty.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string SignaturesStr
        {
            get
            {
                if (signatures != null && signatures.Count > 0)
                {
                    return string.Join(",", signatures);
                }
                return string.Empty;
            }
        }
    }

    public class FriendsChild
    {
        public object userRegistrationStatus { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public string photo { get; set; }
        public string lastName { get; set; }
        public string firstName { get; set; }
        public string gender { get; set; }
        public List<object> verificationTags { get; set; }
    }
}
