/*
 * Product categories. The number is the category id the server uses (product-per-category,
 * deep links "category?id=", PaymentService.GetCategoryNameById): 0 Home, 1 Movie, 2 Music,
 * 4 Game, 5 NCO, 6 WelratraMarket, 7 SelviRio, 9 Insurance; any other id is ZenvezaProduct.
 */
namespace BelreNo
{
    public enum ProductCategoryEnum
    {
        Home = 0,
        Movie = 1,
        Music = 2,
        ZenvezaProduct = 3,
        Game = 4,
        NCO = 5,
        WelratraMarket = 6,
        SelviRio = 7,
        Other = 8,
        Insurance = 9,
        All = 10,
        Recommended = 11,
        RecommendedForYou = 12,
        ProductDetail = 13,
        Deposit = 14
    }
}
