// Stand-in for ZXing.Net.Maui's camera barcode reader (the camera is a device and is not rebuilt here).
// The view holds the options the app sets; its host hands it a scanned value through Detect, and it raises
// BarcodesDetected with that value, as a camera would, while IsDetecting is on.
namespace ZXing.Net.Maui
{
    // Values as ZXing.Net's BarcodeFormat has them.
    [Flags]
    public enum BarcodeFormat
    {
        Code39 = 4, Code93 = 8, Code128 = 16, Ean8 = 64, Ean13 = 128, QrCode = 2048
    }

    public record BarcodeReaderOptions
    {
        public BarcodeFormat Formats { get; init; }
        public bool AutoRotate { get; init; }
        public bool Multiple { get; init; }
    }

    public record BarcodeResult(string Value);

    public class BarcodeDetectionEventArgs : EventArgs
    {
        public BarcodeDetectionEventArgs(BarcodeResult[] results) => Results = results;
        public BarcodeResult[] Results { get; }
    }
}

namespace ZXing.Net.Maui.Controls
{
    public class CameraBarcodeReaderView : View
    {
        /// <summary>The reader opened last; the host hands its scans to this one.</summary>
        public static CameraBarcodeReaderView Current { get; private set; }

        public CameraBarcodeReaderView() => Current = this;

        public BarcodeReaderOptions Options { get; set; }
        public bool IsDetecting { get; set; }
        public bool IsTorchOn { get; set; }

        public event EventHandler<BarcodeDetectionEventArgs> BarcodesDetected;

        /// <summary>What the camera does on a read: raised off the caller's flow only while detecting.</summary>
        public bool Detect(string value)
        {
            if (!IsDetecting || BarcodesDetected == null)
                return false;
            BarcodesDetected(this, new BarcodeDetectionEventArgs(new[] { new BarcodeResult(value) }));
            return true;
        }
    }
}
