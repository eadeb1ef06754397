using System.Net.Http;
using System.Threading.Tasks;

namespace BelreNo
{
    public class NetworkCheckHelper
    {
        public static async Task<bool> IsInOnNetwork()
        {
            return StringHelpers.IsZenvezaNumber((await (await new HttpClient().GetAsync(new System.Uri(Constant.BASE_API)))
                .Content.ReadAsStringAsync()).Replace('{', ' ').Replace('"', ' ').Split(':')[1]);
        }
    }
}
