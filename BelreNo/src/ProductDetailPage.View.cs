/*
 * Builds the product detail page in code: a navigation bar sits above an absolute layout. That
 * layout holds a scrolling stack of banner, header, description, download, how-to and upsell
 * sections, and then a video view added after it so it draws on top. Text, images and visibility
 * mostly come from bindings.
 */
using BelreNo.Pages;
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using Plugin.GoogleAnalytics;
using Plugin.Messaging;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	public partial class ProductDetailPage : ContentPage
	{
		private NavigationRenderer nav;
		private AbsoluteLayout FullscreenLayout;
		private StackLayout ProductDetailLayout;
		private CachedImage BANNER_PICTURE;
		private Image BANNER_PICTURE_PLAY;
		private CachedImage PRODUCT_PICTURE;
		private Image btnWishlist;
		private RatingStars PRODUCT_RATING;
		private PurchaseButton PRODUCT_PURCHASE_BUTTON;
		private Label labelTransferPackage;
		private ContentLabel DescriptionCollapseLabel;
		private Label DescriptionExpandLabel;
		private StackLayout MoreButtonContainer;
		private Label MoreButton;
		private Label downloadtext;
		private Image DownloadButton;
		private ProductDetailViewWeb HowToWebView;
		private StackLayout VwUpSell;
		/// <summary>
		/// Shares the banner picture's bound height and has no layout bounds set, so it covers the
		/// banner area at the layout's top-left.
		/// </summary>
		private VideoWebView BANNER_VIDEO;

		private void InitializeComponent()
		{
			var rootGrid = new Grid { RowSpacing = 0 };
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			nav = new NavigationRenderer();
			Grid.SetRow(nav, 0);
			rootGrid.Children.Add(nav);

			FullscreenLayout = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White
			};
			Grid.SetRow(FullscreenLayout, 1);

			var scrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
			AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);

			ProductDetailLayout = new StackLayout();

			// Banner
			var bannerGrid = new Grid();
			BANNER_PICTURE = new CachedImage();
			BANNER_PICTURE.SetBinding(CachedImage.LoadingPlaceholderProperty, "DefaultBannerImage");
			BANNER_PICTURE.SetBinding(CachedImage.ErrorPlaceholderProperty, "DefaultBannerImage");
			BANNER_PICTURE.SetBinding(CachedImage.SourceProperty, "IMG_BANNER");
			BANNER_PICTURE.SetBinding(VisualElement.HeightRequestProperty, "IMG_BANNER_HEIGHT");
			bannerGrid.Children.Add(BANNER_PICTURE);

			BANNER_PICTURE_PLAY = new Image
			{
				Source = "ic_play",
				HeightRequest = 48,
				WidthRequest = 48,
				Opacity = 0.85,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			bannerGrid.Children.Add(BANNER_PICTURE_PLAY);
			ProductDetailLayout.Children.Add(bannerGrid);

			var contentLayout = new StackLayout { Padding = new Thickness(15, 0) };

			// Product header
			var headerGrid = new Grid { Padding = new Thickness(0, 15) };
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			PRODUCT_PICTURE = new CachedImage();
			Grid.SetRow(PRODUCT_PICTURE, 0);
			Grid.SetColumn(PRODUCT_PICTURE, 0);
			headerGrid.Children.Add(PRODUCT_PICTURE);

			var infoLayout = new StackLayout
			{
				Padding = new Thickness(5, 0, 0, 0),
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(infoLayout, 0);
			Grid.SetColumn(infoLayout, 1);

			btnWishlist = new Image
			{
				Source = "ic_wishlist",
				WidthRequest = 30,
				IsVisible = false,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			var wishlistTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			wishlistTap.Tapped += (sender, e) => AddWishList(sender, (TappedEventArgs)e);
			wishlistTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Product.ProductId");
			btnWishlist.GestureRecognizers.Add(wishlistTap);
			infoLayout.Children.Add(btnWishlist);

			var nameLabel = new Label
			{
				Style = (Style)Application.Current.Resources["DarkGrayLabel"],
				FontSize = 16,
				FontAttributes = FontAttributes.Bold
			};
			nameLabel.SetBinding(Label.TextProperty, "Name");
			nameLabel.SetBinding(Label.TextColorProperty, "TextColor");
			infoLayout.Children.Add(nameLabel);

			PRODUCT_RATING = new RatingStars
			{
				HeightRequest = 16,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			infoLayout.Children.Add(PRODUCT_RATING);

			PRODUCT_PURCHASE_BUTTON = new PurchaseButton();
			PRODUCT_PURCHASE_BUTTON.SetBinding(PurchaseButton.TextProperty, "ButtonDisplay");
			PRODUCT_PURCHASE_BUTTON.SetBinding(PurchaseButton.ProductProperty, "Product");
			infoLayout.Children.Add(PRODUCT_PURCHASE_BUTTON);

			headerGrid.Children.Add(infoLayout);
			contentLayout.Children.Add(headerGrid);

			// Transfer package
			labelTransferPackage = new Label
			{
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "TransferPackageMsg" }).ProvideValue(null),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Style = (Style)Application.Current.Resources["ThemeLabel"],
				FontSize = 12
			};
			labelTransferPackage.SetBinding(VisualElement.IsVisibleProperty, "IsTransferable");
			var transferTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			transferTap.Tapped += (sender, e) => TransferPackageClicked(sender, (TappedEventArgs)e);
			transferTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Product");
			labelTransferPackage.GestureRecognizers.Add(transferTap);
			contentLayout.Children.Add(labelTransferPackage);

			contentLayout.Children.Add(new Divider());

			// Description
			var descriptionLayout = new StackLayout { Padding = new Thickness(0, 10) };

			var descriptionTitle = new Label
			{
				Style = (Style)Application.Current.Resources["ThemeLabel"],
				FontSize = 14,
				FontAttributes = FontAttributes.Bold
			};
			descriptionTitle.SetBinding(Label.TextProperty, "LabelDescription");
			descriptionLayout.Children.Add(descriptionTitle);

			DescriptionCollapseLabel = new ContentLabel
			{
				Style = (Style)Application.Current.Resources["DarkGrayLabel"],
				FontSize = 12
			};
			DescriptionCollapseLabel.SetBinding(Label.TextProperty, "Product.ProductDescription");
			DescriptionCollapseLabel.SetBinding(Label.TextColorProperty, "TextColor");
			descriptionLayout.Children.Add(DescriptionCollapseLabel);

			DescriptionExpandLabel = new Label
			{
				Style = (Style)Application.Current.Resources["DarkGrayLabel"],
				FontSize = 12,
				IsVisible = false
			};
			DescriptionExpandLabel.SetBinding(Label.TextProperty, "Product.ProductDescription");
			DescriptionExpandLabel.SetBinding(Label.TextColorProperty, "TextColor");
			descriptionLayout.Children.Add(DescriptionExpandLabel);

			MoreButtonContainer = new StackLayout
			{
				HorizontalOptions = LayoutOptions.End,
				Padding = new Thickness(10)
			};
			MoreButton = new Label
			{
				Style = (Style)Application.Current.Resources["DarkGrayLabel"],
				FontSize = 12,
				FontAttributes = FontAttributes.Bold,
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "More" }).ProvideValue(null),
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 8, 0),
				IsVisible = false
			};
			MoreButton.SetBinding(Label.TextColorProperty, "TextColor");
			MoreButtonContainer.Children.Add(MoreButton);
			descriptionLayout.Children.Add(MoreButtonContainer);

			contentLayout.Children.Add(descriptionLayout);
			contentLayout.Children.Add(new Divider());

			// Download
			var downloadLayout = new StackLayout
			{
				Padding = new Thickness(0, 10),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			downloadLayout.SetBinding(VisualElement.IsVisibleProperty, "Product.IsDownloadLink");

			downloadtext = new Label
			{
				Style = (Style)Application.Current.Resources["ThemeLabel"],
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				Text = "Unduh",
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			downloadLayout.Children.Add(downloadtext);

			DownloadButton = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 30,
				Source = "ic_play_green.png",
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.End
			};
			downloadLayout.Children.Add(DownloadButton);
			contentLayout.Children.Add(downloadLayout);

			// How to
			var howToLayout = new StackLayout
			{
				Padding = new Thickness(0, 10),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			howToLayout.SetBinding(VisualElement.IsVisibleProperty, "HasHowTo");

			var howToTitle = new Label
			{
				Style = (Style)Application.Current.Resources["ThemeLabel"],
				FontSize = 14,
				FontAttributes = FontAttributes.Bold
			};
			howToTitle.SetBinding(Label.TextProperty, "LabelHowTo");
			howToLayout.Children.Add(howToTitle);

			HowToWebView = new ProductDetailViewWeb();
			howToLayout.Children.Add(HowToWebView);
			contentLayout.Children.Add(howToLayout);

			// Upsell
			VwUpSell = new StackLayout();
			VwUpSell.SetBinding(VisualElement.IsVisibleProperty, "HasUpSell");

			var upSellHeader = new Label
			{
				Style = (Style)Application.Current.Resources["ThemeLabel"],
				FontSize = 14,
				Margin = new Thickness(0, 5),
				FontAttributes = FontAttributes.Bold,
				Text = (string)((IMarkupExtension)new TranslateExtension { Text = "UpSellHeader" }).ProvideValue(null)
			};
			VwUpSell.Children.Add(upSellHeader);
			VwUpSell.Children.Add(new Divider());
			contentLayout.Children.Add(VwUpSell);

			ProductDetailLayout.Children.Add(contentLayout);
			scrollView.Content = ProductDetailLayout;
			FullscreenLayout.Children.Add(scrollView);

			BANNER_VIDEO = new VideoWebView { HorizontalOptions = LayoutOptions.FillAndExpand };
			BANNER_VIDEO.SetBinding(VisualElement.HeightRequestProperty, "IMG_BANNER_HEIGHT");
			FullscreenLayout.Children.Add(BANNER_VIDEO);

			rootGrid.Children.Add(FullscreenLayout);
			Content = rootGrid;
		}
	}
}
