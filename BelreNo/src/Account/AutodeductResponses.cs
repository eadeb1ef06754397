/*
 * Property-only classes that carry the results of token, campaign, offer activation, number
 * validation and invite calls. None of them holds logic or checks its values, so every field keeps
 * whatever was assigned. ValidateNumberResponse derives from InviteFriendResponse, so one object
 * carries both the shared outcome fields and the per-number results. CampaignResponse nests
 * CampaignOfferList items.
 */
using System.Collections.Generic;

namespace BelreNo.Account
{
    public class AutoTokenResponse
    {
        /// <summary>
        /// Kept as a string here, unlike the bool successful on InviteFriendResponse, so callers
        /// compare text rather than test a flag.
        /// </summary>
        public string successful { get; set; }
        public string code { get; set; }
        public string message { get; set; }
        public string random_token { get; set; }

        public string msisdn { get; set; }
        public string ipAddress { get; set; }
        public string status { get; set; }
    }
    public class CampaignResponse
    {
        
        /// <summary>
        /// Null unless assigned, since nothing here creates an empty list; check before iterating.
        /// </summary>
        public IList<CampaignOfferList> offerList { get; set; }
        public string statusMessage { get; set; }
        public string statusCode { get; set; }
        public string welratraStatusCode { get; set; }
        public string welratraStatusMessage { get; set; }
    }

    public class CampaignOfferList
    {
        public string offerDescription { get; set; }
        public string offerID { get; set; }
        public string offerName { get; set; }
        /// <summary>
        /// Start date, end date and validity are raw strings with no parsing or format check.
        /// </summary>
        public string offerStartDate { get; set; }
        public string offerEndDate { get; set; }
        public string offerValidity { get; set; }
        public string offerStatus { get; set; }
    }


    public class CampaignActiveResponse
    {
        public string msisdn { get; set; }
        public string offerID { get; set; }

        public string statusMessage { get; set; }
        public string statusCode { get; set; }
        public string welratraStatusCode { get; set; }
        public string welratraStatusMessage { get; set; }
    }

    /// <summary>
    /// Inherits successful, code, message and readstatus, so a validation result reports its
    /// outcome the same way an invite result does.
    /// </summary>
    public class ValidateNumberResponse : InviteFriendResponse
    {
        public List<ValidatedNumber> ValidationResults { get; set; }
    }

    public class ValidatedNumber
    {
        public string Msisdn { get; set; }       
        /// <summary>
        /// An int, not a bool; this class gives its values no meaning.
        /// </summary>
        public int Valid { get; set; }
    }
    public class InviteFriendResponse
    {
        public bool successful { get; set; }
        public string code { get; set; }
        public string message { get; set; }

        public int readstatus { get; set; }
    }

    public class ValidateMNPNumber
    {
        public bool status { get; set; }
        public string message { get; set; }
    }
}
