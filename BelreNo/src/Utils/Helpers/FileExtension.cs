/*
 * Supported download extensions; MP3 is an alias with the same value as Mp3.
 */
namespace BelreNo.Utils.Helpers
{
    public enum FileExtension
    {
        Mp3,
        MP3 = Mp3,
    }
}
