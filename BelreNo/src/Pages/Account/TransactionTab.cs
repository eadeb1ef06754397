using System.Collections.Generic;

namespace BelreNo.Pages.Account
{
    public class TransactionTab
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public List<TransactionTab> ListStatus { get; set; }
    }
}
