/*
 * Builds the tiles of an account card screen from the signed-in identity's profile, once, when the
 * view model is constructed. The subscriber type chooses one of three variants for each tile:
 * prepaid, hybrid, or anything else, which gets the postpaid wording. Titles, values, icons,
 * visibility and button commands follow that variant. Each command pushes a page or popup through
 * NavigationService. Every property raises change notification through SetProperty, so bound views
 * update as each tile is assigned. If App.Identity is null, nothing is assigned and every tile
 * stays null.
 */
using BelreNo.Enums;
using System.Collections.Generic;
using BelreNo.Localization;
using BelreNo.API;
using BelreNo.Models;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class CardInfoViewModel : NewBaseViewModel
    {
        #region Vars

        string _balance;
        /// <summary>
        /// Balance breakdown keyed by string. LoadCardInfoData assigns the profile's own dictionary
        /// reference here rather than a copy.
        /// </summary>
        Dictionary<string, BalanceDetail> _balanceDetail;
        string _otherBalance;
        InfoModel _balanceInfo;
        InfoModel _cashbackInfo;
        InfoModel _pulsaLayinyaInfo;
        InfoModel _dateInfo;
        InfoModel _subscriberInfo;
        InfoModel _classificationInfo;
        InfoModel _zenvezaPointInfo;
        InfoModel _billInfo;
        InfoModel _transactionInfo;
        #endregion

        #region Properties

        public string Balance
        {
            get => _balance;
            set => SetProperty(ref _balance, value);
        }

        public Dictionary<string, BalanceDetail> BalanceDetail
        {
            get => _balanceDetail;
            set => SetProperty(ref _balanceDetail, value);
        }

        public string OtherBalance
        {
            get => _otherBalance;
            set => SetProperty(ref _otherBalance, value);
        }

        public InfoModel BalanceInfo
        {
            get => _balanceInfo;
            set => SetProperty(ref _balanceInfo, value);
        }

        public InfoModel CashbackInfo
        {
            get => _cashbackInfo;
            set => SetProperty(ref _cashbackInfo, value);
        }

        public InfoModel PulsaLayinyaInfo
        {
            get => _pulsaLayinyaInfo;
            set => SetProperty(ref _pulsaLayinyaInfo, value);
        }


        public InfoModel DateInfo
        {
            get => _dateInfo;
            set => SetProperty(ref _dateInfo, value);
        }

        public InfoModel SubscriberInfo
        {
            get => _subscriberInfo;
            set => SetProperty(ref _subscriberInfo, value);
        }

        public InfoModel ClassificationInfo
        {
            get => _classificationInfo;
            set => SetProperty(ref _classificationInfo, value);
        }

        public InfoModel ZenvezaPointInfo
        {
            get => _zenvezaPointInfo;
            set => SetProperty(ref _zenvezaPointInfo, value);
        }

        public InfoModel BillInfo
        {
            get => _billInfo;
            set => SetProperty(ref _billInfo, value);
        }

        public InfoModel TransactionInfo
        {
            get => _transactionInfo;
            set => SetProperty(ref _transactionInfo, value);
        }
        #endregion

        #region CTOR

        /// <summary>
        /// Tiles are built only here, because LoadCardInfoData is private and has no other caller.
        /// Later changes to App.Identity are not picked up by an existing instance.
        /// </summary>
        public CardInfoViewModel()
        {
            LoadCardInfoData();
        }

        #endregion

        #region Events

        /// <summary>
        /// Tiles are assigned one after another. If a step throws, the catch ends the build, so
        /// tiles assigned before that step keep their values and the ones after it stay null.
        /// </summary>
        void LoadCardInfoData()
        {
            try
            {
                if (App.Identity == null)
                    return;
                // A missing profile is replaced with an empty UserProfile. Property reads below
                // then give default values instead of throwing.
                var profile = App.Identity.Profile ?? new UserProfile();

                // Lower-casing makes the match case-insensitive, so "Hybrid" sets isHybrid. Any
                // other text falls through to the postpaid variants. A null SubscriberType throws
                // here, which leaves every tile null.
                var isPrepaid = App.Identity.SubscriberType.ToLower().Equals("prepaid");
                var isHybrid = App.Identity.SubscriberType.ToLower().Equals("hybrid");

                // For prepaid the tile shows Balance, Reload and an arrow, and opens the reload
                // page. For hybrid it shows CreditLimitHybrid and Pay, and opens the hybrid bill
                // summary. For anything else it shows CreditLimit and Pay, and opens the bill
                // page.
                BalanceInfo = new InfoModel()
                {
                    Icon = "ic_balance_profile",
                    Title = isPrepaid
                        ? TextResources.MainBalance1
                        : isHybrid ? TextResources.RemainingCreditHybrid : TextResources.RemainingCredit,
                    Value = isPrepaid ? profile.Balance : isHybrid ? profile.CreditLimitHybrid : profile.CreditLimit,
                    TextButton = isPrepaid ? TextResources.Reload1.ToUpper() : TextResources.Pay.ToUpper(),
                    ButtonCommand = isPrepaid ? new Command(OpenReloadPage) : isHybrid ? new Command(OpenHybridBillSummaryPage) : new Command(OpenBillPage),
                    UseArrow = isPrepaid

                };
                CashbackInfo = new InfoModel()
                {
                    Icon = "ic_balance_profile",
                    Title = TextResources.CashBackTitle,
                    Value = profile.CashBack
                };
                this.BalanceDetail = profile.BalanceDetails;
                // Only prepaid shows validity. Hybrid and postpaid both show the payment due date.
                DateInfo = new InfoModel()
                {
                    Icon = isPrepaid ? "ic_validity_profile" : "ic_profile_due",
                    Title = isPrepaid ? TextResources.Validity : TextResources.PaymentDueDate,
                    Value = isPrepaid ? profile.Validity : profile.DueDate,
                };
                // The hybrid value is a fixed string, while prepaid and postpaid come from
                // TextResources.
                SubscriberInfo = new InfoModel()
                {
                    Icon = "ic_sim_type_profile",
                    Title = TextResources.SimType,
                    Value = isPrepaid ? TextResources.Prepaid : isHybrid ? "Hybrid" : TextResources.Postpaid,
                };
                // The tile is visible only when a segmentation exists and its title is not "-". A
                // segmentation whose Title is null throws in Equals, and then the zenveza point,
                // bill and transaction tiles stay null.
                ClassificationInfo = new InfoModel()
                {
                    Icon = "ic_category_profile",
                    Title = TextResources.CustomerClassification,
                    Value = profile.Segmentation?.Title,
                    IsVisible = profile.Segmentation != null && !profile.Segmentation.Title.Equals("-"),
                    InfoCommand = new Command(OpenClassificationPopup)
                };
                // The point value is a fixed "0"; it is not read from the profile.
                ZenvezaPointInfo = new InfoModel()
                {
                    Icon = "ic_zenveza_points_profile",
                    Title = TextResources.ZenvezaPoint,
                    Value = "0"
                };
                // The bill tile is hidden for prepaid. Hybrid opens the hybrid bill summary and
                // postpaid opens the plain bill summary.
                BillInfo = new InfoModel()
                {
                    Icon = "ic_bill_info_profile",
                    Title = TextResources.BillInfo,
                    IsVisible = !isPrepaid,
                    InfoCommand = isHybrid ? new Command(OpenHybridBillSummaryPage) : new Command(OpenBillSummaryPage)
                };
                TransactionInfo = new InfoModel()
                {
                    Icon = "ic_history_profile",
                    Title = TextResources.LastTransaction,
                    InfoCommand = new Command(OpenLastTransactionPage)
                };
            }
            catch (System.Exception e)
            {
            }
        }

        void OpenReloadPage()
        {
            NavigationService.PushPage(new BelreNo.Pages.Accounts.ReloadPage());
        }

        void OpenBillPage()
        {
            NavigationService.PushPage(new BillPage());
        }

        void OpenBillSummaryPage()
        {
            NavigationService.PushPage(new BillSummaryPage());
        }

        void OpenHybridBillSummaryPage()
        {
            NavigationService.PushPage(new HybridBillSummaryPage());
        }

        /// <summary>
        /// The popup reads the segmentation from App.Identity at tap time, not from the profile
        /// used to build the tiles. If anything on that path is null, the exception is swallowed
        /// and no popup appears.
        /// </summary>
        void OpenClassificationPopup()
        {
            try
            {
                NavigationService.PushPopup(new ImagePopUpWithMessage(App.Identity.Profile.Segmentation.Description, App.Identity.Profile.Segmentation.Title));
            }
            catch (System.Exception e)
            {
            }
        }

        void OpenLastTransactionPage()
        {
            NavigationService.PushPage(new Last5TransactionPage());
        }
        #endregion
    }
}
