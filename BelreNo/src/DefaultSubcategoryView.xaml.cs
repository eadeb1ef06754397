/*
 * Shows a bound model's products as a horizontally scrolling row of ProductCardDefault cards. It
 * appends further pages when the user scrolls near the right end. Binding adds the model's cards
 * in Normal app mode. SubcategoryScrolled then drives LoadData, which requests page _currentPage
 * and appends the results. The _onProgress flag keeps scroll events from starting overlapping
 * requests.
 */
using BelreNo.Controls;
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultSubcategoryView : BaseSubcategoryView
    {
        public static readonly BindableProperty SubcategoryDataProperty =
            BindableProperty.Create(nameof(SubcategoryData), typeof(ProductContentPageViewModel), typeof(BaseSubcategoryView), null, BindingMode.OneWay, null, SubcategoryDataBinding);

        private static void SubcategoryDataBinding(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                if (bindable is DefaultSubcategoryView s)
                {
                    // Cards are appended without clearing productLayout first, so binding a second
                    // model adds to the cards already shown.
                    if (newValue is ProductContentPageViewModel str)
                    {
                        s.InitSubcategory(str, false);
                        if (str.ProductList != null && App.Identity.AppMode == Models.User.UserAppMode.Normal)
                        {
                            foreach (var data in str.ProductList)
                                s.productLayout.Children.Add(new ProductCardDefault(data, false));
                        }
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
        /// Starts at 2, so the first scroll-triggered load requests page 2. It advances only after
        /// a non-empty page.
        /// </summary>
        private int _currentPage = 2;
        private bool _onProgress;
        public DefaultSubcategoryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads when ScrollX comes within 30 units of the furthest scroll position. For example,
        /// with a content width of 1200 and a screen width of 400, loading starts once ScrollX
        /// passes 770. Repeated scroll events are absorbed by LoadData's busy and CanLoadMore
        /// checks.
        /// </summary>
        private void SubcategoryScrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var view = sender as BaseScrollView;
                if (e.ScrollX > (view.ContentSize.Width - nativeHelper.GetDisplayScreenWidth - 30))
                {
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }

        /// <summary>
        /// Appends run on the main thread because the result arrives in a task continuation. An
        /// empty or null page turns CanLoadMore off for good. Every outcome, including an
        /// unparsable CategoryID or a failed request, resets _onProgress so that later scrolls can
        /// retry.
        /// </summary>
        private void LoadData()
        {
            try
            {
                if (_onProgress || !CanLoadMore)
                    return;

                _onProgress = true;
                if (int.TryParse(SubcategoryData.CategoryID, out int id))
                    TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.ProductsPerSubCategory(id, _currentPage, false, false), result =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (result?.Any() == true)
                            {
                                foreach (var data in result)
                                {
                                    productLayout.Children.Add(new ProductCardDefault(new ProductViewModel(data, SubcategoryData.CategoryEnum), false));
                                }
                                _currentPage++;
                            }
                            else
                                CanLoadMore = false;

                            _onProgress = false;
                        }
                        catch (Exception ex)
                        {
                            _onProgress = false;
                            ex.ShowConsole();
                        }
                    });
                    }, false, false), _ =>
                    {
                        _onProgress = false;
                    });
                else
                    _onProgress = false;
            }
            catch (Exception ex)
            {
                _onProgress = false;
                ex.ShowConsole();
            }
        }

        /// <summary>
        /// When the "Renderer" property changes, the row scrolls back to its start without
        /// animation.
        /// </summary>
        private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName.Equals("Renderer"))
                {
                    scrollView.ScrollToAsync(0, 0, false);
                }
            }
            catch (Exception ex)
            {
                ex.ShowConsole();
            }
        }
    }
}
