/*
 * Gathers the cash-loan KYC form into a keyed dictionary for submission, captures two identity
 * photos with the camera, reformats the salary entry, and handles a few small taps. The two photo
 * tap handlers both call TakeCameraPicture, which asks for permissions, starts the media plugin,
 * takes a photo and, if either side falls outside 256 to 4096 pixels, writes a resized copy to a
 * new file. Each handler then keeps the resulting path and file name in class fields for later
 * use. The salary handlers share one parse-and-format step, and every handler here catches its own
 * exceptions and logs them instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
    public partial class CashLoanKYCPartialPage : BaseProductPage
    {
        /// <summary>
        /// Builds the submission map by reading each control through the LoanHelper accessors, with
        /// each value wrapped in a KYCSubmitData. Picker results are turned into strings with
        /// ToString, so any accessor or ToString call that throws drops the whole map: the catch
        /// shows a toast and returns null, and callers must handle null as "form incomplete". Both
        /// the company-address and business-address keys read the same txtCompanyAddress editor.
        /// </summary>
        private Dictionary<string, KYCSubmitData> GetAllDataFromUI()
        {
            try
            {
                // The collection initializer calls Add for each entry, so a repeated key would
                // throw ArgumentException and end up in the catch below; every key listed here is
                // distinct.
                return new Dictionary<string, KYCSubmitData>
                {
                    {
                        "KYC_FORM_EMAIL", new KYCSubmitData
                        {
                            Value = txtEmail.Text
                        }
                    },
                    {
                        "KYC_FORM_BIRTH_PLACE", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueArea(pickerBirthplace).ToString()
                        }
                    },
                    {
                        "KYC_FORM_MAIDEN_NAME", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtMotherChildName)
                        }
                    },
                    {
                        "KYC_FORM_EDUCATION", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerEducation).ToString()
                        }
                    },
                    {
                        "KYC_FORM_MARITAL_STATUS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerMarital).ToString()
                        }
                    },
                    {
                        "KYC_FORM_NO_OF_DEPENDENTS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtDependant)
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_NAME", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtEmergencyContactName)
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_NUMBER", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtEmergencyContactNumber)
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_RELATION", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerRelation).ToString()
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_NAME2", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtEmergencyContactName2)
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_NUMBER2", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtEmergencyContactNumber2)
                        }
                    },
                    {
                        "KYC_FORM_EMERGENCY_RELATION2", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerRelation2).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_NATIONALITY", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerCitizenStatus).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_PHONE_NUMBER", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtTeleponeRumah)
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_PROVINSI", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueArea(pickerProvince).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_KOTA", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueArea(pickerKabupaten).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_KECAMATAN", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueArea(pickerKecamatan).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_KELURAHAN", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueArea(pickerKelurahan).ToString()
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_ADDRESS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEditorValue(txtAlamatLengkap)
                        }
                    },
                    {
                        "KYC_FORM_RESIDENCE_STATUS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerResidenceStatus).ToString()
                        }
                    },
                    {
                        "KYC_FORM_JOB_TYPE", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerJobKind).ToString()
                        }
                    },
                    {
                        "KYC_FORM_JOB_INDUSTRY", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerIndustry).ToString()
                        }
                    },
                    {
                        "KYC_FORM_JOB_EMPLOYER_NAME", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtCompanyName)
                        }
                    },
                    {
                        "KYC_FORM_JOB_WORK_SINCE", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerMonthOrYear(pickerWorkStartYear) + "-" +
                                    LoanHelper.GetPickerMonthOrYear(pickerWorkStartMonth)
                        }
                    },
                    {
                        "KYC_FORM_JOB_MONTHLY_SALARY", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtSalary)
                        }
                    },
                    {
                        "KYC_FORM_JOB_PAYROLL_DATE", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerMonthOrYear(pickerPayout)
                        }
                    },
                    {
                        "KYC_FORM_JOB_COMPANY_NUMBER", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtCompanyNumber)
                        }
                    },
                    {
                        "KYC_FORM_JOB_COMPANY_ADDRESS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEditorValue(txtCompanyAddress)
                        }
                    },
                    {
                        "KYC_FORM_BUSSINESS_ADDRESS", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEditorValue(txtCompanyAddress)
                        }
                    },
                    {
                        "KYC_FORM_ACCOUNT_BANK", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerBankName).ToString()
                        }
                    },
                    {
                        "KYC_FORM_ACCOUNT_NUMBER", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtAccountNumber1)
                        }
                    },
                    {
                        "KYC_FORM_LOAN_PURPOSE", new KYCSubmitData
                        {
                            Value = LoanHelper.GetPickerValueParameter(pickerPurpose).ToString()
                        }
                    },
                    {
                        "KYC_FORM_ACCOUNT_NAME", new KYCSubmitData
                        {
                            Value = LoanHelper.GetEntryValue(txtAccountName)
                        }
                    },
                };

            }
            catch (Exception e)
            {

                // If App.Identity is null, the null-conditional makes the comparison false, so the
                // English message is shown.
                if (App.Identity?.Language == UserLanguage.Indonesia)
                    ToastHelper.SendToast("Mohon lengkapi semua data");
                else
                    ToastHelper.SendToast("Please fill all the data");
                // The exception is only logged; returning null is the sole signal to the caller
                // that reading the form failed.
                MessageHelper.Console(e, false);
                return null;
            }
           
        }

        /// <summary>
        /// Async void event handler, so it catches everything itself; an exception escaping here
        /// could not be observed by any caller. A null result (denied permission, no camera,
        /// cancelled capture or an error) leaves the image and stored path unchanged.
        /// </summary>
        private async void ImageKtp_OnTapped(object sender, EventArgs e)
        {
            try
            {
                var result = await TakeCameraPicture();
                if (result != null)
                {
                    imageKtp.Source = result.imageSource;
                    // Path may point to a resized copy rather than the camera file, while FileName
                    // always stays the name chosen before capture.
                    fileImageKtpPath = result.Path;
                    fileNameImageKtp = result.FileName;
                }
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
            }
        }

        /// <summary>
        /// Same flow as the ID-card handler, but it fills the second image and the photo-with-ID
        /// path and name fields.
        /// </summary>
        private async void ImageKtpPemilik_OnTapped(object sender, EventArgs e)
        {
            try
            {
                var result = await TakeCameraPicture();
                if (result != null)
                {
                    imageKtpPemilik.Source = result.imageSource;
                    fileImagePhotoWithKtpPath = result.Path;
                    fileNamePhotoWithKtp = result.FileName;
                }
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
            }
        }
        /// <summary>
        /// Returns a filled TakePictureData, or null for a denied permission, no usable camera, a
        /// cancelled capture or any exception. Callers therefore only need a null check.
        /// </summary>
        private async Task<TakePictureData> TakeCameraPicture()
        {
            try
            {
                var data = new TakePictureData();
                // UTC ticks give a numeric name that differs on each capture, unless two captures
                // fall in the same tick. The same name is later searched for in the saved path
                // when a resized copy is made.
                var fileName = DateTime.UtcNow.Ticks.ToString() + ".jpg";
                data.FileName = fileName;
                // All three permissions are requested in one call. Only an explicit Denied stops
                // the capture, so other non-granted statuses go on to the camera checks.
                var permissionResult = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera,
                    Permission.Storage, Permission.MediaLibrary);
                if (permissionResult.ContainsValue(PermissionStatus.Denied))
                {
                    ToastHelper.SendToast("Need camera permission");
                    return null;
                }

                // The media plugin must be initialized before IsCameraAvailable and
                // IsTakePhotoSupported can be relied on.
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {

                    // The photo is stored under the ticks name, saved to the album, captured at
                    // the plugin's small size and rotated according to its orientation.
                    var picture = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        Name = fileName,
                        SaveToAlbum = true,
                        PhotoSize = PhotoSize.Small,
                        RotateImage = true
                    });

                    // The plugin returns null when no photo was produced, for example when the
                    // user backs out of the camera.
                    if (picture == null)
                    {
                        ToastHelper.SendToast("Failed to create photo file");
                        return null;
                    }

                    // FromStream calls the factory each time it needs the image, so a fresh
                    // rotated stream is opened on demand instead of holding one open.
                    data.imageSource = ImageSource.FromStream(() => picture.GetStreamWithImageRotatedForExternalStorage());
                    data.Path = picture.Path;

                    // The dimensions of the saved file decide which branch runs. For example, a
                    // 3000x200 photo takes the first branch because its height is below 256, even
                    // though neither side exceeds 4096.
                    var size = App.ImageHelper.GetImageSize(picture.Path);
                    MessageHelper.Console($"IMAGE SIZE First :  Height = {size.Height}\n Width = {size.Width}", false);

                    // Too-small photos are resized toward 256x256 and written to a new file. The
                    // new path is made by replacing the original ticks name inside the full path,
                    // e.g. ".../111.jpg" becomes ".../222.jpg". Replace changes every occurrence
                    // of that name in the path.
                    if (size.Width < 256d || size.Height < 256d)
                    {
                        var file = DateTime.UtcNow.Ticks.ToString() + ".jpg";
                        var path = picture.Path.Replace(fileName, file);
                        using (var stream = new MemoryStream())
                        {
                            // The rotated stream is copied into memory because the resize helper
                            // takes a byte array.
                            using (var rotated = picture.GetStreamWithImageRotatedForExternalStorage())
                                rotated.CopyTo(stream);
                            var bytearrayresult = App.ImageHelper.ResizeImageAndroid(stream.ToArray(), 256f, 256f,
                                true);
                            File.WriteAllBytes(path, bytearrayresult);
                            stream.Flush();
                            stream.Close();
                        }
                        // The size is measured again only for the log; the result does not affect
                        // what is returned.
                        var resultSize = App.ImageHelper.GetImageSize(path);
                        MessageHelper.Console(
                            $"IMAGE SIZE Second :  Height = {resultSize.Height}\n Width = {resultSize.Width}", false);
                        // The returned path now points to the resized copy. The original camera
                        // file is left on disk.
                        data.Path = path;
                    }
                    else if (size.Width > 4096d || size.Height > 4096d)
                    {
                        // Mirrors the small-image branch with a 4096 target. Photos whose sides
                        // are both within 256 to 4096 skip both branches and keep the camera's own
                        // path.
                        var file = DateTime.UtcNow.Ticks.ToString() + ".jpg";
                        var path = picture.Path.Replace(fileName, file);
                        using (var stream = new MemoryStream())
                        {
                            using (var rotated = picture.GetStreamWithImageRotatedForExternalStorage())
                                rotated.CopyTo(stream);
                            var bytearrayresult = App.ImageHelper.ResizeImageAndroid(stream.ToArray(), 4096f, 4096f,
                                true);
                            File.WriteAllBytes(path, bytearrayresult);
                            stream.Flush();
                            stream.Close();
                        }
                        var resultSize = App.ImageHelper.GetImageSize(path);
                        MessageHelper.Console(
                            $"IMAGE SIZE Second :  Height = {resultSize.Height}\n Width = {resultSize.Width}", false);
                        data.Path = path;
                    }
                    // imageSource was built from the camera file before any resize, so the preview
                    // shows the original while Path may name the copy.
                    return data;
                }
                // Reached only when the plugin reports no camera or no photo support after
                // initialization.
                ToastHelper.SendToast("No Camera available");
                return null;
            }
            catch (Exception e)
            {
                // Any failure, including file writes or image measuring, is logged and turned into
                // null.
                MessageHelper.Console(e, false);
                return null;
            }
        }

        /// <summary>
        /// Only checks each permission's status and never requests it. For a permission that is not
        /// granted and whose rationale the platform says should be shown, it posts a toast. Being
        /// async void, callers cannot await it or see its failures.
        /// </summary>
        private async void CheckPermission(Permission[] permission)
        {
            try
            {
                foreach (var itemPermission in permission)
                {
                    if (await CrossPermissions.Current.CheckPermissionStatusAsync(itemPermission) != PermissionStatus.Granted)
                    {
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(itemPermission))
                        {
                            // The same camera message is shown whichever permission in the array
                            // triggered it, and may appear once per such permission.
                            ToastHelper.SendToast("Need camera permission");
                        }
                    
                    }
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e, false);
            }
        }

        /// <summary>
        /// Returns a null Task rather than a completed one, so awaiting the result directly would
        /// throw NullReferenceException.
        /// </summary>
        public override Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }

        private void BtnEmergencyContact_OnClicked(object sender, EventArgs e)
        {
            // Only sets the flag; nothing in this handler changes the visible layout.
            moreEmergencyContact = true;
        }

        /// <summary>
        /// Runs when the user confirms the salary entry and shares its logic with the unfocus
        /// handler below.
        /// </summary>
        private void TxtSalary_OnCompleted(object sender, EventArgs e)
        {
            try
            {
                // Both "." and "," are stripped so that a value already shown with group
                // separators, in either style, parses back to plain digits. For example,
                // "1.500.000" becomes "1500000".
                var value = txtSalary.Text.Replace(".", String.Empty);
                value = value.Replace(",", String.Empty);
                // BigInteger avoids overflow for long digit strings, and "n0" adds the current
                // culture's group separators with no decimals, e.g. "1,500,000" under an English
                // culture. Empty, null or non-digit text throws; the catch logs it and the entry
                // keeps its text.
                txtSalary.Text = $"{BigInteger.Parse(value):n0}";
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
            }
        }

        /// <summary>
        /// Applies the same formatting when the field loses focus, so the value is formatted even
        /// if the user never presses the completion key.
        /// </summary>
        private void TxtSalary_OnUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // Stripping separators first keeps this idempotent: formatting an
                // already-formatted value gives the same text again.
                var value = txtSalary.Text.Replace(".", String.Empty);
                value = value.Replace(",", String.Empty);
                txtSalary.Text = $"{BigInteger.Parse(value):n0}";
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
            }
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Pushes a new BaseLoanPage onto the navigation stack on every tap, so repeated taps
            // push repeated pages.
            await Navigation.PushAsync(new BaseLoanPage());
        }
    }
}
