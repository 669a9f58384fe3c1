/*
 * Models album and milestone records read from JSON. AlbumDetails carries an album's title, cover,
 * group context and picture count, and nests an AlbumCommand of permission flags under its
 * "commands" key. MileStoneData is a separate flat record. Missing keys leave strings null,
 * numbers zero and flags false.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class AlbumDetails
    {
        
        [JsonProperty(PropertyName = "contributeAllowed")]
        public bool AlbumContributeAllowed { get; set; }

        [JsonProperty(PropertyName = "title")]
        public String AlbumTitle { get; set; }

        [JsonProperty(PropertyName = "coverUrl")]
        public String AlbumCoverUrl { get; set; }

        [JsonProperty(PropertyName = "contextGroupId")]
        public String AlbumContextGroupId { get; set; }

        [JsonProperty(PropertyName = "albumGroupCategory")]
        public String AlbumGroupCategory { get; set; }

        /// <summary>
        /// Held as an int, so a numPictures value beyond the int range makes Json.NET raise an
        /// error instead of storing a truncated count.
        /// </summary>
        [JsonProperty(PropertyName = "numPictures")]
        public int AlbumNumPictures { get; set; }

        [JsonProperty(PropertyName = "id")]
        public String AlbumId { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, an explicit "commands": null is skipped on read and a
        /// null Commands is omitted when written; Commands is still null whenever the key is
        /// missing, so callers must check it.
        /// </summary>
        [JsonProperty(PropertyName = "commands", NullValueHandling = NullValueHandling.Ignore)]
        public AlbumCommand Commands { get; set; }

    }

    public class MileStoneData
    {
        [JsonProperty(PropertyName = "id")]
        public String mileStoneId { get; set; }

        [JsonProperty(PropertyName = "imgUrl")]
        public String mileStoneUrl { get; set; }

        [JsonProperty(PropertyName = "message")]
        public String mileStoneMessage { get; set; }

        [JsonProperty(PropertyName = "awardName")]
        public String mileStoneAwardName { get; set; }

        [JsonProperty(PropertyName = "cts")]
        public long cts { get; set; }

        [JsonProperty(PropertyName = "by")]
        public string by { get; set; }

        [JsonProperty(PropertyName = "points")]
        public int mileStonePoints { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string mileStoneType { get; set; }

        [JsonProperty(PropertyName = "goalCharacterName")]
        public string GoalCharacterName { get; set; }
    }

    /// <summary>
    /// Permission flags for one album; each flag is false unless its key is present and true.
    /// </summary>
    public class AlbumCommand
    {
        [JsonProperty(PropertyName = "canUploadToAlbum")]
        public bool AlbumCanUploadToAlbum { get; set; }

        [JsonProperty(PropertyName = "canDeleteAlbum")]
        public bool AlbumCanDeleteAlbum { get; set; }

        [JsonProperty(PropertyName = "canEditAlbum")]
        public bool AlbumCanEditAlbum { get; set; }

        [JsonProperty(PropertyName = "canRemoveAlbumFromGroup")]
        public bool AlbumCanRemoveAlbumFromGroup { get; set; }

        /// <summary>
        /// Uses the same key name as AlbumDetails.AlbumContributeAllowed but is read from the
        /// nested commands object, so the two values are set independently and can differ.
        /// </summary>
        [JsonProperty(PropertyName ="contributeAllowed")]
        public bool AlbumContributeAllowed { get; set; }
    }
}
