/*
 * Code-behind for the card details section: the balance row's Clicked event opens or closes the
 * detail panel below it, which starts hidden and gets its data from the BalanceDetail binding.
 */
using System;
using BelreNo.Controls;
using BelreNo.Pages.BasePages;
using BelreNo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Accounts.Views
{
	public partial class CardInfoView : BaseView
    {
        public CardInfoView()
        {
            InitializeComponent ();
        }

        void BalanceClicked(object sender, ClickedEventArgs e)
        {
            // With no detail data loaded, the panel is left as it is.
            if (mainBalanceExpandView.BalanceDetail == null)
            {
                return;
            }

            // Parameter must be a bool, and true asks to open the panel.
            if ((bool)e.Parameter)
            {
                if (App.Identity?.SubscriberType?.Equals("Prepaid") == true)
                {
                    mainBalanceExpandView.FadeTo(1, 250);
                    mainBalanceExpandView.TranslateTo(0, 0, 250);
                    mainBalanceExpandView.IsVisible = true;
                    return;
                }
            }

            // Every other case hides the panel, including a missing identity or subscriber type.
            mainBalanceExpandView.FadeTo(0, 250);
            mainBalanceExpandView.TranslateTo(0, -50, 250);
            mainBalanceExpandView.IsVisible = false;
        }
	}
}
