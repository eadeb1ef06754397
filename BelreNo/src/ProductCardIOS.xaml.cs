/*
 * Sets up a product card whose width follows the screen width and whose height follows the shorter
 * screen side, binds it to the given view model, and picks colors and label styles from the
 * constructor flags. When the model has video, tapping the play image pushes a detail page for
 * that model onto the current detail navigation stack.
 */
using PCLStorage;
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class ProductCardIOS : ExtendedFrame
    {
        public double WidthCard 
        {
            get
            {
                // The width is 85% of the screen width, so a 400-wide screen gives 340.
                return App.NativeHelper.GetDisplayScreenWidth * 0.85;
            }
        }
        public ProductCardIOS(ProductViewModel vm, bool isRfu, bool isFromHome)
        {
            InitializeComponent();
            WidthRequest = WidthCard;
            vm.PlaceholderImage = Constant.ImageBackgroundHorizontalBanner;
            BindingContext = vm;
            // The cast drops any fractional part, so a rating of 4.7 shows as 4.
            PRODUCT_RATING.Rating = (int)vm.Product.ProductRating;
            // Using the shorter side keeps the height the same in both orientations: 800x400 gives
            // 400, so the height is 300.
            var maxWidth = App.NativeHelper.GetDisplayScreenWidth > App.NativeHelper.GetDisplayScreenHeight ? App.NativeHelper.GetDisplayScreenHeight : App.NativeHelper.GetDisplayScreenWidth;
            HeightRequest = maxWidth * 0.75;
            // The card is dark only when isRfu is false, the category is Movie and the card is not
            // shown from home; every other case is white. The button and label styles below repeat
            // this rule and must stay in step with it.
            BackgroundColor = (isRfu == true) ? Color.White : (vm.Category == ProductCategoryEnum.Movie && !isFromHome) ? Constant.COLOR_DARK_SECONDARY : Color.White;

            purchaseButton.InnerLayout.BackgroundColor = (isRfu == true) ? Color.White : (vm.Category == ProductCategoryEnum.Movie && !isFromHome) ? Constant.COLOR_DARK_SECONDARY : Color.White;
            productName.Text = vm.Name;
            productName.Style = (isRfu == true) ? (Style)Application.Current.Resources["LightGrayLabel"] : (vm.Category == ProductCategoryEnum.Movie && !isFromHome) ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"];
            productDescription.Text = vm.Product.ProductDescription;
            productDescription.Style = (isRfu == true) ? (Style)Application.Current.Resources["LightGrayLabel"] : (vm.Category == ProductCategoryEnum.Movie && !isFromHome) ? (Style)Application.Current.Resources["WhiteLabel"] : (Style)Application.Current.Resources["LightGrayLabel"];

            imagePlay.IsVisible = vm.HasVideo;

            // The command parameter hands this view model to OpenVideo when the image is tapped.
            imagePlay.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(OpenVideo),
                CommandParameter = vm
            });
        }

        void OpenVideo(object obj)
        {
            // If the cast fails or the main page or detail page has a different type, the error is
            // logged here instead of escaping the tap handler.
            try
            {
                var vm = (ProductViewModel)obj;
                var page = Application.Current.MainPage as MasterDetailPage;
                var nav = page.Detail as NavigationPage;
                nav.CurrentPage.Navigation.PushAsync(new ProductDetailPage(vm, true, "", ""));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
