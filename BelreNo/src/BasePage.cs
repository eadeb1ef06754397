/*
 * Records each appearing page as App.CurrentPage and lets outside code run the appearing and
 * disappearing hooks directly.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class BasePage : ContentPage
    {
        public BasePage()
        {
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            App.CurrentPage = this;
        }

      
        public void SendAppearing()
        {
            // Runs the override, so App.CurrentPage is updated too.
            OnAppearing();
        }

        public void SendDisappearing()
        {
            OnDisappearing();
        }
    }
}
