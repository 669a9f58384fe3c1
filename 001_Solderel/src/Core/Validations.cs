namespace Solderel.Core
{
    /// <summary>
    /// Rules on groups, users and events that the screens and the REST client share.
    /// </summary>
    public static class Validations
    {
        public static bool GroupIsCommunity(string groupType)
        {
            return "community".Equals(groupType, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
