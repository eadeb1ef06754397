/*
 * Styles the shared entry control on Android. It hides the native background unless ShowBorder is
 * set, and centres text vertically. When a non-transparent BgColor is given, it installs a
 * rounded, filled background built by CreateBackground.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class AndroidEntrySettings : EntryRenderer
    {
        public AndroidEntrySettings(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            try
            {
                if (Control != null && Element != null)
                {
                    var bEntry = Element as BaseEntry;
                    // ShowBorder is unboxed to bool; a null value or a non-BaseEntry element
                    // throws and is logged by the catch.
                    if (!(bool)bEntry.ShowBorder)
                    {
                        Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
                    }
                    Control.Gravity = Android.Views.GravityFlags.CenterVertical;

                    // Runs after the transparency step, so a coloured rounded background replaces
                    // the transparent one even when the border is hidden.
                    if (bEntry.BgColor != Xamarin.Forms.Color.Transparent)
                        Control.Background = CreateBackground(bEntry);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        public LayerDrawable CreateBackground(BaseEntry baseView)
        {
            // Eight values are the x and y radius for each of the four corners, giving 20 px
            // rounding on every corner.
            float[] outerR = new float[] {20, 20, 20, 20, 20, 20, 20, 20};
            RoundRectShape r = new RoundRectShape(outerR, null, null);
            ShapeDrawable shapeDrawable = new ShapeDrawable(r);

            shapeDrawable.Paint.Color = baseView.BgColor.ToAndroid();

            // The 10 px padding on each side becomes part of the drawable's padding for the text
            // inside.
            shapeDrawable.SetPadding(10, 10, 10, 10);
            shapeDrawable.Paint.SetStyle(Paint.Style.Fill);

            Drawable[] drawables = { shapeDrawable };

            LayerDrawable layerDrawable = new LayerDrawable(drawables);
            // A single layer with zero inset, so the shape fills the whole control.
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);
            return layerDrawable;
        }
    }
}
