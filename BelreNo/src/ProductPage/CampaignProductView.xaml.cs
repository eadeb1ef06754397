/*
 * A campaign page that loads the offer list from AccountService as soon as it is constructed and
 * adds one card per offer to ViewCampaignLayout, in list order. Each card's registration label
 * carries its offer ID in ClassId. Tapping the label looks that ID up in the cached offerListData
 * and asks AccountService to activate the offer. A status code of "400" shows the server's message
 * instead. A successful activation shows the response message and pops this page off the
 * navigation stack. The progress spinner is switched on before each service call and off on every
 * exit path.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Account;
using static BelreNo.Localization.TextResources;
using BelreNo.Helpers;
using BelreNo.Localization;
using System.Linq;

namespace BelreNo.ProductPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignProductView : ContentPage
    {
        /// <summary>
        /// Holds the list from the last fetch so that CampaignRegistrationAsync can find the offer
        /// by ID; it is null until GetCampaignOffers receives a response.
        /// </summary>
        IList<CampaignOfferList> offerListData;

        public CampaignProductView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs as async void, so the constructor returns at the first await and the cards
            // appear later; errors are handled inside the method.
            GetCampaignOffers();
        }

        /// <summary>
        /// Fetches the offers and builds one card per offer; any exception ends in the catch block
        /// with CampaignDefaultMessage.
        /// </summary>
        public async void GetCampaignOffers()
        {
            try
            {
                progress.IsRunning = true;

                CampaignResponse result = await AccountService.GetCampaignOfferList();
                // Only the exact string "400" takes the failure branch; every other code,
                // including null, is treated as success.
                if (result.welratraStatusCode != "400")
                {
                    IList<CampaignOfferList> offerList = result.offerList;
                    // Cached before the count check, so taps can later resolve IDs against this
                    // same list.
                    offerListData = result.offerList;
                    // A null offerList throws here and is reported through the catch block.
                    if (offerList.Count > 0) {
                        foreach (CampaignOfferList item in offerList) {
                            GenerateLayout(item);
                        }
                    } else {
                        // An empty but successful list shows SorryNoData and builds no cards.
                        await DisplayAlert(string.Empty, SorryNoData, OK);
                    }


                    progress.IsRunning = false;
                }
                else
                {
                    progress.IsRunning = false;
                    await DisplayAlert(string.Empty, result.welratraStatusMessage, OK);
                }

            }
            catch (Exception ex)
            {
                progress.IsRunning = false;
                await DisplayAlert(string.Empty, CampaignDefaultMessage, OK);
            }
        }

        /// <summary>
        /// OnAppearing is async void, so it returns before HideLoading finishes.
        /// </summary>
        protected async override void OnAppearing() {
            base.OnAppearing();
            await LoadingHelper.HideLoading();
        }

        /// <summary>
        /// Builds one card: a Frame holding a StackLayout that holds a three-column Grid. The star
        /// widths 0.15, 0.6 and 0.25 sum to 1, so the icon, text and button take 15%, 60% and 25%
        /// of the width.
        /// </summary>
        private void GenerateLayout(CampaignOfferList offer)
        {
            var contentView = new Frame()
            {
                Padding = 8,
                CornerRadius = 10F,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false,
            };

            var stackLayout = new StackLayout()
            {
                Spacing = 2
            };

            // Container
            Grid grid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Column
            grid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) }
            };

            // Add header
            grid.Children.Add(

            new Image
            {

                Source = "Campaignicon.png",
                WidthRequest = 45,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            }, 0, 0);

            // Name in bold 15pt, a newline span, then the description in 12pt, so the description
            // sits on a second line in one label.
            var formattedString = new FormattedString();
            formattedString.Spans.Add(new Span { Text = offer.offerName, FontSize = 15, FontAttributes = FontAttributes.Bold });
            formattedString.Spans.Add(new Span { Text = Environment.NewLine, ForegroundColor = Color.DarkGreen });            
            formattedString.Spans.Add(new Span { Text = offer.offerDescription, FontSize = 12, FontAttributes = FontAttributes.None });

            grid.Children.Add(
                new Label
                {
                    FormattedText = formattedString,                    
                    TextColor = Color.FromHex("4A4A4A"),
                    HorizontalOptions=LayoutOptions.StartAndExpand,
                    VerticalOptions=LayoutOptions.Center
                }, 
                1, 0);

            // Tap Listener
            var tapGestureRecognizer = new TapGestureRecognizer();

            // Config for taps
            tapGestureRecognizer.NumberOfTapsRequired = 1;
         

            // Reads the offer ID from the tapped label's ClassId; the returned Task is not
            // awaited, and CampaignRegistrationAsync shows its own alerts on failure.
            tapGestureRecognizer.Tapped += (s, e) => {
                // handle the tap
                var labelID = ((Label)s).ClassId;
                this.CampaignRegistrationAsync(labelID);
            };

            var arrowImg = new Image
            {

                Source = "campaign_button.png",
                WidthRequest = 100,
                HeightRequest = 33,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
            };
            // The image and the transparent label below share column 2; the label is added later,
            // so it draws on top and the image acts as the button background.
            grid.Children.Add(arrowImg, 2, 0);

            var redirect = new Label
            {
                WidthRequest = 100,
                HeightRequest = 33,
                BackgroundColor = Color.Transparent,
                Text = Registration,
                FontSize = 14,
                TextColor = Color.White,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                ClassId=offer.offerID,
            };


            // Status "1" means the offer is already activated: a disabled image, ActivatedOffer
            // text and no tap recognizer, so tapping does nothing.
            if (offer.offerStatus == "1")
            {
                arrowImg.Source = "campaign_button_disable.png";
                redirect.Text = ActivatedOffer;
            }
            else {
                redirect.GestureRecognizers.Add(tapGestureRecognizer);
            }

            grid.Children.Add(redirect, 2, 0);

            stackLayout.Children.Add(grid);
            contentView.Content = stackLayout;
            ViewCampaignLayout.Children.Add(contentView);
            // Runs once per card, so the spinner also stops after the first card is added.
            progress.IsRunning = false;
        }

        async Task CampaignRegistrationAsync(string ID)
        {
            // An ID that is not in the cached list yields null and the method does nothing, with
            // no alert.
            var offer = offerListData.Where(f => f.offerID.Equals(ID)).FirstOrDefault();
            if (offer != null) {
                try {
                    progress.IsRunning = true;
                    var response = await AccountService.CampaignActivate(offer.offerID);
                    // The success branch shows statusMessage, while the failure branch shows
                    // welratraStatusMessage.
                    if (response.welratraStatusCode != "400") {
                        progress.IsRunning = false;
                        await DisplayAlert(String.Empty, response.statusMessage, TextResources.OK);
                        // Leaves the page after activation, so the list is not rebuilt to show the
                        // new status.
                        await Navigation.PopAsync();
                        progress.IsRunning = false;
                    } else {
                        progress.IsRunning = false;
                        await DisplayAlert(string.Empty, response.welratraStatusMessage, TextResources.OK);
                    }
                }
                catch (Exception ex) {
                    progress.IsRunning = false;
                    await DisplayAlert(String.Empty, TextResources.Somethingwentwrong, TextResources.OK);
                }
            }
        }
    }
}
