/*
 * Checks connectivity by requesting the base API address and passing the text between the first
 * and second colons of the response body to StringHelpers.IsZenvezaNumber.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace BelreNo
{
    public class NetworkCheckHelper
    {
        public static async Task<bool> IsInOnNetwork()
        {
            try
            {
                using (var client = new HttpClient())
                using (var response = await client.GetAsync(new System.Uri(Constant.BASE_API)))
                {
                    // Braces and quotes become spaces before the split, so a body of {"a":"5"}
                    // passes " 5 }", since closing braces are kept.
                    return StringHelpers.IsZenvezaNumber((await response
                        .Content.ReadAsStringAsync()).Replace('{', ' ').Replace('"', ' ').Split(':')[1]);
                }
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }
    }
}
