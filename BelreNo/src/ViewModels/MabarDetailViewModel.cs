/*
 * Backs a detail page that shows a banner and description from the account service and redeems a
 * quota for an entered phone number. LoadBannerCommand fills the display properties from
 * GetMaBarBanner. RedeemKuotaCommand checks Msisdn, then calls RedeemMaBarKuota while the
 * ShowLoading flag guards against overlapping requests. Results and errors are reported to the
 * user as toasts.
 */
using BelreNo.Localization;
using BelreNo.Services.API.Account;
using BelreNo.ViewModels.Pages;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class MabarDetailViewModel : NewBasePageViewModel
    {
        private string banner;
        private string kuotaValue;
        private string description;
        private string msisdn;
        public string Banner
        {
            get
            {
                return this.banner;
            }
            set
            {
                this.banner = value;
                this.OnPropertyChanged(nameof(Banner));
            }
        }

        public string KuotaValue
        {
            get
            {
                return this.kuotaValue;
            }
            set
            {
                this.kuotaValue = value;
                this.OnPropertyChanged(nameof(KuotaValue));
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        public string Msisdn
        {
            get
            {
                return this.msisdn;
            }
            set
            {
                this.msisdn = value;
                this.OnPropertyChanged(nameof(Msisdn));
            }
        }

        public MabarBannerResponse BannerData { get; set; }

        public ICommand LoadBannerCommand { get; set; }

        public ICommand RedeemKuotaCommand { get; set; }
        /// <summary>
        /// Both commands wrap async methods, and Command does not await them; RedeemKuotaClicked
        /// catches its own errors, while LoadBanner does not.
        /// </summary>
        public MabarDetailViewModel()
        {
            LoadBannerCommand = new Command(async () =>
            {
                await LoadBanner();
            });

            RedeemKuotaCommand = new Command(async () =>
            {
                await RedeemKuotaClicked();
            });
        }

        private async Task RedeemKuotaClicked()
        {
            // The number is checked before the loading guard, so an invalid entry always gets its
            // toast, even while a request is running.
            if (Msisdn.IsEmpty() || !Msisdn.IsZenvezaNumber())
            {
                ToastHelper.SendToast(TextResources.InvalidPhoneNumberFormat);
                return;
            }
            // Ignores repeated taps while a redeem request is still in flight; the finally block
            // clears the flag again on every path.
            if (ShowLoading) return;
            try
            {
                ShowLoading = true;

                var response = await AccountService.RedeemMaBarKuota(Msisdn);

                // A null response ends the request without any toast.
                if (response != null)
                {
                    ToastHelper.SendToast(response.Message);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex);
                // The exception's own message is shown to the user as the toast text.
                ToastHelper.SendToast(ex.Message);
            }
            finally
            {
                ShowLoading = false;
            }
        }

        /// <summary>
        /// Keeps the whole response in BannerData. A null response leaves Banner and Description at
        /// their previous values, and any exception from the service call is not caught here.
        /// </summary>
        public async Task LoadBanner()
        {
            BannerData = await AccountService.GetMaBarBanner();
            if (BannerData != null)
            {
                Banner = BannerData.Banner;
                Description = BannerData.Description;
            }
        }
    }
}
