namespace BelreNo.Pages.CashLoan.Models
{
    public class BasicSubmitResponse : APIResponse
    {
    }
}
