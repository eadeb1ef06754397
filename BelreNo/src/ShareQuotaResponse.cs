using System.Collections.Generic;

namespace BelreNo
{
    public class ShareQuotaResponse : APIResponse
    {
        public List<string> Childs { get; set; }
    }
}
