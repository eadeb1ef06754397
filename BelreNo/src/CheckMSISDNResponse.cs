/*
 * Standard reply with Message and Status, plus an integer result Code.
 */
namespace BelreNo
{
    public class CheckMSISDNResponse : APIResponse
    {
        public int Code { get; set; }
    }
}
