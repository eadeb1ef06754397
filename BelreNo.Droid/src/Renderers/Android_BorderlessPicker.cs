/*
 * Renderer for BorderlessPicker that, on first attach, removes the native picker's background (and
 * with it the underline), sets the text size to 12 and centres the text.
 */
using BelreNo.Controls;
using BelreNo;
using BelreNo.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessPicker), typeof(Android_BorderlessPicker))]
namespace BelreNo.Droid.Renderers
{
    public class Android_BorderlessPicker : PickerRenderer
    {
        public static void Init() { }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            try
            {
                // A null OldElement means a first attach, so the styling is applied once and not
                // repeated when the element is swapped.
                if (e.OldElement == null && Control != null)
                {
                    Control.Background = null;
                    Control.TextSize = 12;
                    Control.Gravity = Android.Views.GravityFlags.Center;
                }
            }
            catch (System.Exception) { }
        }
    }
}
