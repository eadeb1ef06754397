/*
 * Dashboard card for a visitor who has not logged in: its Login button opens the login page.
 */
using System;
using BelreNo.Controls;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Dashboard.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualLoginInfoView : BaseFrame
    {
        public ManualLoginInfoView()
        {
            InitializeComponent();
        }

        private void OnLoginClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new Authentication.LoginPage(), true);
        }
    }
}
