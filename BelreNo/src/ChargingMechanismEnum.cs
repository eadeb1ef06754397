/*
 * How a product is paid for or delivered.
 */
namespace BelreNo
{
    public enum ChargingMechanismEnum
    {
        NONE,
        URL,
        DEEPLINK,
        REDEEM,
        PAYMENT_GATEWAY,
        PAYMENT_MATRIX,
        SMSMT_AND_PULSA
    }
}
