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
    public class CashLoanStepThreeKPViewModel : CashLoanBaseViewModel
    {
        private readonly CashLoanStepThreeKPView view;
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

        /// <summary>
        /// The account number typed in the form; the second entry must repeat it.
        /// </summary>
        public string BankAccountNumber { get => bankAccountNumber; set => SetProperty(ref bankAccountNumber, value); }

        public System.Windows.Input.ICommand SubmitCommand => new Command(Submit);

        public CashLoanStepThreeKPViewModel(CashLoanStepThreeKPView view, CashLoanProductModel product)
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
