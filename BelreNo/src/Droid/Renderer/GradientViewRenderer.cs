/*
 * Registers GradientViewRenderer as the Android renderer for GradientView, so the SkiaSharp canvas
 * renderer draws it.
 */
using Android.Content;
using BelreNo.Controls;
using BelreNo.Droid.Renderer;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientView), typeof(GradientViewRenderer))]
namespace BelreNo.Droid.Renderer
{
    public class GradientViewRenderer : SKCanvasViewRenderer
    {
        public GradientViewRenderer(Context context) : base(context)
        {

        }
    }
}
