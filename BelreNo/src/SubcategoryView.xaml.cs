/*
 * Fills a grid row with a subcategory's products and picks the card type from the view model. When
 * the bound data changes, the change callback walks the product list once. In a banner subcategory
 * each product becomes a full-width card spanning all three XAML columns: a BannerCard or a
 * ProductBreakerCard, chosen by the product's own flag. Otherwise each product becomes a
 * ProductCardDefault in its own column. Every card goes in row 0, and the column index advances
 * once per product.
 */
using System;
using Xamarin.Forms;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public partial class SubcategoryView : Grid
    {
        #region Binary Properties

        public ProductContentPageViewModel ProductSubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(ProductSubcategoryDataProperty);
            set => SetValue(ProductSubcategoryDataProperty, value);
        }

        public static readonly BindableProperty ProductSubcategoryDataProperty =
            BindableProperty.Create("ProductSubcategoryData", typeof(ProductContentPageViewModel),
                typeof(SubcategoryView), null,
                BindingMode.TwoWay, null, ItemsSourcePropertyChangedDelegate);

        #endregion

        public SubcategoryView()
        {
            InitializeComponent();
        }

        private static void ItemsSourcePropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is SubcategoryView productSubcategoryView)
                {
                    productSubcategoryView.Children.Clear();
                    if (newValue is ProductContentPageViewModel productSubcategoryData)
                    {
                        var val = 0;
                        if (productSubcategoryData.ProductList != null)
                            foreach (var productData in productSubcategoryData.ProductList)
                            {
                                // The subcategory-level IsBanner flag decides the card kind for
                                // every product in the list, while IsBannerSubcategory on each
                                // product picks between the two banner types.
                                if (productSubcategoryData.IsBanner)
                                {
                                    View productBanner = null;
                                    if (productData.IsBannerSubcategory)
                                    {
                                        productBanner =
                                            new BannerCard(productData, productData.IsBannerSubcategory);
                                        productSubcategoryView.Children.Add(productBanner, val, 0);
                                    }
                                    else
                                    {
                                        productBanner = new ProductBreakerCard(productData);
                                        productSubcategoryView.Children.Add(productBanner, val, 0);
                                    }

                                    // The span is set after Add because this Add overload takes
                                    // only a column and a row. Both branches assign productBanner,
                                    // so it is never null here. A span of 3 matches the three star
                                    // columns in the XAML.
                                    productBanner.SetValue(Grid.ColumnSpanProperty, 3);
                                }
                                else
                                {
                                    productSubcategoryView.Children.Add(new ProductCardDefault(productData), val, 0);
                                }

                                // This runs for banners and default cards alike, so each card's
                                // starting column is its position in the list.
                                val++;
                            }
                    }
                    

                }
            }
            catch (Exception ex)
            {
                // Failures while building cards go to MessageHelper.ShowConsole rather than out of
                // the property change.
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
