/*
 * AppCompat picker renderer for PickerNoUnderline that centres single-line text, makes the hint
 * text white and replaces the underlined native background with a layered one. The layers are a
 * rounded fill, a transparent padded stroke and a small down arrow at the right edge.
 * AddPickerStyles builds the layers and GetDrawable supplies the arrow.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using BelreNo.Controls;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class PickerNoUnderlineRenderer : Xamarin.Forms.Platform.Android.AppCompat.PickerRenderer
    {
        private PickerNoUnderline element;

        public PickerNoUnderlineRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            var picker = e.NewElement;
            // Both casts require the element to be a PickerNoUnderline; any other picker type
            // throws InvalidCastException here.
            element = (PickerNoUnderline)Element;
            var customPicker = (PickerNoUnderline)Element;
            if (Control != null)
            {
                picker.TextColor = customPicker.TextColor;
                picker.BackgroundColor = customPicker.BackgroundColor;
                Control.SetHintTextColor(Android.Graphics.Color.White);
                Control.SetSingleLine(true);
                Control.Gravity = GravityFlags.Center;
                Control.TextAlignment = TextAlignment.Center;
                // This plain color is replaced by the layered drawable on the next line.
                Control.SetBackgroundColor(Android.Graphics.Color.ParseColor("#EAEAEA"));
                Control.Background = AddPickerStyles();
            }
        }

        public LayerDrawable AddPickerStyles()
        {
            ShapeDrawable border = new ShapeDrawable();
            border.Paint.Color = Android.Graphics.Color.Transparent;
            // The border draws nothing, but its 5-pixel padding becomes the layered background's
            // padding and keeps the text off the edges.
            border.SetPadding(5, 5, 5, 5);
            border.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);

            GradientDrawable gd = new GradientDrawable();
            gd.SetColor((int)Android.Graphics.Color.ParseColor("#EAEAEA"));
            gd.SetCornerRadius(10);

            Drawable[] layers = { gd, border, GetDrawable() };
            LayerDrawable layerDrawable = new LayerDrawable(layers);
            layerDrawable.SetLayerInset(0, 0, 0, 0, 0);

            return layerDrawable;
        }

        private BitmapDrawable GetDrawable()
        {
            var drawable = ResourceManager.GetDrawable(Resources, "ic_arrow_down");
            // The cast requires ic_arrow_down to be a bitmap resource; it is scaled to 15 by 10
            // pixels and pinned to the right.
            var bitmap = ((BitmapDrawable)drawable).Bitmap;

            BitmapDrawable arrow = new BitmapDrawable(Resources,
                Android.Graphics.Bitmap.CreateScaledBitmap(bitmap, 15, 10, true))
            {
                Gravity = GravityFlags.Right
            };

            return arrow;
        }
    }
}
