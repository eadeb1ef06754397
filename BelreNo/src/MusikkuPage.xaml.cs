/*
 * Hosts the shared App.MusikkuPlayer view in musikkuLayout, binds a MusikkuViewModel over that
 * same player, and reloads the view model's data each time the page appears.
 */
using Xamarin.Forms;
using BelreNo.ViewModels;

namespace BelreNo
{
    public partial class MusikkuPage : ContentPage
    {
        public MusikkuPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Must follow InitializeComponent, which creates musikkuLayout from the XAML.
            musikkuLayout.Children.Add(App.MusikkuPlayer);

            this.BindingContext = new MusikkuViewModel(App.MusikkuPlayer);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (this.BindingContext as MusikkuViewModel).LoadData();
        }
    }
}
