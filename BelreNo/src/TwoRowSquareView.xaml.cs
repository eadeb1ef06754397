/*
 * Shows up to eight products in a grid of two rows and four columns. Setting SubcategoryData
 * triggers a callback that resets the base subcategory state and rebuilds listItems from the view
 * model's ProductList. PopulateGridView then binds each item to the icon in the matching cell.
 * Both constructors run InitGridView after InitializeComponent, building the (row, column, icon)
 * table that GetProductIconView searches, so that table exists before any data is bound.
 */
using System.Collections.Generic;
using System.Linq;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoRowSquareView : BaseSubcategoryView
    {
        public static readonly BindableProperty SubcategoryDataProperty =
            BindableProperty.Create(nameof(SubcategoryData), typeof(ProductContentPageViewModel),
                typeof(SquareSubcategoryView),
                null,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    // Any exception raised while rebuilding is logged through
                    // MessageHelper.ShowConsole and not passed out of the property-changed
                    // callback.
                    try
                    {
                        if (bindable is TwoRowSquareView view)
                        {
                            // Values that are not a ProductContentPageViewModel become null here
                            // and leave the view unchanged.
                            var listItems = newValue as ProductContentPageViewModel;
                            if (listItems != null)
                            {
                                view.InitSubcategory(listItems, true);
                                view.HideTitleSubCategory = true;
                                view.HideMore = false;
                                // The list is cleared before refilling so items from an earlier
                                // SubcategoryData do not pile up. With a null ProductList the grid
                                // is not repopulated, and the icons keep whatever they showed
                                // before.
                                view.listItems.Clear();
                                if (listItems.ProductList != null)
                                {
                                    foreach (var item in listItems.ProductList)
                                    {
                                        view.AddView(item);
                                    }

                                    view.PopulateGridView();
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        MessageHelper.ShowConsole(ex, false);
                    }
                });

        private const int COLUMN_MAX = 4;
        private const int ROW_MAX = 2;
        private List<System.Tuple<int, int, ProductIcon>> listProductIcons;
        private readonly List<ProductViewModel> listItems = new List<ProductViewModel>();

        public TwoRowSquareView()
        {
            InitializeComponent();
            HideTitleSubCategory = true;
            HideMore = false;
            InitGridView();
        }

        public ProductContentPageViewModel SubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(SubcategoryDataProperty);
            set => SetValue(SubcategoryDataProperty, value);
        }

        private void AddView(ProductViewModel item)
        {
            listItems.Add(item);
        }

        /// <summary>
        /// Cells are filled row by row: item index n goes to row n / 4 and column n % 4, so index 5
        /// lands in row 1, column 1. Once items run out, the remaining cells are left untouched,
        /// and any items past the eighth are never shown.
        /// </summary>
        private void PopulateGridView()
        {
            var count = 0;
            for (var i = 0; i < ROW_MAX; i++)
            {
                for (var j = 0; j < COLUMN_MAX; j++)
                {
                    if (count >= listItems.Count)
                    {
                        return;
                    }

                    // A product id equal to "dummy", in any letter case, hides its cell instead of
                    // binding data to it.
                    if (listItems[count].Product.ProductId.ToLower().Equals("dummy"))
                    {
                        GetProductIconView(i, j).IsVisible = false;
                    }
                    else
                    {
                        // The total item count, dummy entries included, is passed to every icon.
                        GetProductIconView(i, j).ReinitProductIcon(listItems[count], listItems.Count);
                    }

                    count++;
                }
            }
        }

        public int ItemCount { get; set; }

        public TwoRowSquareView(int itemCount)
        {
            InitializeComponent();
            ItemCount = itemCount;
            HideTitleSubCategory = true;
            HideMore = false;
            InitGridView();

        }

        /// <summary>
        /// For each row, the number of children in that row is taken as the column count, and
        /// columns are looked up from 0 upward. SingleOrDefault yields null for an empty cell and
        /// throws if two children share a cell.
        /// </summary>
        private void InitGridView()
        {
            listProductIcons = new List<System.Tuple<int, int, ProductIcon>>();
            for (var i = 0; i < ROW_MAX; i++)
            {
                var list = gridProduct.Children.Where(child => Grid.GetRow(child) == i).ToList();
                for (var j = 0; j < list.Count; j++)
                {
                    var productIcon = (ProductIcon)gridProduct.Children.Where(child => Grid.GetRow(child) == i && Grid.GetColumn(child) == j).SingleOrDefault();
                    listProductIcons.Add(new System.Tuple<int, int, ProductIcon>(i, j, productIcon));
                }
            }
        }

        /// <summary>
        /// This is a linear search that returns null for a cell not in the table, and
        /// PopulateGridView dereferences the result without checking.
        /// </summary>
        private ProductIcon GetProductIconView(int row, int column)
        {
            foreach (var tuple in listProductIcons)
            {
                if (tuple.Item1 == row && tuple.Item2 == column)
                {
                    return tuple.Item3;
                }
            }
            return null;
        }
    }
}
