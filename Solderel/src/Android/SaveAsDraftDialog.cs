namespace Solderel.Android
{
    /// <summary>
    /// The prompt to keep unsaved work as a draft; a screen that offers it implements
    /// DraftClickEventHandler.
    /// </summary>
    public class SaveAsDraftDialog
    {
        public interface DraftClickEventHandler
        {
        }
    }
}
