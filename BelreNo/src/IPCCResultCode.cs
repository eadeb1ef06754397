/*
 * Outcome of a call to the IPCC web-chat server; the number is its resultCode.
 */
namespace BelreNo
{
    public enum IPCCResultCode
    {
        Success = 0,
        Failure = 1,
        Terminate = 2
    }
}
