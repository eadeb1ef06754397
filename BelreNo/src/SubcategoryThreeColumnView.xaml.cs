/*
 * Lays out a subcategory's products as square cards in a single grid row. When the bound view
 * model changes, the static change callback walks its product list and places one card per
 * product, moving one column right each time, so the XAML's three equal star columns hold the
 * first three cards.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Utils.Helpers;


namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubcategoryThreeColumnView : Grid
    {
        #region Binary Properties

        public ProductContentPageViewModel ProductSubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(ProductSubcategoryDataProperty);
            set => SetValue(ProductSubcategoryDataProperty, value);
        }

        /// <summary>
        /// This registers the change callback, which is the only place cards get built. Nothing is
        /// laid out until a value is assigned or bound, and a null or non-view-model value adds
        /// nothing.
        /// </summary>
        public static readonly BindableProperty ProductSubcategoryDataProperty =
            BindableProperty.Create("ProductSubcategoryData", typeof(ProductContentPageViewModel),
                typeof(SubcategoryThreeColumnView), null,
                BindingMode.TwoWay, null, ItemsSourcePropertyChangedDelegate);

        #endregion

        public SubcategoryThreeColumnView()
        {
            InitializeComponent();
        }

        private static void ItemsSourcePropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is SubcategoryThreeColumnView productSubcategoryView)
                {
                    for (var i = productSubcategoryView.Children.Count - 1; i >= 0; i--)
                        if (productSubcategoryView.Children[i] is ProductCardSquare)
                            productSubcategoryView.Children.RemoveAt(i);

                    if (newValue is ProductContentPageViewModel productSubcategoryData)
                    {
                        // Column index for the next card: products 0, 1 and 2 land in columns 0, 1
                        // and 2 of row 0.
                        var val = 0;
                        if (productSubcategoryData.ProductList != null)
                            foreach (var productData in productSubcategoryData.ProductList)
                            {
                                productSubcategoryView.Children.Add(
                                    new ProductCardSquare(productData, 3, true), val, 0);
                                val++;
                            }
                    }
                    

                }
            }
            catch (Exception ex)
            {
                // Exceptions raised while building cards go to MessageHelper.ShowConsole instead
                // of propagating out of the property change.
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
