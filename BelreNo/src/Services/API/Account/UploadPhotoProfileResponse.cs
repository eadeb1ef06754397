/*
 * Response model holding a profile picture string and a boolean status.
 */
namespace BelreNo.Services.API.Account
{
    public class UploadPhotoProfileResponse : APIResponse
    {
        public string profilePicture { get; set; }

        public bool status { get; set; }
    }
}
