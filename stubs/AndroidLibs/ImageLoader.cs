// Stand-in for the UniversalImageLoader binding: the loader the app initialises and asks for
// images. Nothing is downloaded or drawn.
using Android.Content;

namespace UniversalImageLoader.Core
{
    public class ImageLoader : Java.Lang.Object
    {
        public static ImageLoader Instance { get; } = new ImageLoader();

        public ImageLoaderConfiguration Configuration { get; private set; }
        public bool IsInited => Configuration != null;
        public bool SlowNetwork { get; private set; }

        public void Init(ImageLoaderConfiguration configuration) => Configuration ??= configuration;
        public void HandleSlowNetwork(bool handleSlowNetwork) => SlowNetwork = handleSlowNetwork;
    }

    public class ImageLoaderConfiguration : Java.Lang.Object
    {
        public int ThreadPriority { get; private set; }
        public int ThreadPoolSize { get; private set; }
        public long DiskCacheSize { get; private set; }
        public int DiskCacheFileCount { get; private set; }
        public Assist.QueueProcessingType TasksProcessingOrder { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ImageLoaderConfiguration _configuration = new ImageLoaderConfiguration();

            public Builder(Context context) { }

            public Builder ThreadPriority(int priority) { _configuration.ThreadPriority = priority; return this; }
            public Builder ThreadPoolSize(int size) { _configuration.ThreadPoolSize = size; return this; }
            /// <summary>
            /// These three options are accepted and dropped, and the configuration keeps none of
            /// them, unlike the library, which applies each.
            /// </summary>
            public Builder DenyCacheImageMultipleSizesInMemory() => this;
            public Builder DiskCacheSize(int bytes) { _configuration.DiskCacheSize = bytes; return this; }
            public Builder DiskCacheFileCount(int count) { _configuration.DiskCacheFileCount = count; return this; }
            public Builder TasksProcessingOrder(Assist.QueueProcessingType order) { _configuration.TasksProcessingOrder = order; return this; }
            public Builder DiskCacheFileNameGenerator(Java.Lang.Object generator) => this;
            public Builder WriteDebugLogs() => this;
            public ImageLoaderConfiguration Build() => _configuration;
        }
    }
}

namespace UniversalImageLoader.Core.Assist
{
    public enum QueueProcessingType
    {
        Fifo,
        Lifo,
    }
}

namespace UniversalImageLoader.Cache.Disc.Naming
{
    public class HashCodeFileNameGenerator : Java.Lang.Object
    {
    }
}
