/*
 * Shows the subscriber's active packages in a card, or a centred message when there are none.
 * Assigning Packages hands the list to the card's bindable layout, which builds one row per item,
 * and switches which of card and message is shown; both share the same grid row. Tapping the
 * details link opens the details page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreNo.Pages.Account.ViewModels;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveSubscriptionView : Grid
    {
        public static readonly BindableProperty PackagesProperty =
            BindableProperty.Create(nameof(Packages),
                                    typeof(List<PackageInfoViewModel>),
                                    typeof(ActiveSubscriptionView),
                                    default(List<PackageInfoViewModel>),
                                    BindingMode.OneWay,
                                    propertyChanged: (bindable, oldValue, newValue) =>
                                    {
                                        // A null value fails this pattern match, so it leaves the
                                        // previous items and visibility as they were.
                                        if (bindable is ActiveSubscriptionView activeSubscriptionView && newValue is List<PackageInfoViewModel> packages)
                                        {
                                            BindableLayout.SetItemsSource(activeSubscriptionView.layoutPackages, packages);
                                            // An empty list hides the card and shows the message;
                                            // with two packages the card shows two rows and the
                                            // message is hidden.
                                            activeSubscriptionView.layoutCard.IsVisible = packages?.Any() ?? false;
                                            activeSubscriptionView.labelInfo.IsVisible = !activeSubscriptionView.layoutCard.IsVisible;
                                        }
                                    });

        public List<PackageInfoViewModel> Packages
        {
            get => (List<PackageInfoViewModel>)GetValue(PackagesProperty);
            set => SetValue(PackagesProperty, value);
        }

        public ActiveSubscriptionView()
        {
            InitializeComponent();
        }

        private void OnSeeDetailsTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new DetailActivePackagePage(), true);
        }

        private void BaseLabel_Clicked(object sender, EventArgs e)
        {
        }
    }
}
