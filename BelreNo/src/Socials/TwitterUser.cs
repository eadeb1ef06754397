/*
 * Mutable holder for a Twitter user's token, id, name, email and secure profile image URL.
 */
namespace BelreNo.Socials
{
    public class TwitterUser
    {
        public string accessToken { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string email { get; set; }

        public string profile_image_url_https { get; set; }
    }
}
