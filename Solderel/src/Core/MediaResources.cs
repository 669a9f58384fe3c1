/*
 * Media resource descriptor that ServiceResources parses: a version, a URL, and Android image
 * paths keyed by screen density from ldpi to xxxhdpi.
 */
namespace Solderel.Core
{
    public class AndroidResource
    {
        public string hdpi { get; set; }
        public string xxhdpi { get; set; }
        public string xhdpi { get; set; }
        public string ldpi { get; set; }
        public string xxxhdpi { get; set; }
        public string mdpi { get; set; }
    }

    public class MediaResources
    {
        public AndroidResource android { get; set; }
        public string version { get; set; }
        public string url { get; set; }
    }
}
