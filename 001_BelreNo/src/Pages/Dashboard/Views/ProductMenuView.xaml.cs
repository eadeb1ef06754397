/*
 * A titled menu section of the home screen.
 */
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class ProductMenuView : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ProductMenuView));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ProductMenuView()
        {
            InitializeComponent();
        }
    }
}
