/*
 * Survey page view model with only an empty constructor.
 */
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.CustomerServices
{
    public class SydaRexSurveyPageViewModel
    {
        public SydaRexSurveyPageViewModel()
        {
        }
    }
}
