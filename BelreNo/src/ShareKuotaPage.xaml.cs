/*
 * Shows up to three share-quota slots filled from the children that ShareQuotaService returns, and
 * lets the user delete the checked ones. LoadData rebuilds _fields and DynamicLayout together each
 * time the page appears, and gives every slot view Check as a callback. Check shows the delete
 * button only while at least one slot is checked.
 */
using BelreNo.Localization;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class ShareKuotaPage : ContentPage
    {
        /// <summary>
        /// One entry per slot view now in DynamicLayout; both are cleared and refilled together in
        /// LoadData.
        /// </summary>
        private List<ShareKuotaFieldView> _fields = new List<ShareKuotaFieldView>();

        public ShareKuotaPage (UserPackage data)
		{
			InitializeComponent ();

            this.Title = "Share Kuota";
            this.Icon = "ic_sidemenu_profile";

            BindingContext = this;
            DeleteButton.IsVisible = false;

            DeleteButton.Text = TextResources.Delete.ToUpper();
            DeleteButton.Clicked += (sender, e) =>
            {
                foreach (var item in _fields.Where(x => x.Checked))
                {
                    Device.BeginInvokeOnMainThread(() => {
                        item.Remove();
                        item.Uncheck();
                        item.Enabled();
                    });
                }

                Check();
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            GoogleAnalyticService.TrackPage(this);

            LoadData();
        }

        private void Check()
        {
            // With no fields or none checked, the count is zero and the button is hidden.
            DeleteButton.IsVisible = _fields.Where(x => x.Checked).Count() > 0;
        }

        private async void LoadData()
        {
            activityLayout.SetLoadingMessage(TextResources.PleaseWait);

            var response = await ShareQuotaService.GetChilds();

            if (response != null && response.Childs != null)
            {
                // Clearing first keeps repeated appearances from adding duplicate slots.
                DynamicLayout.Children.Clear();
                _fields.Clear();
                // Always three slots; ElementAtOrDefault yields null past the end, so two children
                // leave the third slot with null.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        Action action = Check;

                        var item = new ShareKuotaFieldView(action, response?.Childs?.ElementAtOrDefault(i), activityLayout);

                        _fields.Add(item);

                        item.Disabled();
                        DynamicLayout.Children.Add(item);
                    }

                    catch (Exception)
                    { }

                }

                Check();
            }

            activityLayout.LoadingFinish(1000, null);
        }
    }
}
