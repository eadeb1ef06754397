/*
 * Loads insurance help entries from a service and shows each entry's logo and description in a
 * list. The constructor starts the load without waiting, and the list fills in once the response
 * arrives. Both the back action and the continue button pop the page off the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using BelreNo.Pages.BasePages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceHistoryHelp : NewBasePage
    {
        public InsuranceHistoryHelp()
            : base(ProductCategoryEnum.Home)
        {
            // Must run before InitWebViewHelp, because it creates listViewVendor, which the load
            // later assigns.
            InitializeComponent();
            BackAction = async () => { await Navigation.PopAsync(); };
            InitWebViewHelp();
        }

        private void Handle_Scrolled(object sender, ScrolledEventArgs e)
        {
            var y = e.ScrollY;
            var temp = (sender as ScrollView).ContentSize.Height - App.NativeHelper.GetDisplayScreenHeight - 50;
        }

        private async void InitWebViewHelp()
        {
            var response = await InsuranceService.GetInsuranceHelpData();
            // Each of the three failure cases (null response, false status, no data) shows a
            // toast, ends loading and returns, leaving the list without items.
            if (response == null)
            {
                ToastHelper.SendToast("Response from server null");
                await StopLoading();
                return;
            }

            if (!response.Status)
            {
                ToastHelper.SendToast("Data from server false status");
                await StopLoading();
                return;
            }

            if (response.Data.Count == 0)
            {
                ToastHelper.SendToast("Data from server empty");
                await StopLoading();
                return;
            }

            // Each response entry becomes one item, in response order, copying only LogoUrl and
            // Description.
            var items = new ObservableCollection<InsuranceHistoryHelpItemData>();

            foreach (var helpData in response.Data)
            {
                var item = new InsuranceHistoryHelpItemData();
                item.ProductLogo = helpData.LogoUrl;
                item.Description = helpData.Description;
                items.Add(item);
            }

            listViewVendor.ItemsSource = items;
            // Loading is ended here too, so it stops on success as well as on failure.
            await StopLoading();
        }

        private async void ButtonLanjut_OnClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
