/*
 * Data holders for contact details and a list of recommended campaigns, with no logic of their
 * own. ContactUsDetail mixes contact fields with status, statusCode and message, and it nests
 * RecommedationsList items. One object therefore returns both the details and the outcome of the
 * request.
 */
using System.Collections.Generic;

namespace BelreNo.Account
{
    public class ContactUsDetail
    {
        public string Contactus_email_addr { get; set; }
        public string Contactus_phoneno_vi { get; set; }
        public string Contactus_phoneno_en { get; set; }

        public string ChatURL { get; set; }

        public string cPhone { get; set; }
        public string cEmail { get; set; }
        public string cEmailSubject { get; set; }

        public string storeList { get; set; }
        public string orderId { get; set; }
        public string status { get; set; }
        /// <summary>
        /// An int here, whereas the campaign responses keep statusCode as a string.
        /// </summary>
        public int statusCode { get; set; }
        public string message { get; set; }


        /// <summary>
        /// Null unless assigned, since nothing here creates an empty list.
        /// </summary>
        public IList<RecommedationsList> recommedationsList { get; set; }
    }
    public class RecommedationsList
    {
        public string id { get; set; }
        public string campaignIid { get; set; }
        public string campaignNameId { get; set; }
        public string campaignNameDescription { get; set; }
        public string status { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Typed as object, as are updatedAt and updatedBy, so callers must check the runtime type
        /// before treating these as dates or names.
        /// </summary>
        public object created_at { get; set; }
        public string campaignNameIdEn { get; set; }
        public string campaignNameDescriptionEn { get; set; }
        public string campaignImageMain { get; set; }
        public string campaignImageSms { get; set; }
        public string campaignImageVoice { get; set; }
        public string campaignImageData { get; set; }
        /// <summary>
        /// An int flag rather than a bool, and nothing in this class filters items by it.
        /// </summary>
        public int isDelete { get; set; }
        public object updatedAt { get; set; }
        public string createdBy { get; set; }
        public object updatedBy { get; set; }
    }
}
