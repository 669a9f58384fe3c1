/*
 * String constants for the field names and values used in the server's JSON, plus the content type
 * and HTTP method sent with it, so each spelling is defined once. Being const, each value is
 * copied into the code that uses it when that code is compiled, so changing one needs the
 * dependent code rebuilt.
 */
namespace Solderel.Core
{
    /// <summary>
    /// Keys and values of the server's JSON that the REST client reads and writes by name.
    /// </summary>
    public static class JsonConstant
    {
        public const string STATUS = "status";
        public const string SUCCESS = "success";
        public const string ERROR = "error";
        public const string MESSAGE = "message";
        public const string DATA = "data";
        public const string ID = "id";
        public const string NAME = "name";
        public const string URL = "url";
        public const string ACTION = "action";
        public const string COLLECTION = "collection";
        public const string ITEMS = "items";
        public const string CATEGORY = "category";
        public const string ACCESS_TOKEN = "access_token";
        public const string FB_TYPE = "fbType";
        public const string PERMS = "perms";
        public const string IS_EDITABLE = "isEditable";
        public const string SUBSCRIBED = "subscribed";
        public const string OWNER_ID = "ownerId";
        public const string SHARE_WITH_SPOUSE = "shareWithSpouse";
        public const string THEME = "theme";
        public const string MASCOT = "mascot";
        public const string PRIMARY_BG_COLOR = "primaryBgColor";
        public const string PRIMARY_FONT_COLOR = "primaryFontColor";
        public const string SECONDARY_BG_COLOR = "secondaryBgColor";
        public const string SECONDARY_FONT_COLOR = "secondaryFontColor";
        /// <summary>
        /// These last two are not JSON keys: one is the MIME type for JSON bodies and the other is
        /// the HTTP method name.
        /// </summary>
        public const string APPLICATION_JSON = "application/json";
        public const string POST = "POST";
    }
}
