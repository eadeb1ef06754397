/*
 * Shows one legacy Product in the product lists, cards, banners and the detail page. Everything is
 * read from the Product and its Metadata when asked, so a Metadata replaced later shows at once.
 * The category decides the colours the callers pick (Movie is dark). DetailCommand opens the
 * product detail page; a true parameter opens it with the video playing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo
{
    public class ProductViewModel : BaseModel
    {
        private const double BANNER_RATIO = 0.467586206896552;
        private const double SUCCESS_POST_BANNER_RATIO = 0.3740689655172416;

        public Product Product { get; }
        public ProductCategoryEnum Category { get; }
        public bool IsFromMovie { get; }
        /// <summary>
        /// True for the items of the search results, which show movies on a white background.
        /// </summary>
        public bool CheckSearch { get; }

        public bool IsRFU { get; set; }
        public bool IsBannerSubcategory { get; set; }
        public string PlaceholderImage { get; set; }

        public ICommand DetailCommand { get; }
        public ICommand ProductButtonCommand => DetailCommand;

        public ProductViewModel(Product product) : this(product, ProductCategoryEnum.Home)
        {
        }

        public ProductViewModel(Product product, ProductCategoryEnum category)
        {
            Product = product;
            Category = category;
            DetailCommand = new Command(OpenDetail);
        }

        /// <summary>
        /// For the search results; isMovie is true for a product of category id 1.
        /// </summary>
        public ProductViewModel(Product product, bool isMovie) : this(product, isMovie ? ProductCategoryEnum.Movie : ProductCategoryEnum.Home)
        {
            CheckSearch = true;
        }

        public ProductViewModel(Product product, bool isMovie, bool isFromMovie) : this(product, isMovie ? ProductCategoryEnum.Movie : ProductCategoryEnum.Home)
        {
            IsFromMovie = isFromMovie;
        }

        public string Id => Product?.ProductId;
        public string Name => Product?.ProductName;
        public double ProductRating => Product?.ProductRating ?? 0;
        public string LabelDescription => Product?.LabelDescription;
        public string BodyDescription => Product?.ProductDescription;
        public string Price => Product?.ProductPrice;
        public bool HasProductPrice => !string.IsNullOrWhiteSpace(Price);
        public bool HasVideo => Product?.HasVideo ?? false;
        public bool IsLightVersion => Product?.isLightVersion ?? true;
        public bool IsTransferable => Product?.isTransferable == 1;

        /// <summary>
        /// The button text: the server's button label, else the price.
        /// </summary>
        public string ButtonDisplay => !string.IsNullOrWhiteSpace(Product?.ButtonBuy) ? Product.ButtonBuy : (Product?.ProductPrice ?? "-");
        public string ProductButton => ButtonDisplay;
        public string ProductButtonCard => ButtonDisplay;
        public bool HasButton => !string.IsNullOrWhiteSpace(Product?.ButtonBuy) || !string.IsNullOrWhiteSpace(Product?.ProductPrice);

        // Images are the URLs of the product metadata.
        public string IMG_BANNER => Product?.Metadata?.IMG_BANNER;
        public string ImageBanner => IMG_BANNER;
        public string IMG_PRODUCT_SQUARE => Product?.Metadata?.IMG_PRODUCT_SQUARE;
        public string IMG_PRODUCT_PORTRAIT => Product?.Metadata?.IMG_PRODUCT_PORTRAIT;
        public string IMG_BREAKER => Product?.Metadata?.IMG_BREAKER;
        public string IMG_RFU => Product?.Metadata?.IMG_RFU;
        public string VideoBanner => Product?.Metadata?.VID_BANNER;
        public string DefaultBannerImage => Constant.ImageBackgroundHorizontalBanner;

        // Article pages: the banner opens FlagUrl as FlagTypeBanner says; their subcategories take LayoutSubcategoryArticle.
        public int? FlagTypeBanner => Product?.FlagType;
        public string FlagUrl => Product?.FlagUrl;
        public bool IsSquarebanner => Product?.IsSquarebanner ?? false;
        public int LayoutSubcategoryArticle => Product?.LayoutSubcategoryArticle ?? 0;

        /// <summary>
        /// Square when the product has a square image, else portrait.
        /// </summary>
        public bool IsSquare => !string.IsNullOrEmpty(IMG_PRODUCT_SQUARE);

        /// <summary>
        /// Banner heights follow the width of the screen held upright.
        /// </summary>
        public double IMG_BANNER_HEIGHT => ScreenWidth * BANNER_RATIO;
        public double BannerHeight => IMG_BANNER_HEIGHT;
        public double SuccessPostBannerHeight => ScreenWidth * SUCCESS_POST_BANNER_RATIO;

        public bool IsYoutube => VideoBanner?.IndexOf("youtu", StringComparison.OrdinalIgnoreCase) >= 0;
        public string YoutubeVideoUrl => VideoBanner;
        public string YoutubeHtml => Product?.Youtube?.Html;

        public string ProductHowToHtml => $"<html><body>{Product?.ProductHowTo}</body></html>";

        /// <summary>
        /// Loads the up-sell products into Product.UpSell once.
        /// </summary>
        public async Task AddUpSell()
        {
            if (Product.CheckedUpSell)
                return;
            Product.UpSell = await ProductService.GetUpSell(Id) ?? new System.Collections.Generic.List<Product>();
            Product.CheckedUpSell = true;
        }

        private static double ScreenWidth => Math.Min(App.NativeHelper.GetDisplayScreenWidth, App.NativeHelper.GetDisplayScreenHeight);

        private async void OpenDetail(object isPlayVideo)
        {
            try
            {
                await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(this, isPlayVideo is bool play && play));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductViewModel DetailCommand ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }
    }
}
