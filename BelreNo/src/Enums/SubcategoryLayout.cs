/*
 * Layout of a subcategory section; the number is the LayoutId the server sends (0 default cards,
 * 1-2 RFU two boxes, 3-4 square three boxes, 5-6 square four boxes, 8 card view, 9 text-only and
 * 10 image carousel, as BaseSubcategoryView and SliderBoxSubcategoryView read them).
 */
namespace BelreNo.Enums
{
    public enum SubcategoryLayout
    {
        Default = 0,
        RfuTwoBoxBanner = 1,
        RfuTwoBoxDetail = 2,
        SquareThreeBoxBanner = 3,
        SquareThreeBoxDetail = 4,
        SquareFourBoxBanner = 5,
        SquareFourBoxDetail = 6,
        SquareCardViewRemix = 7,
        CardView = 8,
        TextOnlyLayout = 9,
        SliderLayout = 10,
        CategoryMenuLayout = 11,
        CardBanner = 12,
        CardBannerWithText = 13,
        TextBanner = 14
    }
}
