/*
 * Kind of in-feed survey card, as the server sends it.
 */
namespace BelreNo.Enums
{
    public enum SurveyType
    {
        YesNoQuestion,
        Rating,
        Deeplink
    }
}
