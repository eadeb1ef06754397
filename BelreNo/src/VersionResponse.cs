/*
 * Reply model for the version check, adding a link and an update category.
 */
namespace BelreNo
{
    public class VersionResponse : APIResponse
    {
        public string Link { get; set; }
        public VersionCategory UpdateType { get; set; }
    }
}
