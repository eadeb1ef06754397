/*
 * Gives pop-up pages one of two entry styles: a fade with a light tint that keeps the page it was
 * opened over, or a slide-and-scale with a denser tint. Loading support expects Content to be a
 * Frame, or a ScrollView holding a Frame. StartLoading stores that frame's inner view in _tempView
 * and shows a spinner of the same height in its place. StopLoading puts the stored view back, so
 * the two calls must be paired, start before stop. Each method catches and logs its own exceptions
 * instead of throwing them to the caller.
 */
using System;
using System.Windows.Input;
using BelreNo.Localization;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public class BasePopup : PopupPage
    {
        /// <summary>
        /// Set only by the constructor that takes a page; the parameterless constructor leaves it
        /// null.
        /// </summary>
        public Page _currentPage;
        /// <summary>
        /// Holds the frame's real content while the spinner is shown and is the only reference to
        /// it, so calling StartLoading twice before StopLoading would store the spinner here
        /// instead.
        /// </summary>
        public View _tempView;
        /// <summary>
        /// Each read builds a new Command, whose action starts removing this page from the pop-up
        /// stack without awaiting the returned task.
        /// </summary>
        public ICommand CloseCommand => new Command(() => { Navigation.RemovePopupPageAsync(this); });
        public View _mainContent;

        public BasePopup(Page currentPage)
        {
            try
            {
                Animation = new FadeAnimation
                {
                    HasBackgroundAnimation = true,
                    DurationIn = 200,
                    DurationOut = 300,
                    EasingIn = Easing.SinIn,
                    EasingOut = Easing.SinOut
                };

                // Integer channels are divided by 255, so alpha 100 gives about 39% opacity over
                // the page beneath.
                BackgroundColor = Color.FromRgba(255, 255, 255, 100);

                _currentPage = currentPage;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"BasePopup BasePopup() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        public BasePopup()
        {
            try
            {
                // Enters from the right and leaves toward the bottom while shrinking to 80% size;
                // the background does not animate.
                Animation = new ScaleAnimation
                {
                    HasBackgroundAnimation = false,
                    PositionIn = MoveAnimationOptions.Right,
                    PositionOut = MoveAnimationOptions.Bottom,
                    ScaleIn = 1,
                    ScaleOut = 0.8,
                    DurationIn = 200,
                    DurationOut = 200,
                    EasingIn = Easing.SinIn,
                    EasingOut = Easing.SinOut
                };

                // Alpha 200 is about 78% opacity, a denser veil than the fading style uses.
                BackgroundColor = Color.FromRgba(255, 255, 255, 200);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"BasePopup BasePopup() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        public void StartLoading()
        {
            try
            {
                // Any layout other than these two makes the cast yield null; the exception is
                // caught and logged, and nothing is swapped.
                if (Content is Frame)
                {
                    // The spinner takes the height of the view it replaces, for example 320, so
                    // the frame keeps its size while loading.
                    _tempView = (Content as Frame).Content;
                    (Content as Frame).Content = LoadingView(_tempView.Height);
                }
                else
                {
                    _tempView = ((Content as ScrollView).Content as Frame).Content;
                    ((Content as ScrollView).Content as Frame).Content = LoadingView(_tempView.Height);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"{"BasePopup StartLoading() ===> "}{ex.Message}\n{ex.StackTrace}", true);
            }
        }

        public void StopLoading()
        {
            try
            {
                // Must take the same branch as StartLoading; if StartLoading never ran, _tempView
                // is null and the frame is left empty.
                if (Content is Frame)
                {
                    (Content as Frame).Content = _tempView;
                }
                else
                {
                    ((Content as ScrollView).Content as Frame).Content = _tempView;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"{"BasePopup StopLoading() ===> "}{ex.Message}\n{ex.StackTrace}", true);
            }
        }

        View LoadingView(double height)
        {
            try
            {
                // The outer stack only fixes the height; the inner stack centres the spinner above
                // the label.
                var stackcontainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = height
                };

                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var activityIndicator = new ActivityIndicator
                {
                    IsRunning = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Color = Color.Teal
                };

                var label = new Label
                {
                    Text = TextResources.PleaseWait,
                    TextColor = Color.FromHex("#59595C"),
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                stackLayout.Children.Add(activityIndicator);
                stackLayout.Children.Add(label);

                stackcontainer.Children.Add(stackLayout);

                return stackcontainer;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"{"BasePopup LoadingView() ===> "}{ex.Message}\n{ex.StackTrace}", true);
                // On failure, an empty layout is returned so the caller still has a non-null view
                // to put in the frame.
                return new StackLayout();
            }

        }
    }
}
