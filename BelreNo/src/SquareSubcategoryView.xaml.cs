/*
 * Shows a subcategory's products as a horizontally scrolling row of square product cards, and
 * loads more pages as the user nears the end of the row. Setting SubcategoryData passes the view
 * model to InitSubcategory and adds a card for each item in its ProductList. Scrolling near the
 * right edge calls LoadData, which fetches the next page by category id and adds its cards on the
 * main thread. _onProgress, _currentPage and the inherited CanLoadMore together keep at most one
 * fetch in flight and stop fetching after an empty page.
 */
using System;
using System.Linq;
using BelreNo.Models.Product;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    public partial class SquareSubcategoryView : BaseSubcategoryView
    {
        /// <summary>
        /// True while a page request is outstanding. Every path out of LoadData resets it to false,
        /// including the failure continuation and both catch blocks; if one did not, no later page
        /// would ever load.
        /// </summary>
        private bool _onProgress;

        /// <summary>
        /// Setting SubcategoryData runs the callback below. Exceptions are only logged, so a setup
        /// that fails partway leaves the cards added up to that point.
        /// </summary>
        public static readonly BindableProperty SubcategoryDataProperty = BindableProperty.Create(
            propertyName: "SubcategoryData",
            returnType: typeof(ProductContentPageViewModel),
            declaringType: typeof(SquareSubcategoryView),
            defaultValue: null,
            BindingMode.OneWay,
            null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    var view = bindable as SquareSubcategoryView;
                    if (view != null)
                    {
                        // Null and values of other types are ignored and existing cards stay in
                        // place. The initial cards are added only when the app mode is Normal.
                        if (newValue is ProductContentPageViewModel label && label != null)
                        {
                            view.InitSubcategory(label);

                            if (label.ProductList != null && App.Identity.AppMode == Models.User.UserAppMode.Normal)
                            {
                                foreach (var productData in label.ProductList)
                                    view.AddView(productData);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageHelper.ShowConsole(ex);
                }
            });

        public int ItemCount { get; set; }

        public ProductContentPageViewModel SubcategoryData
        {
            get => (ProductContentPageViewModel)GetValue(SubcategoryDataProperty);
            set => SetValue(SubcategoryDataProperty, value);
        }

        /// <summary>
        /// Next page number to request. It starts at 2, so the first fetch triggered by scrolling
        /// asks for page 2 on top of the items that came with ProductList. It only grows after a
        /// non-empty page.
        /// </summary>
        private int _currentPage = 2;

        public SquareSubcategoryView()
        {
            InitializeComponent();
        }

        public SquareSubcategoryView(int itemCount)
        {
            InitializeComponent();
            ItemCount = itemCount;
        }

        private void LoadData()
        {
            try
            {
                // Stops overlapping requests from the many scroll events and stops fetching after
                // the last page.
                if (_onProgress || !CanLoadMore)
                    return;

                _onProgress = true;

                // A CategoryID that is not an integer makes no request and only clears the flag.
                if (int.TryParse(SubcategoryData.CategoryID, out int id))
                {
                    TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.ProductsPerSubCategory(id, _currentPage),
                            obj =>
                            {
                                // The continuation may not run on the UI thread, so cards are
                                // added to the layout inside BeginInvokeOnMainThread.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        // A null or empty page marks the end: CanLoadMore becomes
                                        // false, and the guard at the top then blocks all later
                                        // calls.
                                        if (obj?.Any() == true)
                                        {
                                            foreach (var item in obj)
                                            {
                                                AddView(new ProductViewModel(item));
                                            }

                                            _currentPage++;
                                        }
                                        else CanLoadMore = false;
                                        _onProgress = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        _onProgress = false;
                                        MessageHelper.ShowConsole(ex);
                                    }
                                });
                            }),
                        obj => { _onProgress = false; });
                }
                else
                    _onProgress = false;
            }
            catch (Exception ex)
            {
                _onProgress = false;
                MessageHelper.ShowConsole(ex);
            }
        }

        private void AddView(ProductViewModel item)
        {
            // LayoutId 4 or 6 sets the isLocationPage argument for every card this view builds,
            // both initial and paged.
            var isLocationPage = SubcategoryData.LayoutId == 4 || SubcategoryData.LayoutId == 6;
            productLayout.Children.Add(new ProductCardSquare(item, ItemCount, isLocationPage, true));
        }

        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // When the native renderer is set or replaced, the row goes back to its start.
                if (e.PropertyName.Equals("Renderer"))
                {
                    scrollView.ScrollToAsync(0, 0, false);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }

        void SubcategoryScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scroll = sender as BaseScrollView;

                // Fires within 30 units of the right end. With content 2000 wide on a 400-wide
                // screen, any ScrollX above 1570 calls LoadData, and the guards inside it absorb
                // the repeated calls.
                if (e.ScrollX > scroll.ContentSize.Width - nativeHelper.GetDisplayScreenWidth - 30)
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.ShowConsole(ex);
            }
        }
    }
}
