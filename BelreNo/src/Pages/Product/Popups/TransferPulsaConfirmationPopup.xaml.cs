/*
 * Shows a confirmation popup for sending pulsa to a phone number, with the nominal and a price
 * that adds a fixed Rp500. Cancel only closes the popup. Purchase wraps the amount in a product
 * view model, opens the payment result page, then closes the popup.
 */
using System;
using System.Globalization;
using BelreNo.Models.Product;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TransferPulsaConfirmationPopup : PopupPage
	{
		readonly string targetMsisdn;
		readonly double amount;


		public TransferPulsaConfirmationPopup(string targetMsisdn, double amount)
		{
			InitializeComponent();
			this.targetMsisdn = targetMsisdn;
			this.amount = amount;

			labelPhoneNumber.Text = targetMsisdn;
			labelNominal.Text = string.Format(new CultureInfo("id-ID"), "Rp{0:N0}", amount);
			// Uses the id-ID grouping, so an amount of 10000 shows "Rp10.000" for the nominal and
			// "Rp10.500" for the price.
			labelPrice.Text = string.Format(new CultureInfo("id-ID"), "Rp{0:N0}", amount + 500.00);
		}

		void OnCancelClicked(object sender, EventArgs e)
		{
			Utils.NavigationService.RemovePopup(this);
		}


		async void OnPuchaseClicked(object sender, EventArgs e)
		{
			// Price keeps the bare amount without the Rp500 or the "Rp" prefix.
			var productInfo = new ProductInfo()
			{
				Name = (int)AppPreferences.GetLanguage() == (int)LanguageType.EN ? $"Pulsa {labelNominal.Text} + Biaya kirim Rp500" : $"Balance {labelNominal.Text} + Transfer cost Rp500",
				Price = string.Format(new CultureInfo("id-ID"), "{0:N0}", amount)
			};

			var productInfoViewModel = new ProductInfoViewModel(productInfo);
			productInfoViewModel.TargetMsisdn = targetMsisdn;
			productInfoViewModel.IsKikipu = true;

			Utils.NavigationService.Push(new PaymentResultPage(productInfoViewModel));
			// The result page is pushed first and the popup is removed after, awaited.
			await Utils.NavigationService.RemovePopup(this);
		}
	}
}
