// Stands in for Xam.Plugin.Media (Plugin.Media): photos come from Xamarin.Essentials.MediaPicker's stand-in (a real image
// file in the app-data folder, or null when the person cancels); a taken photo is stored as Pictures/<Directory>/<Name>
// at the asked size.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using SkiaSharp;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Full
    }

    public class PickMediaOptions
    {
    }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool SaveToAlbum { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public bool RotateImage { get; set; }
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        // The photos here are stored upright, so there is nothing to rotate.
        public Stream GetStreamWithImageRotatedForExternalStorage() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var shot = await MediaPicker.CapturePhotoAsync();
            if (shot == null)
                return null;
            var folder = Path.Combine(FileSystem.AppDataDirectory, "Pictures", options.Directory ?? "");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, options.Name ?? Path.GetFileName(shot.FullPath));
            // Small is a quarter of the camera's width and height.
            var scale = options.PhotoSize == PhotoSize.Small ? 0.25 : 1;
            using (var photo = SKBitmap.Decode(shot.FullPath))
            using (var stored = photo.Resize(new SKImageInfo((int)(photo.Width * scale), (int)(photo.Height * scale)), SKFilterQuality.High))
            using (var file = File.Create(path))
                stored.Encode(file, SKEncodedImageFormat.Jpeg, 90);
            return new MediaFile(path);
        }

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            var picked = await MediaPicker.PickPhotoAsync();
            return picked == null ? null : new MediaFile(picked.FullPath);
        }
    }
}
