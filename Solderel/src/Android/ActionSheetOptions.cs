namespace Solderel.Android
{
    /// <summary>
    /// The action an OptionData row of an action sheet stands for; nothing reads it yet.
    /// </summary>
    public class ActionSheetOptions
    {
    }
}
