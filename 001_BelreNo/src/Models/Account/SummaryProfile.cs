namespace BelreNo.Models.Account
{
    public class SummaryProfile
    {
    }
}
