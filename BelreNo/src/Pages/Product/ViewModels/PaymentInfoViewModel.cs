/*
 * Wraps a PaymentInfo model for binding. Code, Name and IsFintechGateway are read through from the
 * model on each access, and Icon and Value are settable additions the model doesn't supply.
 */
using BelreNo.Models.Product;

namespace BelreNo.Pages.Product.ViewModels
{
    public class PaymentInfoViewModel
    {
        private readonly PaymentInfo payment;
        public PaymentInfo Payment { get { return payment; } }

        public string Code { get { return payment.Code; } }
        public string Name { get { return payment.Name; } }
        public string Icon { get; set; }
        public string Value { get; set; }

        public bool IsFintechGateway { get { return payment.IsFintechGateway; } }

        public PaymentInfoViewModel(PaymentInfo payment)
        {
            this.payment = payment;
        }
    }
}
