/*
 * Reads a picture and scales it down to fit a square of the given size, for upload.
 */
using System.IO;
using System.Threading.Tasks;
using BelreNo.Interfaces;
using Xamarin.Forms;

namespace BelreNo.Pages.Account
{
    public static class ImageHelper
    {
        public static async Task<byte[]> ResizeToByteArray(Stream stream, int size)
        {
            using (var memory = new MemoryStream())
            {
                await stream.CopyToAsync(memory);
                return DependencyService.Get<IImageResize>()?.ResizeImageAndroid(memory.ToArray(), size, size) ?? memory.ToArray();
            }
        }
    }
}
