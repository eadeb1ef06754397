using BelreNo.Controls.Bases;

namespace BelreNo.Pages.Settings
{
    public partial class SettingsPage : BaseContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
