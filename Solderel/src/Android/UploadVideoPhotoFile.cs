namespace Solderel.Android
{
    /// <summary>
    /// A photo, video or file picked for upload, by its path on the device.
    /// </summary>
    public class UploadVideoPhotoFile
    {
        public string UriPath { get; set; }
    }
}
