/*
 * Queries the frontliner status on construction and routes the user according to the returned
 * status code. The outcomes are a welcome page with images, a disclaimer after an error message,
 * an invalid-user view, or a retryable error. All loading and error display goes through the
 * FrontlinersHome helper passed to the constructor. The constructor starts Init without awaiting
 * it, and every retry callback simply calls Init again.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Pages.MenuPage;
using BelreNo.Pages.MenuPage.Frontliners;
using BelreNo.Services.API.Frontliner;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class FrontlinerHomeViewModel : NewBaseViewModel
    {
        private ObservableCollection<FrontlinerMetadata> _images = new ObservableCollection<FrontlinerMetadata>();
        public ObservableCollection<FrontlinerMetadata> Images
        {
            get => _images;
            set => SetProperty(ref _images, value);
        }

        private FrontlinersHome iHelper;
        private bool _isWelcomePage;
        public bool IsWelcomePage
        {
            get => _isWelcomePage;
            set => SetProperty(ref _isWelcomePage, value);
        }

        public ICommand SkipCommand => new Command(SkipAction);

        public FrontlinerHomeViewModel(FrontlinersHome helper)
        {
            iHelper = helper;
            Init();
        }

        public async Task Init()
        {
            var response = await FrontlinerService.FrontlinerQuery();
            if (response != null)
            {
                if (response.Data != null)
                {
                    switch (response.Data.StatusCode)
                    {
                        // The welcome page is pushed without awaiting, then loading stops and
                        // IsWelcomePage is set. Images is replaced by a copy of the metadata only
                        // when some exists, otherwise the previous collection stays.
                        case "20001":
                            NavigationService.PushPage(new FrontlinerWelcomePage(true));
                            await iHelper.StopLoading();
                            IsWelcomePage = true;

                            if (response.Data.Metadata != null && response.Data.Metadata.Count > 0)
                            {
                                Images = new ObservableCollection<FrontlinerMetadata>(response.Data.Metadata);
                            }
                            break;
                        // The error text is shown and awaited first, and only then is the
                        // disclaimer pushed with the display message and city.
                        case "20002":
                            await iHelper.ShowError(response.Data.StatusDescription);
                            await NavigationService.PushPage(new FrontlinerDisclaimer(response.Data.MessageDisplay, response.Data.City));
                            break;
                        default:
                            // Any other code: the first metadata item has its value overwritten
                            // with MessageDisplay, which mutates the response, before being shown
                            // as the invalid user. With no metadata the user gets a retry instead.
                            if (response.Data.Metadata?.Any() == true)
                            {
                                response.Data.Metadata[0].value = response.Data.MessageDisplay;
                                iHelper.ShowInvalidUser(response.Data.Metadata[0]);
                            }
                            else
                            {
                                await iHelper.ShowError(() => Init());
                            }
                            break;
                    }
                }
                else
                {
                    // A response without Data shows its Message with no retry action.
                    await iHelper.ShowError(response.Message);
                }
            }
            else
            {
                await iHelper.ShowError(() => Init());
            }
        }

        public void SkipAction()
        {
            // Replaces the master-detail Detail with a fresh NavigationPage rooted at the profile
            // page, which discards the current detail stack.
            NavigationService.MainMasterDetail.Detail = new NavigationPage(new FrontlinerProfilePage());
        }
    }
}
