using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.MenuPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class V2UWebView : ContentPage
	{
		public V2UWebView()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			v2uWebView.Source = App.V2UUrl;
		}
	}
}
