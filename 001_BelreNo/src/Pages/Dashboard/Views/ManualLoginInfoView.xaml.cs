/*
 * Dashboard card for a guest: its Login button opens the login page.
 */
using System;
using BelreNo.Controls;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class ManualLoginInfoView : BaseFrame
    {
        public ManualLoginInfoView()
        {
            InitializeComponent();
        }

        private void OnLoginClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new Authentication.LoginPage());
        }
    }
}
