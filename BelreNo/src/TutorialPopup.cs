/*
 * Popup that shows one image over a translucent black full-screen frame; tapping the image removes
 * the popup. An optional callback from the constructor runs when the popup disappears.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo
{
    public class TutorialPopup : PopupPage
    {
        Action _onDisappear = null;
        public TutorialPopup(string image, Action onDisappear = null)
        {
            try
            {
                _onDisappear = onDisappear;

                // Opacity 0.7 applies to the frame and all it contains, so the image is drawn
                // translucent too.
                var bgFrame = new Frame
                {
                    Padding = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Opacity = 0.7,
                    HasShadow = false,
                    CornerRadius = 0
                };

                var Icon = new Image
                {
                    Source = image,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Only a tap on the image removes the popup; navigation errors are just logged.
                Icon.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async obj =>{
                        try{
                            await Navigation.RemovePopupPageAsync(this);
                        }catch(Exception tapEx)
                        {
                            DebugHelper.WriteLine($"TutorialPopup TutorialPopup() Command ===> {tapEx.Message}\n{tapEx.StackTrace}");
                        }
                    }
                )});

                // Insets the image 10 units on the left and 5 on the right.
                var BlankFrame = new StackLayout
                {
                    Padding = new Thickness(10, 0, 5, 0),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                BlankFrame.Children.Add(Icon);

                bgFrame.Content = BlankFrame;

                Content = bgFrame;
            }
            catch(Exception ex)
            {
                
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs the caller's callback, if one was given.
            _onDisappear?.Invoke();
        }
    }
}
