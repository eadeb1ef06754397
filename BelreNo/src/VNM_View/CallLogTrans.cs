using System;

namespace BelreNo.VNM_View
{
    public class CallLogTrans
    {
        public string Number { get; set; }
        public DateTime Time { get; set; }
        public int Duration { get; set; }
        public bool IsSelected { get; set; }
    }
}
