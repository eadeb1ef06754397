/*
 * Button renderer that gives the native button 5 pixels of padding on every side whenever a new
 * element is attached; exceptions are swallowed.
 */
using BelreNo.Controls;
using BelreNo.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BelreNo.ButtonRender), typeof(Android_ButtonRenderer))]
namespace BelreNo.Droid.Renderers
{
    public class Android_ButtonRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            try
            {
                base.OnElementChanged(e);
                var button = Element;

                // On detach NewElement is null and the padding is left unchanged.
                if (e.NewElement != null)
                {
                    this.Control.SetPadding(5, 5, 5, 5);
                }


            }
            catch (System.Exception)
            {

            }

        }
    }
}
