/*
 * Grid header that sizes its top banner from the main page's width and shows the user's point
 * total when signed in. Setup runs on the main thread once the constructor has built the XAML. The
 * point response it fetches is kept in a field and later passed to a popup opened by tapping. A
 * flag stops a second popup from opening while one is still being pushed.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelvirioHeader : Grid
    {
        /// <summary>
        /// Starts as an empty response, so a tap before the fetch finishes, or from a signed-out
        /// user, hands the popup this object.
        /// </summary>
        SelvirioResponse selvirioVal = new SelvirioResponse();
        bool selviRioTapped;

        public SelvirioHeader()
        {
            InitializeComponent();
            // Posted to the main thread, so MainPage.Width is read when this runs; with a width of
            // 360 and a ratio of 0.5, the banner would be 360 by 180.
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    selviRioTopBanner.WidthRequest = Application.Current.MainPage.Width;
                    selviRioTopBanner.HeightRequest = Application.Current.MainPage.Width * Constant.IMG_BANNER_WIDTH_TO_HEIGHT_RATIO;
                    if (App.Identity.IsAuthenticated)
                    {
                        selvirioVal = await AccountService.GetPoin();
                        SelviRioContainer.IsVisible = true;
                        // The null-conditional leaves the label empty if the fetch returns null.
                        LabelSelviRioTotalPoint.Text = selvirioVal?.StotalPoin;

                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteLine("ProductContentPage LoginDeezer_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                }
            });
        }

        async void Selvirio_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap during a pending push finds the flag set, skips the popup and clears the
                // flag at the end; if the push throws, the flag stays set, so the next tap only
                // clears it.
                if (!selviRioTapped)
                {
                    selviRioTapped = true;
                    await App.Root.Navigation.PushPopupAsync(new SelviRioPopUp(selvirioVal));
                    selviRioTapped = false;
                    return;
                }
                selviRioTapped = false;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductContentPage LoginDeezer_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
