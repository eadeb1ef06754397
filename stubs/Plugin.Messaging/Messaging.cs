// Stands in for Xam.Plugins.Messaging (Plugin.Messaging): the SMS the phone sends in the background, or opens in its
// composer, is printed and recorded (DeviceActions). The permission to send is granted (Plugin.Permissions' stand-in).
using Xamarin.Essentials;

namespace Plugin.Messaging
{
    public interface ISmsTask
    {
        bool CanSendSms { get; }
        bool CanSendSmsInBackground { get; }
        void SendSms(string recipient, string message);
        void SendSmsInBackground(string recipient, string message);
    }

    public interface IMessaging
    {
        ISmsTask SmsMessenger { get; }
    }

    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();
    }

    public class MessagingImplementation : IMessaging, ISmsTask
    {
        public ISmsTask SmsMessenger => this;

        public bool CanSendSms => true;
        public bool CanSendSmsInBackground => true;

        public void SendSms(string recipient, string message) => DeviceActions.Record("sms-composer", $"{recipient} {message}");

        public void SendSmsInBackground(string recipient, string message) => DeviceActions.Record("sms", $"{recipient} {message}");
    }
}
