using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Services.API.CashLoan;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    /// <summary>
    /// The KYC form of a loan partner: areas chosen step by step, the bank account, the photos, then the submission.
    /// </summary>
    public class CashLoanStepThreeCalvoVelViewModel : CashLoanBaseViewModel
    {
        private readonly CashLoanStepThreeCalvoVelView view;
        private readonly CashLoanProductModel product;
        private string bankAccountNumber;

        private List<AreaModel> provinces, districts, subdistricts, urbanVillages;
        private AreaModel selectedProvince, selectedDistrict, selectedSubdistrict;
        public List<AreaModel> Provinces { get => provinces; set => SetProperty(ref provinces, value); }
        public List<AreaModel> Districts { get => districts; set => SetProperty(ref districts, value); }
        public List<AreaModel> Subdistricts { get => subdistricts; set => SetProperty(ref subdistricts, value); }
        public List<AreaModel> UrbanVillages { get => urbanVillages; set => SetProperty(ref urbanVillages, value); }
        public AreaModel SelectedProvince { get => selectedProvince; set => SetProperty(ref selectedProvince, value); }
        public AreaModel SelectedDistrict { get => selectedDistrict; set => SetProperty(ref selectedDistrict, value); }
        public AreaModel SelectedSubdistrict { get => selectedSubdistrict; set => SetProperty(ref selectedSubdistrict, value); }

        private List<AreaModel> companyProvinces, companyDistricts, companySubdistricts, companyUrbanVillages;
        private AreaModel selectedCompanyProvince, selectedCompanyDistrict, selectedCompanySubdistrict;
        public List<AreaModel> CompanyProvinces { get => companyProvinces; set => SetProperty(ref companyProvinces, value); }
        public List<AreaModel> CompanyDistricts { get => companyDistricts; set => SetProperty(ref companyDistricts, value); }
        public List<AreaModel> CompanySubdistricts { get => companySubdistricts; set => SetProperty(ref companySubdistricts, value); }
        public List<AreaModel> CompanyUrbanVillages { get => companyUrbanVillages; set => SetProperty(ref companyUrbanVillages, value); }
        public AreaModel SelectedCompanyProvince { get => selectedCompanyProvince; set => SetProperty(ref selectedCompanyProvince, value); }
        public AreaModel SelectedCompanyDistrict { get => selectedCompanyDistrict; set => SetProperty(ref selectedCompanyDistrict, value); }
        public AreaModel SelectedCompanySubdistrict { get => selectedCompanySubdistrict; set => SetProperty(ref selectedCompanySubdistrict, value); }

        private List<AreaModel> ktpProvinces, ktpDistricts, ktpSubdistricts, ktpUrbanVillages;
        private AreaModel selectedKtpProvince, selectedKtpDistrict, selectedKtpSubdistrict;
        public List<AreaModel> KtpProvinces { get => ktpProvinces; set => SetProperty(ref ktpProvinces, value); }
        public List<AreaModel> KtpDistricts { get => ktpDistricts; set => SetProperty(ref ktpDistricts, value); }
        public List<AreaModel> KtpSubdistricts { get => ktpSubdistricts; set => SetProperty(ref ktpSubdistricts, value); }
        public List<AreaModel> KtpUrbanVillages { get => ktpUrbanVillages; set => SetProperty(ref ktpUrbanVillages, value); }
        public AreaModel SelectedKtpProvince { get => selectedKtpProvince; set => SetProperty(ref selectedKtpProvince, value); }
        public AreaModel SelectedKtpDistrict { get => selectedKtpDistrict; set => SetProperty(ref selectedKtpDistrict, value); }
        public AreaModel SelectedKtpSubdistrict { get => selectedKtpSubdistrict; set => SetProperty(ref selectedKtpSubdistrict, value); }

        private string documentInfoText;

        /// <summary>
        /// What the partner asks for as documents.
        /// </summary>
        public string DocumentInfoText { get => documentInfoText; set => SetProperty(ref documentInfoText, value); }

        /// <summary>
        /// The account number typed in the form; the second entry must repeat it.
        /// </summary>
        public string BankAccountNumber { get => bankAccountNumber; set => SetProperty(ref bankAccountNumber, value); }

        public System.Windows.Input.ICommand SubmitCommand => new Command(Submit);

        public CashLoanStepThreeCalvoVelViewModel(CashLoanStepThreeCalvoVelView view, CashLoanProductModel product)
        {
            this.view = view;
            this.product = product;
        }

        internal async void RequestDataToServer()
        {
            StartLoading();
            try
            {
                var provinces = await CashLoanService.GetListProvices(product.PartnerId);
                Provinces = provinces;
                CompanyProvinces = provinces;
                KtpProvinces = provinces;
                DocumentInfoText = (await CashLoanService.GetDocumentInfo(product.PartnerId))?.Info;
                StopLoading();
            }
            catch (Exception e)
            {
                Utils.Helpers.MessageHelper.Console(e);
                ShowMessage(TextResources.SorryTryAgain, RequestDataToServer);
            }
        }

        /// <summary>
        /// Loads the areas inside the chosen one; level names the chosen property.
        /// </summary>
        internal async Task GetAreaByPid(long id, string level)
        {
            try
            {
                var areas = await CashLoanService.GetAreaByPid(id, product.PartnerId);
                switch (level)
                {
                    case nameof(SelectedProvince): Districts = areas; break;
                    case nameof(SelectedDistrict): Subdistricts = areas; break;
                    case nameof(SelectedSubdistrict): UrbanVillages = areas; break;
                    case nameof(SelectedCompanyProvince): CompanyDistricts = areas; break;
                    case nameof(SelectedCompanyDistrict): CompanySubdistricts = areas; break;
                    case nameof(SelectedCompanySubdistrict): CompanyUrbanVillages = areas; break;
                    case nameof(SelectedKtpProvince): KtpDistricts = areas; break;
                    case nameof(SelectedKtpDistrict): KtpSubdistricts = areas; break;
                    case nameof(SelectedKtpSubdistrict): KtpUrbanVillages = areas; break;
                }
            }
            catch (Exception e)
            {
                Utils.Helpers.MessageHelper.Console(e);
            }
        }

        private async Task UploadPhoto(string path)
        {
            if (!string.IsNullOrEmpty(path))
                await CashLoanService.SubmitPhoto(path);
        }

        private async void Submit()
        {
            StartLoading();
            try
            {
                await UploadPhoto(view.FileImageKtpPath);
                await UploadPhoto(view.FileImagePhotoWithKtpPath);
                await UploadPhoto(view.FileImageDocumentAdditionalPath);
                var form = FormValues(view).ToDictionary(x => x.Key, x => new AdvanceForm { LookupCode = x.Key, Value = x.Value });
                var response = await CashLoanService.Submit(form, product.PartnerId, product.ProductId);
                StopLoading();
                if (response?.Status == true)
                    MessagingCenter.Send(this, "ChangePage");
                else
                    ShowMessage(response?.Message ?? TextResources.SorryTryAgain, StopLoading);
            }
            catch (Exception e)
            {
                Utils.Helpers.MessageHelper.Console(e);
                ShowMessage(TextResources.SorryTryAgain, StopLoading);
            }
        }
    }
}
