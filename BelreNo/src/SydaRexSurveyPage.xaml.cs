/*
 * Shows a survey page with two groups of checkboxes in surveyLayout, told apart by ClassId, and
 * sends the chosen answers along with the name given to the constructor. The constructor collects
 * each group once and wires every box so that the group acts as a radio set that can also be
 * cleared. Submit reads the groups again from the layout, requires one checked box in each, then
 * calls IPCCProvider.Satisfy and shows a dialog for the outcome. BackButtonAction is used by both
 * the header's back action and the thank-you dialogs, and returns to the main page with the side
 * menu shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using BelreNo.Localization;
using BelreNo;

namespace BelreNo
{
	public partial class SydaRexSurveyPage : ContentPage
	{
		/// <summary>
		/// Name passed on to IPCCProvider.Satisfy together with the answers.
		/// </summary>
		private string _name;
		private List<CheckBox> groupScore;
		private List<CheckBox> groupSatisfication;
		/// <summary>
		/// A new delegate is built on each get; it is handed to nav.AdditionalBackAction and also
		/// invoked after a thank-you dialog.
		/// </summary>
		public System.Action BackButtonAction
		{
			get
			{
				return () =>
				{
					App.Root.BackToMainPage(false);
					App.Root.IsPresented = true;
				};
			}
		}

		public SydaRexSurveyPage (string name)
		{
			InitializeComponent ();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                this.nav.AdditionalBackAction = BackButtonAction;
                this.BindingContext = this;
				_name = name;
                this.SizeChanged += (object sender, EventArgs args) =>
                {
                    // For example, a Width of 400 gives a button 84 wide off Android and 92 wide
                    // on Android, with a height of half that, 42 or 46.
                    SubmitButton.WidthRequest = Device.RuntimePlatform != Device.Android ? this.Width * 0.21 : this.Width * 0.23;
                    SubmitButton.HeightRequest = SubmitButton.WidthRequest / 2;
                };

                // Cast assumes every child with this ClassId is a CheckBox; any other child type
                // throws, the catch below logs it, and the wiring that follows is skipped.
                groupScore = surveyLayout.Children.Where(c => c.ClassId == "GroupScore").Cast<CheckBox>().ToList();
                foreach (var item in groupScore)
                {
                    item.Clicked += () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // The state is read before the group is cleared, so clicking the
                                // checked box leaves the whole group empty, while clicking another
                                // box moves the check to it. At most one box stays checked, which
                                // SingleOrDefault in Submit depends on.
                                var wasChecked = item.Checked;
                                foreach (var s in groupScore)
                                {
                                    s?.Uncheck();
                                }
                                if (!wasChecked)
                                {
                                    item?.Check();
                                }
                                else
                                {
                                    item?.Uncheck();
                                }
                            }
                            catch (Exception)
                            {

                            }
                        });
                    };
                }
                // Same toggle rule as the score group, kept separate so a choice in one group does
                // not clear the other.
                groupSatisfication = surveyLayout.Children.Where(c => c.ClassId == "GroupSatisfaction").Cast<CheckBox>().ToList();
                foreach (var item in groupSatisfication)
                {
                    item.Clicked += () =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                var wasChecked = item.Checked;
                                foreach (var s in groupSatisfication)
                                {
                                    s?.Uncheck();
                                }
                                if (!wasChecked)
                                {
                                    item?.Check();
                                }
                                else
                                {
                                    item?.Uncheck();
                                }
                            }
                            catch (Exception)
                            {

                            }
                        });
                    };
                }

            }
            catch (Exception e)
            {
                DebugHelper.WriteLine("SydaRexSurveyPage SydaRexSurveyPage() ===> " + e.Message + "\n" + e.StackTrace, true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }

		private async void Submit()
		{
			try 
			{
				// Both groups need a checked box; if either is empty the user is prompted and
				// nothing is sent.
				if (!surveyLayout.Children.Where(c => c.ClassId == "GroupSatisfaction").Cast<CheckBox>().Any<CheckBox>(c => c.Checked) ||
				    !surveyLayout.Children.Where(c => c.ClassId == "GroupScore").Cast<CheckBox>().Any<CheckBox>(c => c.Checked))
				{
					await ViewHelpers.ShowDialog(this, TextResources.PleaseCompleteFormAbove);
					return;
				}
				// Disabled while the request runs so a second tap cannot send the answers twice.
				this.SubmitButton.IsEnabled = false;
				await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);
				// The numeric score comes from the satisfaction group's Value, and the text
				// feedback comes from the score group's Text.
				var score = surveyLayout.Children.Where(c => c.ClassId == "GroupSatisfaction").Cast<CheckBox>().SingleOrDefault<CheckBox>(c => c.Checked)?.Value;
				var feedback = surveyLayout.Children.Where(c => c.ClassId == "GroupScore").Cast<CheckBox>().SingleOrDefault<CheckBox>(c => c.Checked)?.Text;
				var result = await IPCCProvider.Satisfy(_name, Convert.ToInt32(score), feedback);
				await ViewHelpers.LoadingFinishAsync(this);
				if (result != null)
				{
					// On success the page closes through BackButtonAction after the dialog; for
					// any other code, ResultDesc is shown only when it is not empty, and otherwise
					// nothing is shown.
					if ((int)result.ResultCodeEnum == (int)TransactionResponseCodeEnum.Success)
					{
						await ViewHelpers.ShowDialog(this, TextResources.ThankyouForYourFeedback, () =>
						{
							BackButtonAction();
						});
					}
					else if (!result.ResultDesc.IsEmpty())
					{
						await ViewHelpers.ShowDialog(this, result.ResultDesc);
					}
				}
				else
				{
					// A null result gets the same thank-you dialog and close as success.
					await ViewHelpers.ShowDialog(this, TextResources.ThankyouForYourFeedback, () =>
					{
						BackButtonAction();
					});
				}
				this.SubmitButton.IsEnabled = true;
			}
			catch(Exception e)
			{
				DebugHelper.WriteLine("SydaRexSurveyPage Submit() ===> " + e.Message + "\n" + e.StackTrace, true);
				// Closes the loading indicator in case the exception came after it was started.
				await ViewHelpers.LoadingFinishAsync(this);
				this.SubmitButton.IsEnabled = true;
			}
		}	

		private void Submit_Clicked(object sender, EventArgs e)
		{
			// Not awaited; Submit catches its own errors, so the click handler returns at once.
			this.Submit();
		}
    }
}
