/*
 * Hands the platform's current activity to the plugins that need it; resolved through
 * DependencyService.
 */
namespace BelreNo
{
    public interface ICurrentActivity
    {
        void AssignCurrentActivity();
    }
}
