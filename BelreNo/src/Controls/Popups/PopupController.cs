/*
 * Opens a popup over the given page (or over the popup stack when there is no page). The caller
 * does not wait for it.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo.Controls.Popups
{
    public static class PopupController
    {
        public static async void ShowPopup(Page currentPage, PopupPage popup)
        {
            try
            {
                if (currentPage != null)
                    await currentPage.Navigation.PushPopupAsync(popup);
                else
                    await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
