/*
 * Where downloads go on Android: the app's own files folder for in-app downloads, else the shared
 * Download folder; and the artist and duration that an audio file's metadata gives.
 */
using System;
using Android.Media;
using BelreNo.Utils.Interface;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(BelreNo.Droid.FileService))]
namespace BelreNo.Droid
{
    public class FileService : IFileService
    {
        public string GetCurrentPath(bool inApp = false)
        {
            if (inApp)
                return Application.Context.FilesDir.Path;
            return Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).Path;
        }

        public AudioMetaData GetMetaData(string path)
        {
            try
            {
                var retriever = new MediaMetadataRetriever();
                retriever.SetDataSource(path);
                var artist = retriever.ExtractMetadata(MetadataKey.Artist);
                var duration = retriever.ExtractMetadata(MetadataKey.Duration);
                retriever.Release();
                if (artist == null && duration == null)
                    return null;
                return new AudioMetaData { Artist = artist, Duration = duration };
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
                return null;
            }
        }
    }
}
