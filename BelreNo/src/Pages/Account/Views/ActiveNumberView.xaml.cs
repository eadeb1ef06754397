/*
 * Shows a card for the current line: the phone number, validity date, subscriber type and segment
 * title. Setting the bindable Profile fills the labels and picks a gradient background from the
 * segment title. Tapping the card opens a detail popup for the same profile. The view listens to
 * the shared localization manager through a weak reference, so the subscriber type label is
 * translated again when the language changes, without the manager keeping the view alive.
 */
using System;
using System.ComponentModel;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using GradientStop = Xamarin.Forms.PancakeView.GradientStop;
using GradientStopCollection = Xamarin.Forms.PancakeView.GradientStopCollection;

using BelreNo.Models.Account;
using BelreNo.Pages.Account.Popups;

using BelreNo.Utils;
using Xamarin.CommunityToolkit.Helpers;

namespace BelreNo.Pages.Account.Views
{
    public partial class ActiveNumberView : PancakeView
    {
        #region Properties

        /// <summary>
        /// The callback does nothing unless the new value is a non-null UserProfile, so setting
        /// Profile to null leaves the old label text and background in place.
        /// </summary>
        public static readonly BindableProperty ProfileProperty = BindableProperty.Create("Profile", typeof(Models.Account.UserProfile), typeof(ActiveNumberView), default(Models.Account.UserProfile),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is ActiveNumberView control && newValue is Models.Account.UserProfile profile)
                {
                    // The number comes from stored preferences, not from the profile being bound.
                    control.labelPhoneNumber.Text = AppPreferences.GetMsisdn();
                    control.labelValidity.Text    = $"{profile.ValidityDate:dd MMMM yyyy}";

                    // Only an exact "Prepaid" shows the prepaid text; any other value, including
                    // null or "prepaid", shows the postpaid text.
                    control.labelSubscriberType.Text = profile.SubscriberType == "Prepaid" ? TextResources.Prepaid : TextResources.Postpaid;

                    control.labelCustomerSegmentation.Text = profile.CustomerSegmentation?.Title;

                    // The title is lowercased before matching, so "Gold" becomes "gold" and
                    // selects the gold stops. A null or unknown title skips every case and keeps
                    // the current background.
                    switch (profile.CustomerSegmentation?.Title?.ToLower())
                    {
                        case "silver":
                            control.BackgroundGradientStops = control.SilverBackgroundColors;
                            break;
                        case "gold":
                            control.BackgroundGradientStops = control.GoldBackgroundColors;
                            break;
                        case "platinum":
                            control.BackgroundGradientStops = control.PlatinumBackgroundColors;
                            break;
                    }
                }
            }
        );

        public Models.Account.UserProfile Profile
        {
            get { return (Models.Account.UserProfile) GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }

        /// <summary>
        /// The three stop sets belong to each instance and are assigned by reference to
        /// BackgroundGradientStops when a segment matches.
        /// </summary>
        private readonly GradientStopCollection SilverBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#5E5C5B"), Offset = 0.1f},
            new GradientStop { Color = Color.FromHex("#897F79"), Offset = 0.5f},
            new GradientStop { Color = Color.FromHex("#B9A798"), Offset = 1.0f}
        };

        private readonly GradientStopCollection GoldBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#C28F31"), Offset = 0.1f},
            new GradientStop { Color = Color.FromHex("#C28C35"), Offset = 0.5f},
            new GradientStop { Color = Color.FromHex("#CB9139"), Offset = 1.0f}
        };

        private readonly GradientStopCollection PlatinumBackgroundColors = new GradientStopCollection
        {
            new GradientStop { Color = Color.FromHex("#0C0808"), Offset = 0.1f},
            new GradientStop { Color = Color.FromHex("#30221E"), Offset = 0.5f},
            new GradientStop { Color = Color.FromHex("#5E4631"), Offset = 1.0f}
        };

        #endregion
        
        #region Constructor

        public ActiveNumberView()
        {
            InitializeComponent();
            
            // The handler only updates labels, so it is subscribed after InitializeComponent has
            // created them.
            SubscribeToLocalization(this);
        }

        private static void SubscribeToLocalization(ActiveNumberView view)
        {
            // The static manager holds only the handler, so the view can still be collected. The
            // first event after collection removes the handler.
            var weakView = new WeakReference<ActiveNumberView>(view);
            // The variable is declared as null first so the lambda can refer to itself when it
            // unsubscribes.
            PropertyChangedEventHandler handler = null;
            handler = (sender, e) =>
            {
                if (weakView.TryGetTarget(out var target))
                    target.OnLocalizationPropertyChanged(sender, e);
                else
                    LocalizationResourceManager.Current.PropertyChanged -= handler;
            };
            LocalizationResourceManager.Current.PropertyChanged += handler;
        }

        #endregion

        #region Private method

        /// <summary>
        /// Only the subscriber type text is refreshed. If Profile is null, the postpaid text is
        /// shown.
        /// </summary>
        private void OnLocalizationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            labelSubscriberType.Text = Profile?.SubscriberType == "Prepaid" ? TextResources.Prepaid : TextResources.Postpaid;
        }
        
        #endregion

        #region Event handler

        private void OnActiveNumberTapped(object sender, EventArgs e)
        {
            // A tap before any profile is bound opens nothing.
            if(Profile == null) return;
            
            Utils.NavigationService.PushPopup(new DetailActiveNumberPopup(Profile));
        }
        
        #endregion
    }
}
