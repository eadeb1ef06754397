/*
 * Hosts page content under two full-size overlays: a loading panel with a spinner and optional
 * message, and a tappable error panel. The error panel is added last and the loading panel second,
 * so each covers the children added before it. The loading panel starts visible, so content stays
 * covered until LoadingFinish runs, and LoadingStart clears any error before showing it again.
 * ShowError can store a retry action that a tap on the error panel runs after hiding the panel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelreNo
{
    public class ActivityLayout1 : AbsoluteLayout
    {
        private readonly StackLayout _mainContent;
        private readonly StackLayout _errorLayout;
        private readonly Label _errorLabel;
        private readonly StackLayout _indicatorLayout;
        private readonly Label _indicatorLabel;
        private readonly ActivityIndicator _indicator;

        /// <summary>
        /// Callers add their views here rather than to Children, which holds the three overlay
        /// panels.
        /// </summary>
        public IList<View> Content { get { return _mainContent.Children; } }
        /// <summary>
        /// Busy means the loading panel is visible, even while it is still fading in or out.
        /// </summary>
        public bool IsBusy { get { return _indicatorLayout.IsVisible; } }

        /// <summary>
        /// load start
        /// </summary>
        public async void LoadingStart()
        {
            if (_errorLayout.IsVisible) HideError(false);
            // Returning here keeps a second call from restarting the fade-in while the panel is
            // already shown.
            if (IsBusy) return;
            _indicatorLayout.IsVisible = true;
            // Opacity is left at 0 by the previous LoadingFinish, so the panel must fade back to 1
            // to be seen.
            await _indicatorLayout.FadeTo(1, 250);
        }

        /// <summary>
        /// load end
        /// </summary>
        /// <param name="delay"></param>
        public async void LoadingFinish(int delay = 1000, Action additionAction = null)
        {
            // The busy check runs before the delay, so a LoadingStart during the wait does not
            // stop the later hide.
            if (!IsBusy) return;
            // With the default 1000 ms, the spinner stays up one second before its 250 ms fade-out
            // starts.
            await Task.Delay(delay);
            Device.BeginInvokeOnMainThread(async () => {
                await _indicatorLayout.FadeTo(0, 250);
                _indicatorLayout.IsVisible = false;
                additionAction?.Invoke();
            });
        }

        /// <summary>
        /// Set Text for Loading Page
        /// </summary>
        /// <param name="message"></param>
        public void SetLoadingMessage(string message)
        {
            Device.BeginInvokeOnMainThread(() => {
                // A null, empty or whitespace message hides the label, leaving only the spinner
                // centred.
                _indicatorLabel.IsVisible = !string.IsNullOrWhiteSpace(message);
                _indicatorLabel.Text = message;
            });
        }

        public Action ErrorCallback { get; set; }

        /// <param name="message"></param>
        /// <param name="animate"></param>
        /// <param name="callback"></param>
        /// <param name="additionAction"></param>
        public void ShowError(string message, bool animate = false, Action callback = null, Action additionAction = null)
        {
            Device.BeginInvokeOnMainThread(async () => {
                _errorLabel.Text = message;
                _errorLayout.IsVisible = true;
                if (animate) await _errorLayout.FadeTo(1, 250);
                additionAction?.Invoke();
                // A null callback keeps any callback stored earlier, so a tap still runs that
                // older action.
                if (callback != null) ErrorCallback = callback;
            });
        }

        /// <param name="animate"></param>
        public async void HideError(bool animate = false)
        {
            if (!_errorLayout.IsVisible) return;
            if (animate)
            {
                // With animation the error stays fully shown for one second before its 250 ms
                // fade-out.
                await Task.Delay(1000);
                await _errorLayout.FadeTo(0, 250);
            }
            _errorLayout.IsVisible = false;
        }

        public void SetDark()
        {
            Device.BeginInvokeOnMainThread(() => {
                // The error panel is not recoloured and stays white.
                _mainContent.BackgroundColor = _indicatorLayout.BackgroundColor = Constant.COLOR_DARK_PRIMARY;
            });
        }

        public ActivityLayout1()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            _mainContent = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(_mainContent, AbsoluteLayoutFlags.All);
            // Proportional bounds (0,0,1,1) with all flags stretch the panel over the whole
            // layout.
            AbsoluteLayout.SetLayoutBounds(_mainContent, new Rectangle(0, 0, 1, 1));

            _indicatorLayout = new StackLayout
            {
                IsVisible = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 0),
                Spacing = 0
            };
            _indicator = new ActivityIndicator
            {
                IsVisible = true,
                IsRunning = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            _indicatorLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center                
            };
            _indicatorLayout.Children.Add(new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { _indicator, _indicatorLabel }
            });
            AbsoluteLayout.SetLayoutFlags(_indicatorLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_indicatorLayout, new Rectangle(0, 0, 1, 1));

            _errorLayout = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 0)
            };
            _errorLayout.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => {
                    // Without a stored callback a tap does nothing and the error stays on screen.
                    if (ErrorCallback != null)
                    {
                        HideError(false);
                        // ErrorCallback is not cleared, so later taps on a shown error run the
                        // same action again.
                        ErrorCallback.Invoke();
                    }
                })
            });
            _errorLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            _errorLayout.Children.Add(_errorLabel);
            AbsoluteLayout.SetLayoutFlags(_errorLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(_errorLayout, new Rectangle(0, 0, 1, 1));

            // The order of these three adds sets the stacking, with the error panel drawn on top.
            Children.Add(_mainContent);
            Children.Add(_indicatorLayout);
            Children.Add(_errorLayout);
        }
    }
}
