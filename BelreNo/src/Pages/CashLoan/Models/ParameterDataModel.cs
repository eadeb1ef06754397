namespace BelreNo.Pages.CashLoan.Models
{
    public class ParameterDataModel
    {
    }
}
