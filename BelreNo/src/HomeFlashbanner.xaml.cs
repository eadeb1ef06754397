/*
 * Banner view that shows App.mobiledatatag as its text and, when its reload control is tapped,
 * pushes a ReloadPage onto the current detail page's navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeFlashBanner :ContentView
    {
        public HomeFlashBanner()
        {
            InitializeComponent();

            internet.Text = App.mobiledatatag;
        }

        async void OnReloadTapped(object sender, System.EventArgs e)
        {
            try
            {
                // Assumes MainPage is a MasterDetailPage whose Detail is a NavigationPage;
                // otherwise a cast gives null and the resulting exception is only logged below.
                await ((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).CurrentPage.Navigation.PushAsync(new ReloadPage());
            }
            catch (System.Exception ex)
            {
                DebugHelper.WriteLine("HomeFlashBanner OnReloadTapped() Tapped" + " ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
    }
}
