/*
 * Keeps the selected language code and applies it as the current culture and UI culture of the
 * calling thread. The code starts as "id". SetCulture changes it only for Vietnamese or English
 * and keeps the previous code for any other value. GetCulture builds a CultureInfo from the stored
 * code and falls back to "en" when that code is not recognized.
 */
using System;
using System.Globalization;
using System.Threading;

[assembly: Xamarin.Forms.Dependency(typeof(BelreNo.Droid.Localizer))]
namespace BelreNo.Droid
{
    public class Localizer : ILocalize
    {
        #region Private Fields
        private string CurrentLanguange = "id";
        #endregion
        #region Methods
        public void SetCulture(UserLanguage languange)
        {
            switch (languange)
            {
                case UserLanguage.Vietnamese:
                    CurrentLanguange = Constant.CULTURE_INFO_VI;
                    break;
                case UserLanguage.English:
                    CurrentLanguange = "en";
                    break;
            }

            // Only the calling thread is changed; other threads keep their culture. For example,
            // English stores "en", so ci.Name is "en".
            var ci = new CultureInfo(CurrentLanguange);
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            Console.WriteLine("CurrentCulture set: " + ci.Name);
        }


        public CultureInfo GetCulture()
        {
            var returnLocale = CurrentLanguange;
            CultureInfo culture = null;
            try
            {
                culture = new CultureInfo(returnLocale);
            }
            catch (CultureNotFoundException)
            {
                // A code that .NET does not recognize yields English rather than an exception.
                culture = new CultureInfo("en");
            }
            return culture;
        }

        #endregion
    }
}
