/*
 * Paints a rounded rectangle filled with a linear gradient on a SkiaSharp canvas. Colours arrive
 * as a comma-separated hex string through the Colors property, whose change callback parses each
 * entry with Color.FromHex, puts it in the emptied colors list and calls InvalidateSurface.
 * OnPaintSurface then converts that list to SKColor values, picks the axis from Orientation and
 * fills the surface. Orientation has no change callback, so a new value shows only at the next
 * repaint.
 */
using System.Collections.Generic;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace BelreNo.Controls
{
    public partial class GradientView : SKCanvasView
    {
        List<Xamarin.Forms.Color> colors;

        /// <summary>
        /// The caller's list becomes the colors store itself, so later Colors values replace the
        /// entries of that same list.
        /// </summary>
        public GradientView(List<Xamarin.Forms.Color> colors)
        {
            this.colors = new List<Xamarin.Forms.Color>();
            this.colors = colors;
        }

        public GradientView()
        {
            this.colors = new List<Xamarin.Forms.Color>();
        }

        public static readonly Xamarin.Forms.BindableProperty TitleProperty =
            Xamarin.Forms.BindableProperty.Create(
              propertyName: "Colors",
              returnType: typeof(string),
              declaringType: typeof(GradientView),
              defaultValue: default(string),
              defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
              propertyChanged: (bindable, oldValue, newValue) =>
              {
                  // The as-casts give null for another bindable type or a non-string value, and
                  // both cases skip the update.
                  var gradientView = bindable as GradientView;
                  var newValueString = newValue as string;

                  if (gradientView != null)
                  {
                      // A null value returns before InvalidateSurface, leaving the stored colours
                      // and the drawn image as they were.
                      if (newValueString == null || StringHelpers.IsEmpty(newValueString)) return;
                      // Example: "#FF0000,#0000FF" gives two entries and a red-to-blue gradient.
                      // Entries are trimmed before FromHex; the colours of an earlier value are dropped.
                      gradientView.colors.Clear();
                      foreach (string item in newValueString.Split(','))
                      {

                          gradientView.colors.Add(Xamarin.Forms.Color.FromHex(item.Trim()));
                      }
                      gradientView.InvalidateSurface();
                  }
              }
        );


        public static readonly Xamarin.Forms.BindableProperty ColorsProperty = TitleProperty;

        public static readonly Xamarin.Forms.BindableProperty OrientationProperty =
           Xamarin.Forms.BindableProperty.Create(
                 propertyName: "Orientation",
                 returnType: typeof(GradientOrientation),
                 declaringType: typeof(GradientView),
                 defaultValue: GradientOrientation.Horizontal,
                 defaultBindingMode: Xamarin.Forms.BindingMode.OneWay);

        public string Colors
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public GradientOrientation Orientation
        {
            get => (GradientOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            // Clearing first keeps old pixels out of the corners left outside the rounded
            // rectangle.
            canvas.Clear();

            // Define the gradient colors

            List<SKColor> skColorsList = new List<SKColor>();

            foreach (var item in colors)
            {
                skColorsList.Add(item.ToSKColor());
            }

            var skColors = skColorsList.ToArray();
            SKPoint start, end;
            // Example on a 300x100 surface: horizontal runs from (0,0) to (300,0), otherwise from
            // (0,0) to (0,100).
            if ((int)Orientation == (int)GradientOrientation.Horizontal)
            {
                start = new SKPoint(0.0f, 0);
                end = new SKPoint(info.Width, 0.0f);
            }
            else
            {
                start = new SKPoint(0.0f, 0);
                end = new SKPoint(0, info.Height);
            }


            // Mirror only affects points past the axis ends, and the axis spans the whole surface.
            var tileMode = SKShaderTileMode.Mirror;

            // Create the linear gradient shader
            var shader = SKShader.CreateLinearGradient(start, end, skColors, null, tileMode);

            // Create the paint with the gradient shader
            var paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Shader = shader
            };

            // Draw a rectangle with rounded corners using the gradient
            var rect = new SKRect(0, 0, info.Width, info.Height);
            // The radii are in surface pixels, because info gives the pixel size.
            var rect1 = new SKRoundRect(rect, 10f, 10f);
            canvas.DrawRoundRect(rect1, paint);
            rect1.Dispose();
            paint.Dispose();
            shader.Dispose();
        }
    }
}
