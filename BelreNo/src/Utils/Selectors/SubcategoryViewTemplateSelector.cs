/*
 * Maps a product content view model's LayoutId to one of the configured templates. LayoutId is
 * cast to SubcategoryLayout. The banner and detail variants of the two-box, three-box and four-box
 * layouts share one template per pair. Values outside the listed cases fall to
 * DefaultLayoutTemplate.
 */
using BelreNo.Enums;
using BelreNo.ViewModels;
using Xamarin.Forms;

namespace BelreNo.Utils.Selectors
{
    public class SubcategoryViewTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RfuTwoBoxBannerAndDetailTemplate { get; set; }
        public DataTemplate SquareThreeBoxBannerAndDetailTemplate { get; set; }
        public DataTemplate SquareFourBoxBannerAndDetailTemplate { get; set; }
        public DataTemplate SquareCardViewRemixTemplate { get; set; }
        public DataTemplate CardViewTemplate { get; set; }
        public DataTemplate TextOnlyLayoutTemplate { get; set; }
        public DataTemplate SliderLayoutTemplate { get; set; }
        public DataTemplate DefaultLayoutTemplate { get; set; }
        public DataTemplate CategoryMenuLayoutTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be ProductContentPageViewModel instances. Anything else makes vm null,
            // and reading LayoutId then throws.
            var vm = item as ProductContentPageViewModel;
            // Example: an id equal to SquareFourBoxDetail selects
            // SquareFourBoxBannerAndDetailTemplate, the same template as SquareFourBoxBanner.
            switch ((SubcategoryLayout)vm.LayoutId)
            {
                case SubcategoryLayout.RfuTwoBoxBanner:
                case SubcategoryLayout.RfuTwoBoxDetail:
                    return RfuTwoBoxBannerAndDetailTemplate;
                case SubcategoryLayout.SquareThreeBoxBanner:
                case SubcategoryLayout.SquareThreeBoxDetail:
                    return SquareThreeBoxBannerAndDetailTemplate;
                case SubcategoryLayout.SquareFourBoxBanner:
                case SubcategoryLayout.SquareFourBoxDetail:
                    return SquareFourBoxBannerAndDetailTemplate;
                case SubcategoryLayout.SquareCardViewRemix:
                    return SquareCardViewRemixTemplate;
                case SubcategoryLayout.CardView:
                    return CardViewTemplate;
                case SubcategoryLayout.TextOnlyLayout:
                    return SliderLayoutTemplate;
                case SubcategoryLayout.SliderLayout:
                    return SliderLayoutTemplate;
                case SubcategoryLayout.CategoryMenuLayout:
                    return CategoryMenuLayoutTemplate;

                // An integer that matches no case lands here without throwing, even one with no
                // member in the enum.
                default:
                    return DefaultLayoutTemplate;
            }
        }
    }
}
