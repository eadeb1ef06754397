/*
 * Collects the loan applicant's consent and then submits the application. The constructor stores
 * the product, the KYC field dictionary and two local photo paths. Confirming uploads the KTP
 * photo first, then the selfie-with-KTP photo, and then the application, in that order. Each
 * upload writes its returned file name into the dictionary before the next step runs. A successful
 * submission logs a completed registration and opens the final page. A rejected submission or a
 * missing response goes back to the root page. A failed upload leaves the user on this page with a
 * toast.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanCustomerAggreementPartialPage : BaseProductPage
    {
        IFacebookAnalytic facebookAnalytic;
        string productSelected;
        /// <summary>
        /// Holds the same dictionary object the caller passed in, so the file-name entries written
        /// during confirmation are also visible to the caller.
        /// </summary>
        Dictionary<string, KYCSubmitData> kycData;
        string ktpPhotoPath, photoWithKtpPath;
        Uri imageLogoUri;

        public CashLoanCustomerAggreementPartialPage(string productSelected, Dictionary<string, KYCSubmitData> kycData, string ktpPhotoPath, string photoWithKtpPath,
            Uri imageLogoUri)
        {
            InitializeComponent();
            try
            {
                facebookAnalytic = DependencyService.Get<IFacebookAnalytic>();
                this.productSelected = productSelected;
                this.kycData = kycData;
                this.ktpPhotoPath = ktpPhotoPath;
                this.photoWithKtpPath = photoWithKtpPath;
                this.imageLogoUri = imageLogoUri;
                activityLayout.LoadingFinish(1000);
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Cancel leaves this page without uploading or submitting anything.
        /// </summary>
        private void btnBatal_OnTapped(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        private async void btnKonfirmasi_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // When no KTP photo path was given, tapping confirm does nothing: no loading
                // indicator appears and no toast is shown.
                if (this.ktpPhotoPath != null)
                {
                    this.activityLayout.LoadingStart();
                    UploadImageResponse valueMessage = await CashLoanService.SubmitPhoto(this.ktpPhotoPath);
                    if (valueMessage == null)
                    {
                        this.activityLayout.LoadingFinish();
                        ToastHelper.SendToast(TextResources.UploadImageKtpFailed);
                    }
                    else if (valueMessage.Status)
                    {
                        ToastHelper.SendToast(TextResources.UploadKtpImageSuccessful);
                        // Stores only the file-name part of the server's reply, so "dir/abc.jpg"
                        // becomes "abc.jpg". If Data or FileName is null, GetFileName returns null
                        // and Value is null.
                        this.kycData["KYC_FORM_KTP_PHOTO"] = new KYCSubmitData
                        {
                            Value = System.IO.Path.GetFileName(valueMessage.Data?.FileName)
                        };
                        // The selfie upload starts only after the KTP upload has succeeded, and
                        // the loading indicator stays on between the two uploads.
                        valueMessage = await CashLoanService.SubmitPhoto(this.photoWithKtpPath);
                        if (valueMessage == null)
                        {
                            this.activityLayout.LoadingFinish();
                            ToastHelper.SendToast(TextResources.UploadingOfYourKtpImageAndPhotoFailedPleaseTryAgainLater);
                        }
                        else if (valueMessage.Status)
                        {
                            ToastHelper.SendToast(TextResources.SuccessfullyUploadIdCardsAndSelfies);
                            this.kycData["KYC_FORM_SELFIE_WITH_KTP"] = new KYCSubmitData
                            {
                                Value = System.IO.Path.GetFileName(valueMessage.Data?.FileName)
                            };
                            // By this point the dictionary holds both uploaded file names
                            // alongside the fields the caller filled in.
                            var result =
                                await  CashLoanService.SubmitCashLoanApplication_KreditPintar(this.kycData,
                                    this.productSelected);
                            if (result != null)
                            {
                                this.activityLayout.LoadingFinish();
                                if (result.Status)
                                {
                                    // Reads the email entry by key, so the dictionary must contain
                                    // KYC_FORM_EMAIL. A missing key throws, and the catch below
                                    // handles it as a connection problem.
                                    this.facebookAnalytic.LogCompleteRegistration("3Loan", kycData["KYC_FORM_EMAIL"].Value, true);
                                    await this.Navigation.PushAsync(new CashLoanFinalPartialPage(this.imageLogoUri));
                                }
                                else
                                {
                                    ToastHelper.SendToast(TextResources.DataValidationIsFailed);
                                    await this.Navigation.PopToRootAsync();
                                }
                            }
                            else
                            {
                                 this.activityLayout.LoadingFinish();
                                 ToastHelper.SendToast(TextResources.SorryConnectionIssue);
                                  await this.Navigation.PopToRootAsync();
                            }
                        }
                        else
                        {
                            this.activityLayout.LoadingFinish();
                            ToastHelper.SendToast(TextResources.UploadImageKtpFailed);
                        }
                    }
                    else
                    {
                        this.activityLayout.LoadingFinish();
                        ToastHelper.SendToast(TextResources.UploadImageKtpFailed);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception from the uploads, the submission or navigation ends here. The
                // handler clears the loading indicator and shows the generic connection message.
                MessageHelper.Console(exception);
                this.activityLayout.LoadingFinish();
                ToastHelper.SendToast(TextResources.SorryConnectionIssue);
            }
        }

        /// <summary>
        /// This page has no paged content to load, and this override returns null instead of a
        /// task.
        /// </summary>
        public override Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }
    }
}
