/*
 * Told when the user agrees to the loan agreement.
 */
namespace BelreNo.Pages.CashLoan.Helpers
{
    public interface ILoanAggrementHelper
    {
        void AgreeClicked();
    }
}
