/*
 * Code-behind for the profile screen; its layout and bindings all come from the compiled XAML.
 */
using Xamarin.Forms.Xaml;
using BelreNo.Pages.BasePages;

namespace BelreNo.Pages.Accounts.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileInfoView : BaseView
    {
        public ProfileInfoView()
        {
            // Builds the controls declared in the XAML; they do not exist until this runs.
            InitializeComponent();
        }
    }
}
