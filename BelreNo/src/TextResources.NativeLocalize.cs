/*
 * Exposes two localized TextResources strings as static properties, read again on each access.
 */
using BelreNo.Localization;

namespace BelreNo
{
    public static class NativeLocalize
    {
        public static string EndSessionChat => TextResources.EndSessionChat;
        public static string PleaseCompleteFormAbove => TextResources.PleaseCompleteFormAbove;
    }
}
