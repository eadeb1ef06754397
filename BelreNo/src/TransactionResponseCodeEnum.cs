/*
 * Result code of a transaction; Success is 0, as the IPCC server's resultCode "0".
 */
namespace BelreNo
{
    public enum TransactionResponseCodeEnum
    {
        Success = 0
    }
}
