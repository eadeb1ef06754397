/*
 * Collects and checks a frontliner registration form, then submits it in two server steps once the
 * user confirms. Each form value lives in a MandatoryField, whose Name holds the entered text and
 * whose IsValid flag SubmitRegister sets to true when that field fails its check. Submission first
 * normalizes and checks the fields, then asks for confirmation in a popup. It uploads the KTP
 * image, and then sends the registration with the picture path the upload returned. Only a
 * successful registration replaces the main detail page with the frontliner home and welcome
 * pages. Any other outcome ends in an error popup.
 */
using BelreNo.Localization;
using BelreNo.Pages.MenuPage;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static Xamarin.Forms.DependencyService;

namespace BelreNo.ViewModels
{
    public class FrontlinerRegisterViewModel : NewBaseViewModel
    {
        /// <summary>
        /// Resolved through DependencyService in the constructor and used only to log a completed
        /// registration.
        /// </summary>
        private IFacebookAnalytic facebookAnalytic;
        /// <summary>
        /// Read from the current App identity on every get, and never raises a change notification.
        /// </summary>
        public string Nomor { get { return App.Identity.Msisdn; } }
        /// <summary>
        /// -1 means no city is selected yet; SubmitRegister reads ListItem only when this is 0 or
        /// more.
        /// </summary>
        private int _kotaIndex = -1;
        /// <summary>
        /// The owning page, kept so submission can show and hide its loading indicator.
        /// </summary>
        FrontlinersRegister page;
        public int KotaIndex
        {
            get
            {
                return _kotaIndex;
            }
            set
            {
                // The confirmation popup appears only on a real change, and both of its buttons
                // just close it. The new index is therefore kept whichever button the user taps.
                if (_kotaIndex != value)
                {
                    NavigationService.PushPopup(new FrontlinerKotaPopup(TextResources.FR_ConfirmationCity, TextResources.IamSure, () =>
                    {
                        NavigationService.PopPopupPage();
                    },
                    TextResources.Back, () => {
                        NavigationService.PopPopupPage();

                    },
                    "maskGroup", TextResources.FR_ConfirmationCity1));
                }
                _kotaIndex = value;
                OnPropertyChanged(nameof(KotaIndex));
            }
        }
        /// <summary>
        /// SubmitRegister sets IsValid to true when the phone number is empty after formatting.
        /// </summary>
        private MandatoryField _phoneNumber = new MandatoryField();
        public MandatoryField PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged(nameof(PhoneNumber));
            }
        }
        private MandatoryField _nameSesuai = new MandatoryField();
        public MandatoryField NameSesuai
        {
            get
            {
                return _nameSesuai;
            }
            set
            {
                _nameSesuai = value;
                OnPropertyChanged(nameof(NameSesuai));
            }
        }
        private MandatoryField _nik = new MandatoryField();
        public MandatoryField NIK
        {
            get
            {
                return _nik;
            }
            set
            {
                _nik = value;
                OnPropertyChanged(nameof(NIK));
            }
        }
        private MandatoryField _email = new MandatoryField();
        public MandatoryField Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged(nameof(Email));
            }
        }

        /// <summary>
        /// NomorNpwp, AlamatNpwp and NamaSesuai are never checked, and are passed to
        /// FrontlinerRegister as they stand.
        /// </summary>
        private MandatoryField _nomorNpwp = new MandatoryField();
        public MandatoryField NomorNpwp
        {
            get
            {
                return _nomorNpwp;
            }
            set
            {
                _nomorNpwp = value;
                OnPropertyChanged(nameof(NomorNpwp));
            }
        }
        private MandatoryField _alamatNpwp = new MandatoryField();
        public MandatoryField AlamatNpwp
        {
            get
            {
                return _alamatNpwp;
            }
            set
            {
                _alamatNpwp = value;
                OnPropertyChanged(nameof(AlamatNpwp));
            }
        }
        private MandatoryField _namaSesuai = new MandatoryField();
        public MandatoryField NamaSesuai
        {
            get
            {
                return _namaSesuai;
            }
            set
            {
                _namaSesuai = value;
                OnPropertyChanged(nameof(NamaSesuai));
            }
        }
        private MandatoryField _alamatSesuai = new MandatoryField();
        public MandatoryField AlamatSesuai
        {
            get
            {
                return _alamatSesuai;
            }
            set
            {
                _alamatSesuai = value;
                OnPropertyChanged(nameof(AlamatSesuai));
            }
        }
        private MandatoryField _ktpImage = new MandatoryField();
        public MandatoryField KtpImage
        {
            get
            {
                return _ktpImage;
            }
            set
            {
                _ktpImage = value;
                OnPropertyChanged(nameof(KtpImage));
            }
        }

        private MandatoryField _kotaDomicili = new MandatoryField();
        public MandatoryField KotaDomicili
        {
            get
            {
                return _kotaDomicili;
            }
            set
            {
                _kotaDomicili = value;
                OnPropertyChanged(nameof(KotaDomicili));
            }
        }

        /// <summary>
        /// City names shown for selection; KotaIndex is a position in this list, so it must be set
        /// before a non-negative index is submitted.
        /// </summary>
        List<string> _list;
        public List<string> ListItem
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
                OnPropertyChanged(nameof(ListItem));
            }
        }
        /// <summary>
        /// Each get builds a new Command. The Task from SubmitRegister is not awaited, so that
        /// method's own try/catch is what handles its errors.
        /// </summary>
        public ICommand DaftarCommand => new Command(() =>
        {
            SubmitRegister();
        });
        /// <summary>
        /// The page is kept for its StartLoading and StopLoading calls during submission.
        /// </summary>
        public FrontlinerRegisterViewModel(FrontlinersRegister helper)
        {
            page = helper;
            facebookAnalytic = Get<IFacebookAnalytic>();
        }
        async Task SubmitRegister()
        {
            try
            {
                // Formatting runs before the empty check, so the formatted number is both the one
                // checked and the one later sent.
                if (!PhoneNumber.Name.IsEmpty())
                {
                    PhoneNumber.Name = PhoneNumber.Name.ToPhoneNumberFormat();
                }
                PhoneNumber.IsValid = string.IsNullOrEmpty(PhoneNumber.Name);
                NameSesuai.IsValid = string.IsNullOrEmpty(NameSesuai.Name);
                // NIK must be exactly 16 characters: a 15-character entry gives Length != 16, so
                // the flag is true and submission stops.
                NIK.IsValid = string.IsNullOrEmpty(NIK.Name) || NIK.Name.Length != 16;
                KtpImage.IsValid = string.IsNullOrEmpty(KtpImage.Name);
                AlamatSesuai.IsValid = string.IsNullOrEmpty(AlamatSesuai.Name);
                // With KotaIndex still -1, KotaDomicili.Name keeps whatever it already held, and
                // the next line checks that value.
                if (KotaIndex >= 0)
                {
                    KotaDomicili.Name = ListItem[KotaIndex];
                }
                KotaDomicili.IsValid = string.IsNullOrEmpty(KotaDomicili.Name);
                // Email is required here and must also pass EmailValidator, otherwise it is
                // flagged.
                Email.IsValid = (string.IsNullOrEmpty(Email.Name) || !Email.Name.EmailValidator());

                // Any single true flag ends the method without a popup; the flags set above are
                // the only result the user sees.
                if (PhoneNumber.IsValid == true || NameSesuai.IsValid == true || NIK.IsValid == true || KtpImage.IsValid == true
                    || AlamatSesuai.IsValid == true || KotaDomicili.IsValid == true || Email.IsValid == true)
                {
                    return;
                }
                else
                {
                    await NavigationService.PushPopup(new FrontlinerKotaPopup(TextResources.FR_ConfirmationRegistration, TextResources.IamSure, async () =>
                    {
                        try
                        {

                            // The confirmation popup is closed before loading starts, so the
                            // loading indicator is not hidden behind it.
                            await NavigationService.PopPopupPage();
                            await page.StartLoading();
                            // The image goes up first, because registration needs the
                            // profilePicture path returned here. A null response, a false Status
                            // or an empty path each end in the generic error popup.
                            FrontlinerImageUploadResponse responseUploadPicture = await FrontlinerService.FrontlinerImageUpload(KtpImage.Name);
                            if (responseUploadPicture != null)
                            {
                                if (responseUploadPicture.Status == true)
                                {
                                    if (!string.IsNullOrEmpty(responseUploadPicture.profilePicture))
                                    {
                                        string picturePath = responseUploadPicture.profilePicture;
                                        FrontlinerQueryResponse responseRegister = await FrontlinerService.FrontlinerRegister(PhoneNumber.Name, NameSesuai.Name, NIK.Name, AlamatSesuai.Name, KotaDomicili.Name, Email.Name, NomorNpwp.Name, AlamatNpwp.Name, NamaSesuai.Name, picturePath);
                                        // The null-conditional treats a null registration response
                                        // the same as a false Status.
                                        if (responseRegister?.Status == true)
                                        {
                                            // Only status code "00000" counts as success. Any
                                            // other code shows the server's MessageDisplay text
                                            // instead of the generic failure text.
                                            if (responseRegister.Data.StatusCode == "00000")
                                            {
                                                facebookAnalytic.LogCompleteRegistration("3Frontliners", PhoneNumber.Name, true);
                                                // The detail root is replaced with the frontliner
                                                // home first, so the welcome page is pushed on top
                                                // of it.
                                                NavigationService.MainMasterDetail.Detail = new BaseNavigationPage(new FrontlinersHome());
                                                NavigationService.PushPage(new FrontlinerWelcomePage(true));
                                            }
                                            else
                                            {
                                                await OpenErrorPopup(responseRegister.Data.MessageDisplay);
                                            }
                                        }
                                        else
                                        {
                                            await OpenErrorPopup();
                                        }
                                    }
                                    else
                                    {
                                        await OpenErrorPopup();
                                    }
                                }
                                else
                                {
                                    await OpenErrorPopup();
                                }
                            }
                            else
                            {
                                await OpenErrorPopup();
                            }

                        }
                        catch (Exception ex)
                        {
                            // Errors thrown inside the callback are logged and reported with the
                            // generic popup. The finally block then hides the loading indicator on
                            // every path, including success.
                            MessageHelper.Console(ex);
                            await OpenErrorPopup();
                        }
                        finally
                        {
                            await page.StopLoading();
                        }
                    },
      TextResources.Back, () => {
          NavigationService.PopPopupPage();
      }, "maskGroup"
      ));
                }
            }
            catch (Exception ex)
            {
                // Catches errors from validation and from pushing the confirmation popup; errors
                // after confirmation are handled inside the callback.
                MessageHelper.Console(ex);
            }
        }
        /// <summary>
        /// Shows a failure popup with a single Back button. It uses FR_SubmitFailed whenever
        /// IsEmpty reports the given message empty, as with the default null.
        /// </summary>
        async Task OpenErrorPopup(string message = null)
        {
            await NavigationService.PushPopup(new FrontlinerKotaPopup(message.IsEmpty() ? TextResources.FR_SubmitFailed : message,
TextResources.Back, () => {
    NavigationService.PopPopupPage();
}, "maskError"));
        }
    }

}
