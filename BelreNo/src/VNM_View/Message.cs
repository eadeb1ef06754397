using System;

namespace BelreNo.VNM_View
{
    public class Message
    {
        public string Number { get; set; }
        public DateTime SMStime { get; set; }
        public bool IsSelected { get; set; }
    }
}
