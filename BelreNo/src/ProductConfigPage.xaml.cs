/*
 * Shows one product: a banner carousel, a wishlist heart, a styled HTML article body, a star
 * rating and a stack of subcategory product views. The constructor wraps the product in a view
 * model and builds the banner list. It then checks the wishlist state and builds the article HTML,
 * which is pushed to viewArticle on Android right away and on iOS in OnAppearing. Last, it fetches
 * article details and adds one view per subcategory that has products. The wishListImage string is
 * the shared wishlist state read by WishListTapped and set by both wishlist methods, and nearly
 * every step logs exceptions instead of throwing.
 */
using BelreNo.Enums;
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductConfigPage : ContentPage
    {
        /// <summary>
        /// The view model built from the product passed to the constructor, read later for banners,
        /// the wishlist id, the rating popup and the subcategory layout id.
        /// </summary>
        private ProductViewModel _article;
        private ObservableCollection<ProductContentPageViewModel> _subcategoryList;

        /// <summary>
        /// The setter raises PropertyChanged so bindings refresh when the whole collection is
        /// replaced, not just when items change.
        /// </summary>
        public ObservableCollection<ProductContentPageViewModel> SubcategoryList
        {
            get { return _subcategoryList; }
            set
            {
                _subcategoryList = value;
                OnPropertyChanged(nameof(SubcategoryList));
            }
        }

        /// <summary>
        /// Backing field for BannerList, filled by GenerateBanner.
        /// </summary>
        public ObservableCollection<ProductViewModel> _bannerList;

        public ObservableCollection<ProductViewModel> BannerList
        {
            get { return _bannerList; }
            set { _bannerList = value; OnPropertyChanged(nameof(BannerList)); }
        }
        /// <summary>
        /// The full HTML document for the article body, built in the constructor and passed to
        /// viewArticle.Update by the platform-specific code paths.
        /// </summary>
        string articleBodyModified = "";
        /// <summary>
        /// Doubles as the wishlist state: "ic_love_empty" means not in the list and "ic_love" means
        /// in it. WishListTapped branches on this value, so it must always change together with
        /// btnWishlist.Source.
        /// </summary>
        string wishListImage = "ic_love_empty";
        public ProductConfigPage(Product article)
        {
            InitializeComponent();
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);

                // The back action pops this page from the navigation stack, and a failure is only
                // logged.
                nav.AdditionalBackAction = () =>
                {
                    try
                    {
                        Navigation.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                };

                // _article must be assigned before GenerateBanner and CheckWistlist run, since
                // both read it.
                _article = new ProductViewModel(article, ProductCategoryEnum.WelratraMarket);
                GenerateBanner();
                // CheckWistlist is async void and is not awaited, so the heart icon may switch to
                // filled after the constructor has returned.
                CheckWistlist();

                TitleLabel.Text = article.ArticleTitle;
                string fontColor = "#4a4a4a";
                string backGroundColor = "#00000000";
                // The inline CSS forces one font family and the text colour on every element, a
                // transparent body background, and borderless transparent buttons with their own
                // text colour.
                string styletag = "<style type=\"text/css\">@font-face {font-family: 'Helvetica' , 'Arial';src: url('HelveticaNeueLTCom-lt.ttf');}" +
                    "* {word-wrap: break-word;font-family: 'Helvetica' , 'Arial' !important;padding: 0;margin: 0;color:" + fontColor + " !important;}" +
                    "Button {font-family: 'Helvetica' , 'Arial' !important;background-color: Transparent;border: none;color: #00a8a5 !important;}" +
                    "Body {background-color: " + backGroundColor + " !important;border: none;font-family: 'Helvetica' , 'Arial' !important;}" +
                    "</style>";
                // The HTML document is built only when the article has a body. Otherwise
                // articleBodyModified keeps its initial value, which is still handed to
                // viewArticle.
                if (!article.ArticleBody.IsEmpty())
                {
                    // Entities are decoded first, so the link helpers below work on real
                    // characters and markup rather than escaped text.
                    string body = WebUtility.HtmlDecode(article.ArticleBody).Trim();

                    try
                    {
                        // On iOS only, bullet characters are replaced with hyphens before the HTML
                        // is built.
                        if (Device.iOS == Device.RuntimePlatform)
                        {
                            body = body.Replace("•", "-");
                        }
                        // The body is placed in a single paragraph after both StringHelpers link
                        // passes.
                        articleBodyModified =
                            $"<html><head>{styletag}</head><body><p>{StringHelpers.AddLinkToText(StringHelpers.ReplaceAllHyperLink(body))}</p></body></html>";
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLineError(ex);
                        // If either link helper throws, the decoded body is wrapped without any
                        // link processing, so the page still shows text.
                        articleBodyModified = $"<html><head>{styletag}</head><body><p>{body}</p></body></html>";
                    }
                }
                // Android gets the HTML once, here. iOS gets it in OnAppearing instead, so there
                // it is reloaded every time the page reappears.
                if (Device.RuntimePlatform == Device.Android)
                {
                    viewArticle.Update(articleBodyModified);
                }

                //update rating
                PRODUCT_RATING.Rating = (int)article.ProductRating;
                // The (int) casts truncate, so a rating of 4.5 from 12.7 users shows 4 stars and
                // the text "4.5 (12)".
                ratingNcount.Text = $"{article.ProductRating} ({(int)article.ProductRatingTotalUser})";

                PRODUCT_RATING.updateStarsDisplay();

                int articleId;
                // Subcategories load only when ProductId is numeric and SubMenuCategoryId is set.
                // Otherwise the section stays empty with no message.
                if (int.TryParse(article.ProductId, out articleId))
                {
                    if (article.SubMenuCategoryId != null)
                    {
                        // Errors from the detail request are swallowed by the empty OnError
                        // handler.
                        ProductService.GetArticleDetail(article.SubMenuCategoryId.Value, articleId).OnSuccess(
                            async resultArtileDetail =>
                            {
                                try
                                {
                                    if (resultArtileDetail?.Article?.SubCategoryList?.Any() == true)
                                    {
                                        foreach (var subCategory in resultArtileDetail.Article.SubCategoryList)
                                        {
                                            // Only page 1 of each subcategory is fetched, one
                                            // request at a time. A non-numeric subcategory Id
                                            // makes int.Parse throw, which the catch below logs,
                                            // and then no subcategory view is added at all.
                                            var pro = await ProductService.ProductsPerSubCategoryPaginated(int.Parse(subCategory.Id), 1);

                                            // A null result leaves the subcategory's existing
                                            // ProductList in place.
                                            if (pro != null)
                                                subCategory.ProductList = pro;
                                        }
                                        // The views are created on the main thread, because this
                                        // continuation runs after awaits and may not be on the UI
                                        // thread.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // Subcategories without products are dropped. Every
                                            // remaining one is given the article's
                                            // LayoutSubcategoryArticle as its LayoutId, so they
                                            // all share one layout, in list order.
                                            var subcategoryItems = resultArtileDetail.Article?.SubCategoryList?.Where(x => x.ProductList?.Any() == true).Select((x) =>
                                            {
                                                x.LayoutId = _article.LayoutSubcategoryArticle;
                                                return new ProductContentPageViewModel(x, ProductCategoryEnum.Home, "", false);
                                            }).ToList();
                                            foreach (var item in subcategoryItems)
                                            {
                                                GenerateLayout(item);
                                            }
                                        });
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
                                }
                            }).OnError(resultUpsell => { });
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Each appearance records a page view in analytics, and on iOS it also reloads the article
        /// HTML.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage("Article Page");
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    viewArticle.Update(articleBodyModified);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Only authenticated users get the rating popup. For anyone else the tap does nothing.
        /// </summary>
        void RateTapped(object sender, EventArgs e)
        {
            try
            {
                if (App.Identity.IsAuthenticated)
                {
                    Navigation.PushPopupAsync(new RatingConfirmationPopUp(_article));
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// The chained assignment keeps wishListImage and the button image in step. A false status,
        /// a null result or an exception leaves the empty-heart default.
        /// </summary>
        async void CheckWistlist()
        {
            try
            {
                var result = await ProductService.CheckWishListArticle(_article.Id);
                if (result != null && result.Status)
                {
                    btnWishlist.Source = wishListImage = "ic_love";
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Toggles the wishlist: it adds when the state is empty and removes otherwise. The icon
        /// and state change only on a successful status. A failed status shows the server message
        /// as a toast, and a null result changes nothing.
        /// </summary>
        async void WishListTapped(object sender, EventArgs ea)
        {
            try
            {

                if (wishListImage == "ic_love_empty")
                {
                    var result = await ProductService.AddMyWishListArticle(_article.Id);
                    if (result != null)
                    {
                        if (result.Status)
                        {
                            btnWishlist.Source = "ic_love";
                            wishListImage = "ic_love";
                        }
                        else
                            ToastHelper.SendToast(result.Message);
                    }
                }
                else
                {
                    var result = await ProductService.RemoveMyWishListArticle(_article.Id);
                    if (result != null)
                    {
                        if (result.Status)
                        {
                            btnWishlist.Source = "ic_love_empty";
                            wishListImage = "ic_love_empty";
                        }
                        else
                            ToastHelper.SendToast(result.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductConfigPage AddWishList() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// With extra metadata entries, one banner is made per entry, each using only that entry's
        /// image and video banner. Without them, a single banner carries the product's whole
        /// metadata. Both paths copy the flag URL and the banner flag type.
        /// </summary>
        private void GenerateBanner()
        {
            try
            {
                var bannerItems = new List<ProductViewModel>();
                if (_article.Product.Metadata?.More?.Any() == true)
                {
                    foreach (var item in _article.Product.Metadata?.More)
                    {
                        bannerItems.Add(new ProductViewModel(new Product()
                        {
                            Metadata = new ProductMeta
                            {
                                IMG_BANNER = item.BmpBanner,
                                VID_BANNER = item.BmpVidBanner
                            },
                            FlagType = _article.FlagTypeBanner,
                            FlagUrl = _article.FlagUrl
                        }, false, false));
                    }
                }
                else
                {
                    bannerItems.Add(new ProductViewModel(new Product()
                    {
                        Metadata = _article.Product.Metadata,
                        FlagUrl = _article.FlagUrl,
                        FlagType = _article.FlagTypeBanner
                    }, false, false));
                }
                bannerView.UseSquareBanner = _article.IsSquarebanner;
                // ItemsSource and BannerList refer to the same collection, so later edits through
                // BannerList show in the banner view.
                bannerView.ItemsSource = BannerList = new ObservableCollection<ProductViewModel>(bannerItems);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Removing and reinserting the tapped item at the same index raises collection-change
        /// events, so a bound list rebuilds that row in its expanded state. If the item is not in
        /// the list, IndexOf returns -1 and RemoveAt throws, which is logged.
        /// </summary>
        void Handle_MoreTappedHandler(object sender, MoreExpandedEvent e)
        {
            try
            {
                BelreNo.Utils.Helpers.MessageHelper.Console("Tapped!");
                var item = e.Item as ProductContentPageViewModel;
                var index = SubcategoryList.IndexOf(item);
                SubcategoryList.RemoveAt(index);
                SubcategoryList.Insert(index, item);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ProductDetailPage ProductDetailPage() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Views are appended to layoutSubcategory, so the call order sets their on-screen order.
        /// The Banner and Detail variants of each box layout share one view, and the square views
        /// get their box count, 3 or 4, through the constructor. TextOnlyLayout and SliderLayout
        /// both use SliderBoxSubcategoryView.
        /// </summary>
        private void GenerateLayout(ProductContentPageViewModel data)
        {
            switch ((SubcategoryLayout)data.LayoutId)
            {
                case SubcategoryLayout.RfuTwoBoxBanner:
                case SubcategoryLayout.RfuTwoBoxDetail:
                    layoutSubcategory.Children.Add(new RFUSubcategoryView
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.SquareThreeBoxBanner:
                case SubcategoryLayout.SquareThreeBoxDetail:
                    layoutSubcategory.Children.Add(new SquareSubcategoryView(3)
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.SquareFourBoxBanner:
                case SubcategoryLayout.SquareFourBoxDetail:
                    layoutSubcategory.Children.Add(new SquareSubcategoryView(4)
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.SquareCardViewRemix:
                    layoutSubcategory.Children.Add(new SubcategoryImageBannerView
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.CardView:
                    layoutSubcategory.Children.Add(new CardViewSubcategoryView
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.TextOnlyLayout:
                    layoutSubcategory.Children.Add(new SliderBoxSubcategoryView
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.SliderLayout:
                    layoutSubcategory.Children.Add(new SliderBoxSubcategoryView
                    {
                        SubcategoryData = data
                    });
                    break;
                case SubcategoryLayout.CategoryMenuLayout:
                    layoutSubcategory.Children.Add(new CategoryMenuSubcategory
                    {
                        SubcategoryData = data
                    });
                    break;
                // Any layout id not matched above, including values outside the enum, falls back
                // to the default subcategory view.
                default:
                    layoutSubcategory.Children.Add(new DefaultSubcategoryView
                    {
                        SubcategoryData = data
                    });
                    break;
            }
        }
    }
}
