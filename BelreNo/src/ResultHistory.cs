/*
 * One block of the call and SMS usage history: its call or SMS records, or the message to show
 * when there are none. The serial numbers are set by the list page before it shows the records.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class ResultHistory
    {
        public List<CallRecordItem> CallRecord { get; set; }
        public string CallRecordMsg { get; set; }
        public List<SmsRecordItem> SmsRecord { get; set; }
        public string SmsRecordMsg { get; set; }
    }

    public class CallRecordItem
    {
        public int serialText { get; set; }
        public string calledNumber { get; set; }
        public string startTimeAsString { get; set; }
        public string duration { get; set; }
    }

    public class SmsRecordItem
    {
        public int smsSerialText { get; set; }
        public string destinationNumber { get; set; }
        public string timeStampAsString { get; set; }
    }
}
