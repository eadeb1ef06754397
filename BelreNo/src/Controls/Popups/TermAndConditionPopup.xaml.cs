/*
 * Shows a title and an HTML-decoded description as a bottom sheet that the user can drag down or
 * tap to dismiss. When the constructor receives both callbacks, an agree button and a checkbox
 * appear. Agreeing runs the positive callback only while the box is checked, and it does not close
 * the popup. Every dismissal path (the close command, a tap, or a drag past half the height) goes
 * through Hide, which slides the sheet out, removes the popup and then runs the negative callback.
 */
using System;
using System.Net;
using System.Windows.Input;
using BelreNo.Controls.Bases;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LabelHtml.Forms.Plugin.Abstractions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.PancakeView;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermAndConditionPopup : PopupPage
    {
        Action positiveAction;
        Action negativeAction;

        public ICommand CloseCommand => new Command(Hide);

        public TermAndConditionPopup(string title, string description, Action positiveAction = null, Action negativeAction = null)
        {
            InitializeComponent();
            labelTitle.Text = title;

            var htmlLabel = new HtmlLabel()
            {
                Text = HtmlDecode(description),
                FontSize = 14,
                LineHeight = 1.3,
                LinkColor = (Color)Application.Current.Resources["ColorOrange"]
            };

            contentDescription.Content = htmlLabel;

            // Both callbacks must be supplied. If either is null, neither is kept and the agree
            // controls are hidden, so the popup is read-only and Hide invokes nothing.
            if (positiveAction != null && negativeAction != null)
            {
                this.positiveAction = positiveAction;
                this.negativeAction = negativeAction;
            }
            else
            {
                checkboxLayout.IsVisible = false;
                buttonEnter.IsVisible = false;
            }
        }

        void OnPanContainerUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Running:
                    // Only downward drags move the sheet; upward movement leaves it where it is.
                    if (e.TotalY > 0)
                        layoutPopup.TranslationY = e.TotalY;
                    break;
                case GestureStatus.Completed:
                    // With a 600-unit sheet, for example, a drag ending at 310 dismisses it and
                    // one ending at 290 snaps it back through Show.
                    if (layoutPopup.TranslationY > layoutPopup.Height * 0.5)
                        Hide();
                    else
                        Show();
                    break;
            }
        }

        void OnPanContainerTapped(object sender, EventArgs e)
        {
            Hide();
        }

        internal async void Hide()
        {
            await layoutPopup.TranslateTo(0, layoutPopup.Height, 250);
            
            await Utils.NavigationService.RemovePopup(this);

            // Runs only after the slide-out animation and the popup's removal have both completed.
            negativeAction?.Invoke();
        }

        internal void Show()
        {
            layoutPopup.TranslateTo(0, 0, 250);
        }

        string HtmlDecode(string value)
        {
            // Empty input gives an empty label text instead of being passed to the decoder.
            return StringHelper.IsEmpty(value)?"":WebUtility.HtmlDecode(value);
        }

        void OnAgreeClicked(object sender, EventArgs e)
        {
            if (!checkBoxView.IsChecked)
                return;

            positiveAction?.Invoke();
        }
    }
}
