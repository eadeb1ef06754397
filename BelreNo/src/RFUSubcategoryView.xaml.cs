/*
 * Shows a horizontally scrolling strip of product cards for one subcategory and fetches more pages
 * as the user nears the right edge. Setting SubcategoryData fills the strip from the view model's
 * ProductList. Scrolling near the end calls LoadData, which fetches the next page from the
 * recommended feed or by numeric category ID, then appends cards on the main thread. _currentPage,
 * _onProgress and the inherited CanLoadMore work together to keep one request outstanding at a
 * time and to stop paging after an empty page.
 */
using System;
using System.Linq;
using BelreNo.Models;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
  public partial class RFUSubcategoryView : BaseSubcategoryView
  {
    /// <summary>
    /// The change callback runs on every new value. Cards are built only when the new value is a
    /// ProductContentPageViewModel, so a null value leaves productLayout as it is. LayoutId == 2
    /// becomes the card's second constructor argument.
    /// </summary>
    public static readonly BindableProperty SubcategoryDataProperty
      = BindableProperty.Create(nameof(SubcategoryData), typeof(ProductContentPageViewModel),
        typeof(RFUSubcategoryView), null, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
          {
            try
            {
              if (bindable is RFUSubcategoryView webView)
              {
                if (newValue is ProductContentPageViewModel subcategory)
                {
                  webView.InitSubcategory(subcategory);
                  // InitSubcategory has already run, so a null ProductList or a non-Normal app
                  // mode only skips the initial cards.
                  if (subcategory.ProductList != null && App.Identity.AppMode == Models.User.UserAppMode.Normal)
                  {
                    foreach (ProductViewModel item in subcategory.ProductList)
                    {
                      webView.productLayout.Children.Add(new ProductCardRFU(item, subcategory.LayoutId == 2, false, subcategory.IsRfu));
                    }
                  }
                }
              }
            }
            catch(Exception ex)
            {
              // Exceptions raised while binding are logged to the console instead of reaching the
              // SubcategoryData setter.
              MessageHelper.ShowConsole(ex);
            }
          }
      );

    public ProductContentPageViewModel SubcategoryData
    {
      get { return ( ProductContentPageViewModel )GetValue(SubcategoryDataProperty); }
      set { SetValue(SubcategoryDataProperty, value); }
    }

    /// <summary>
    /// The first LoadData call asks for page 2, because the initial cards come from ProductList.
    /// The counter grows only after a non-empty page, so a failed request is retried with the same
    /// page number.
    /// </summary>
    private int _currentPage = 2;
    /// <summary>
    /// This is true while a request is outstanding. Every path that sets it must clear it again,
    /// including success, error, parse failure and exceptions, or paging stops for good.
    /// </summary>
    private bool _onProgress;

    public RFUSubcategoryView()
    {
      InitializeComponent();
    }

    private void LoadData()
    {
      try
      {
        if(_onProgress || !CanLoadMore)
          return;
        // The flag is set before the request starts, so scroll events that arrive during it return
        // at the guard above.
        _onProgress = true;
        if(SubcategoryData.IsRfu)
        {
          ProductService.Recommended(_currentPage)
                        .OnSuccess(obj =>
                                   {
                                     // Cards are added and the flag is cleared on the main thread.
                                     // The flag therefore stays set until the new cards are in the
                                     // layout.
                                     Device.BeginInvokeOnMainThread(() =>
                                                                    {
                                                                      try
                                                                      {
                                                                        if(obj?.Products?.Any() == true)
                                                                        {
                                                                          foreach (Product item in obj?.Products)
                                                                          {
                                                                            productLayout.Children.Add(new ProductCardRFU(new ProductViewModel(item, SubcategoryData.CategoryEnum){IsRFU = SubcategoryData.IsRfu}, SubcategoryData.LayoutId == 2, false, SubcategoryData.IsRfu));
                                                                          }
                                                                          _currentPage++;
                                                                        }
                                                                        else
                                                                        {
                                                                          // A null or empty product list means there are no
                                                                          // more pages, and later scrolls return at the guard.
                                                                          CanLoadMore = false;
                                                                        }
                                                                        _onProgress = false;
                                                                      }
                                                                      catch(Exception ex)
                                                                      {
                                                                        _onProgress = false;
                                                                        MessageHelper.ShowConsole(ex);
                                                                      }
                                                                    });
                                   }
                                  )
                        .OnError(obj =>
                                 {
                                   // After an error, CanLoadMore stays true and _currentPage is
                                   // unchanged, so the next scroll near the end asks for the same
                                   // page again.
                                   _onProgress = false;
                                 }
                                );
        }
        else
        {
          // If CategoryID is not numeric, no request is made. The flag is cleared and CanLoadMore
          // stays true, so each later scroll near the end tries the parse again.
          if(int.TryParse(SubcategoryData.CategoryID, out int categoryId))
          {
            ProductService.ProductsPerSubCategory(categoryId, _currentPage)
                          .OnSuccess(obj =>
                                     {
                                       Device.BeginInvokeOnMainThread(() =>
                                                                      {
                                                                        try
                                                                        {
                                                                          // This branch pages the same way as the recommended
                                                                          // branch but reads a product sequence directly
                                                                          // instead of a Products member.
                                                                          if(obj?.Any() == true)
                                                                          {
                                                                            foreach (var product in obj)
                                                                            {
                                                                              productLayout.Children.Add(new ProductCardRFU(new ProductViewModel(product, SubcategoryData.CategoryEnum){IsRFU = SubcategoryData.IsRfu}, SubcategoryData.LayoutId == 2, false, SubcategoryData.IsRfu));
                                                                            }
                                                                            _currentPage++;
                                                                          }
                                                                          else
                                                                          {
                                                                            CanLoadMore = false;
                                                                          }
                                                                          _onProgress = false;
                                                                        }
                                                                        catch(Exception ex)
                                                                        {
                                                                          _onProgress = false;
                                                                          MessageHelper.ShowConsole(ex);
                                                                        }
                                                                      });
                                     }
                                    )
                          .OnError(obj =>
                                   {
                                     _onProgress = false;
                                   }
                                  );
          }
          else
          {
            _onProgress = false;
          }
        }
      }
      catch(Exception ex)
      {
        _onProgress = false;
        MessageHelper.ShowConsole(ex);
      }
    }

    private void Handle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      try
      {
        // When the "Renderer" property changes, the strip jumps back to the start without
        // animation. The returned task is not awaited.
        if(e.PropertyName.Equals("Renderer"))
        {
          scrollView.ScrollToAsync(0, 0, false);
        }
      }
      catch(Exception ex)
      {
        MessageHelper.ShowConsole(ex);
      }
    }

    private void SubcategoryScrolled(object sender, ScrolledEventArgs e)
    {
      try
      {
        if(sender is BaseScrollView scrollView)
        {
          // The strip loads more once ScrollX passes the content width minus
          // nativeHelper.GetDisplayScreenWidth minus 30. For example, with a content width of 2000
          // and a value of 400, it loads when ScrollX exceeds 1570.
          if(e.ScrollX > (scrollView.ContentSize.Width - nativeHelper.GetDisplayScreenWidth - 30))
          {
            LoadData();
          }
        }
      }
      catch(Exception ex)
      {
        MessageHelper.ShowConsole(ex);
      }
    }
  }
}
