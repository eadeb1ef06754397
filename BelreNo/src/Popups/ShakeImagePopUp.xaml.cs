/*
 * A popup that shows one of two shake images, picked by the user's language. The parameterless
 * constructor only makes that choice. The list constructor also stores the tutorial data, binds
 * the page to itself, and makes the close button remove the popup. On disappearing, the page runs
 * an optional callback supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelreNo.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;

namespace BelreNo.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShakeImagePopUp : PopupPage, INotifyPropertyChanged
    {

        public List<ToturialData> ToturialDataSource { get; set; }
        /// <summary>
        /// Null when the caller passes no callback; otherwise it runs on every OnDisappearing.
        /// </summary>
        private Action _onDisappear;
        private int _position = 0;

        public ShakeImagePopUp()
        {
            InitializeComponent();
            // Both images are hidden first so that exactly one is visible after the check; any
            // language other than Vietnamese gets ShakeImagen.
            ShakeImagevn.IsVisible = false;
            ShakeImagen.IsVisible = false;
            if (App.Identity.Language == UserLanguage.Vietnamese)
            {
                ShakeImagevn.IsVisible = true;
            }
            else
            {
                ShakeImagen.IsVisible = true;
            }
        }

        public ShakeImagePopUp(List<ToturialData> toturialList, Action onDisappear = null)
        {

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _onDisappear = onDisappear;


            ToturialDataSource = toturialList;
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Removes this specific instance rather than whichever popup is on top.
            tapGestureRecognizer.Tapped += (s, e) => Navigation.RemovePopupPageAsync(this);
            RightCloseButton.GestureRecognizers.Add(tapGestureRecognizer);
            // Bindings on the page resolve against its own properties, such as ToturialDataSource.
            BindingContext = this;


            ShakeImagevn.IsVisible = false;
            ShakeImagen.IsVisible = false;
            if (App.Identity.Language == UserLanguage.Vietnamese)
            {
                ShakeImagevn.IsVisible = true;
            }
            else
            {
                ShakeImagen.IsVisible = true;
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == "Position")
            {


            }

        }

        public void UpdateCloseButton(int Position)
        {

        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null-conditional call lets a popup built without a callback close normally.
            _onDisappear?.Invoke();
        }

    }
}
