/*
 * Restyles the native seek bar behind a Slider when a new element is attached. It can swap in a
 * small thumb, tints the filled track with the element's LineColor and gives the unfilled track a
 * fixed hex color. Any exception during setup is swallowed, which leaves the default look.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using BelreNo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class AndroidSliderRenderer : SliderRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            try
            {
                base.OnElementChanged(e);
                var customSlider = Element as BaseSlider;
                if(e.NewElement != null )
                {
                    if (Control == null) return;
                    if (customSlider.UseSmallThumb)
                    {
                        Control.SetThumb(Android.App.Application.Context.GetDrawable(Resource.Drawable.sliderthumb));
                    }
                    Control.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(customSlider.LineColor.ToAndroid());
                    // SrcIn keeps only the tint color inside the track's shape, so the drawable's
                    // own color does not show through.
                    Control.ProgressTintMode = Android.Graphics.PorterDuff.Mode.SrcIn;
                    Control.ProgressBackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Color.FromHex("#939393").ToAndroid());
                    Control.ProgressBackgroundTintMode = Android.Graphics.PorterDuff.Mode.SrcIn;
                }
            }
            catch (System.Exception) { }
        }
    }
}
