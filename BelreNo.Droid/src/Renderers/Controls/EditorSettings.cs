/*
 * Renders the shared BaseEditor on Android by restyling its native text box once the Forms element
 * is attached. ShowBorder set to false clears the native background to transparent. Any BgColor
 * other than transparent replaces the background with a filled rounded shape built by
 * CreateBackground. Any exception raised while styling is passed to MessageHelper.Console instead
 * of propagating.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using BelreNo.Droid.Renderers.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ColorExtensions = Xamarin.Forms.Platform.Android.ColorExtensions;
using Editor = Android.Widget.EditText;
[assembly: ExportRenderer(typeof(BelreNo.Controls.BaseEditor), typeof(EditorSettings))]
namespace BelreNo.Droid.Renderers.Controls
{
    public class EditorSettings : EditorRenderer
    {
        public EditorSettings(Context context) : base(context)
        {
              
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            // The base call comes first because it sets up the native control that Control refers
            // to.
            base.OnElementChanged(e);
            try
            {
                if (Control != null && Element != null)
                {
                    var entry = Element as BelreNo.Controls.BaseEditor;

                    if (!entry.ShowBorder)
                    {
                        Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    }
                    // When both conditions hold, this rounded fill replaces the transparent
                    // background set above.
                    if (entry.BgColor != Xamarin.Forms.Color.Transparent)
                    {
                        Control.Background = CreateBackground(entry);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex, false);
            }
        }
        public LayerDrawable CreateBackground(BelreNo.Controls.BaseEditor baseView)
        {
            // Eight values give an x and y radius for each of the four corners, so every corner is
            // rounded by 20 pixels.
            float[] radii = { 20, 20, 20, 20, 20, 20, 20, 20 };
            RoundRectShape outer = new RoundRectShape(radii, null, null);
            ShapeDrawable shapeDrawable = new ShapeDrawable(outer);
            shapeDrawable.Paint.Color = baseView.BgColor.ToAndroid();
            // Ten pixels of padding on each side keep the text off the rounded edges.
            shapeDrawable.SetPadding(10, 10, 10, 10);
            shapeDrawable.Paint.SetStyle(Paint.Style.Fill);
            Android.Graphics.Drawables.Drawable[] layers = { shapeDrawable };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            // Zero insets keep the single layer flush with the view bounds.
            layerDrawable.SetLayerInset(
                0,      // Layer index
                0,   // left 
                0,  // top 
                0,  // right 
                0);
            return layerDrawable;
            

        }

    }
}
