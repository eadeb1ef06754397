/*
 * When the page appears, it shows a loading indicator, fetches child entries from the share-quota
 * service and fills three text rows with the first three of them. It then locks each filled row
 * and relabels that row's button. Any exception is logged and the loading indicator is dismissed.
 */
using System;
using System.Linq;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class ShareQuotaPage : ContentPage
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);

                var result = await ShareQuotaService.GetChilds();

                await ViewHelpers.LoadingFinishAsync(this, null);

                // ElementAtOrDefault yields null past the end of the list, so with two children
                // the third row is cleared. A null result or a null list clears all three rows.
                FirstRowEntry.Text = result?.Childs?.ElementAtOrDefault(0);
                SecondRowEntry.Text = result?.Childs?.ElementAtOrDefault(1);
                ThirdRowEntry.Text = result?.Childs?.ElementAtOrDefault(2);

                // This block runs on the main thread and reads each entry's Text back, so a row is
                // locked only when StringHelpers.IsEmpty judges its value non-empty.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (result != null)
                        {
                            if (result.Childs != null)
                            {

                                if (!StringHelpers.IsEmpty(FirstRowEntry.Text))
                                {
                                    FirstRowEntry.IsEnabled = false;
                                    FirstRowEntryButton.Text = TextResources.ReSet;
                                }

                                if (!StringHelpers.IsEmpty(SecondRowEntry.Text))
                                {
                                    SecondRowEntry.IsEnabled = false;
                                    SecondRowEntryButton.Text = TextResources.ReSet;
                                }

                                if (!StringHelpers.IsEmpty(ThirdRowEntry.Text))
                                {
                                    ThirdRowEntry.IsEnabled = false;
                                    ThirdRowEntryButton.Text = TextResources.ReSet;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ShareQuotaPage OnAppearing() ===> {ex.Message}\n{ex.StackTrace}", true);
                // Loading is finished here as well, so the indicator does not stay on screen when
                // an exception comes before the normal finish call.
                await ViewHelpers.LoadingFinishAsync(this, null);
            }
        }
    }
}
