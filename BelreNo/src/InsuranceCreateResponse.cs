/*
 * Create reply: a text Code, plus Data holding an external payment URL, a nested GoPayResponse and
 * a bool named rest; Data stays null unless set.
 */
using Newtonsoft.Json;

namespace BelreNo
{
    public class InsuranceCreateResponse : APIResponse
    {
        public InsuranceCreateResponse()
        {
        }


        public string Code { get; set; }
        public InsuranceCreateData Data { get; set; }
    }

    public class InsuranceCreateData
    {
        public GoPayResponse ExtPaymentRestResponse { get; set; }
        public string ExtPaymentUrl { get; set; }
        public bool rest { get; set; }
    }
}
