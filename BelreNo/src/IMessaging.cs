/*
 * Sends an SMS through the platform's composer and calls back once it is sent (used on iOS);
 * resolved through DependencyService.
 */
using System;

namespace BelreNo
{
    public interface IMessaging
    {
        void SendSms(string to, string keyword, Action onSent);
    }
}
