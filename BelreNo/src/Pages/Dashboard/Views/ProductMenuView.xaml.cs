/*
 * The help menu at the foot of the dashboard: its title and the way to contact customer service.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Dashboard.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductMenuView : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ProductMenuView), propertyChanged: (bindable, oldValue, newValue) =>
            ((ProductMenuView)bindable).labelTitle.Text = (string)newValue);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ProductMenuView()
        {
            InitializeComponent();
        }

        private void OnContactTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new CustomerServices.MainSydaRexPage(), true);
        }
    }
}
