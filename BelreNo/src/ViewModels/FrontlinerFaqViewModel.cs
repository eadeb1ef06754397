/*
 * Loads frontliner FAQ images as soon as the view model is built, and lets the user open an image
 * in a zoom popup or go back. The constructor starts GetFaq without awaiting it, so Images fills
 * asynchronously after construction. A null result or an exception shows a retry message whose
 * action runs GetFaq again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage;
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
    public class FrontlinerFaqViewModel : FrontlinerBaseViewModel
    {
        private ObservableCollection<FAQImage> _images = new ObservableCollection<FAQImage>();
        public ObservableCollection<FAQImage> Images
        {
            get => _images;
            // GetFaq adds to _images directly, so the bound collection notifies item by item and
            // this setter is not raised.
            set => SetProperty(ref _images, value);
        }

        /// <summary>
        /// Each read of these properties creates a new Command instance.
        /// </summary>
        public ICommand BackCommand => new Command(BackAction);
        public ICommand SelectedImageCommand => new Command<FAQImage>(ImageClicked);
        private FrontlinerFAQ page;

        public FrontlinerFaqViewModel()
        {
            GetFaq();
        }

        private async Task GetFaq()
        {
            try
            {
                StartLoading();
                var query = await FrontlinerService.FrontlinerFAQ();
                if (query != null && query.Data != null)
                {
                    if (query.Data.Metadata != null && query.Data.Metadata.Count > 0)
                    {
                        foreach (var item in query.Data.Metadata)
                        {
                            // Metadata entries with a null or empty url are skipped, so Images can
                            // end up with fewer items than the response.
                            if (!string.IsNullOrEmpty(item.url))
                            {
                                _images.Add(new FAQImage()
                                {
									ImagePath = item.url,
                                });
                            }
                        }
                    }

                    // Reached whenever Data is present, even when no images were added.
                    StopLoading();
                }
                else
                {
#pragma warning disable 4014
                    ShowMessage(TextResources.SorryTryAgain, () => GetFaq());
#pragma warning restore 4014
                }
            }
            catch (Exception e)
            {
#pragma warning disable 4014
                // The retry message is scheduled before the exception is logged.
                ShowMessage(TextResources.SorryTryAgain, () => GetFaq());
#pragma warning restore 4014
                MessageHelper.Console(e, false);
            }
        }

        private void ImageClicked(FAQImage image)
        {
			// Images without a path are ignored, so no popup opens for them.
			if (!string.IsNullOrEmpty(image.ImagePath))
			{
                NavigationService.PushPopup(new ZoomViewPopUp(image.ImagePath));
			}
        }

        private void BackAction(object obj)
        {
            NavigationService.PopPage();
        }
    }
}
