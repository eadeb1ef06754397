/*
 * Redraws the home-screen profile widget, resolved through DependencyService as App.Widget.
 */
namespace BelreNo
{
    public interface IWidget
    {
        void RefreshProfile();
    }
}
