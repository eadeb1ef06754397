/*
 * Plain data pairing an identifier with an app page.
 */
namespace BelreNo
{
    public class DeepLinkPage
    {
        public string Id { get; set; }
        public AppPage Page { get; set; }
    }
}
