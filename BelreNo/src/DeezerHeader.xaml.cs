/*
 * Header bar with Deezer login and logout buttons. Login pushes a product search page opened with
 * "Deezer" onto this view's navigation stack. Logout ends the Deezer session through the app
 * identity, then runs the optional LogoutAction callback. Each handler logs any exception rather
 * than letting it propagate.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeezerHeader : StackLayout
    {
        public Action LoginAction { get; set; }
        public Action LogoutAction { get; set; }

        public DeezerHeader()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because CheckSession sets the named XAML elements
            // that InitializeComponent creates.
            CheckSession();
        }


        void LoginDeezer_Clicked(object sender, EventArgs e)
        {
            try
            {

                Navigation.PushAsync(new ProductSearchPage("Deezer"));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductContentPage LoginDeezer_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void Logout_Clicked(object sender, EventArgs e)
        {
            try
            {
                App.Identity.DeezerLogout();
                // Runs only if DeezerLogout returned without throwing; when no callback is set,
                // nothing more happens.
                LogoutAction?.Invoke();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductContentPage Logout_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        public void CheckSession()
        {
            try
            {
                // Always resets to the logged-out look: logout hidden, login shown and labelled
                // "Login".
                logoutButton.IsVisible = false;
                loginButton.IsVisible = true;
                textLogin.Text = "Login";
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductContentPage Logout_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
