/*
 * Shows the terms from a URI, enables the continue button only after the radio item is accepted,
 * then opens registration with the city list and closes itself.
 */
using BelreNo.EventArguments;
using BelreNo.Pages.MenuPage;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class FrontlinerDisclaimer1 : Rg.Plugins.Popup.Pages.PopupPage
    {
        private bool tncAccepted = false;
        private List<string> kotaCity;

        public FrontlinerDisclaimer1(string message, List<string> city)
        {
            this.InitializeComponent();
            lblTnc.Uri = message;
            kotaCity = city;
        }

        void RadioItemTapped(object sender, RadioItemChangedEventArgs e)
        {
            // Flips on every tap without reading e, so the button follows the tap count.
            tncAccepted = !tncAccepted;
            btnLanjut.IsEnabled = tncAccepted;
        }

        async void LanjutClicked(object sender, EventArgs e)
        {
            // A null city list is passed on as an empty list.
            await NavigationService.PushPage(new FrontlinersRegister(kotaCity ?? new List<string>()));
            // The popup is closed only after registration is pushed.
            await NavigationService.PopPopupPage();
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
