/*
 * Registered for every Picker, this renderer reads BasePicker settings to style the native field.
 * It can hide the border, draw a rounded colored background with an image at the right, and align
 * the text. CreateBackground builds the layered background from the element's BgColor and the
 * drawable GetDrawable loads by name. Failures are logged through MessageHelper.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using BelreNo.Controls;
using BelreNo.Droid.Renderers;
using BelreNo.Droid.Renderers.Controls;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BitmapDrawable = Android.Graphics.Drawables.BitmapDrawable;
using Color = Android.Graphics.Color;
using Shape = Android.Graphics.Drawables.Shapes.Shape;


[assembly: ExportRenderer(typeof(Picker),typeof(PickerSettings))]
namespace BelreNo.Droid.Renderers.Controls
{
    public class PickerSettings :PickerRenderer
    {
        public PickerSettings(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            try
            {
                if (Control != null && Element != null)
                {
                    var picker = Element as BasePicker;
                    if (picker == null)
                        return;

                    // With ShowBorder off the background becomes transparent, but the image
                    // background below replaces it when both apply.
                    if (!picker.ShowBorder)
                    {
                        Control.SetBackgroundColor(Color.Transparent);
                    }

                    // The image background needs both a non-empty Image name and a BgColor other
                    // than Transparent; otherwise the native background stays.
                    if (!StringHelpers.IsEmpty(picker.Image) && picker.BgColor != Xamarin.Forms.Color.Transparent)
                    {
                        Control.Background = CreateBackground(picker, picker.Image);
                    }

                    switch (picker.HorizontalTextAlignment)
                    {
                        case Xamarin.Forms.TextAlignment.Center:
                            Control.Gravity = GravityFlags.Center;
                            break;
                        case Xamarin.Forms.TextAlignment.End:
                            Control.Gravity = GravityFlags.Right;
                            break;
                        // Start and any other value align left.
                        default:
                            Control.Gravity = GravityFlags.Left;
                            break;

                    }

                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }


        public LayerDrawable CreateBackground(BasePicker baseView, string imagePath)
        {
            // The eight values give the x and y radii for the four corners, so each corner is
            // rounded by 20 pixels.
            float[] outerRadii = { 20, 20, 20, 20, 20, 20, 20, 20 };

            RoundRectShape roundRectShape = new RoundRectShape(outerRadii, null, null);
            ShapeDrawable background = new ShapeDrawable(roundRectShape);

            background.Paint.Color = baseView.BgColor.ToAndroid();
            // Padding order is left, top, right, bottom; the extra right padding leaves room for
            // the image.
            background.SetPadding(10, 10, 15, 10);
            background.Paint.SetStyle(Paint.Style.Fill);

            Drawable[] layers = { background, GetDrawable(imagePath) };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);

            return layerDrawable;
        }


        private BitmapDrawable GetDrawable(string imagePath)
        {
            // The name is looked up among the app's drawable resources. An unknown name yields 0,
            // the drawable lookup then fails, and the exception reaches the catch in
            // OnElementChanged.
            var resourceId = Resources.GetIdentifier(imagePath, "drawable", Context.PackageName);

            var drawable = Android.Support.V4.Content.ContextCompat.GetDrawable(Context, resourceId);

            Bitmap bitmap = ((BitmapDrawable)drawable).Bitmap;

            return new BitmapDrawable(Resources,
                Bitmap.CreateScaledBitmap(bitmap, 30, 15, true))
            {
                Gravity = GravityFlags.Right
            };

        }
    }
}
