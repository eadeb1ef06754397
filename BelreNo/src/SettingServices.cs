/*
 * The system configuration (side menu, web-shop, chat-bot and leave-message addresses) for the
 * logged-in subscriber's type.
 */
using System.Threading.Tasks;
using BelreNo.Models;

namespace BelreNo
{
    public class SettingServices : APIService
    {
        public static Task<ConfigurationModel> GetSystemConfig()
        {
            return GET<ConfigurationModel>($"setting/configuration?subscriberType={App.Identity?.SubscriberType}");
        }
    }
}
