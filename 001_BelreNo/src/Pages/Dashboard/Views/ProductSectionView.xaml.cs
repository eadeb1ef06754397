/*
 * The home screen's product sections: per subcategory its name, a "see all" link and its products
 * in a horizontal row.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelreNo.Pages.Dashboard.Views
{
    public partial class ProductSectionView : StackLayout
    {
        public static readonly BindableProperty SubcategoriesProperty = BindableProperty.Create(nameof(Subcategories), typeof(IEnumerable), typeof(ProductSectionView));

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
