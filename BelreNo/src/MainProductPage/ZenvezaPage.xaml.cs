/*
 * Displays a product-section page whose layout comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;

namespace BelreNo.MainProductPage
{
    public partial class ZenvezaPage : ContentPage
    {
        public ZenvezaPage()
        {
            // Builds the page from that markup at construction time.
            InitializeComponent();
        }
    }
}
