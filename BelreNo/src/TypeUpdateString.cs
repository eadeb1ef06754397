/*
 * Which profile value an update carries.
 */
namespace BelreNo
{
    public enum TypeUpdateString
    {
        Name,
        ProfilePicture
    }
}
