/*
 * Loads the monthly pulsa usage list and its total as soon as the view model is built. A
 * successful result fills ListUsage with the month entries and TotalPulsaUsage with an en-US
 * grouped number. Failures show a toast rather than a retry dialog. Loading starts before the call
 * and stops in finally, so the indicator clears on every path, including exceptions.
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
    public class FrontlinerSelreNorUsagePageViewModel : FrontlinerBaseViewModel
    {
        #region Command

        public ICommand BackCommand => new Command(BackAction);

        #endregion

        #region Variable

        /// <summary>
        /// Starts as an empty list so the view has something to bind to before the response
        /// arrives.
        /// </summary>
        private List<FrontlinerMonthModel> _listUsage = new List<FrontlinerMonthModel>();

        public List<FrontlinerMonthModel> ListUsage
        {
            get => _listUsage;
            set => SetProperty(ref _listUsage , value);
        }

        private string _totalPulsaUsage = "0";

        public string TotalPulsaUsage
        {
            get => _totalPulsaUsage;
            set => SetProperty(ref _totalPulsaUsage , value);
        }

        private string _month = "-";

        public string Month
        {
            // The getter adds a fixed label in front of the raw month value.
            get => $"terakhir di update: {_month}";
            set => SetProperty(ref _month , value);
        }
        
        #endregion

        public FrontlinerSelreNorUsagePageViewModel()
        {
            RequestDataToServer();
        }

        /// <summary>
        /// Being async void, it cannot be awaited by callers, and its own catch handles any
        /// exception from the service call.
        /// </summary>
        internal async void RequestDataToServer()
        {
            try
            {
                StartLoading();

                var result = await FrontlinerService.GetFrontlinerPulsaGraph();

                if (result != null)
                {
                    if (result.Status)
                    {
                        var data = result.Data;

                        // When Data is null, no toast is shown and the previous values stay in
                        // place.
                        if (data != null)
                        {
                            // ToList builds a new list that replaces the old one. When Months is
                            // missing, ?. sets ListUsage to null.
                            ListUsage = data.Months?.ToList();
                            // A Total that fails to parse becomes 0 and is shown as "0". A value
                            // of 98765 is shown as "98,765".
                            long.TryParse(data.Total , out var totalValue);
                            TotalPulsaUsage = string.Format(new CultureInfo("en-US") , "{0:N0}" , totalValue);
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.SorryTryAgain);
                }
            }
            catch(Exception e)
            {
                MessageHelper.Console(e , false);
                ToastHelper.SendToast(TextResources.SorryTryAgain);
            }
            finally
            {
                StopLoading();
            }
        }

        private void BackAction(object obj)
        {
            // Pops this page to go back to the page that pushed it.
            NavigationService.PopPage();
        }
    }
}
