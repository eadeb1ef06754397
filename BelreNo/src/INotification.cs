/*
 * Push notifications: registers the device for them and sets the unread count on the launcher
 * icon; resolved through DependencyService as App.Notification.
 */
namespace BelreNo
{
    public interface INotification
    {
        void StartNotificationService();
        bool IsPlayServicesAvailable();
        void SetBadge(int count);
    }
}
