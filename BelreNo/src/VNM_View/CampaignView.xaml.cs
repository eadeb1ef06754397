/*
 * Handles a tap on a campaign product's button. It looks up the product whose id matches the
 * button's CommandParameter, checking the view model's data list first, then the voice list, then
 * the combo list. It then opens the product's link in an in-app web page or the system browser, or
 * starts the payment flow at step 1. The same decision tree repeats for each list, and each list
 * converts its item with its own GetProduct method before passing it to PaymentMatrixHelper. Any
 * exception, including from awaited navigation, ends in one generic localized alert.
 */
using System;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Plugin.GoogleAnalytics;
using Plugin.Media;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Extensions;
using BelreNo.Helpers;
using BelreNo.Models;
using BelreNo.ViewModels;
using CarouselView.FormsPlugin.Abstractions;
using Plugin.Connectivity;
using Plugin.Messaging;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BelreNo.Models.CampaignModel;



namespace BelreNo.VNM_View
{
    public partial class CampaignView : ContentPage
    {
        /// <summary>
        /// As an async void event handler, nothing can observe an exception that escapes it, so the
        /// whole body sits inside the try block.
        /// </summary>
        private async void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a Button, this yields null, and reading
                // button.CommandParameter inside the lambda throws a NullReferenceException, which
                // the catch turns into the alert.
                var button = sender as Button;

                // Casting to object makes == compare references, so an item matches only when
                // CommandParameter is the very object held in productId. FirstOrDefault returns
                // null when nothing matches, and the search then moves on to the voice list.
                var data = _CampaignViewModel.DataListCollection
        .Where(a => (object)a.productId == button.CommandParameter).FirstOrDefault();

                if (data != null)
                {
                    // Only the exact, case-sensitive label "Details" can lead to a link. Any other
                    // label goes straight to the payment flow.
                    if (data.buttonBuy == "Details")
                    {
                        if (data.isRedirectToLink)
                        {
                            // isInappBrowser has three outcomes: 1 opens an in-app page, 0 opens
                            // the system browser, and any other value, such as 2, falls back to
                            // the payment flow even though a redirect was requested.
                            if (data.isInappBrowser == 1)
                            {
                                // When the main page is a RootPage, the web page is pushed onto
                                // its Detail navigation stack rather than onto this page's own
                                // stack.
                                if (Application.Current.MainPage is RootPage)
                                {
                                    var rootParentPage = Application.Current.MainPage as RootPage;
                                    await rootParentPage.Detail.Navigation.PushAsync(
                                                        new WebViewPage(data.redirectLink, false));
                                }
                                else
                                    await Navigation.PushAsync(
                                                       new WebViewPage(data.redirectLink, false));
                            }
                            else if (data.isInappBrowser == 0)
                            {
                                // new Uri throws on a malformed or relative link, which leads to
                                // the alert. OpenUri is not awaited, so the handler finishes at
                                // once.
                                Device.OpenUri(new Uri(data.redirectLink));
                            }
                            else
                            {
                                // GetProductDataList adapts the data item to the shape the helper
                                // expects, and 1 is the step number the flow starts at.
                                await PaymentMatrixHelper.NavigateToStep(GetProductDataList(data),1);   
                            }
                        }
                        else
                        {
                            await PaymentMatrixHelper.NavigateToStep(GetProductDataList(data),1);
                        }
                    }
                    else
                    {
                        await PaymentMatrixHelper.NavigateToStep(GetProductDataList(data),1);
                    }
                }
                else
                {
                    // The voice list is searched only when no data item matched, so an id present
                    // in both lists resolves to the data item.
                    var voiceItem = _CampaignViewModel.VoiceListCollection
            .Where(a => (object)a.productId == button.CommandParameter).FirstOrDefault();

                    if (voiceItem != null)
                    {
                    // This follows the same branching as the data item, with the voice conversion
                    // method in the payment calls.
                    if (voiceItem.buttonBuy == "Details")
                    {
                        if (voiceItem.isRedirectToLink)
                        {
                            if (voiceItem.isInappBrowser == 1)
                            {
                                if (Application.Current.MainPage is RootPage)
                                {
                                    var rootParentPage = Application.Current.MainPage as RootPage;
                                    await rootParentPage.Detail.Navigation.PushAsync(
                                                        new WebViewPage(voiceItem.redirectLink, false));
                                }
                                else
                                    await Navigation.PushAsync(
                                                       new WebViewPage(voiceItem.redirectLink, false));
                            }
                            else if (voiceItem.isInappBrowser == 0)
                            {
                                Device.OpenUri(new Uri(voiceItem.redirectLink));
                            }
                            else
                            {
                                // The payment flow is also the fallback for an unexpected
                                // isInappBrowser value.
                                await PaymentMatrixHelper.NavigateToStep(GetProductVoiceList(voiceItem), 1);
                            }

                        }
                        else
                        {
                            await PaymentMatrixHelper.NavigateToStep(GetProductVoiceList(voiceItem), 1);
                        }
                    }
                    else
                    {
                        await PaymentMatrixHelper.NavigateToStep(GetProductVoiceList(voiceItem), 1);
                    }
                }
                    else
                    {
                        // The combo list is searched last. If it has no match either, the handler
                        // returns without navigating or alerting.
                        var comboItem = _CampaignViewModel.ComboListCollection
                           .Where(a => (object)a.productId == button.CommandParameter).FirstOrDefault();

                        if (comboItem != null)
                        {
                        // This is the same decision tree again, using GetProductComboList for
                        // every payment fallback.
                        if (comboItem.buttonBuy == "Details")
                        {
                            if (comboItem.isRedirectToLink)
                            {
                                if (comboItem.isInappBrowser == 1)
                                {
                                    if (Application.Current.MainPage is RootPage)
                                    {
                                        var rootParentPage = Application.Current.MainPage as RootPage;
                                        await rootParentPage.Detail.Navigation.PushAsync(
                                                            new WebViewPage(comboItem.redirectLink, false));
                                    }
                                    else
                                        await Navigation.PushAsync(
                                                           new WebViewPage(comboItem.redirectLink, false));
                                }
                                else if (comboItem.isInappBrowser == 0)
                                {
                                    // As above, a malformed combo link throws here and ends in the
                                    // alert.
                                    Device.OpenUri(new Uri(comboItem.redirectLink));
                                }
                                else
                                {
                                    await PaymentMatrixHelper.NavigateToStep(GetProductComboList(comboItem), 1);
                                }
                            }
                            else
                            {
                                await PaymentMatrixHelper.NavigateToStep(GetProductComboList(comboItem), 1);
                            }
                        }
                        else
                        {
                            await PaymentMatrixHelper.NavigateToStep(GetProductComboList(comboItem), 1);
                        }
                    }
                    }
                }
            }
            catch (Exception)
            {
                // The alert has an empty title and shows only the localized message and an OK
                // button.
                await DisplayAlert(string.Empty, Localization.TextResources.Somethingwentwrong, Localization.TextResources.OK);
            }
        }
    }
}
