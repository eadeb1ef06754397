/*
 * Provides page and view extension helpers for a spring-in scale animation and for popups shown
 * through Rg.Plugins.Popup: a reusable alert dialog, a token-expired popup and a loading overlay.
 * Each popup helper checks PopupNavigation.PopupStack first, so only one popup of a kind is
 * pushed, and catches and logs exceptions instead of throwing. The loading and alert popups are
 * static single instances reused across calls, so LoadingStartAsync and LoadingFinishAsync work as
 * a pair on the same LoadingPopup object.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using System.Linq;

namespace BelreNo
{
    public static class ViewHelpers
    {
        /// <summary>
        /// Scales from 0.1 up to 1.0 over 200 ms with SpringIn easing and runs once. It sets Scale
        /// to 1 when finished, so the view ends at full size.
        /// </summary>
        public static void SpringAnimate(this View control)
        {
            try
            {
                new Animation(x => control.Scale = x, 0.1, 1.0)
                    .Commit(control, "SpringAnimation", length: 200, easing: Easing.SpringIn, finished: (x, c) => control.Scale = 1, repeat: () => false);
            }
            catch (System.Exception error)
            {
                DebugHelper.WriteLine("SpringAnimate SpringAnimate() ===> " + error.Message + "\n" + error.StackTrace);
            }
        }      

        /// <summary>
        /// Shared instances: each call replaces the message on the same object rather than creating
        /// a new popup.
        /// </summary>
        static LoadingMessagePopup LoadingPopup = new LoadingMessagePopup("");
        static DialogAlertPopup DialogAlert = new DialogAlertPopup();

        public static async Task ShowDialog(this Page page, string message, System.Action onClose = null, bool isPermanent = false)
        {
            try
            {
                // If an alert is already showing, the new message is dropped, not queued; an empty
                // message also shows nothing.
                if (!PopupNavigation.PopupStack.Any(c => c is DialogAlertPopup))
                {
                    if (message.IsEmpty())
                    {
                        return;
                    }
                    DialogAlert.Set(message, onClose, isPermanent);
                    await page.Navigation.PushPopupAsync(DialogAlert);
                }
            }
            catch (System.Exception error)
            {
                DebugHelper.WriteLine("ViewHelper ShowDialog() ===> " + error.Message + "\n" + error.StackTrace, true);
            }
        }

        public static async Task showExpiredDialog(this Page page)
        {
            try
            {
                // Unlike the alert, a fresh TokenExpiredPopup is created each time, but only when
                // none is already on the stack.
                if (!PopupNavigation.PopupStack.Any(c => c is TokenExpiredPopup))
                {
                    await page.Navigation.PushPopupAsync(new TokenExpiredPopup());
                }
            }
            catch (System.Exception error)
            {
                DebugHelper.WriteLine("ViewHelper showExpiredDialog() ===> " + error.Message + "\n" + error.StackTrace, true);
            }
        }

        /// <summary>
        /// An async void wrapper: callers can't await it, so the popup may appear after the
        /// caller's next line runs, while LoadingStartAsync can be awaited.
        /// </summary>
        [System.Obsolete]
        public async static void LoadingStart(this Page page, string message)
        {
            await page.LoadingStartAsync(message);
        }

        public async static Task LoadingStartAsync(this Page page, string message)
        {
            try
            {
                // A null stack is treated as empty, and the 200 ms delay falls after the message
                // is set and before the push.
                if (PopupNavigation.PopupStack == null ||
                    !PopupNavigation.PopupStack.Any(c => c is LoadingMessagePopup))
                {
                    if (message.IsEmpty())
                    {
                        return;
                    }
                    LoadingPopup.SetMessage(message);
                    await Task.Delay(200);
                    await page.Navigation.PushPopupAsync(LoadingPopup);
                }
            }
            catch (System.Exception error)
            {
                DebugHelper.WriteLine("ViewHelper LoadingStartAsync() ===> " + error.Message + "\n" + error.StackTrace, true);
            }
        }

        /// <summary>
        /// The same fire-and-forget wrapper as LoadingStart, here around LoadingFinishAsync.
        /// </summary>
        [System.Obsolete]
        public async static void LoadingFinish(this Page page, System.Action afterClose = null)
        {
            await page.LoadingFinishAsync(afterClose);
        }

        public async static Task LoadingFinishAsync(this Page page, System.Action afterClose = null)
        {
            try
            {
                if (PopupNavigation.PopupStack != null)
                {
                    // Runs only when a loading or token-expired popup is present; otherwise
                    // afterClose is never called. After a 200 ms wait the stack is checked again,
                    // so the shared LoadingPopup is removed only if it is still there. afterClose
                    // still runs when only a TokenExpiredPopup was present, and that popup is left
                    // on screen.
                    if (PopupNavigation.PopupStack.Any(c => c is LoadingMessagePopup || c is TokenExpiredPopup))
                    {
                        await Task.Delay(200);
                        if (PopupNavigation.PopupStack.Contains(LoadingPopup))
                            await page.Navigation.RemovePopupPageAsync(LoadingPopup);
                        afterClose?.Invoke();
                    }
                }
            }
            catch (System.Exception error)
            {
                DebugHelper.WriteLine("ViewHelper LoadingFinishAsync() ===> " + error.Message + "\n" + error.StackTrace, true);
            }
        }
    }
}
