// Stands in for the Android halves of the plugins 003 names: Plugin.CurrentActivity (the current activity, as the
// app sets it), Rg.Plugins.Popup's Popup.Init, FFImageLoading's CachedImageRenderer.Init and ImageViewAsync,
// XamEffects.Droid's Effects.Init, and the namespace of Syncfusion's Android picker renderer.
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
