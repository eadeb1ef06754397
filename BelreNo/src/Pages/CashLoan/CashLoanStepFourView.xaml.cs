/*
 * Binds the view to a new step-four view model and runs its order status command once on
 * construction and again each time ShowDataOrder is called.
 */
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanStepFourView : BaseContentView
    {
        private CashLoanStepFourViewModel viewModel;
        public CashLoanStepFourView()
        {
            InitializeComponent();
            // The field and BindingContext share one instance, so commands run later act on the
            // object the bindings read.
            BindingContext = viewModel = new CashLoanStepFourViewModel();
            viewModel.OrderStatusCommand.Execute(null);
        }

        public void ShowDataOrder()
        {
            viewModel.OrderStatusCommand.Execute(null);
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }


    }
}
