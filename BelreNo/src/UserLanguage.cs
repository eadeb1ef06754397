/*
 * The language of the app. The local language is 0 and English is 1, the values that
 * AccountService.ChangeLanguage carries and the settings page's picker index (SettingPage,
 * NavigationRenderer, ShakeImagePopUp and InsuranceService read them so). This build's local
 * language is Vietnamese; Indonesia, Indonesian and Vi name that same value, Inggris names
 * English. The first name of each value is the one ToString gives.
 */
namespace BelreNo
{
    public enum UserLanguage
    {
        Vietnamese = 0,
        English = 1,
        Vi = Vietnamese,
        Indonesia = Vietnamese,
        Indonesian = Vietnamese,
        Inggris = English
    }
}
