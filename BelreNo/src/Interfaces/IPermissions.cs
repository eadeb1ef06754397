/*
 * Device permissions, resolved through DependencyService as App.Permission.
 */
namespace BelreNo.Interfaces
{
    public interface IPermissions
    {
    }
}
