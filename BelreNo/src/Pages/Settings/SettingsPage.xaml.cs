using BelreNo.Controls.Bases;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : BaseContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
