/*
 * Base of the revamp view models. OnProgress marks a request in progress, so a second tap is
 * ignored; _currentPage is the page that shows their loading and error states.
 */
using BelreNo.Utils.Interfaces;

namespace BelreNo.ViewModels
{
    public class NewBaseViewModel : Utils.ViewModels.BaseViewModel
    {
        bool onProgress;

        protected IBasePage _currentPage;

        public bool OnProgress { get => onProgress; set => SetProperty(ref onProgress, value); }
    }
}
