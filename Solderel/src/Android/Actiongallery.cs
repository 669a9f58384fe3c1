/*
 * Holds two public string constants that name pick actions, one for single and one for multiple
 * selection.
 */
namespace Solderel.Android
{
    public class ActionGallery
    {
        public const string ACTION_MULTIPLE_PICK = "welriria.ACTION_MULTIPLE_PICK";
        public const string ACTION_PICK = "welriria.ACTION_PICK";
    }
}
