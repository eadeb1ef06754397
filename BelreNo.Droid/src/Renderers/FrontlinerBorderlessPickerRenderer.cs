/*
 * Picker renderer that drops the native background, and with it the underline, the first time an
 * element is attached; exceptions are ignored.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class FrontlinerBorderlessPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            try
            {
                if (e.OldElement == null && Control != null)
                {
                    Control.Background = null;
                }
            }
            catch (System.Exception) { }
        }
    }
}
