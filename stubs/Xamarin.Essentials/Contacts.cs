// Stands in for Xamarin.Essentials Contacts and Permissions: the person grants every permission, and picks from the phone's
// contact list the contact that the device stand-in (or a test) has put in Contacts.NextPick (none: they back out).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ContactPhone
    {
        public ContactPhone(string phoneNumber) => PhoneNumber = phoneNumber;

        public string PhoneNumber { get; }
    }

    public class Contact
    {
        public string DisplayName { get; set; }
        public List<ContactPhone> Phones { get; set; } = new List<ContactPhone>();
    }

    public static class Contacts
    {
        // Stand-in hook: the contact the person picks next; null when they back out of the list.
        public static Contact NextPick { get; set; }

        public static Task<Contact> PickContactAsync()
        {
            DeviceActions.Record("pick-contact", NextPick == null ? "cancelled" : NextPick.DisplayName);
            return Task.FromResult(NextPick);
        }
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    public class PermissionException : UnauthorizedAccessException
    {
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class ContactsRead : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }
}
