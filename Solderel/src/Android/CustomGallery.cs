/*
 * Mutable data holder for one gallery entry: its selected media, a selection flag, two storage
 * paths and an integer date value.
 */
namespace Solderel.Android
{
    public class CustomGallery
    {
        public SelectedMedia mediaSelected { get; set; }

        public bool IsSelected { get; set; }

        public string SdCardPath { get; set; }
        public string videoSdCardPath { get; set; }

        public int DateTaken { get; set; }
    }
}
