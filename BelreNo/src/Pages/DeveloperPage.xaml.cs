/*
 * Shows the current API endpoint, filled from the saved preference or else the built-in default,
 * and lets the user replace it. Saving stores the new endpoint and points the API client at it
 * before the modal closes.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Services;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeveloperPage : BaseContentPage
    {
        public DeveloperPage()
        {
            InitializeComponent();
            entryApiEndpoint.Text = AppPreferences.GetApiEndpoint() ?? AppConstant.API_ENDPOINT;
        }

        private void CloseClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.PopModal(true);
        }

        private void SaveClicked(object sender, EventArgs e)
        {
            // Blank input is neither stored nor applied, yet the modal still closes, so the
            // previous endpoint stays in use.
            if (!StringHelper.IsEmpty(entryApiEndpoint.Text))
            {
                AppPreferences.SetApiEndpoint(entryApiEndpoint.Text);
                Services.API.ApiService.SetClient(entryApiEndpoint.Text);
            }

            Utils.NavigationService.PopModal(true);
        }
    }
}
