namespace Solderel.Android
{
    /// <summary>
    /// An invitation shown as a row of the notification centre (NotificationCenterWrapper holds
    /// either a post or an invitation); nothing reads its contents yet.
    /// </summary>
    public class Invitation
    {
    }
}
