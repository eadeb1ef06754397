/*
 * Shows tutorial pages in a carousel whose position is two-way bound to Position, so each swipe
 * sets Position and raises a "Position" change. The OnPropertyChanged override then picks the
 * close icon for that page. Both icons share one tap handler that removes the popup, and
 * disappearing runs the optional callback.
 */
using BelreNo.Models;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewToturialPopUp : PopupPage
    {
        private Action _onDisappear;
        public List<ToturialData> ToturialDataSource { get; set; }

        int _position = 0;
        public int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
                OnPropertyChanged("Position");
            }
        }

        public NewToturialPopUp()
        {
            InitializeComponent();
        }

        public NewToturialPopUp(List<ToturialData> toturialList, Action onDisappear = null)
        {
            InitializeComponent();
            _onDisappear = onDisappear;
            ToturialDataSource = toturialList;
            // This runs before BindingContext is set, so the icon already matches page 0; index 0
            // is read, so the list needs at least one item.
            this.UpdateCloseButton(0);
            var TapGestureToClosePopUp = new TapGestureRecognizer();
            TapGestureToClosePopUp.Tapped += (s, e) =>
            {
                Navigation.RemovePopupPageAsync(this);
            };
            LeftCLoseButton.GestureRecognizers.Add(TapGestureToClosePopUp);
            RightCloseButton.GestureRecognizers.Add(TapGestureToClosePopUp);
            BindingContext = this;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Every property change on the page passes through here, and only a "Position" change
            // picks the icon again.
            if (propertyName == "Position")
            {
                UpdateCloseButton(Position);
            }
        }
        /// <summary>
        /// Hides both icons and then shows the one the page asks for. Right is checked last, so it
        /// wins when a page sets both, and with neither set both stay hidden.
        /// </summary>
        public void UpdateCloseButton(int Position)
        {
            LeftCLoseButton.IsVisible = false;
            RightCloseButton.IsVisible = false;
            if (ToturialDataSource[Position].Left)
            {
                LeftCLoseButton.IsVisible = true;
                RightCloseButton.IsVisible = false;
            }
            if (ToturialDataSource[Position].Right)
            {
                LeftCLoseButton.IsVisible = false;
                RightCloseButton.IsVisible = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs the caller's callback, if one was given, each time the popup leaves the screen.
            _onDisappear?.Invoke();
        }
    }
}
