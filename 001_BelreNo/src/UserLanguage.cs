/*
 * The language of the app. English is 0 and the local language is 1, the values the settings
 * (Constant.EnglishVal / IndoVal) and AccountService.ChangeLanguage carry. This build's local
 * language is Vietnamese; Indonesia, Indonesian and Vi name that same value, Inggris names
 * English. The first name of each value is the one ToString gives.
 */
namespace BelreNo
{
    public enum UserLanguage
    {
        English = 0,
        Vietnamese = 1,
        Vi = Vietnamese,
        Indonesia = Vietnamese,
        Indonesian = Vietnamese,
        Inggris = English
    }
}
