/*
 * Button renderer for BaseButton that enforces a minimum size, an optional underline, single-line
 * tail truncation and a gravity mapped from the element's text alignment. Any failure is logged
 * through MessageHelper.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using BelreNo.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class AndroidButtonSettings : ButtonRenderer
    {
        public AndroidButtonSettings(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            try
            {
                if (Element != null)
                {
                    base.OnElementChanged(e);
                    var button = Element as BaseButton;
                    int minHeightDp = 25;
                    // The height is given in dp and converted to pixels for the screen density: at
                    // density 2.0, 25 dp becomes 50 px. The width of 100 is in raw pixels.
                    int minHeight = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, minHeightDp, Context.Resources.DisplayMetrics);

                    // TextView and View each keep their own minimum, so both pairs are set to the
                    // same values.
                    Control.SetMinWidth(100);
                    Control.SetMinimumWidth(100);
                    Control.SetMinHeight(minHeight);
                    Control.SetMinimumHeight(minHeight);

                    if (button.UseUnderline)
                    {
                        var paint = new Android.Graphics.Paint
                        {
                            Color = Android.Graphics.Color.Red,
                            Flags = Android.Graphics.PaintFlags.UnderlineText
                        };
                        // Only the flags are copied from the paint; its color is not used.
                        Control.PaintFlags |= paint.Flags;
                    }

                    if (button.LineBreakMode == LineBreakMode.TailTruncation)
                    {
                        // Other line-break modes keep the native wrapping.
                        Control.SetMaxLines(1);
                        Control.Ellipsize = TextUtils.TruncateAt.End;
                    }

                    Control.Gravity = GetTextAlignment(button.TextAlignment);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

        /// <summary>
        /// Start maps to left and End to right, both centred vertically. Center and any other value
        /// become full centring, which is also returned if the mapping fails.
        /// </summary>
        private GravityFlags GetTextAlignment(Xamarin.Forms.TextAlignment textAlignment)
        {
            try
            {
                switch (textAlignment)
                {
                    case Xamarin.Forms.TextAlignment.Start:
                        return GravityFlags.CenterVertical | GravityFlags.Left;
                    case Xamarin.Forms.TextAlignment.End:
                        return GravityFlags.CenterVertical | GravityFlags.Right;
                    default:
                        return GravityFlags.Center;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
                return GravityFlags.Center;
            }
        }
    }
}
