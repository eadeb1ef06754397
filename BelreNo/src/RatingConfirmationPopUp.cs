/*
 * Popup page that shows a product's name and sends a star rating for it. Either constructor ends
 * with a ProductViewModel in _product; the confirm handler reads the rating view, picks the
 * article or product rating call by the product's IsArticle flag, and reports the result with a
 * toast. The popup closes only when the response's Status is true. A flag blocks a second
 * submission while one is still awaiting.
 */
using System;
using BelreNo.Localization;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;

namespace BelreNo
{
    public partial class RatingConfirmationPopUp : PopupPage
    {
        private readonly ProductViewModel _product;
        /// <summary>
        /// True from the start of a submission until its response is handled or it throws, so taps
        /// made meanwhile are ignored.
        /// </summary>
        private bool isRateTapped = false;

        public RatingConfirmationPopUp(ProductViewModel product)
        {
            InitializeComponent();

            _product = product;
            lblProductName.Text = _product.Name;
        }

        public RatingConfirmationPopUp(Product product)
        {
            InitializeComponent();

            // A raw Product is wrapped here so the rest of the page only works with the view
            // model.
            _product = new ProductViewModel(product, false, false);
            lblProductName.Text = _product.Name;
        }

        private async void Close_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Failures here are only logged, so the popup stays open.
                await Navigation.PopPopupAsync(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"RatingConfirmationPopUp Close_Tapped() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        private async void ConfirmNumberClicked(object sender, EventArgs e)
        {
            try
            {
                // + 1 karena default 0
                var starValue = ratingView.starIndex + 1;
                // Passes only when starIndex is 0 or more; for example a starIndex of 2 sends a
                // rating of 3.
                if (!isRateTapped && starValue > 0)
                {
                    // Antisipasi double tap
                    isRateTapped = true;

                    GoogleAnalyticService.TrackEvent(this, "Product", "Rate Product", _product.Name);

                    // This placeholder is replaced by whichever rating call runs below.
                    APIResponse result = new APIResponse();

                    // Jika Article
                    if (_product.Product?.IsArticle ?? false)
                    {
                        result = await ProductService.GiveRatingArticle(_product.Id, starValue);
                    }
                    else
                    {
                        result = await ProductService.giveRating(_product.Id, starValue);
                    }

                    // A null response is shown as a generic retry message and the popup stays
                    // open.
                    if (result != null)
                    {
                        // Sukses
                        if (result.Status)
                        {
                            // Tutup popup
                            await PopupNavigation.Instance.RemovePageAsync(this);

                            // Tampilkan pesan berhasil
                            ToastHelper.SendToast(result.Message);
                        }
                        // Ada yang salah
                        else
                        {
                            // Tampilkan Error
                            ToastHelper.SendToast(result.Message);
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.SorryTryAgain);
                    }

                    // Buka lagi
                    isRateTapped = false;
                }
            }
            catch (Exception ex)
            {
                // Cleared here as well, so after an exception the user can tap confirm again.
                isRateTapped = false;
                DebugHelper.WriteLine($"RatingConfirmationPopUp Rate() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }
    }
}
