/*
 * The app's cache: each value is kept as JSON in its own file, in a folder below the app-data
 * folder (cache/<folder>/), so what is saved is read back after a restart. Values without a folder
 * go to "Default". RemoveAll empties every folder but keeps the accepted terms (TnC), as logging
 * out must not ask for them again. CacheProvider is the same store under the name the newer pages
 * use.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace BelreNo
{
    public static class CacheService
    {
        public const string DefaultFolder = "Default";
        const string KeptKey = "TnC";
        static readonly object fileLock = new object();

        static string Root => Path.Combine(FileSystem.AppDataDirectory, "cache");

        /// <summary>
        /// A key becomes a file name as it is, escaped; a long one (a URL with its query) is hashed.
        /// </summary>
        static string FileOf(string key, string folder)
        {
            var name = Uri.EscapeDataString(key);
            if (name.Length > 120)
            {
                using (var sha = SHA256.Create())
                    name = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(key)).Select(b => b.ToString("x2")));
            }
            return Path.Combine(Root, Uri.EscapeDataString(folder ?? DefaultFolder), name);
        }

        public static void Save<TModel>(TModel model, string key, string folder = DefaultFolder)
        {
            try
            {
                var json = JsonConvert.SerializeObject(model);
                var fileName = FileOf(key, folder);
                lock (fileLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    File.WriteAllText(fileName, json);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public static bool TryLoad<TModel>(string key, out TModel result, string folder = DefaultFolder)
        {
            result = default(TModel);
            try
            {
                var fileName = FileOf(key, folder);
                string json;
                lock (fileLock)
                {
                    if (!File.Exists(fileName))
                        return false;
                    json = File.ReadAllText(fileName);
                }
                result = JsonConvert.DeserializeObject<TModel>(json);
                return true;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
                return false;
            }
        }

        public static void Remove(string key, string folder = DefaultFolder)
        {
            try
            {
                lock (fileLock)
                    File.Delete(FileOf(key, folder));
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public static void RemoveByFolder(string folder)
        {
            try
            {
                var path = Path.Combine(Root, Uri.EscapeDataString(folder ?? DefaultFolder));
                lock (fileLock)
                {
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public static void RemoveAll()
        {
            try
            {
                var kept = FileOf(KeptKey, DefaultFolder);
                lock (fileLock)
                {
                    if (!Directory.Exists(Root))
                        return;
                    foreach (var fileName in Directory.GetFiles(Root, "*", SearchOption.AllDirectories).Where(f => f != kept))
                        File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }
    }
}
