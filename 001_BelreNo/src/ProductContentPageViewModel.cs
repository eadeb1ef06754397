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
        private string EMPTY_LABEL = "N/A";
        private ProductCategory _category;

		public ProductCategoryEnum _categoryEnum { get; set; }

		public ProductCategoryEnum CategoryEnum { get; set; }

        public int IsCard { get; set; }

        [JsonIgnore]
        public Color TextColor
        {
            get
            {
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
                return ProductList.Any(x => x.IsLightVersion == true);
            }
        }

        public string MoreLabel
        {
            get
            {
                if (IsLightVersion)
                    return "";

                return Localization.TextResources.More;
            }
        }

        public Command CategoryCommand { get; set; }

        public List<ProductViewModel> ProductList { get; set; }

        public bool IsFlashHome { get; set; }
		public bool IsFromHome { get; set; }

		public ProductContentPageViewModel(ProductCategory category, ProductCategoryEnum categoryEnum)
        {
            CategoryEnum = categoryEnum;
            _category = category;

			_categoryEnum = categoryEnum;
			ProductCategoryEnum tempCategory;

			if (categoryEnum == ProductCategoryEnum.Other && Enum.TryParse(_category.Id2, out tempCategory))
			{
				_categoryEnum = tempCategory;
			}

            foreach (var p in _category.ProductList)
            {
                p.SubCategoryName = category.Name;
                p.CategoryName = categoryEnum.ToString();
            }

			this.ProductList = _category.ProductList.Select(x => new ProductViewModel(x, this._categoryEnum)).ToList();
            CategoryCommand = new Command(async (obj) =>
                {
                    try
                    {
                        var navigationStack = (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack;

                        if (navigationStack[navigationStack.Count - 1].GetType() != typeof(ProductCategoryPage))
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product", "More product", category.Name);

                            if (IsLightVersion)
                            {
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
