/*
 * Lets the user pick a contact from the phone book; null when none is picked.
 */
namespace BelreNo
{
    public interface IPhoneContactService
    {
        ContactModel SelectContact();
    }
}
