/*
 * Sets and reads the culture the app runs in, resolved through DependencyService as App.Localize.
 */
using System.Globalization;

namespace BelreNo
{
    public interface ILocalize
    {
        void SetCulture(UserLanguage language);
        CultureInfo GetCulture();
    }
}
