/*
 * Shows HTML terms text and enables the continue button only while the terms radio item is toggled
 * on, then opens the registration page with the given city list; the back button returns to the
 * main page.
 */
using BelreNo.Controls;
using BelreNo.EventArguments;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage.Frontliners
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerDisclaimer : ContentPage
    {
        #region Bool Variables

        private bool tncAccepted;

        #endregion

        #region other variables

        private List<string> kotaCity;

        #endregion

        public FrontlinerDisclaimer(string message, List<string> city)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            lblTnc.HtmlCode = message;
            kotaCity = city;
        }

        void RadioItemTapped(object sender, RadioItemChangedEventArgs e)
        {
            // Flips the flag on every tap without reading the event's state, and the button
            // follows the flag.
            tncAccepted = !tncAccepted;
            btnLanjut.IsEnabled = tncAccepted;
        }

        async void LanjutClicked(object sender, EventArgs e)
        {
            // A null city list becomes an empty list before it reaches the registration page.
            await NavigationService.PushPage(new FrontlinersRegister(kotaCity ?? new List<string>()));
        }

        protected override bool OnBackButtonPressed()
        {
            NavigationService.MainMasterDetail.BackToMainPage();
            // Returning true consumes the back press, so the default page pop does not also run.
            return true;
        }
    }
}
