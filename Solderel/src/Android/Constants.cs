namespace Solderel.Android
{
    /// <summary>
    /// Values the screens share; RequestCodes are the request codes of the screens started for a
    /// result.
    /// </summary>
    public static class Constants
    {
        public enum RequestCodes
        {
            SpouseEmailActivity = 101,
            GroupRole = 102,
            PersonalConnection = 103,
        }
    }
}
