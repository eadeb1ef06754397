using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelreNo
{
    public class PaymentService : APIService
    {
        public static Task<List<PaymentMethodResponse>> GetPaymentMethods()
        {
            return GET<List<PaymentMethodResponse>>("profile/postpaid/payment-method", true, false);
        }
    }

    public class PaymentMethodResponse : APIResponse
    {
        public string MethodCode
        {
            set;
            get;
        }

        public string MethodName
        {
            set;
            get;
        }
    }
}
