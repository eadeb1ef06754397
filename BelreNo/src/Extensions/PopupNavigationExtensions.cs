using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;

namespace BelreNo.Extensions
{
    public static class PopupNavigationExtensions
    {
        /// <summary>
        /// Shows the popup on top of the popup stack; false when it could not be shown.
        /// </summary>
        public static async Task<bool> InsertAsync(this IPopupNavigation navigation, PopupPage page, bool animate = true)
        {
            try
            {
                await navigation.PushAsync(page, animate);
                return true;
            }
            catch (Exception e)
            {
                DebugHelper.WriteLineError(e, false);
                return false;
            }
        }
    }
}
