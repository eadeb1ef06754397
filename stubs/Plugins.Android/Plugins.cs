// Stands in for the Android halves of the plugins the Android project names: Plugin.CurrentActivity (the current activity, as the
// app sets it), Rg.Plugins.Popup's Popup.Init, FFImageLoading's CachedImageRenderer.Init, ImageViewAsync and Into,
// XamEffects.Droid's Effects.Init, and Syncfusion's Android picker and numeric up-down renderers.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        class CurrentActivityImplementation : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}

namespace Rg.Plugins.Popup
{
    // Popups need nothing from the Android activity on the stand-in.
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle) { }
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer) { }
    }
}

namespace FFImageLoading
{
    public static class TaskParameterPlatformExtensions
    {
        // Native image views are not drawn on the stand-in: the image is not fetched into one.
        public static void Into(this Work.TaskParameter parameters, Views.ImageViewAsync imageView) { }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : Android.Widget.ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }
    }
}

namespace XamEffects.Droid
{
    public static class Effects
    {
        public static void Init() { }
    }
}

namespace Syncfusion.SfPicker.XForms.Droid
{
    // Named only by a using in MainActivity.cs.
    public class SfPickerRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Xamarin.Forms.View, Android.Views.View>
    {
        public SfPickerRenderer(Context context) : base(context) { }
    }
}

namespace Syncfusion.SfNumericUpDown.XForms.Droid
{
    public class SfNumericUpDownRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Syncfusion.SfNumericUpDown.XForms.SfNumericUpDown, Android.Views.ViewGroup>
    {
    }
}
