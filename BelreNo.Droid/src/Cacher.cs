/*
 * Stores objects as JSON text files in the app's personal folder, one file per key, named by the
 * TAG prefix followed by the key. TryLoad reads the text, runs it through StringEncrypt with
 * Constant.PASSPHRASE_CIPHER and deserializes it. Save serializes the model, runs the JSON through
 * StringEncrypt with the same passphrase and writes the result. Every method catches and logs its
 * own exceptions, so a caller gets false, a default value or a silent no-op instead of an
 * exception.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using BelreNo.Utils.Helpers;

[assembly: Dependency(typeof(BelreNo.Droid.Cacher))]
namespace BelreNo.Droid
{
    /// <summary>
    /// Extremely simple, file-based, caching object.
    /// </summary>
    public class Cacher : ICache
    {
        #region Private Fields

        /// <summary>
        /// The prefix marks cache files so that RemoveAll can pick them out of a folder that other
        /// files share; for example, key "user" maps to BASE/welratra+.user.
        /// </summary>
        private readonly string TAG = "welratra+.";
        private readonly string BASE = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        #endregion

        #region Methods

        /// <summary>
        /// Checks only that the file exists; the contents are not read or validated.
        /// </summary>
        public bool Any(string key)
        {
            try
            {
                string fileName = Path.Combine(BASE, TAG + key);
                return File.Exists(fileName);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
                return false;
            }
        }

        /// <summary>
        /// Whenever false is returned, result keeps its default. The inner catch covers files that
        /// cannot be read or decrypted, or that hold invalid JSON; those failures are logged
        /// through MessageHelper and return false.
        /// </summary>
        public bool TryLoad<TModel>(String key, out TModel result)
        {
            result = default(TModel);

            try
            {
                var fileName = Path.Combine(BASE, TAG + key);
                if (File.Exists(fileName))
                {
                    try
                    {
                        var encryptedResult = File.ReadAllText(fileName);
                        var json = StringEncrypt.Decrypt(encryptedResult, Constant.PASSPHRASE_CIPHER);
                        result = JsonConvert.DeserializeObject<TModel>(json);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.Console(ex, false);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
            return false;
        }

        public void Remove(string key)
        {
            try
            {
                var fileName = Path.Combine(BASE, TAG + key);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        /// <summary>
        /// Matches on a substring anywhere in the full path, and skips every path containing "TnC".
        /// An exception part way through stops the loop and leaves the remaining files in place.
        /// </summary>
        public void RemoveAll()
        {
            try
            {
                var fileNames = Directory.GetFiles(BASE).Where(x => x.Contains(TAG) && !x.Contains("TnC"));
                foreach (string fileName in fileNames)
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        /// <summary>
        /// Overwrites any existing file for the same key; a failure is only logged, so the caller
        /// gets no signal.
        /// </summary>
        public void Save<TModel>(TModel model, string key)
        {
            try
            {
                var fileName = Path.Combine(BASE, TAG + key);
                var json = StringEncrypt.Decrypt(JsonConvert.SerializeObject(model), Constant.PASSPHRASE_CIPHER);
                File.WriteAllText(fileName, json);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
            }
        }

        #endregion
    }
}
