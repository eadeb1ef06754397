namespace BelreNo.Utils.Helpers
{
    public enum FileExtension
    {
        Mp3,
    }
}
