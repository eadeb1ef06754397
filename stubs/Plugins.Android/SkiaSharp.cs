// Stands in for the Android renderer of SkiaSharp.Views.Forms (SKCanvasViewRenderer), the base of the shared project's
// GradientViewRenderer. It is not run here (drawing is the phone's).
using Android.Content;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Xamarin.Forms.View, Android.Views.View>
    {
        public SKCanvasViewRenderer(Context context) : base(context) { }
    }
}
