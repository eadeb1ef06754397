/*
 * Response wrapper pairing a status and message with one bill record.
 */
namespace BelreNo
{
    public class RootPostPaidPaymentHistory
    {
        public string message { get; set; }
        public PostPaidPaymentHistory postPaidPaymentHistory { get; set; }
        public string status { get; set; }
    }
}
