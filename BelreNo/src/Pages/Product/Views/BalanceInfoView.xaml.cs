/*
 * Shows a card with the subscriber's balance and an optional top-up link that is hidden until
 * ShowButton is set to true. Setting ShowButton goes through ValueProperty, whose change callback
 * shows or hides layoutButton. Both the label and the arrow in that layout run OnTopupClicked,
 * which either trims the navigation stack back to an open purchase page or pushes a new one.
 */
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Extensions;
using BelreNo.Models;
using BelreNo.Services;
using BelreNo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BalanceInfoView : BaseFrame
    {
        public bool ShowButton
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void OnTopupClicked(object sender, EventArgs e)
        {
            // An existing PurchaseBalancePage anywhere in the stack is reused rather than stacking
            // a second copy.
            if (Utils.NavigationService.GetNavigation().NavigationStack.Where(x =>
            {
                return x is PurchaseBalancePage;
            }).Any())
            {
                // Every page of any other type is collected, including pages below the purchase
                // page, so removing them leaves only purchase pages in the stack.
                var items = Utils.NavigationService.GetNavigation().NavigationStack.Where(x => x.GetType() != typeof(PurchaseBalancePage)).ToArray();

                Utils.NavigationService.Remove(items);
            }
            else
            {
                Utils.NavigationService.Push(new PurchaseBalancePage(), true);
            }
        }

        public BalanceInfoView()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(ShowButton), typeof(bool), typeof(BalanceInfoView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var self = bindable as BalanceInfoView;

                    // Callbacks for another bindable type or a non-bool value are ignored rather
                    // than throwing.
                    if (self != null && newValue is bool)
                    {
                        var model = (bool)newValue;

                        self.layoutButton.IsVisible = model;
                    }
                });
    }
}
