namespace BelreNo.Apis
{
    public class UserLogin
    {
    }
}
