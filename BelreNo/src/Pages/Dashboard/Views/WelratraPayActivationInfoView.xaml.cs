/*
 * Builds the card by loading its paired XAML layout; this code adds no behaviour or state.
 */
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class WelratraPayActivationInfoView : Xamarin.Forms.PancakeView.PancakeView
    {
        public WelratraPayActivationInfoView()
        {
            InitializeComponent();
        }
    }
}
