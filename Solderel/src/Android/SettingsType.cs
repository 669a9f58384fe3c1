namespace Solderel.Android
{
    /// <summary>
    /// The tabs of the group settings screen, in the order of its tab strip.
    /// </summary>
    public enum SettingsType
    {
        General,
        Calendar,
        Behavior,
        Permissions,
        Health,
        AutoNotices,
        FeaturesOption,
        NotificationDefaults,
        EmailStationary,
    }
}
