/*
 * Code-behind that builds the page's two-column banner grid from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignDashboardLayout : ContentPage
    {
        public CampaignDashboardLayout()
        {
            // Creates the grid and both images, so it must run before the page shows.
            InitializeComponent();
        }
    }
}
