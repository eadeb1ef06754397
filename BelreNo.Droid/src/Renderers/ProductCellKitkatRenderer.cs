/*
 * Gives a ProductCellKitkat grid a native shadow background, choosing the movie drawable or the
 * normal drawable from its IsMovie flag.
 */
using BelreNo.Controls;
using BelreNo;
using BelreNo.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ProductCellKitkat), typeof(ProductCellKitkatRenderer))]
namespace BelreNo.Droid.Renderers
{
    public class ProductCellKitkatRenderer : VisualElementRenderer<Grid>
    {
        public ProductCellKitkatRenderer()
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Grid> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // A plain Grid yields null here and keeps its default background.
                var view = e.NewElement as ProductCellKitkat;

                if (view != null)
                {
                    // The flag is read only once, when the element is attached; changing IsMovie
                    // later does not swap the background.
                    if (view.IsMovie)
                    {
                        this.SetBackgroundResource(Resource.Drawable.shadowmoviedroid);
                    }
                    else
                    {
                        this.SetBackgroundResource(Resource.Drawable.shadownormaldroid);
                    }
                }
            }
        }
    }

}
