/*
 * The app's cache under the name the newer pages use; CacheService does the work.
 */
namespace BelreNo
{
    public static class CacheProvider
    {
        public static void Save<TModel>(TModel model, string key, string folder = CacheService.DefaultFolder)
        {
            CacheService.Save(model, key, folder);
        }

        public static bool TryLoad<TModel>(string key, out TModel result, string folder = CacheService.DefaultFolder)
        {
            return CacheService.TryLoad(key, out result, folder);
        }

        public static void Remove(string key, string folder = CacheService.DefaultFolder)
        {
            CacheService.Remove(key, folder);
        }

        public static void RemoveByFolder(string folder)
        {
            CacheService.RemoveByFolder(folder);
        }
    }
}
