/*
 * SQLite row that keeps four service resource entries from the JSON reply as raw text, one column
 * each, and turns each into its own typed object on demand. Each typed property parses its string
 * on every read and returns null if parsing throws, so callers check for null instead of catching
 * errors.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class ServiceResources
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// StringConverter keeps the notifications value as text. The grouptypes, uiconstants and
        /// mediaResources entries follow the same pattern with their own keys.
        /// </summary>
        [JsonConverter(typeof(StringConverter))]
        [JsonProperty("notifications")]
        public string strNotifications { get; set; }

        [JsonConverter(typeof(StringConverter))]
        [JsonProperty("grouptypes")]
        public string strGrouptypes { get; set; }

        [JsonConverter(typeof(StringConverter))]
        [JsonProperty("uiconstants")]
        public string strUiconstants { get; set; }

        [JsonConverter(typeof(StringConverter))]
        [JsonProperty("mediaResources")]
        public string strMediaResources { get; set; }


        /// <summary>
        /// Ignore and JsonIgnore keep this computed value out of both the table and JSON. A null
        /// strNotifications throws inside Deserialize, and the error is caught, so that case also
        /// yields null.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public Notifications Notifications
        {
            get
            {
                try
                {
                    return strNotifications.Deserialize<Notifications>();
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

        /// <summary>
        /// Same pattern as Notifications: a new MediaResources on each read, or null when
        /// strMediaResources cannot be parsed.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public MediaResources MediaResources
        {
            get
            {
                try
                {
                    return strMediaResources.Deserialize<MediaResources>();
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

        /// <summary>
        /// Parses strGrouptypes on each read and returns null when the call throws.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public Grouptypes Grouptypes
        {
            get
            {
                try
                {
                    return strGrouptypes.Deserialize<Grouptypes>();
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

        /// <summary>
        /// Parses strUiconstants on each read and returns null when the call throws.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public Uiconstants Uiconstants
        {
            get
            {
                try
                {
                    return strUiconstants.Deserialize<Uiconstants>();
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }
    }
}
