/*
 * Plain mutable holders for a signed-in social account: its credentials, identity fields and an
 * optional nested profile.
 */
namespace BelreNo.Socials
{
    public class CommonUser
    {
        public string AccessToken { get; set; }

        public string AccessTokenSecret { get; set; }

        public string Media { get; set; }

        public string Email { get; set; }

        public string UserID { get; set; }

        public string FamilyName { get; set; }

        /// <summary>
        /// Nested profile with its own Email and FamilyName; nothing here keeps them in step with
        /// the user's own fields.
        /// </summary>
        public GoogleProfile Profile { get; set; }
    }

    public class GoogleProfile
    {
        public string Email { get; set; }

        public string FamilyName { get; set; }
    }
}
