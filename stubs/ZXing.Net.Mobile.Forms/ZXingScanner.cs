// Stands in for ZXing.Net.Mobile.Forms: ZXingScannerPage and ZXingScannerView decode camera frames with ZXing.Net.
// The camera is the device's: it hands each frame to ScanFrame.
using ZXing;
using Xamarin.Forms;

namespace ZXing.Mobile
{
    // ZXing.Net.Mobile's core namespace; SydaRexChatPage imports it with nothing named from it.
    static class NamespaceKeeper { }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        // Decodes one frame while scanning; a barcode found is raised through OnScanResult.
        public Result ScanFrame(LuminanceSource frame)
        {
            if (!IsScanning)
                return null;
            var result = new BarcodeReaderGeneric().Decode(frame);
            if (result != null)
                OnScanResult?.Invoke(result);
            return result;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }
    }

    public class ZXingScannerView : View
    {
        public bool IsScanning { get; set; }
        public bool IsTorchOn { get; set; }
    }
}
