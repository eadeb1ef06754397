namespace BelreNo.Models.Account
{
    public class TransactionInfo
    {
    }
}
