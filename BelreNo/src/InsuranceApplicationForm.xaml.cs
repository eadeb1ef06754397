using System;
using System.Linq;
using BelreNo.Localization;
using BelreNo.Pages.BasePages;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    /// <summary>
    /// Collects what the insurance of the chosen type needs about the applicant and opens its review.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceApplicationForm : NewBasePage
    {
        private readonly InsuranceProductType productType;
        private readonly InsuranceProductData product;

        public InsuranceApplicationForm(InsuranceProductType productType, string productId, InsuranceProductData product) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            this.productType = productType;
            this.product = product;
            BackAction = new Action(async () =>
            {
                await Navigation.PopAsync();
            });

            labelProductName.Text = product.ProductName;
            entryIdNumber.IsVisible = productType != InsuranceProductType.Motor;
            entryInvoiceNo.IsVisible = productType == InsuranceProductType.Gadget;
            entryFrameNo.IsVisible = entryYear.IsVisible = productType == InsuranceProductType.Motor;
            entryBrand.IsVisible = entryBrandType.IsVisible = productType != InsuranceProductType.Life;
            if (productType == InsuranceProductType.Gadget)
                labelDate.Text = TextResources.Date;
        }

        private async void NextClicked(object sender, EventArgs e)
        {
            if (StringHelpers.IsEmpty(entryFullName.Text) || StringHelpers.IsEmpty(entryEmail.Text) || StringHelpers.IsEmpty(entryMobileNo.Text))
            {
                await DisplayAlert(string.Empty, TextResources.PleaseInputAllRequiredField, TextResources.OK);
                return;
            }

            var tnc = string.Join(" ", product.Details?.FirstOrDefault()?.Tnc ?? new System.Collections.Generic.List<string>());
            switch (productType)
            {
                case InsuranceProductType.Motor:
                    await Navigation.PushAsync(new InsuranceApplicationReview(new InsuranceApplicationReview.InsuranceApplicationReviewMotorData
                    {
                        ImageLogo = product.PartnerLogo, PartnerName = product.PartnerName, PartnerDescription = product.ProductDesc,
                        FullName = entryFullName.Text, DOB = datePicker.Date, Email = entryEmail.Text, MobileNo = entryMobileNo.Text,
                        FrameNo = entryFrameNo.Text, Brand = entryBrand.Text, BrandType = entryBrandType.Text, YearAssembly = entryYear.Text,
                        TnC = tnc, Harga = product.PremiumAmount
                    }, product));
                    break;
                case InsuranceProductType.Life:
                    await Navigation.PushAsync(new InsuranceApplicationReview(new InsuranceApplicationReview.InsuranceApplicationReviewLifeData
                    {
                        ImageLogo = product.PartnerLogo, PartnerName = product.PartnerName, PartnerDescription = product.ProductDesc,
                        Fullname = entryFullName.Text, DOB = datePicker.Date, Email = entryEmail.Text, MobileNo = entryMobileNo.Text,
                        IdNumber = entryIdNumber.Text, TnC = tnc, Harga = product.PremiumAmount
                    }, product));
                    break;
                case InsuranceProductType.Gadget:
                    await Navigation.PushAsync(new InsuranceApplicationReview(new InsuranceApplicationReview.InsuranceApplicationReviewGadgetData
                    {
                        ImageLogo = product.PartnerLogo, PartnerName = product.PartnerName, PartnerDescription = product.ProductDesc,
                        Fullname = entryFullName.Text, IdNumber = entryIdNumber.Text, MobileNo = entryMobileNo.Text, Email = entryEmail.Text,
                        InvoiceNo = entryInvoiceNo.Text, Brand = entryBrand.Text, BrandType = entryBrandType.Text, BuyDate = datePicker.Date,
                        TnC = tnc, Harga = product.PremiumAmount
                    }, product));
                    break;
            }
        }
    }
}
