/*
 * Scales an encoded picture to the given size and returns the new encoded bytes, or null when
 * that fails. keepRatio false stretches it to exactly width by height. GetImageSize reads the
 * pixel size of the picture file at the given path.
 */
namespace BelreNo.Interfaces
{
    public interface IImageResize
    {
        byte[] ResizeImageAndroid(byte[] imageData, float width, float height, bool keepRatio = true);
        Xamarin.Forms.Size GetImageSize(string path);
    }
}
