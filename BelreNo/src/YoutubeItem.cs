/*
 * Holds an HTML snippet, title, author and provider details, and integer content and thumbnail
 * sizes.
 */
namespace BelreNo
{
    public class YoutubeItem
    {
        public string Html { get; set; }
        public string Title { get; set; }
        public string Author_name { get; set; }
        public string Provider_name { get; set; }
        public string Provider_url { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Thumbnail_height { get; set; }
        public int Thumbnail_width { get; set; }
    }
}
