/*
 * The product sections of the dashboard: one titled row of product cards per subcategory.
 */
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Dashboard.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSectionView : StackLayout
    {
        public static readonly BindableProperty SubcategoriesProperty = BindableProperty.Create(nameof(Subcategories), typeof(IEnumerable), typeof(ProductSectionView), propertyChanged: (bindable, oldValue, newValue) =>
            BindableLayout.SetItemsSource(bindable, (IEnumerable)newValue));

        public IEnumerable Subcategories
        {
            get => (IEnumerable)GetValue(SubcategoriesProperty);
            set => SetValue(SubcategoriesProperty, value);
        }

        public ProductSectionView()
        {
            InitializeComponent();
        }
    }
}
