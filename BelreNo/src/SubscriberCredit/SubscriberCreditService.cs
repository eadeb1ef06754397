/*
 * Calls three loan endpoints through the inherited POST helper. Each body carries the identity's
 * msisdn, secret key, language and Imei, and each call passes a trailing false. Every method wraps
 * its call in try/catch. A synchronous failure, for example a null App.Identity making the
 * language cast throw, shows a toast naming the method and yields a completed task whose result is
 * null. Failures raised after POST returns its task are not caught here and surface where the
 * caller awaits.
 */
using System;
using System.Threading.Tasks;

namespace BelreNo.SubscriberCredit
{
    public class SubscriberCreditService : APIService
    {
        public static Task<SubscriberCreditLoanInfoDetailsResponse> GetSubscriberLoanInfoDetail(bool cachePriority = false)
        {
            try
            {
                return POST<SubscriberCreditLoanInfoDetailsResponse>("pulsa-loan/loan-info-details",
                        new LoanRequestRequest(App.Identity?.Msisdn, App.Identity?.SecretKey, (int)App.Identity?.Language, App.Identity?.Imei),
                        false);
            }
            catch (Exception ex)
            {
                ToastHelper.SendToast("Error GetSubscriberLoanInfoDetail :" + ex.Message);
                return Task.FromResult(default(SubscriberCreditLoanInfoDetailsResponse));
            }
        }

        /// <summary>
        /// The three ids are passed positionally as choice id, choice key, offer id. Swapping these
        /// same-typed strings still compiles but sends the wrong values.
        /// </summary>
        public static Task<SubscriberCreditLoanApplyResponse> LoanApply(string offerChoiceID , string offerChoiceKEY , string offerID)
        {
            try
            {
                return POST<SubscriberCreditLoanApplyResponse>("pulsa-loan/loan-apply",
                        new SubscriberLoanApplyRequest(App.Identity?.Msisdn, App.Identity?.SecretKey, (int)App.Identity?.Language, App.Identity?.Imei,offerChoiceID ,offerChoiceKEY ,offerID),
                        false);
            }
            catch (Exception ex)
            {
                ToastHelper.SendToast("Error LoanApply :" + ex.Message);
                return Task.FromResult(default(SubscriberCreditLoanApplyResponse));
            }
        }

        /// <summary>
        /// Reuses the same LoanRequestRequest body as the info call; only the endpoint and response
        /// type differ.
        /// </summary>
        public static Task<SubcsriberCreditLoanHistoryResponse> LoanHistory()
        {
            try
            {
                return POST<SubcsriberCreditLoanHistoryResponse>("pulsa-loan/loan-history",
                        new LoanRequestRequest(App.Identity?.Msisdn, App.Identity?.SecretKey, (int)App.Identity?.Language, App.Identity?.Imei),
                        false);
            }
            catch (Exception ex)
            {
                ToastHelper.SendToast("Error LoanHistory :" + ex.Message);
                return Task.FromResult(default(SubcsriberCreditLoanHistoryResponse));
            }
        }

    }
}
