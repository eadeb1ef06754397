/*
 * Where downloaded files go and what an audio file says about itself.
 */
namespace BelreNo.Utils.Interface
{
    public interface IFileService
    {
        /// <summary>
        /// The folder for downloads: the app's own folder when inApp is true, else the shared one.
        /// </summary>
        string GetCurrentPath(bool inApp = false);

        /// <summary>
        /// The artist and the duration of the audio file at path, or null when it has none.
        /// </summary>
        AudioMetaData GetMetaData(string path);
    }

    public class AudioMetaData
    {
        public string Artist { get; set; }
        public string Duration { get; set; }
    }
}
