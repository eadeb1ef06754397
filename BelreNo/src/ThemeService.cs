/*
 * The theme of the app's own screens. Init reads the theme kept in the cache; without one,
 * CurrentTheme is null and the screens keep their own images. A theme names the login logo.
 */
namespace BelreNo
{
    public static class ThemeService
    {
        const string CacheKey = "Theme";

        public static Theme CurrentTheme { get; private set; }

        public static void Init()
        {
            CurrentTheme = CacheService.TryLoad(CacheKey, out Theme theme) ? theme : null;
        }

        public class Theme
        {
            public string Login { get; set; }
        }
    }
}
