namespace Solderel.Android
{
    /// <summary>
    /// The kinds of notification the app shows; a kind's value is the id its notification is
    /// shown under, so opening the matching screen can clear it.
    /// </summary>
    public enum NotificationType
    {
        Event = 1,
    }
}
