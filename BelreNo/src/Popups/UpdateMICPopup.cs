/*
 * A popup built entirely in code: a centred white frame holds a stack with two labels and an
 * orange Proceed button, all taking their text from localization resources. Proceed pops the top
 * popup and then opens App.MICUrl. On iOS this is an in-app WebViewPage; on other platforms it
 * goes to the system handler. A background tap sets App.MICFlag to "1", calls MICPopupAppear with
 * false, and lets the background close the popup. The optional callback runs whenever the page
 * disappears.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;

namespace BelreNo.Popups
{
    public class UpdateMICPopup : PopupPage
    {
        private Action _onDisappear;

        public UpdateMICPopup(Action onDisappear = null)
        {
            _onDisappear = onDisappear;
            BackgroundClicked += OnBackgroundClicked;
            // The horizontal margin is 8% of device width on each side. For example, a device 400
            // wide gives 32 left and right, which caps the frame at 336.
            Frame frame = new Frame { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, BackgroundColor = Color.White, Margin = new Thickness((App.NativeHelper.GetDeviceWidth() * 0.08), 0.0), CornerRadius = 10 };
            frame.HasShadow = false;
            StackLayout layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                Spacing = 15.0,
                Padding = 5.0,
                BackgroundColor = Color.White
            };

            // The frame becomes the page content now; its stack is attached only after all
            // children have been added.
            Content = frame;

            string popUpString = null;
            string popUpTitle = null;

            // Read once and reused for both the label text and the button text.
            var selectedlangval = App.AppSettings.GetValueOrDefault(Constant.LanguageLocalKey, null);

            // Both outcomes of this check read the same TextResources entries.
            if (selectedlangval == Constant.EnglishVal)
            {
                popUpString = Localization.TextResources.CustomerInformation;
                popUpTitle = Localization.TextResources.AccordingToDecree;

            }
            else
            {
                popUpString = Localization.TextResources.CustomerInformation;
                popUpTitle = Localization.TextResources.AccordingToDecree;

            }

            // The upper, larger orange label shows popUpString; the smaller black label below it
            // shows popUpTitle.
            layout.Children.Add(new Label
            {
                Text = popUpString,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Orange,
                FontSize = 24
            });

            layout.Children.Add(new Label
            {
                Text = popUpTitle,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = 20
            });


            var button = new Button
            {
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("FF6E00")
            };

            button.Clicked += BtnProceedOnClicked;
            if (selectedlangval == Constant.EnglishVal)
            {
                button.Text = Localization.TextResources.Proceed;
            }
            else
            {
                button.Text = Localization.TextResources.Proceed;
            }

            button.HorizontalOptions = LayoutOptions.CenterAndExpand;
            button.VerticalOptions = LayoutOptions.CenterAndExpand;
            button.WidthRequest = 150.0;
            button.HeightRequest = 40;
            layout.Children.Add(button);

            frame.Content = layout;


        }

        /// <summary>
        /// Awaits the animated pop before navigating. On iOS the cast requires MainPage to be a
        /// RootPage, or it throws, and the page is pushed onto its Detail navigation. Elsewhere the
        /// URL goes to Device.OpenUri, and new Uri throws if App.MICUrl is not a valid absolute
        /// URI.
        /// </summary>
        async void BtnProceedOnClicked(object sender, EventArgs eventArgs)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
            if (Device.RuntimePlatform == Device.iOS)
            {
                await ((RootPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new WebViewPage(App.MICUrl, true));
            }
            else
            {
                Device.OpenUri(new Uri(App.MICUrl));
            }
        }




        /// <summary>
        /// The flag and the event call happen before CloseWhenBackgroundIsClicked is switched on.
        /// </summary>
        private void OnBackgroundClicked(object sender, EventArgs e)
        {
            App.MICFlag = "1";
            Utils.EventList.MICPopupAppear(false);
            CloseWhenBackgroundIsClicked = true;
        }

        /// <summary>
        /// Sets the same flag as a background tap, then starts popping the top popup without
        /// awaiting it.
        /// </summary>
        private void popUpMICClose()
        {
            App.MICFlag = "1";
            Rg.Plugins.Popup.Services.PopupNavigation.PopAsync(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handling, once per disappearance.
            _onDisappear?.Invoke();
        }

    }

}
