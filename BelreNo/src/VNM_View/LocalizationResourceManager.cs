/*
 * The culture of the texts for the VNM pages, handed on from the toolkit's LocalizationResourceManager,
 * which the language switch (User.ChangeLanguage) sets together with TextResources.Culture.
 */
using System.Globalization;

namespace BelreNo.VNM_View
{
    public static class LocalizationResourceManager
    {
        public static CultureInfo CurrentCulture => Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.CurrentCulture;
    }
}
