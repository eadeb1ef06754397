using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.VNM_View
{
    /// <summary>
    /// Shown once the selected call and SMS history has been uploaded.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page_HistoryReady : ContentPage
    {
        public Page_HistoryReady()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private async void BackToDashboardClicked(object sender, EventArgs e)
        {
            await Navigation.PopToRootAsync();
        }
    }
}
