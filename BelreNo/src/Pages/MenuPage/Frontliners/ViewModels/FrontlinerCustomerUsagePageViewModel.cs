/*
 * Loads the customer usage summary at construction via
 * FrontlinerService.GetFrontlinerPelangganGraph and exposes the month list plus three totals as
 * display strings. The totals arrive as strings, are parsed to long and re-formatted with
 * thousands separators; until a successful load they read "0". Failures show a toast, and the
 * finally block ends loading on every path, including the early return for a null result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public class FrontlinerCustomerUsagePageViewModel : FrontlinerBaseViewModel
    {
        public ICommand BackCommand
        {
            get { return new Command(BackAction); }
        }

        public List<FrontlinerMonthModel> ListUsage
        {
            get => _listUsage;
            set => SetProperty(ref _listUsage, value);
        }

        public string TotalPulsaUsage
        {
            get => _totalPulsaUsage;
            set => SetProperty(ref _totalPulsaUsage, value);
        }

        public string JanetValue
        {
            get => _janetValue;
            set => SetProperty(ref _janetValue, value);
        }

        public string OtherValue
        {
            get => _otherValue;
            set => SetProperty(ref _otherValue, value);
        }

        public string Month
        {
            // The getter prepends a fixed label to the stored month, so with no data the view
            // shows the label followed by "-".
            get => "terakhir di update: " + _month;
            set => SetProperty(ref _month, value);
        }
        
        private List<FrontlinerMonthModel> _listUsage = new List<FrontlinerMonthModel>();
        private string _totalPulsaUsage = "0";
        private string _janetValue = "0";	
        private string _otherValue = "0";
        private string _month = "-";

        public FrontlinerCustomerUsagePageViewModel()
        {
            RequestDataToServer();
        }

        /// <summary>
        /// Not awaited by the constructor, and async void, so callers cannot observe when it
        /// completes.
        /// </summary>
        internal async void RequestDataToServer()
        {
            try
            {
                StartLoading();
                var result = await FrontlinerService.GetFrontlinerPelangganGraph();

                if (result == null)
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                    return;
                }
                if (result.Status )
                {
                    var data = result.Data;
                    
                    // When Data is null the previous values stay as they are, and no toast is
                    // shown.
                    if (data != null)
                    {
                        // A null Months list leaves ListUsage null rather than empty.
                        ListUsage = data.Months?.ToList();
                        // A missing or non-numeric value fails TryParse and is shown as 0.
                        long.TryParse(data.Total, out var total);
                        long.TryParse(data.Janet, out var janetValue);
                        long.TryParse(data.Lainnya, out var otherValue);
                            
                        // The en-US culture fixes the separator regardless of device locale: a
                        // total of 1234567 becomes "1,234,567".
                        TotalPulsaUsage = string.Format(new CultureInfo("en-US"), "{0:N0}", total);
                        JanetValue = string.Format(new CultureInfo("en-US"), "{0:N0}", janetValue);
                        OtherValue = string.Format(new CultureInfo("en-US"), "{0:N0}", otherValue);
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ToastHelper.SendToast(TextResources.SorryTryAgain);
            }
            finally
            {
                StopLoading();
            }
        }

        void BackAction(object obj)
        {
            NavigationService.PopPage();
        }
    }
}
