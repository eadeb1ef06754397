/*
 * Builds the four-step stepper for the cash loan flow. Each step pairs a localized title with the
 * view shown for it, and the list order sets the step order.
 */
using System.Collections.Generic;
using BelreNo.Localization;
using BelreNo.Pages.CashLoan.Controls;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan.ViewModels
{
    public class MainCashLoanViewModel : CashLoanBaseViewModel
    {
        private List<StepperItem> _stepperItems;
        public List<StepperItem> StepperItems
        {
            get => _stepperItems;
            set => SetProperty(ref _stepperItems, value);
        }

        public MainCashLoanViewModel() : base()
        {
            // The final "complete" step holds an empty ContentView. Each step view is created
            // once, when this view model is constructed.
            StepperItems = new List<StepperItem>()
            {
                new StepperItem()
                {
                    Title = TextResources.CashloanProfile,
                    View = new CashLoanStepOneView()
                },
                new StepperItem()
                {
                    Title = TextResources.CashloanChoose,
                    View = new CashLoanStepTwoView()
                },
                new StepperItem()
                {
                    Title = TextResources.CashloanSubmit,
                    View = new MainCashLoanStepThreeView()
                },
                new StepperItem()
                {
                    Title = TextResources.CashloanComplete,
                    View = new ContentView()
                }
            };
        }
    }
}
