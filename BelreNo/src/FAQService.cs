/*
 * Requests the FAQ static page by posting the current identity's msisdn, imei, secret key and
 * language, with language sent as its integer value. The reply is read into a type that adds a Url
 * field.
 */
using System.Threading.Tasks;
namespace BelreNo
{
    public class FAQResponse: APIResponse
    {
        public string Url { set; get; }
    }

    public class FAQService : APIService
    {
        public static Task<FAQResponse> FAQ()
        {
            return POST<FAQResponse>("static-page/faq", new
            {
                msisdn = App.Identity.Msisdn,
                imei = App.Identity.Imei,
                secretKey = App.Identity.SecretKey,
                language = (int)App.Identity.Language,
            });
        }
    }
}
