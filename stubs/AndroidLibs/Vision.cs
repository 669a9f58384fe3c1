// Stand-in for Google Play services' Vision API (camera source and barcode detector): the
// camera takes the pictures the device shows it, and the barcode detector hands each frame on
// to ZXing.Net, on a worker thread as the real detector does.
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Gms.Vision
{
    public class Frame : Java.Lang.Object
    {
        public Frame(byte[] gray, int width, int height) { Gray = gray; Width = width; Height = height; }
        public byte[] Gray { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public abstract class Detector : Java.Lang.Object
    {
        IProcessor _processor;

        public void SetProcessor(IProcessor processor) => _processor = processor;
        public abstract SparseArray Detect(Frame frame);
        public virtual void Release() => _processor?.Release();

        internal void ReceiveFrame(Frame frame) => _processor?.ReceiveDetections(new Detections(Detect(frame)));

        public interface IProcessor
        {
            void ReceiveDetections(Detections detections);
            void Release();
        }

        public class Detections : Java.Lang.Object
        {
            public Detections(SparseArray items) { DetectedItems = items; }
            public SparseArray DetectedItems { get; }
        }
    }

    public class CameraSource : Java.Lang.Object, Device.ICamera
    {
        readonly Detector _detector;

        CameraSource(Detector detector) { _detector = detector; }

        /// <summary>
        /// The holder is ignored: this source only becomes the phone's current camera, where the
        /// real one opens the camera and previews on that surface.
        /// </summary>
        public CameraSource Start(ISurfaceHolder holder)
        {
            Device.Phone.Current.Camera = this;
            return this;
        }

        public void Stop()
        {
            if (Device.Phone.Current.Camera == this)
            {
                Device.Phone.Current.Camera = null;
            }
        }

        public void ShowPicture(byte[] gray, int width, int height)
        {
            var frame = new Frame(gray, width, height);
            // Blocks the caller until the processor is done; real camera frames arrive on their
            // own thread.
            Task.Run(() => _detector.ReceiveFrame(frame)).Wait();
        }

        public class Builder : Java.Lang.Object
        {
            readonly Detector _detector;
            public Builder(Context context, Detector detector) { _detector = detector; }
            public Builder SetAutoFocusEnabled(bool enabled) => this;
            public Builder SetRequestedPreviewSize(int width, int height) => this;
            public CameraSource Build() => new CameraSource(_detector);
        }
    }
}

namespace Android.Gms.Vision.Barcodes
{
    [System.Flags]
    public enum BarcodeFormat
    {
        AllFormats = 0,
        QrCode = 256,
    }

    public class Barcode : Java.Lang.Object
    {
        public string RawValue { get; set; }
        public string DisplayValue { get; set; }
    }

    public class BarcodeDetector : Detector
    {
        public override SparseArray Detect(Frame frame)
        {
            var items = new SparseArray();
            var source = new ZXing.RGBLuminanceSource(frame.Gray, frame.Width, frame.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
            var result = new ZXing.BarcodeReaderGeneric().Decode(source);
            if (result != null)
            {
                // At most one barcode per frame, where the real detector can report several.
                items.Put(0, new Barcode { RawValue = result.Text, DisplayValue = result.Text });
            }
            return items;
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder SetBarcodeFormats(BarcodeFormat format) => this;
            public BarcodeDetector Build() => new BarcodeDetector();
        }
    }
}

namespace Android.Gms.Vision.Texts
{
    public class TextBlock : Java.Lang.Object
    {
        public string Value { get; set; }
    }
}
