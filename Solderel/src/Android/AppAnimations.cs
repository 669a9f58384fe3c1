namespace Solderel.Android
{
    /// <summary>
    /// The screen transitions LaunchActivity applies.
    /// </summary>
    public enum AppAnimations
    {
        PushToLeft,
        PushToRight,
        Default,
    }
}
