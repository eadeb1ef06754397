// Stands in for Xamarin.Essentials MediaPicker: the camera and the gallery hand back a real picture file in the app-data
// folder's Pictures: a copy of MediaPicker.PhotoSource when the device stand-in (or a test) has set it, else a photo drawn
// here; none when MediaPicker.Cancel is set. Plugin.Media's stand-in takes its photos from here too.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        // Stand-in hooks: the image file the camera or gallery gives next (null: a drawn photo); Cancel: the person backs out.
        public static string PhotoSource { get; set; }
        public static bool Cancel { get; set; }

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(Photo("gallery"));

        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(Photo("camera"));

        static FileResult Photo(string from)
        {
            if (Cancel)
            {
                DeviceActions.Record(from, "cancelled");
                return null;
            }
            var folder = Path.Combine(FileSystem.AppDataDirectory, "Pictures");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}{(PhotoSource == null ? ".jpg" : Path.GetExtension(PhotoSource))}");
            if (PhotoSource != null)
                File.Copy(PhotoSource, path, true);
            else
                using (var bitmap = new SKBitmap(1280, 960))
                using (var canvas = new SKCanvas(bitmap))
                using (var paint = new SKPaint { Color = SKColors.Orange, IsAntialias = true })
                using (var file = File.Create(path))
                {
                    canvas.Clear(SKColors.SkyBlue);
                    canvas.DrawCircle(640, 480, 300, paint);
                    bitmap.Encode(file, SKEncodedImageFormat.Jpeg, 90);
                }
            DeviceActions.Record(from, path);
            return new FileResult(path);
        }
    }
}
