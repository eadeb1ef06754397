/*
 * Tutorials and notices shown once; TermAndCondition keeps one seen flag per value.
 */
namespace BelreNo
{
    public enum TutorialSectionEnum
    {
        PrivacyPolicy,
        HomeSection,
        DownloadSection,
        ProductDetailPage,
        ZenvezaProductPage
    }
}
