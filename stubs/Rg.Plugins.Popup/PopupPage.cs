// Stands in for Rg.Plugins.Popup's PopupPage and PaddingSide: a page shown above the app's pages on the popup stack.
using System;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    [Flags]
    public enum PaddingSide
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public event EventHandler BackgroundClicked;

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public bool BackgroundInputTransparent { get; set; }
        public bool HasSystemPadding { get; set; }
        public PaddingSide SystemPaddingSides { get; set; } = PaddingSide.All;
        public BaseAnimation Animation { get; set; }

        // The back button reaches the top popup first: true keeps it, false lets it close.
        protected override bool OnBackButtonPressed() => false;

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // A tap on the dimmed background around the popup.
        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked())
                PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
