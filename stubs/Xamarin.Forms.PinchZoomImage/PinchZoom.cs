// Stands in for Xamarin.Forms.PinchZoomImage's PinchZoom: pinching scales its content, panning moves it while zoomed.
namespace Xamarin.Forms.PinchZoomImage
{
    public class PinchZoom : ContentView
    {
        double startScale = 1;

        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pinch);
            GestureRecognizers.Add(pan);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (Content == null)
                return;
            if (e.Status == GestureStatus.Started)
                startScale = Content.Scale;
            else if (e.Status == GestureStatus.Running)
                Content.Scale = System.Math.Max(1, startScale * e.Scale);
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (Content == null || Content.Scale <= 1 || e.StatusType != GestureStatus.Running)
                return;
            Content.TranslationX = e.TotalX;
            Content.TranslationY = e.TotalY;
        }
    }
}
