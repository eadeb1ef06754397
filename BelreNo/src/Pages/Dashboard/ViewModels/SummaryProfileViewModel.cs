using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Models.Account;
using BelreNo.Models.Product;
using BelreNo.Utils.ViewModels;

namespace BelreNo.Pages.Dashboard.ViewModels
{
    public class SummaryProfileViewModel : BaseViewModel
    {
        private SummaryProfile profile;
        private ProductLastPurchase product;

        public SummaryProfile Profile { get => profile; set => SetProperty(ref profile, value); }

        /// <summary>
        /// The last product bought, offered again; null when there is none.
        /// </summary>
        public ProductLastPurchase Product { get => product; set => SetProperty(ref product, value); }

        /// <summary>
        /// Completes with true once the profile has loaded, with false when it could not load.
        /// </summary>
        public TaskCompletionSource<bool> Result { get; } = new TaskCompletionSource<bool>();

        internal async void LoadHomeProfile(bool useCache)
        {
            IsLoading = true;
            try
            {
                Profile = await Services.API.AccountService.GetHomeProfile(useCache);
                Result.TrySetResult(Profile != null);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadHomeProfile));
                Result.TrySetResult(false);
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void LoadLastPurchase(bool useCache)
        {
            try
            {
                Product = (await Services.API.ProductService.GetLastPurchase(useCache))?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(LoadLastPurchase));
            }
        }
    }
}
