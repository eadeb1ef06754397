/*
 * Shows a message as a popup that removes itself from the popup navigation stack about 4.5 seconds
 * after it is built.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Services;

namespace BelreNo.Controls.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToastPopup : PopupPage {
        public ToastPopup(string message) {
            InitializeComponent();
            this.labelMessage.Text = message;

            // The countdown starts at construction, not when the popup is pushed and shown.
            StartDismiss();
        }


        /// <summary>
        /// Being async void, the constructor continues without waiting for this delay and removal.
        /// </summary>
        private async void StartDismiss() {
            await Task.Delay(4500);
            // Any exception from removing the page is swallowed here and never reaches the caller.
            try {
                await PopupNavigation.Instance.RemovePageAsync(this);

            }
            catch { }
        }
    }
}
