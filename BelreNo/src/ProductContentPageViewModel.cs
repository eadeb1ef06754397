/*
 * Wraps one product category as a bindable section for product pages. It renames the category's
 * products, builds their view models and sets up a command that opens the full category page. The
 * two-argument constructor does all of this, and the four-argument one runs it first and then adds
 * to it. The list-only constructor builds a category-less section of the subcategory page, so
 * every category-derived property falls back to "N/A", 0, false or null.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json;

namespace BelreNo
{
    public class ProductContentPageViewModel : BaseModel
    {
        /// <summary>
        /// Text shown by CategoryID and CategoryName when the section has no category, as with the
        /// list-only constructor.
        /// </summary>
        private string EMPTY_LABEL = "N/A";
        private ProductCategory _category;

		/// <summary>
		/// The enum actually used for display and navigation. It starts as the constructor
		/// argument, but for Other it is replaced by the enum named in the category's Id2 when that
		/// string parses.
		/// </summary>
		public ProductCategoryEnum _categoryEnum { get; set; }

		/// <summary>
		/// The enum exactly as passed to the constructor and never re-resolved; it drives the Home
		/// and Movie flags of the pushed pages.
		/// </summary>
		public ProductCategoryEnum CategoryEnum { get; set; }

        public int IsCard { get; set; }

        [JsonIgnore]
        public Color TextColor
        {
            get
            {
                // Uses the resolved enum, so an Other category whose Id2 parses to Movie is also
                // drawn in white.
                return _categoryEnum == ProductCategoryEnum.Movie ? Color.White : Constant.COLOR_TEXT_DARK;
            }
        }

        public string CategoryID
        {
            get
            {
                return _category?.Id ?? EMPTY_LABEL;
            }
        }

        public string CategoryName
        {
            get
            {
                return _category?.Name ?? EMPTY_LABEL;
            }
        }

        public bool IsLightVersion
        {
            get
            {
                // True as soon as any one product is a light version, and this also picks which
                // page CategoryCommand opens.
                return ProductList.Any(x => x.IsLightVersion == true);
            }
        }

        public string MoreLabel
        {
            get
            {
                // The light version shows no "more" link text.
                if (IsLightVersion)
                    return "";

                return Localization.TextResources.More;
            }
        }

        public Command CategoryCommand { get; set; }

        public List<ProductViewModel> ProductList { get; set; }

        public bool IsFlashHome { get; set; }
		public bool IsFromHome { get; set; }
        public bool IsRfu { get; set; }
        /// <summary>
        /// True when the products are shown as banners (a section of the subcategory page).
        /// </summary>
        public bool IsBanner { get; set; }

        // How the section is laid out and what it carries besides its products, as the server sends them with the category.
        public int LayoutId => _category?.LayoutId ?? 0;
        public bool IsExpand => _category?.IsExpand ?? false;
        public bool IsAutoRotate => _category?.IsAutoRotate ?? false;
        public SurveyModel Survey => _category?.Survey;
        public TagDetailModel Tag => _category?.Tag;
        public List<Models.CategoryModel> MenuCategory => _category?.MenuCategory;
        public string BannerMetadata => _category?.Metadata?.TOP_BANNER;
        public string BannerImage => BannerMetadata;

        /// <summary>
        /// A section of the subcategory page: the products in the given layout, without a category.
        /// </summary>
        public ProductContentPageViewModel(List<ProductViewModel> productList, bool isBanner, Utils.Enums.SubcategoryPageLayout layout)
        {
            ProductList = productList;
            IsBanner = isBanner;
            SubcategoryPageLayout = layout;
        }

        /// <summary>
        /// As the two-argument form; a non-empty categoryName replaces the category name given to the products.
        /// </summary>
        public ProductContentPageViewModel(ProductCategory category, ProductCategoryEnum categoryEnum, string categoryName, bool isRfu) : this(category, categoryEnum)
        {
            IsRfu = isRfu;
            // Runs after the two-argument constructor has set each product's CategoryName to the
            // enum's name, so a given name overwrites that value; a null or empty name keeps the
            // enum name.
            if (!string.IsNullOrEmpty(categoryName))
                foreach (var p in _category.ProductList)
                    p.CategoryName = categoryName;
        }

		public ProductContentPageViewModel(ProductCategory category, ProductCategoryEnum categoryEnum)
        {
            CategoryEnum = categoryEnum;
            _category = category;

			_categoryEnum = categoryEnum;
			ProductCategoryEnum tempCategory;

			// For example, categoryEnum Other with Id2 "Movie" resolves _categoryEnum to Movie,
			// while an Id2 that doesn't parse keeps Other.
			if (categoryEnum == ProductCategoryEnum.Other && Enum.TryParse(_category.Id2, out tempCategory))
			{
				_categoryEnum = tempCategory;
			}

            // Modifies the category's own product objects before any view model is built from
            // them.
            foreach (var p in _category.ProductList)
            {
                p.SubCategoryName = category.Name;
                p.CategoryName = categoryEnum.ToString();
            }

			// Each view model gets the resolved enum, not the one passed in.
			this.ProductList = _category.ProductList.Select(x => new ProductViewModel(x, this._categoryEnum)).ToList();
            CategoryCommand = new Command(async (obj) =>
                {
                    try
                    {
                        var navigationStack = (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack;

                        // Skips navigation when a ProductCategoryPage is already on top, so
                        // repeated taps don't stack category pages.
                        if (navigationStack[navigationStack.Count - 1].GetType() != typeof(ProductCategoryPage))
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product", "More product", category.Name);

                            if (IsLightVersion)
                            {
                                // CategoryID is converted to int here, so a non-numeric Id throws
                                // and is logged by the catch below instead of navigating.
                                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new ProductPage.ProductCategoryLightPage(_categoryEnum, Convert.ToInt32(this.CategoryID), categoryEnum == ProductCategoryEnum.Home, category.Name, categoryEnum == ProductCategoryEnum.Movie));
                            }
                            else
                            {
                                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new ProductCategoryPage(_categoryEnum, Convert.ToInt32(this.CategoryID), categoryEnum == ProductCategoryEnum.Home, category.Name));
                            }
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine("ProductContentViewModel ProductContentViewModel() Command ===> " + ex.Message + "\n" + ex.StackTrace);
                    }
                });
        }
    }
}
