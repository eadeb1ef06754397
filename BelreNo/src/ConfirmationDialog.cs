/*
 * Shows a modal popup with a message and two buttons, runs the caller's action for the tapped
 * button, and then closes the open popups. The constructor builds the whole layout: a white frame
 * holds the message label above a horizontal row, with the red negative button on the left and the
 * positive button on the right. Empty button texts fall back to the localized Yes and No strings.
 * Each click handler disables its button before running its action, so a repeated tap cannot run
 * the action again. It then pops every open popup.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;


namespace BelreNo
{
    public class ConfirmationDialog : PopupPage
    {
        public ConfirmationDialog(string message, Action yes, Action no, string positiveButtonText = "", string negativeButtonText = "")
        {
            try
            {
                // Tapping outside the frame does not close the dialog, so the buttons are left as
                // the way to answer it.
                CloseWhenBackgroundIsClicked = false;

                positiveButtonText = StringHelpers.IsEmpty(positiveButtonText) ? Localization.TextResources.Yes : positiveButtonText;
                negativeButtonText = StringHelpers.IsEmpty(negativeButtonText) ? Localization.TextResources.No : negativeButtonText;

                // The side margin is a tenth of the main page width, for example 40 on each side
                // for a 400-wide page. If MainPage is null, the outer catch logs the error and the
                // dialog is left without content.
                Frame outerFrame = new Frame
                {
                    BackgroundColor = Color.White,
                    CornerRadius = 5,
                    HasShadow = true,

                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,



                    Margin = new Thickness(Application.Current.MainPage.Width / 10, 0),

                    Padding = new Thickness(16, 16),

                };

                StackLayout bodyStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = {
                        new Label {
                                        Text = message,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        Style = (Style)Application.Current.Resources["DarkGrayLabel"] ,
                                        FontSize = 14
                                    }
                    },
                    Margin = new Thickness(0, 0, 0, 10)

                };

                Button okButton = new Button
                {
                    Text = positiveButtonText,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)Application.Current.Resources["ButtonTheme"],
                    WidthRequest = 80
                };

                Button noButton = new Button
                {
                    Text = negativeButtonText,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)Application.Current.Resources["ButtonTheme"],
                    BackgroundColor = Color.Red,
                    WidthRequest = 80
                };
                okButton.Clicked += async (sender, e) =>
                {
                    try
                    {
                        // Disabled first so a repeated tap while the pop is awaited cannot call
                        // yes() twice. If yes() throws, the outer catch logs it and the dialog
                        // stays open with this button disabled.
                        okButton.IsEnabled = false;
                        yes();
                        // Navigation failures are logged separately from failures raised by yes()
                        // itself.
                        try
                        {
                            await Navigation.PopAllPopupAsync(true);
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine("ConfirmationDialog ConfirmationDialog() Navigation ===> " + ex.Message + "\n" + ex.StackTrace);
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLineError(ex);
                    }
                };

                noButton.Clicked += async (sender, e) =>
                {
                    try
                    {
                        // Unlike the positive button, a failed pop here is logged by the same
                        // catch that handles a failure of no().
                        noButton.IsEnabled = false;
                        no();
                        await Navigation.PopAllPopupAsync(true);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLineError(ex);
                    }
                };

                StackLayout secondStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children = { bodyStackLayout ,
                      new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children = {noButton,okButton}
                        }
                    }
                };

                outerFrame.Content = secondStack;
                // This page padding keeps the frame away from the screen edges, in addition to the
                // frame's own horizontal margin.
                this.Padding = new Thickness(20, 20, 20, 20);
                this.Content = outerFrame;
            }
            catch (Exception ex)
            {
                // Failures here are only logged. If one happens before Content is assigned, the
                // popup shows no buttons to tap.
                DebugHelper.WriteLine("ConfirmationDialog ConfirmationDialog()  ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
