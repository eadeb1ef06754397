/*
 * Hex colour codes of the cash-loan partner forms.
 */
namespace BelreNo.Pages.CashLoan
{
    public static class ColorCode
    {
        public const string ObbeTixColor = "#f37521";
    }
}
