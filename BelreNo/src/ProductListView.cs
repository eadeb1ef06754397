/*
 * A transparent list whose rows never stay highlighted once tapped.
 */
using Xamarin.Forms;
namespace BelreNo
{
    public class ProductListView : ListView
    {
        public ProductListView()
        {
            BackgroundColor = Color.Transparent;

            ItemSelected += (sender, e) => 
            {
                // Clearing the selection lets the same row fire ItemSelected again when re-tapped.
                SelectedItem = null;
            };  
        }
    }
}
