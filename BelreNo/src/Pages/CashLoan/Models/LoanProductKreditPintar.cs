namespace BelreNo.Pages.CashLoan.Models
{
    public class LoanProductKreditPintar
    {
    }
}
