using Xamarin.Forms;

namespace BelreNo.MenuPage
{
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
