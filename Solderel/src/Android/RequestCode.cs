namespace Solderel.Android
{
    /// <summary>
    /// Request codes of the permission prompts; PermissionManager asks with these values.
    /// </summary>
    public enum RequestCode
    {
        REQUEST_CODE_CAMERA = 50,
        REQUEST_CODE_STORAGE = 51,
        REQUEST_CODE_VIDEO = 53,
    }
}
