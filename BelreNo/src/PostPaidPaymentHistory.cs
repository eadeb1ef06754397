/*
 * Carries one postpaid bill as a flat property bag: every money figure, the bill period and the
 * dates are strings, while the record id and the two time fields are numeric.
 */
namespace BelreNo
{
    public class PostPaidPaymentHistory
    {
        public long lastModifiedTime { get; set; }
        public string monthly_fee { get; set; }
        public string visited_network_charges { get; set; }
        public string selvivel_administration_fee { get; set; }
        public string residual_commited_amount { get; set; }
        public string international_call_charges { get; set; }
        public string vat { get; set; }
        public string service_registration_fees { get; set; }
        /// <summary>
        /// The before-tax and after-tax totals are separate strings, and nothing here computes one
        /// from the other or from vat, so any arithmetic must parse them first.
        /// </summary>
        public string total_current_bill_charge_after_tax { get; set; }
        public string call_charges { get; set; }
        public string video_call_and_3G_services_charges { get; set; }
        public long createTimestamp { get; set; }
        public string reduced_tariff { get; set; }
        public string total_amount_due { get; set; }
        public string international_roaming_charges { get; set; }
        public string brought_forward_charges { get; set; }
        public string adjustment { get; set; }
        public int id { get; set; }
        public string invoice { get; set; }
        public string value_added_services { get; set; }
        public string domestic_call_charges { get; set; }
        public string total_current_bill_charge_before_tax { get; set; }
        public string promotion { get; set; }
        /// <summary>
        /// The spelling of this name stands as is; renaming it changes the public member name that
        /// callers use.
        /// </summary>
        public string totalAmoutDuedate { get; set; }
        public string issuedDate { get; set; }
        public string depositAmount { get; set; }
        public string billPeriod { get; set; }
    }
}
