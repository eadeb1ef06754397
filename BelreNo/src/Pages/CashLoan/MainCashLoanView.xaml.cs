/*
 * Runs a multi-step cash loan flow in which each stepper item carries a step view. Step views
 * publish a target index through MessagingCenter. Each handler looks up that item's view and
 * passes it to TriggerAppearing, which selects the stepper index, swaps the view into contentView
 * and fires its appearing hook.
 */
using System;
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.Controls;
using BelreNo.Pages.CashLoan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainCashLoanView : BaseContentView
	{
		/// <summary>
		/// Null whenever BindingContext is not a MainCashLoanViewModel.
		/// </summary>
		private MainCashLoanViewModel viewModel => BindingContext as MainCashLoanViewModel;

		public MainCashLoanView ()
		{
			InitializeComponent ();
			BindingContext = new MainCashLoanViewModel();

			MessagingCenter.Subscribe<CashLoanStepOneView, int>(this, "ChangeStepOne", (obj, step) => {
				TriggerAppearing(stepperView.Items[step].View, step);
			});

			MessagingCenter.Subscribe<CashLoanStepTwoView, int>(this, "ChangeStepTwo", (obj, step) => {
				// Before step three is shown, it receives the product chosen on step two.
				if (stepperView.Items[step].View is MainCashLoanStepThreeView)
				{
					(stepperView.Items[step].View as MainCashLoanStepThreeView).SetProduct(obj.SelectedProduct);
				}

				// Going back to step one from step two reopens it in edit mode.
				if (stepperView.Items[step].View is CashLoanStepOneView)
				{
					(stepperView.Items[step].View as CashLoanStepOneView).IsEdit = true;
				}
				TriggerAppearing(stepperView.Items[step].View, step);
			});

			MessagingCenter.Subscribe<CashLoanStepThreeKPView, int>(this, "ChangeStepThree", (obj, step) => {
				TriggerAppearing(stepperView.Items[step].View, step);
			});

			// Both step-three variants publish "ChangeStepThree", and the sender type is part of
			// each subscription, so each variant needs its own subscription.
			MessagingCenter.Subscribe<CashLoanStepThreeCalvoVelView, int>(this, "ChangeStepThree", (obj, step) => {
				TriggerAppearing(stepperView.Items[step].View, step);
			});

			MessagingCenter.Subscribe<CashLoanStepFourView, int>(this, "ChangeStepFour", (obj, step) => {
				TriggerAppearing(stepperView.Items[step].View, step);
			});

			// Opens the flow on the first stepper item.
			TriggerAppearing(stepperView.Items[0].View, 0);
		}

		/// <summary>
		/// Precondition: view must derive from BaseContentView, because it is cast to one to call
		/// SendAppearing.
		/// </summary>
		public void TriggerAppearing(ContentView view, int position)
		{
			stepperView.SelectedIndex = position;
			contentView.Content = view;
			(view as BaseContentView).SendAppearing();
		}
	}
}
