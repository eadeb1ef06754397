/*
 * Editor renderer that swaps the native text field's underlined background for a transparent
 * drawable with 10-pixel rounded corners and forces black text. This is applied whenever a native
 * control exists after the base setup.
 */
using Android.Graphics.Drawables;
using BelreNo.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(EditorNoUnderline), typeof(BelreNo.Droid.Renderers.EditorNoUnderlineRenderer))]
namespace BelreNo.Droid.Renderers
{
    public class EditorNoUnderlineRenderer : Xamarin.Forms.Platform.Android.EditorRenderer
    {
        public EditorNoUnderlineRenderer(Android.Content.Context ctx):base(ctx)
        {
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // A transparent GradientDrawable still counts as a background, so the platform's
                // default underline is not drawn.
                GradientDrawable gd = new GradientDrawable();
                gd.SetColor((int)Android.Graphics.Color.Transparent);
                gd.SetCornerRadius(10);
                Control.SetBackgroundDrawable(gd);
                Control.SetTextColor(Android.Graphics.Color.Black);
            }
        }
    }
}
