/*
 * What the navigation bar asks of its page when the search is opened or closed.
 */
namespace BelreNo.Utils.Interfaces
{
    public interface IBaseNavigation
    {
        void SearchClicked();
        void SearchClose();
    }
}
