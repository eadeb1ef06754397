/*
 * A bottom-sheet popup that shows a subscriber's account details: first login date, prepaid or
 * postpaid type, validity date, segmentation name and description, and the device's manufacturer
 * and model. The constructor fills the labels from the profile and tints a card with one of three
 * gradients chosen by segmentation title. Dragging down moves the sheet with the finger, and on
 * release it either slides away and removes itself through the navigation service or snaps back.
 * Tapping the pan container also dismisses it. Exceptions during setup, panning and hiding are
 * passed to Logger.SendExecption instead of propagating.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using BelreNo.Models.Account;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using DeviceInfo = Xamarin.Essentials.DeviceInfo;
using System.Windows.Input;
using BelreNo.Pages.Account.Popups;
using BelreNo.Utils.Helpers;
using Xamarin.Forms.PancakeView;
using GradientStop = Xamarin.Forms.PancakeView.GradientStop;
using GradientStopCollection = Xamarin.Forms.PancakeView.GradientStopCollection;

namespace BelreNo.Pages.Account.Popups

{
    public partial class DetailActiveNumberPopup : PopupPage
    {
        /// <summary>
        /// Card gradient for a "silver" title in any letter case; each palette spans offsets 0.1 to
        /// 1.0.
        /// </summary>
        private readonly GradientStopCollection SilverBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#5E5C5B"), Offset = 0.1f },
            new GradientStop { Color = Color.FromHex("#897F79"), Offset = 0.5f },
            new GradientStop { Color = Color.FromHex("#B9A798"), Offset = 1.0f },
        };

        private readonly GradientStopCollection GoldBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#C28F31"), Offset = 0.1f },
            new GradientStop { Color = Color.FromHex("#C28C35"), Offset = 0.5f },
            new GradientStop { Color = Color.FromHex("#CB9139"), Offset = 1.0f },
        };

        private readonly GradientStopCollection PlatinumBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#0C0808"), Offset = 0.1f },
            new GradientStop { Color = Color.FromHex("#30221E"), Offset = 0.5f },
            new GradientStop { Color = Color.FromHex("#5E4631"), Offset = 1.0f },
        };

        /// <summary>
        /// Each read of this property builds a new Command that calls Hide.
        /// </summary>
        public ICommand CloseCommand => new Command(Hide);
        public DetailActiveNumberPopup(Models.Account.UserProfile profile)
        {
            try
            {
                InitializeComponent();
                // A null first login date is shown as "-".
                labelFirstLogin.Text = profile.FirstLoginDate ?? "-";
                // Any value other than exactly "Prepaid", including null or different casing,
                // shows the postpaid text.
                labelSubscriberType.Text = profile.SubscriberType == "Prepaid" ? BelreNo.Localization.TextResources.Prepaid : BelreNo.Localization.TextResources.Postpaid;
                labelValidityDate.Text = profile.ValidityDate;
                labelCustomerSegmentation.Text = profile.CustomerSegmentation?.SegmentationName;
                labelDeviceType.Text = $"{DeviceInfo.Manufacturer} {DeviceInfo.Model}";
                labelDescription.Text = profile.CustomerSegmentation?.Description;
                // With no segmentation the null-conditional yields null, which ?? turns into true,
                // so the card is hidden; it shows only when a description exists and is not empty.
                layoutCard.IsVisible = !(profile.CustomerSegmentation?.Description.IsEmpty() ?? true);
                // The title is lowercased so "Gold" and "GOLD" both match; a null or unrecognised
                // title leaves the card's current gradient untouched.
                switch (profile.CustomerSegmentation?.Title?.ToLower())
                {
                    case "silver":
                        layoutCard.BackgroundGradientStops = SilverBackgroundColors;
                        break;
                    case "gold":
                        layoutCard.BackgroundGradientStops = GoldBackgroundColors;
                        break;
                    case "platinum":
                        layoutCard.BackgroundGradientStops = PlatinumBackgroundColors;
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }


        void OnPanContainerUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Running:
                        // Only downward drags move the sheet, so upward movement never lifts it
                        // above its resting place.
                        if (e.TotalY > 0)
                        {
                            layoutPopup.TranslationY = e.TotalY;
                        }
                        break;
                    case GestureStatus.Completed:
                        // Dismisses when dragged past half the sheet's height, e.g. a 600-unit
                        // sheet needs more than 300; otherwise it animates back to 0.
                        if (layoutPopup.TranslationY > layoutPopup.Height * 0.5)
                        {
                            Hide();
                        }
                        else
                        {
                            Show();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        void OnPanContainerTapped(object sender, System.EventArgs e)
        {
            Hide();
        }

        internal async void Hide()
        {
            try
            {
                // Guards against the named layout being missing, for example when
                // InitializeComponent threw in the constructor.
                if (layoutPopup == null) return;
                // Slides the sheet down by its full height and waits for the animation before the
                // popup is removed.
                await layoutPopup.TranslateTo(0, layoutPopup.Height);
                await BelreNo.Utils.NavigationService.RemovePopup(this);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex);
            }
        }

        internal void Show()
        {
            // Not awaited, so the snap-back animation keeps running after this method returns.
            layoutPopup.TranslateTo(0, 0);
        }
    }
}
