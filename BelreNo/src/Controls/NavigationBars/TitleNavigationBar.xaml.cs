/*
 * Code-behind for a top bar grid whose three bindable properties push each new value straight into
 * named children of the layout: the title into the label, the theme into the label colour and both
 * icon tints, and the opacity into the background layer alone. The constructor keeps the inner
 * grid clear of the top safe area and decides once whether the notification badge shows. The two
 * tap handlers open either the notification page or a web view of the stored care URL through the
 * navigation service.
 */
using BelreNo.Pages;
using BelreNo.Pages.Account;
using BelreNo.Utils;
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.NavigationBars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitleNavigationBar : Grid
    {
        // Title
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleNavigationBar), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // A null title fails the pattern match, so the label keeps its previous text.
            if (bindable is TitleNavigationBar titleBarView && newValue is string text)
            {
                titleBarView.labelTitle.Text = text;
            }
        });
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        // IsLightTheme
        public static readonly BindableProperty IsLightThemeProperty = BindableProperty.Create(nameof(IsLightTheme), typeof(bool), typeof(TitleNavigationBar), true, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The callback runs only when the value changes, so until the property is first set
            // the label and icons keep the colours from the layout.
            if (bindable is TitleNavigationBar titleBarView && newValue is bool isLight)
            {
                // A light theme gives black text and icons, and a dark theme gives white.
                var tintColor = isLight ? titleBarView.IconLightColor : titleBarView.IconDarkColor;
                titleBarView.labelTitle.TextColor = tintColor;
                IconTintColorEffect.SetTintColor(titleBarView.imageCustomerService, tintColor);
                IconTintColorEffect.SetTintColor(titleBarView.imageNotification, tintColor);
            }
        });
        public bool IsLightTheme
        {
            get { return (bool)GetValue(IsLightThemeProperty); }
            set { SetValue(IsLightThemeProperty, value); }
        }
        readonly Color IconLightColor = Color.Black;
        readonly Color IconDarkColor = Color.White;

        // Opacity
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(TitleNavigationBar), 1d, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is TitleNavigationBar navigationBar && newValue is double opacity)
            {
                navigationBar.layoutBackground.Opacity = opacity;
            }
        });
        /// <summary>
        /// This property is declared on this class, so setting it through this type fades only the
        /// background layer, while the title and icons stay fully opaque.
        /// </summary>
        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public TitleNavigationBar()
        {
            InitializeComponent();

            // Layout Navigation
            SafeAreaEffect.SetSafeArea(layoutNavigation, new SafeArea(false, true, false, false));
            // Sign-in state is read only here, so signing in or out later does not show or hide an
            // existing bar's badge.
            layoutNotifcation.IsVisible = AppPreferences.IsAuthenticated();
        }

        void NotificationClicked(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new NotificationPage(), true);
        }
        void CustomerServiceClicked(object sender, EventArgs e)
        {
            var url = AppPreferences.GetSydaRexUrl();
            // The pattern match is false for null, so the tap does nothing when no URL is stored.
            if (url is string)
            {
                Utils.NavigationService.Push(new Pages.WebViewPage(url, "3Care"), true);
            }
        }
    }
}
