/*
 * A waiting popup over whatever page is showing. ShowLoading puts it up once (a second call while
 * it shows does nothing); without a message it says "please wait". HideLoading takes it down when
 * it is up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Localization;
using Rg.Plugins.Popup.Services;

namespace BelreNo.Helpers
{
    public static class LoadingHelper
    {
        static readonly LoadingMessagePopup LoadingPopup = new LoadingMessagePopup();

        public static async Task ShowLoading(string message = null)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(LoadingPopup))
                    return;
                LoadingPopup.SetMessage(StringHelpers.IsEmpty(message) ? TextResources.PleaseWait : message);
                await PopupNavigation.Instance.PushAsync(LoadingPopup);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public static async Task HideLoading()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(LoadingPopup))
                    await PopupNavigation.Instance.RemovePageAsync(LoadingPopup);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
