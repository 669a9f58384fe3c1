/*
 * Holds upload ids and urls for an item's audio, image and video, plus IsVedio, CoverPhotot and a
 * local image path. As a Java.Lang.Object subclass, it can be handed to Android APIs.
 */
using System;
using Android.Content;
using Android.OS;
using Java.Interop;

namespace Solderel.Android
{
    public class ImageAndVideo : Java.Lang.Object
    {
        public string AudioUploadId { get; set; }
        public string ImageUploadId { get; set; }
        public string VedioUploadId { get; set; }
        public string ImageUrl { get; set; }
        public string AudioUrl { get; set; }
        public string VedioUrl { get; set; }
        public string CoverPhotot { get; set; }
        public bool IsVedio { get; set; }
        public string LocalImageUrl { get; set; }
    }
}
