namespace BelreNo.Models.Account
{
    public class SocialAccount
    {
    }
}
