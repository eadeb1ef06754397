/*
 * Builds the contact-us side-menu page in code as a single-column grid in which three tappable
 * entries alternate with grey divider bars. GenerateMenu builds each entry and wires its tap to
 * one of the Action properties. Each action stores a URL in the shared App.ContactUrl and passes a
 * new StoreListWebView to NavigateTo. NavigateTo replaces the root page's detail with a navigation
 * page around that target and closes the side menu.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using BelreNo;
using BelreNo.Localization;




namespace BelreNo.MenuPage
{
    public class SidePage_ContactUs: ContentPage
    {
        public SidePage_ContactUs()
        {
            
            Title = TextResources.ContactUs;


            // Rows 0, 2 and 4 are star rows that hold the entries and split the height left after
            // Auto rows 1 and 3, which size to the 6-unit dividers. On a 600-unit page that gives
            // each entry (600 - 12) / 3 = 196 units; the 1 passed with GridUnitType.Auto has no
            // effect on sizing.
            var rowPricing = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }

                }
            };

            rowPricing.Children.Add(GenerateMenu("logo_01", TextResources.CallUs, CallUsAction), 0, 0);
            rowPricing.Children.Add(new BoxView
            {
                HeightRequest = 6,
                BackgroundColor = Color.FromHex("D3D3D3")
            }, 0, 1);

            rowPricing.Children.Add(GenerateMenu("logo_01", TextResources.ChatUs, ChatUsAction), 0, 2);
            rowPricing.Children.Add(new BoxView
            {
                HeightRequest = 6,
                BackgroundColor = Color.FromHex("D3D3D3")
            }, 0, 3);

            rowPricing.Children.Add(GenerateMenu("logo_01", TextResources.LeaveMessage, MessageUsAction), 0, 4);




            Content = rowPricing;
        }











        /// <summary>
        /// Each get returns a new lambda. The async lambda contains no await, so its body runs to
        /// completion as soon as it is invoked.
        /// </summary>
        private Action CallUsAction
        {
            get
            {
                return async () =>
                {
                    App.ContactUrl = "https://www.google.com/";
                    NavigateTo(new StoreListWebView());

                };
            }
        }


        /// <summary>
        /// Assigning Detail instead of pushing gives the target a fresh navigation stack. The cast
        /// requires Application.Current.MainPage to be a RootPage. If it is not, the
        /// InvalidCastException is caught and logged with its stack trace, and the menu stays open
        /// because IsPresented is only cleared after the swap succeeds.
        /// </summary>
        public void NavigateTo(Page target)
        {
            try
            {
                ((RootPage)Application.Current.MainPage).Detail =
                   new BaseNavigationPage(target);
                App.Root.IsPresented = false;
            }
            catch (System.Exception ex)
            {
                DebugHelper.WriteLine("SideMenuPageNavigateTo() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }


        private Action ChatUsAction
        {
            get
            {
                return () =>
                {
                    App.ContactUrl = "https://www.google.com/";
                    NavigateTo(new StoreListWebView());
                };
            }
        }


        private Action MessageUsAction
        {
            get
            {
                return () =>
                {
                    App.ContactUrl = "https://www.google.com/";
                    NavigateTo(new StoreListWebView());
                };
            }
        }


        /// <summary>
        /// Each entry is a horizontal stack of a 70-unit icon and a label, padded 30 units on the
        /// left and right and spaced 30 units apart.
        /// </summary>
        private StackLayout GenerateMenu(string icon, string text, Action clickAction)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(30, 0),
                Spacing = 30
            };

            // The image and the label are InputTransparent, so touches on them fall through to the
            // stack, whose tap recognizer runs the action.
            stack.Children.Add(new Image
            {
                WidthRequest = 70,
                HeightRequest = 70,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                InputTransparent = true,
                Source = icon
            });

            stack.Children.Add(new Label
            {
                TextColor = Color.FromHex("#424242"),
                FontSize = 16,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                InputTransparent = true,
                Text = text
            });

            // The command's lambda only invokes clickAction, so a tap runs the action, and any
            // NavigateTo inside it, straight away.
            stack.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    clickAction.Invoke();

                })
            });

            return stack;
        }
    }
}
