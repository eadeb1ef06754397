/*
 * A keyed store of values that outlive the app (implemented on Android by Cacher).
 */
namespace BelreNo
{
    public interface ICache
    {
        bool Any(string key);
        bool TryLoad<TModel>(string key, out TModel result);
        void Remove(string key);
        void RemoveAll();
        void Save<TModel>(TModel model, string key);
    }
}
