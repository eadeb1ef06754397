/*
 * Shows a category view in a popup that the user can dismiss by tapping the backdrop, invoking
 * CloseCommand or dragging it downward. Pan gestures move the popup layout vertically. On release
 * the layout either slides off-screen and the page removes itself from navigation, or it slides
 * back to its resting position. Exceptions are logged, not rethrown.
 */
using System;

using System.Runtime.CompilerServices;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using System.Windows.Input;

namespace BelreNo.Pages.Product.Popups
{
    [XamlCompilation (XamlCompilationOptions.Compile)]

    public partial class CategoryMenuPopup : PopupPage
    {
        /// <summary>
        /// Each read builds a new command that calls Hide.
        /// </summary>
        public ICommand CloseCommand => new Xamarin.Forms.Command (Hide);
        public CategoryMenuPopup ()
        {
            InitializeComponent ();
            // Binding to the page itself exposes CloseCommand to its own bindings.
            BindingContext = this;
            categoryView.Load (true, true);
        }

        void OnPanContainerUpdated (object sender, PanUpdatedEventArgs e)
        {
            try {
                switch (e.StatusType) {
                    case GestureStatus.Running:
                        // Only downward drags move the layout; upward movement leaves the last
                        // offset unchanged.
                        if (e.TotalY > 0) {
                            layoutPopup.TranslationY = e.TotalY;
                        }
                        break;
                    case GestureStatus.Completed:
                        // With a layout height of 600, an offset of 350 dismisses the popup, while
                        // 250 slides it back to 0.
                        if (layoutPopup.TranslationY > layoutPopup.Height * 0.5) {
                            Hide ();
                        } else {
                            Show ();
                        }
                        break;
                }
            } catch (Exception ex) {
                Logger.SendExecption (ex);
            }
        }

        void OnPanContainerTapped (object sender, EventArgs e)
        {
            Hide ();
        }
        internal async void Hide ()
        {
            try {
                if (layoutPopup == null) {
                    return;
                }
                // Slides the layout down by its full height over 250 ms before the page is
                // removed.
                await layoutPopup.TranslateTo (0, layoutPopup.Height, 250);
                await Utils.NavigationService.RemovePopup (this);
            } catch (Exception ex) {
                Logger.SendExecption (ex);
            }
        }
        internal void Show ()
        {
            try {
                // Not awaited, so the slide-back animation runs without blocking the gesture
                // handler.
                layoutPopup.TranslateTo (0, 0, 250);
            } catch (Exception e) {
                Logger.SendExecption (e);
            }
        }

    }
}
