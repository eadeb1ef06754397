/*
 * State of a payment as the result page shows it.
 */
namespace BelreNo.Models.Product
{
    public enum PaymentStatusType
    {
        Loading,
        Success,
        Failed
    }
}
