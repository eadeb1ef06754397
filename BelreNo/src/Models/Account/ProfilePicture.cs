namespace BelreNo.Models.Account
{
    public class ProfilePicture
    {
    }
}
