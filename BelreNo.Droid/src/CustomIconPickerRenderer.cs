/*
 * Renders the shared icon picker on Android by restyling its native control: small dark text, and
 * a background that layers a grey outline under the picker's icon, scaled down and pinned to the
 * right edge. The icon is found by treating the element's image string as a drawable resource
 * name.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using BelreNo;
using BelreNo.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomIconPicker), typeof(CustomIconPickerRenderer))]
namespace BelreNo.Droid
{
	public class CustomIconPickerRenderer: PickerRenderer
	{
		CustomIconPicker element;

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			// The cast assumes the element is always a CustomIconPicker, which the assembly-level
			// export ensures.
			element = (CustomIconPicker)this.Element;
			if (Control != null)
			{

				Control.TextSize = 12;
				Control.SetTextColor(Constant.COLOR_TEXT_DARK.ToAndroid());
				Control.Background = AddPickerStyles(element.Image);



			}
		}

		public LayerDrawable AddPickerStyles(string imagePath)
		{
			Android.Graphics.Drawables.ShapeDrawable sd = new Android.Graphics.Drawables.ShapeDrawable();
			sd.Paint.Color = Android.Graphics.Color.Gray;
			sd.SetPadding(10, 10, 10, 10);
			sd.Paint.SetStyle(Paint.Style.Stroke);

			// Layer order matters: the outline is drawn first and the icon on top of it.
			var layers = new Drawable[] { sd, GetDrawable(imagePath) }; // Other layers could be created and add 
			var layerDrawable = new LayerDrawable(layers);
			// A zero inset makes the outline fill the whole control bounds.
			layerDrawable.SetLayerInset(0, 0, 0, 0, 0);
			return layerDrawable;
		}

		BitmapDrawable GetDrawable(string imagePath)
		{
			var resourceID = this.Resources.GetIdentifier(imagePath, "drawable", Context.PackageName);
			var drawable1 = ContextCompat.GetDrawable(Context,resourceID);
			// The cast requires the resource to be a plain bitmap drawable.
			var bitmap = ((BitmapDrawable)drawable1).Bitmap;
			// The bitmap is resampled to 30 by 10 pixels, with filtering for smoother edges.
			var drawable = new BitmapDrawable(Resources, Bitmap.CreateScaledBitmap(bitmap, 30, 10, true)); //You can change size
			// Right gravity draws the bitmap at its own size against the right edge instead of
			// stretching it across the background.
			drawable.Gravity = Android.Views.GravityFlags.Right;
			return drawable;
		}
	}
}
