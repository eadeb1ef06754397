namespace BelreNo.Models
{
    public class InterestInfo
    {
    }
}
