/*
 * Restyles a Syncfusion numeric up-down on Android by replacing the background of the whole native
 * control once it contains a text field.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using Syncfusion.SfNumericUpDown.XForms.Droid;
using Xamarin.Forms.Platform.Android;

namespace BelreNo.Droid.Renderers
{
    public class NumericUpDownCustomRenderer : SfNumericUpDownRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Syncfusion.SfNumericUpDown.XForms.SfNumericUpDown> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                for (int i = 0; i < Control.ChildCount; i++)
                {
                    var child = Control.GetChildAt(i);
                    // The background goes on Control, not on the child, so a second EditText just
                    // sets an identical drawable again. With no EditText child the default
                    // background stays.
                    if (child is EditText)
                    {
                        GradientDrawable gd = new GradientDrawable();
                        gd.SetShape(ShapeType.Rectangle);
                        // Fill color, then a 20-pixel corner radius and a 1-pixel white outline.
                        gd.SetColor((int)Android.Graphics.Color.ParseColor("#EAEAEA"));
                        gd.SetCornerRadius(20);
                        gd.SetStroke(1, Android.Graphics.Color.White);
                        Control.Background = gd;
                    }
                }
            }
        }
    }
}
