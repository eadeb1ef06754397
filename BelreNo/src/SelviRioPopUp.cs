/*
 * Builds, in code, a popup card that shows a total point value above a 2x2 grid of four named
 * monster tiles, each with an icon and a point badge. The constructor takes a SelvirioResponse.
 * When the response is present and its SerrorCode is "0", monster entries whose names match one of
 * the four tiles supply that tile's text. Any tile left without a match gets a fixed default.
 * Tapping the card pops the popup off the navigation stack, and no other state is used after
 * construction.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using BelreNo.Localization;

namespace BelreNo
{
    public class SelviRioPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        private bool isPopUpTapped = false;
        /// <summary>
        /// Keeps the response passed to the constructor, which reads it while choosing the tile
        /// texts.
        /// </summary>
        private SelvirioResponse selvirioVal;

        /// <summary>
        /// Does all the work at construction: it picks the four tile strings, then builds the card,
        /// the separator and the grid, and finally assigns the card as Content.
        /// </summary>
        public SelviRioPopUp(SelvirioResponse selvirio)
        {
            selvirioVal = selvirio;
            string bray = "";
            string odut = "";
            string unyit = "";
            string emot = "";
            // Entries are read only for the success code "0". For a null response or any other
            // code, all four tiles fall through to the defaults below.
            if (selvirioVal != null && selvirioVal.SerrorCode.Equals("0"))
            {
                foreach (SelvirioMonster monster in selvirioVal.listselvirioMonsterDto)
                {
                    // The point value is turned into text with " poin" appended, so a MonsterPoint
                    // of 15 becomes "15 poin".
                    string mons = monster.MonsterPoint + " poin";
                    string monsName = monster.MonsterName;
                    // Names are matched exactly and case-sensitively. Unknown names are ignored,
                    // and if the same name appears twice, the later entry overwrites the earlier
                    // one.
                    switch (monsName)
                    {
                        case "Bray":
                            bray = mons;
                            break;
                        case "Odut":
                            odut = mons;
                            break;
                        case "Unyit":
                            unyit = mons;
                            break;
                        case "Emot":
                            emot = mons;
                            break;
                    }
                }
            }
            // An empty string marks a tile that got no matching entry, because a matched entry
            // always has " poin" appended and so is never empty. For example, a response with only
            // Bray at 5 gives "5 poin" for Bray and the fixed defaults for Odut, Unyit and Emot.
            if (bray == "") { bray = "20 Poin"; }
            if (odut == "") { odut = "40 Poin"; }
            if (unyit == "") { unyit = "30 Poin"; }
            if (emot == "") { emot = "10 Poin"; }

            // The horizontal margin is one tenth of the main page width on each side, so a width
            // of 400 gives 40 units left and right. This needs Application.Current.MainPage to be
            // set when the popup is constructed.
            StackLayout stackPopUpLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(Application.Current.MainPage.Width / 10, 0),
                Padding = new Thickness(15, 10)
            };

            // A tap anywhere on the white card closes the popup. Any exception from PopPopupAsync
            // is caught and logged, so it never escapes the async command.
            stackPopUpLayout.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    try
                    {
                        await Navigation.PopPopupAsync();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("SelviRioPopUp SelviRioPopUp() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                    return;
                })
            });

            StackLayout stackDataLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            // The caption comes from the localized resources, and a colon is appended to it.
            Label describeLabel = new Label
            {
                Text = TextResources.TotalPoin + ":",
                FontSize = 16,
                FontAttributes = FontAttributes.Bold
            };

            // The total is shown exactly as the response gives it, whatever the error code is. It
            // is empty only when the response itself is null.
            Frame totalPoinLayout = new Frame
            {
                Content = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = selvirio != null ? selvirio.StotalPoin : ""
                },
                CornerRadius = 3,
                Padding = new Thickness(10, 5, 10, 5),
                BackgroundColor = Color.FromHex("#D6DE23")
            };

            // Draws a thin rule that separates the total section above from the monster grid
            // below.
            BoxView lineBox = new BoxView
            {
                HeightRequest = 0.5,
                Color = Constant.DARK_LINE_COLOR,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 10, 0, 10)
            };

            stackDataLayout.Children.Add(describeLabel);
            stackDataLayout.Children.Add(totalPoinLayout);

            // Two star rows and two star columns of weight 1 each give every tile an equal half of
            // the grid's width and height.
            Grid gridPopup = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            gridPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            gridPopup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridPopup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Bray tile: a bold name label sits on top, with an inner grid beneath it that holds
            // the icon and the point badge.
            StackLayout lytBray = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lytBray.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Bray",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            });

            // The negative column spacing pulls the badge column 15 units to the left, so the
            // badge overlaps the edge of the icon.
            Grid innerGridBray = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnSpacing = -15
            };

            Image imgBray = new Image
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "ic_bray",
                Aspect = Aspect.AspectFit
            };

            // The rounded green image is the badge background. It shares a grid cell with the
            // point label.
            Image imgGreen = new Image
            {
                Source = "ic_rounded_green",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            Label percentage = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = bray
            };

            lytBray.Children.Add(innerGridBray);

            // The icon goes in column 0. The badge image and the label both go in cell (1,0), and
            // because the label is added last it is drawn on top of the badge.
            innerGridBray.Children.Add(imgBray, 0, 0);
            innerGridBray.Children.Add(imgGreen, 1, 0);
            innerGridBray.Children.Add(percentage, 1, 0);

            // Unyit tile, built the same way as the Bray tile but using its own icon and point
            // text.
            StackLayout lytUnyit = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lytUnyit.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Unyit",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            });

            Grid innnerGridUnyit = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnSpacing = -15
            };

            Image imgUnyit = new Image
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "ic_unyit",
                Aspect = Aspect.AspectFit
            };

            Image imgGreenUnyit = new Image
            {
                Source = "ic_rounded_green",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            Label percentageUnyit = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = unyit
            };

            lytUnyit.Children.Add(innnerGridUnyit);

            // Adding the label after the badge image keeps the point text drawn on top.
            innnerGridUnyit.Children.Add(imgUnyit, 0, 0);
            innnerGridUnyit.Children.Add(imgGreenUnyit, 1, 0);
            innnerGridUnyit.Children.Add(percentageUnyit, 1, 0);

            // Odut tile, with the same icon, badge and label structure as the other tiles.
            StackLayout lytOdut = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lytOdut.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Odut",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            });

            Grid innerGridOdut = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnSpacing = -15
            };

            Image imgOdut = new Image
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "ic_odut",
                Aspect = Aspect.AspectFit
            };

            Image imgGreenOdut = new Image
            {
                Source = "ic_rounded_green",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            Label percentageOdut = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = odut
            };

            lytOdut.Children.Add(innerGridOdut);

            // The icon takes column 0, and the badge and label stack together in column 1.
            innerGridOdut.Children.Add(imgOdut, 0, 0);
            innerGridOdut.Children.Add(imgGreenOdut, 1, 0);
            innerGridOdut.Children.Add(percentageOdut, 1, 0);

            // Emot tile, the last of the four, using the same layout.
            StackLayout lytEmot = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            lytEmot.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Emot",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            });

            Grid innerGridEmot = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnSpacing = -15
            };

            Image imgEmot = new Image
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = "ic_emot",
                Aspect = Aspect.AspectFit
            };

            Image imgGreenEmot = new Image
            {
                Source = "ic_rounded_green",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };

            Label percentageEmot = new Label
            {
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = emot
            };

            lytEmot.Children.Add(innerGridEmot);

            // The same order applies here: the badge image is added before the label so the text
            // stays visible on top of it.
            innerGridEmot.Children.Add(imgEmot, 0, 0);
            innerGridEmot.Children.Add(imgGreenEmot, 1, 0);
            innerGridEmot.Children.Add(percentageEmot, 1, 0);

            // Grid.Children.Add takes the column first and then the row. This places Bray
            // top-left, Unyit bottom-left, Odut top-right and Emot bottom-right.
            gridPopup.Children.Add(lytBray, 0, 0);
            gridPopup.Children.Add(lytUnyit, 0, 1);
            gridPopup.Children.Add(lytOdut, 1, 0);
            gridPopup.Children.Add(lytEmot, 1, 1);

            // Stacks the card from top to bottom: the total section, the separator, then the
            // monster grid.
            stackPopUpLayout.Children.Add(stackDataLayout);
            stackPopUpLayout.Children.Add(lineBox);
            stackPopUpLayout.Children.Add(gridPopup);

            // Setting Content makes the tappable card the popup's whole visible body.
            Content = stackPopUpLayout;
        }
    }
}
