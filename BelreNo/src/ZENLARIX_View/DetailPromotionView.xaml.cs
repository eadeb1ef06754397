/*
 * Builds a page that shows one white card per promotion from the view model's
 * PromotionListCollection. The constructor stores its arguments, sets the background, then calls
 * GenerateLayout for each item, which adds the card to ViewBalanceLayout. The logo and back taps
 * both return to the main page rather than to the previous page.
 */
using System;
using BelreNo.ViewModels;
using Xamarin.Forms;
using BelreNo.Controls;
using BelreNo.Localization;

namespace BelreNo.ZENLARIX_View
{
    public partial class DetailPromotionView : ContentPage
    {
        DetailPromotionViewModel _DetailPromotionViewModel;
        ProductCategoryEnum _productCategory;
        int _subCategoryID;
        string _nameSubCategory;
        bool _isFromHome;
        bool _isFromMovie;


        public bool CanLoadMore { get; set; }
        public bool IsLoadingMore { get; set; }
        public int CurrentLoadPage { get; set; }

        ObservableRangeCollection<ProductViewModel> _productList;
        public DetailPromotionView(ProductCategoryEnum productCategory, int subCategoryID, bool isFromHome = false, 
                                   string nameSubCategory = "", bool isFromMovie = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The page keeps this instance so the cards and the bindings read the same
            // PromotionListCollection.
            _DetailPromotionViewModel = new DetailPromotionViewModel();
            BindingContext = _DetailPromotionViewModel;
            _productCategory = productCategory;
            _subCategoryID = subCategoryID;
            _nameSubCategory = nameSubCategory;
            _isFromHome = isFromHome;
            _isFromMovie = isFromMovie;

            _productList=new ObservableRangeCollection<ProductViewModel>(); 

            Title = _nameSubCategory;
            // Together with the check below, the background is dark only when the category is
            // Movie and isFromMovie is true. For example, Movie with isFromMovie false ends up
            // Transparent.
            BackgroundColor = productCategory == ProductCategoryEnum.Movie ? Constant.COLOR_DARK_PRIMARY : Color.Transparent;

            if(!isFromMovie){
                BackgroundColor = Color.Transparent;
            }

			// This must run after InitializeComponent, since each card is added to
			// ViewBalanceLayout, which comes from the XAML.
			foreach (var item in _DetailPromotionViewModel.PromotionListCollection)
			{
				GenerateLayout(item.title, item.price, item.date);
			}
        }


		/// <summary>
		/// Builds a card that shows the product name above a two-column grid. Column 0 holds the
		/// captions and column 1 holds the bold values.
		/// </summary>
		void GenerateLayout(string productName, string remainingValue, string expiryValue)
		{
			Frame container = new Frame
			{
				Padding = new Thickness(20),
				CornerRadius = 10,
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HasShadow = false

			};

			StackLayout balanceLayout = new StackLayout
			{
				Spacing = 10
			};

			Grid detailBalanceGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				RowSpacing = 10,
			};

			detailBalanceGrid.Children.Add(new Label
			{
				Text = TextResources.RemainPromotion,
				TextColor = Color.FromHex("4A4A4A"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,

			}, 0, 0);

			detailBalanceGrid.Children.Add(new Label
			{
				Text = remainingValue,
				TextColor = Color.FromHex("4A4A4A"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold
			}, 1, 0);

			// An expiry value of "-" means no expiry row is added, so the card shows only the
			// remaining-value row.
			if (expiryValue != "-")
			{
				// The row index comes from the child count. After the first row the count is 2, so
				// 2 / 2 puts this caption in row 1. The value added next sees a count of 3, and 3
				// / 2 also gives row 1.
				detailBalanceGrid.Children.Add(new Label
				{
					Text = TextResources.ExpiryDate,
					TextColor = Color.FromHex("4A4A4A"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,

				}, 0, (int)detailBalanceGrid.Children.Count / 2);

				detailBalanceGrid.Children.Add(new Label
				{
					Text = expiryValue,
					TextColor = Color.FromHex("4A4A4A"),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Center,
					FontAttributes = FontAttributes.Bold
				}, 1, (int)detailBalanceGrid.Children.Count / 2);
			}


			balanceLayout.Children.Add(new Label
			{
				Text = productName,
				TextColor = Color.FromHex("696969"),
				FontSize = 20,
				FontAttributes = FontAttributes.Bold
			});

			balanceLayout.Children.Add(detailBalanceGrid);

			container.Content = balanceLayout;

			ViewBalanceLayout.Children.Add(container);
		}

        void Logo_Tapped(object sender, EventArgs e)
        {
            try
            {
                // IsPresented is cleared before BackToMainPage, and any exception is only logged,
                // so a failed navigation leaves the user on this page.
                App.Root.IsPresented = false;
                App.Root.BackToMainPage(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("NavigationRendererLogo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void back_tapped(object sender, EventArgs e)
        {
            try
            {
                // This does the same as Logo_Tapped, so back also goes straight to the main page
                // instead of popping one level.
                App.Root.IsPresented = false;
                App.Root.BackToMainPage(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("NavigationRendererLogo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }


    }
}
