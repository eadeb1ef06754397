/*
 * Builds a grid menu of CategoryBox tiles from the bound model's MenuCategory list whenever a
 * model with a non-null ProductList is bound. Row 0 holds the category name across all four
 * columns. Tiles fill rows from 1 onward, four per row, each with a height computed from the
 * native screen width. Each build replaces Content, so rebinding rebuilds the menu rather than
 * adding to it.
 */
using BelreNo.Controls;
using BelreNo.Models;
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo
{
    public class CategoryMenuSubcategory : ContentView
    {
        public static readonly BindableProperty SubcategoryDataProperty =
            BindableProperty.Create(nameof(SubcategoryData), typeof(ProductContentPageViewModel), typeof(CategoryMenuSubcategory), null, BindingMode.OneWay, null, SubcategoryDataBinding);

        private static void SubcategoryDataBinding(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is CategoryMenuSubcategory s)
                {
                    if (newValue is ProductContentPageViewModel str && str.ProductList != null)
                    {
                        s.GenerateCategoryMenu(str.MenuCategory);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        public ProductContentPageViewModel SubcategoryData
        {
            get { return (ProductContentPageViewModel)GetValue(SubcategoryDataProperty); }
            set { SetValue(SubcategoryDataProperty, value); }
        }

        /// <summary>
        /// Returns without touching Content or visibility when the list is null, so the previous
        /// menu stays on screen.
        /// </summary>
        private void GenerateCategoryMenu(List<CategoryModel> listCategory)
        {
            try
            {
                if (listCategory == null)
                    return;

                Grid categoryMenu = new Grid()
                {
                    BackgroundColor = Color.FromHex("#EDEDEF"),
                    Padding = new Thickness(10, 10),
                    ColumnSpacing = 10
                };
                categoryMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                categoryMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                categoryMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                categoryMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                categoryMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                categoryMenu.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lblCategoryName = new Label() { Text = SubcategoryData.CategoryName, FontSize = 12 };
                lblCategoryName.Style = (Style)Application.Current.Resources["DefaultLabel"];
                lblCategoryName.FontFamily = (OnPlatform<string>)Application.Current.Resources["FontFamilyBold"];
                var catName = lblCategoryName;
                // The name label is hidden when CategoryName is empty, so row 0 collapses under
                // its Auto height.
                catName.IsVisible = SubcategoryData != null ? !SubcategoryData.CategoryName.IsEmpty() : false;
                categoryMenu.Children.Add(catName, 0, 0);
                Grid.SetColumnSpan(catName, 4);
                // Tile height is the screen width minus 70 and 40, divided among four columns. For
                // example, a width of 400 gives (400 − 110) / 4 = 72.5.
                double cellWidth = ((Xamarin.Forms.DependencyService.Get<Interfaces.INativeHelper>(DependencyFetchTarget.GlobalInstance) as Interfaces.INativeHelper).GetDisplayScreenWidth - 70 - 40) / 4;
                var index = 1;
                var row = 1;
                foreach (var data in listCategory)
                {
                    // index runs 1 to 4 and maps to columns 0 to 3. When it reaches 5, the item
                    // moves to the next row at column 0. With 6 categories, items 1 to 4 fill row
                    // 1, and items 5 and 6 take columns 0 and 1 of row 2.
                    if (index % 5 == 0)
                    {
                        row++;
                        index = 1;
                    }
                    categoryMenu.Children.Add(new CategoryBox(data) { HeightRequest = cellWidth }, index - 1, row);
                    index++;
                }
                this.Content = categoryMenu;
                // An empty list still installs the name-only grid but hides the whole view.
                this.IsVisible = listCategory?.Any() == true;
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }
        }
}
