/*
 * Exposes the commands of the customer-service entry screen. The chat and leave-message commands
 * open a web page when a URL is configured. If it is empty, or building the page throws, they fall
 * back to native pages. The two old commands push legacy pages directly. Each command property
 * returns a new Command on every read.
 */
using System.Windows.Input;
using BelreNo.Pages.CustomerServices;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.CustomerServices
{
    public class MainSydaRexPageViewModel
    {
        public ICommand ZenvezaChatOldCommand => new Command((obj) =>
        {
            NavigationService.PushPage(new SydaRexChatFormsPage());
        });

        public ICommand ZenvezaChatCommand => new Command(ZenvezaChatAction);

        void ZenvezaChatAction(object obj)
        {
            try
            {
                // The query string is appended with "?", so the configured base URL is expected to
                // carry no query of its own. The msisdn parameter is added only for an
                // authenticated identity.
                if (!StringHelpers.IsEmpty(App.ChatbotUrl))
                {
                    string url = App.ChatbotUrl + "?service=welratra";
                    string msisdn = "";
                    if (App.Identity.IsAuthenticated) msisdn = "&msisdn=" + App.Identity.Msisdn;
                    NavigationService.PushPage(new WebViewPage(url + msisdn, true));
                }
                else NavigationService.PushPage(new SydaRexPage());
            }
            catch (System.Exception e)
            {
                // Any failure, for example a null App.Identity, is logged and the native chat page
                // opens instead.
                MessageHelper.Console(e);
                NavigationService.PushPage(new SydaRexPage());
            }
        }

        public ICommand LeaveMessageCommand => new Command((obj) =>
        {
            try
            {
                if (!StringHelpers.IsEmpty(App.LeaveMessageUrl))
                {
                    string url = App.LeaveMessageUrl + "?service=welratra";
                    string msisdn = "";
                    if (App.Identity.IsAuthenticated) msisdn = "&msisdn=" + App.Identity.Msisdn;
                    url = url + msisdn;
                    // The language is sent as a code. Enum value 0 becomes "id" and every other
                    // value becomes "en".
                    var lang = (int)App.Identity.Language;
                    NavigationService.PushPage(new WebViewPage(url + "&lang=" + (lang == 0 ? "id" : "en"), true));
                }
                else NavigationService.PushPage(new SydaRexLeaveMessagePage());
            }
            catch (System.Exception e)
            {
                MessageHelper.Console(e);
                NavigationService.PushPage(new SydaRexLeaveMessagePage());
            }
        });

        public ICommand LeaveMessageOldCommand => new Command((obj) =>
        {
            NavigationService.PushPage(new LeaveMessagePage());
        });
    }
}
