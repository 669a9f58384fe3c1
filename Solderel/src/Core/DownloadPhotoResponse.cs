/*
 * Maps a JSON response with status, data and error keys onto PascalCase classes through
 * JsonProperty names. Data carries download URLs alongside a message, tooltip colors, a title, a
 * link, and lists of Actions and Products, each with its own commit URL. Error holds a code and a
 * message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Solderel.Core
{
    public class DownloadPhotoResponse
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "data")]
        public Data Data { get; set; }

        [JsonProperty(PropertyName = "error")]
        public Error Error { get; set; }
    }

    /// <summary>
    /// Any key absent from the JSON leaves its property at the default, which is null for strings
    /// and lists.
    /// </summary>
    public class Data
    {
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "downloadUrls")]
        public List<string> DownloadUrls { get; set; }
        /// <summary>
        /// message sits next to downloadUrls on the same object, so one Data instance can hold
        /// either or both.
        /// </summary>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "tooltipFontColor")]
        public string TooltipFontColor { get; set; }

        [JsonProperty(PropertyName = "tooltipBgColor")]
        public string TooltipBgColor { get; set; }

        /// <summary>
        /// Each entry pairs a name with the commitUrl tied to that action.
        /// </summary>
        [JsonProperty(PropertyName = "actions")]
        public List<Actions> Actions { get; set; }

        [JsonProperty(PropertyName = "products")]
        public List<Products> Products { get; set; }

        [JsonProperty(PropertyName = "pageTitle")]
        public string PageTitle { get; set; }

        [JsonProperty(PropertyName = "learnMoreLink")]
        public string LearnMoreLink { get; set; }

        [JsonProperty(PropertyName = "tooltip")]
        public string Tooltip { get; set; }
    }

    public class Actions
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "commitUrl")]
        public string CommitUrl { get; set; }
    }

    public class Products
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "ppId")]
        public string PpId { get; set; }

        /// <summary>
        /// CanPurchase and Count fall back to false and 0 when the keys are missing. That looks the
        /// same as an explicit false or 0.
        /// </summary>
        [JsonProperty(PropertyName = "canPurchase")]
        public bool CanPurchase { get; set; }

        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "imgUrl")]
        public string ImgUrl { get; set; }

        [JsonProperty(PropertyName = "purchaseType")]
        public string PurchaseType { get; set; }

        [JsonProperty(PropertyName = "commitUrl")]
        public string CommitUrl { get; set; }

        [JsonProperty(PropertyName = "prodType")]
        public string ProdType { get; set; }
    }

    /// <summary>
    /// Read from the error key; both fields stay null when the response carries no error object.
    /// </summary>
    public class Error
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
