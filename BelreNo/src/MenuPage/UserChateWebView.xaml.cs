/*
 * Loads a personalised chat page into a web view each time the page appears. LoadChatURL fetches
 * chat details from AccountService inside APIHelper.Execute and builds a URL from the response and
 * the signed-in identity. It stores that URL in App.UserChatURl, and GetChatUrl then points the
 * web view at it. Leaving the page blanks the web view.
 */
using System;
using System.Threading.Tasks;
using BelreNo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.MenuPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserChateWebView : ContentPage
    {
        public UserChateWebView(bool isBack)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
         
            if (isBack)
            {
                nav.SetBackIcon();

                nav.AdditionalBackAction = async () =>
                {
                    await App.Root.Detail.Navigation.PushAsync(new HomePage());

                };
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await APIHelper.Execute(
                      new Func<Task>(async () => await LoadChatURL())
            );
        }
        protected override void OnDisappearing()
        {
            // Setting about:blank unloads the chat page while it is hidden; the next OnAppearing
            // fetches and loads it again.
            this.storeWebView.Source = "about:blank";

            base.OnDisappearing();
        }

        private async Task LoadChatURL()
        {
            var res = await AccountService.GetChatDetails();

            // A URL is built only for a non-null response with Code 0; otherwise the web view
            // keeps whatever source it had.
            if (res != null && res.Code == 0)
            {
                var imageurl = res.profilePictureUrl;
                var currentLang = ((int)App.Identity.Language == (int)EnumLanguage.VI) ? "vn" : "en";
                // res.chatURL is followed directly by the number and then "&uname=", so it must
                // already end in an open query parameter. The name and picture values are escaped,
                // so a name "a b" becomes "a%20b", and null values become empty strings.
                App.UserChatURl = res.chatURL + App.Identity.Msisdn +
                "&uname=" + Uri.EscapeDataString(App.Identity.HomeProfile.profileName ?? string.Empty) +
                "&upicture=" + Uri.EscapeDataString(imageurl ?? string.Empty) +
                "&ulang=" + currentLang;
                 
                GetChatUrl();


            }
        }

        public void GetChatUrl()
        {

            try
            {
                this.act.IsRunning = true;
               
                // new Uri throws on a malformed string, and the catch then stops the spinner.
                this.storeWebView.Source = new Uri(App.UserChatURl);
                this.act.IsRunning = false;
            }
            catch (Exception ex)
            {
                this.act.IsRunning = false;
            }
        }
    }
}
