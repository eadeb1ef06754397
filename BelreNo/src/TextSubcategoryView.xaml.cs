/*
 * Shows a subcategory's products as a horizontally scrolling row of text entries. The XAML sets
 * the base view's MainView to a horizontal scroll view that wraps productLayout. When
 * SubcategoryData changes, the inline change callback first hands the data to InitSubcategory.
 * Then, only in normal user mode, it adds one ProductTextView per product to that layout.
 */
using System;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class TextSubcategoryView : BaseSubcategoryView
    { 
        #region Binary Properties

        public ProductContentPageViewModel SubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(SubcategoryDataProperty);
            set => SetValue(SubcategoryDataProperty, value);
        }

        public static readonly BindableProperty SubcategoryDataProperty =
            BindableProperty.Create("SubcategoryData", typeof(ProductContentPageViewModel),
                typeof(TextSubcategoryView), null,
                BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
                {
                    try
                    {
                        if (bindable is TextSubcategoryView productSubcategoryView)
                        {
                            if (newValue is ProductContentPageViewModel productSubcategoryData)
                            {
                                // This runs before the null-list and mode checks, so it is called
                                // for every new view model even when no entries are added.
                                productSubcategoryView.InitSubcategory(productSubcategoryData);

                                if (productSubcategoryData.ProductList != null)
                                    if (App.Identity.AppMode == Models.User.UserAppMode.Normal)
                                    {
                                        foreach (var productData in productSubcategoryData.ProductList)
                                        {
                                            productSubcategoryView.productLayout.Children.Add(
                                                new ProductTextView(productData));
                                        }
                                    }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions raised while building entries are passed to
                        // MessageHelper.ShowConsole instead of propagating out of the property
                        // change.
                        MessageHelper.ShowConsole(ex);
                    }
                });

        #endregion

        public TextSubcategoryView()
        {
            InitializeComponent();
        }
    }
}
