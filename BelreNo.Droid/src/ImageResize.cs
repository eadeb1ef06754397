/*
 * Scales a photo for upload: decoded, scaled to the size asked (within it, keeping the proportions,
 * when keepRatio is true) and encoded again as JPEG. Null when the bytes are no picture.
 * GetImageSize gives a photo file's size in pixels.
 */
using System;
using System.IO;
using Android.Graphics;
using BelreNo.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.Droid.ImageResize))]
namespace BelreNo.Droid
{
    public class ImageResize : IImageResize
    {
        public byte[] ResizeImageAndroid(byte[] imageData, float width, float height, bool keepRatio = true)
        {
            try
            {
                var originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
                if (keepRatio)
                {
                    var ratio = Math.Min(width / originalImage.Width, height / originalImage.Height);
                    width = originalImage.Width * ratio;
                    height = originalImage.Height * ratio;
                }
                var resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)width, (int)height, true);
                using (var stream = new MemoryStream())
                {
                    return resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 100, stream) ? stream.ToArray() : null;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLineError(ex, false);
                return null;
            }
        }

        public Size GetImageSize(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var image = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            return new Size(image.Width, image.Height);
        }
    }
}
