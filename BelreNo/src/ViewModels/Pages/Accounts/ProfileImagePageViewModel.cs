/*
 * Lets the user take or pick a new profile photo, or remove the current one, shows it as a
 * preview, and uploads or removes it on save. The picker sets ProfilePicture to a stream source
 * whose callback does the work later: when the image control first reads it, the callback copies
 * the photo, resizes it to 180 by 180, caches the bytes and fills newProfileImageBase64.
 * SaveAction uploads that string. If the string is empty, the preview shows "ic_default_photo" and
 * the stored identity does not, SaveAction asks the server to remove the picture instead.
 * OnProgress stops either action from running twice at once. EnableSaveButton marks unsaved
 * changes, which BackAction uses to choose between a save-or-discard popup and leaving the page.
 */
using BelreNo.Localization;
using BelreNo.Controls.Popups;
using BelreNo.Interfaces;
using BelreNo.Services.API;
using BelreNo.Utils.Helpers;
using BelreNo.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.ViewModels;
using BelreNo.Utils.Enums;
using System.Collections.Generic;
using BelreNo.Controls.Popups;
using BelreNo.Models;
using BelreNo.Socials;
using BelreNo.SocialLogin;

namespace BelreNo.ViewModels.Pages.Accounts
{
    public class ProfileImagePageViewModel : NewBaseViewModel
    {
        /// <summary>
        /// Base64 of the resized photo waiting to be uploaded; an empty value means no new photo is
        /// pending, which SaveAction treats as "remove or do nothing".
        /// </summary>
        private string newProfileImageBase64 = string.Empty;
        /// <summary>
        /// Read once when the view model is created, so a later change to App.Identity is not seen
        /// by this instance.
        /// </summary>
        private ImageSource _profilePicture = (ImageSource)App.Identity.ProfilePicture;

        /// <summary>
        /// Turned on by any new photo or removal and turned off only by a successful save.
        /// </summary>
        private bool _enableSaveButton = false;

        public ProfileImagePageViewModel(BelreNo.Utils.Interfaces.IBasePage page)
        {
            _currentPage = page;
        }

        /// <summary>
        /// A new Command object is created each time either property is read; they share no state
        /// except the view model's fields.
        /// </summary>
        public ICommand AddProfileImageCommand => new Command(AddProfileImageAction);
        public ICommand SaveCommand => new Command(SaveAction);

        public ImageSource ProfilePicture
        {
            get { return _profilePicture; }
            set { SetProperty(ref _profilePicture, value); }
        }

        public bool EnableSaveButton
        {
            get { return _enableSaveButton; }
            set { SetProperty(ref _enableSaveButton, value); }
        }

        /// <summary>
        /// Shows an action sheet, then replaces ProfilePicture with the chosen photo or the
        /// placeholder and enables saving; cancelling or any early return leaves the current
        /// preview untouched.
        /// </summary>
        private async void AddProfileImageAction(object obj)
        {
            MessageHelper.Console("Take profile image");
            // Re-entry guard; the finally block clears OnProgress on every exit, including the
            // early returns inside the try.
            if (OnProgress) return;
            try
            {
                OnProgress = true;

                // The shorter "add" sheet is shown only when the preview is the "ic_default_photo"
                // file and nothing is pending; a non-file source (the as-cast gives null) or a
                // pending photo leads to the "edit" sheet with Remove.
                if ((ProfilePicture as FileImageSource)?.File?.Equals("ic_default_photo") == true && StringHelpers.IsEmpty(newProfileImageBase64))
                {
                    var result = await NavigationService.CurrentPage.DisplayActionSheet(TextResources.TakePhoto, TextResources.Cancel, null, TextResources.TakePhoto, TextResources.Galery);
                    // Dismissing the sheet gives null; choosing Cancel returns its text, which
                    // matches no branch below, so either way nothing changes.
                    if (result == null) return;
                    if (result.Equals(TextResources.TakePhoto))
                    {
                        // Initialize runs before the camera availability flags are read.
                        await Plugin.Media.CrossMedia.Current.Initialize();
                        if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await NavigationService.CurrentPage.DisplayAlert(TextResources.TakePhoto, TextResources.NoCameraAvailable, "OK");
                            return;
                        }
                        try
                        {
                            // The captured photo is stored as "ProfileImage.jpg" under the "Image"
                            // directory.
                            MediaFile file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                Directory = "Image",
                                Name = "ProfileImage.jpg"
                            });

                            if (file != null)
                            {
                                // Cache shared with the callback below: null means not yet
                                // computed, an empty array means the resize failed, otherwise it
                                // holds the resized bytes.
                                byte[] previewBytes = null;
                                // The callback runs when an image control loads the source,
                                // possibly several times. The first run consumes and disposes the
                                // MediaFile, so every later run must be served from previewBytes.
                                ProfilePicture = ImageSource.FromStream(() =>
                                {
                                    // Each later call returns a fresh MemoryStream over the cached
                                    // bytes, because a stream handed to the image control can be
                                    // consumed once.
                                    if (previewBytes != null) return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                    Stream stream = file.GetStream();
                                    // The MediaFile is disposed once its stream has been obtained;
                                    // the stream itself is read below and disposed by hand
                                    // afterwards.
                                    file.Dispose();

                                    byte[] originalBytes;
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        stream.CopyTo(ms);
                                        originalBytes = ms.ToArray();
                                    }

                                    // The platform resize service returns the 180 by 180 image
                                    // bytes, or null on failure.
                                    var resizeBytes = DependencyService.Get<IImageResize>().ResizeImageAndroid(originalBytes, 180f, 180f);
                                    if (resizeBytes != null)
                                    {
                                        stream.Read(resizeBytes, 0, resizeBytes.Length);
                                        // newProfileImageBase64 is filled only here, inside the
                                        // callback, so it stays empty until the preview has
                                        // actually been loaded.
                                        newProfileImageBase64 = Convert.ToBase64String(resizeBytes);
                                    }
                                    else
                                    {
                                        // On failure the user gets a toast and previewBytes
                                        // becomes empty, so the preview shows nothing.
                                        ToastHelper.SendToast(TextResources.ImageUploadError);
                                    }

                                    stream.Dispose();
                                    // Example: a 12,000-byte resize result is cached, and every
                                    // later call gets a new stream over those same 12,000 bytes; a
                                    // null result caches an empty array and the callback returns
                                    // null.
                                    previewBytes = resizeBytes ?? new byte[0];
                                    return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                });

                                // Enabled as soon as a file is returned, before the callback has
                                // produced any Base64.
                                EnableSaveButton = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catch covers only the camera capture and preview setup; the
                            // gallery branches fall through to the outer catch, which only logs.
                            DebugHelper.WriteLine(ex.Message);
                            ToastHelper.SendToast(TextResources.ImageUploadError);
                        }
                    }
                    else if (result.Equals(TextResources.Galery))
                    {
                        if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await NavigationService.CurrentPage.DisplayAlert(TextResources.Galery, TextResources.PermissionNotGrantedToGallery, "OK");
                            return;
                        }

                        // Empty options mean the plugin's default pick settings.
                        MediaFile file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions{ });

                        if (file != null)
                        {
                            byte[] previewBytes = null;
                            // Same decode, resize and cache pipeline as the camera branch above.
                            ProfilePicture = ImageSource.FromStream(() =>
                            {
                                if (previewBytes != null) return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                Stream stream = file.GetStream();
                                file.Dispose();

                                byte[] originalBytes;
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    stream.CopyTo(ms);
                                    originalBytes = ms.ToArray();
                                }

                                var resizeBytes = DependencyService.Get<IImageResize>().ResizeImageAndroid(originalBytes, 180f, 180f);
                                if (resizeBytes != null)
                                {
                                    stream.Read(resizeBytes, 0, resizeBytes.Length);
                                    newProfileImageBase64 = Convert.ToBase64String(resizeBytes);
                                }
                                else
                                {
                                    ToastHelper.SendToast(TextResources.ImageUploadError);
                                }

                                stream.Dispose();
                                previewBytes = resizeBytes ?? new byte[0];
                                return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                            });

                            EnableSaveButton = true;
                        }
                    }
                }
                else
                {
                    // Adds Remove to the choices, because a photo is either stored or pending.
                    var result = await NavigationService.CurrentPage.DisplayActionSheet(TextResources.EditPhoto, TextResources.Cancel, null, TextResources.TakePhoto, TextResources.Galery, TextResources.Remove);
                    if (result == null) return;
                    if (result.Equals(TextResources.TakePhoto))
                    {
                        await Plugin.Media.CrossMedia.Current.Initialize();
                        if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await NavigationService.CurrentPage.DisplayAlert(TextResources.TakePhoto, TextResources.NoCameraAvailable, "OK");
                            return;
                        }
                        try
                        {
                            MediaFile file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                Directory = "Image",
                                Name = "ProfileImage.jpg"
                            });

                            if (file != null)
                            {
                                byte[] previewBytes = null;
                                // Same pipeline as in the "add" sheet's camera branch.
                                ProfilePicture = ImageSource.FromStream(() =>
                                {
                                    if (previewBytes != null) return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                    Stream stream = file.GetStream();
                                    file.Dispose();

                                    byte[] originalBytes;
                                    using (MemoryStream ms = new MemoryStream())
                                    {
                                        stream.CopyTo(ms);
                                        originalBytes = ms.ToArray();
                                    }

                                    var resizeBytes = DependencyService.Get<IImageResize>().ResizeImageAndroid(originalBytes, 180f, 180f);
                                    if (resizeBytes != null)
                                    {
                                        stream.Read(resizeBytes, 0, resizeBytes.Length);
                                        newProfileImageBase64 = Convert.ToBase64String(resizeBytes);
                                    }
                                    else
                                    {
                                        ToastHelper.SendToast(TextResources.ImageUploadError);
                                    }

                                    stream.Dispose();
                                    previewBytes = resizeBytes ?? new byte[0];
                                    return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                });

                                EnableSaveButton = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine(ex.Message);
                            ToastHelper.SendToast(TextResources.ImageUploadError);
                        }
                    }
                    else if (result.Equals(TextResources.Galery))
                    {
                        if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await NavigationService.CurrentPage.DisplayAlert(TextResources.Galery, TextResources.PermissionNotGrantedToGallery, "OK");
                            return;
                        }

                        MediaFile file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions { });

                        if (file != null)
                        {
                            byte[] previewBytes = null;
                            // Same pipeline as in the "add" sheet's gallery branch.
                            ProfilePicture = ImageSource.FromStream(() =>
                            {
                                if (previewBytes != null) return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                                Stream stream = file.GetStream();
                                file.Dispose();

                                byte[] originalBytes;
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    stream.CopyTo(ms);
                                    originalBytes = ms.ToArray();
                                }

                                var resizeBytes = DependencyService.Get<IImageResize>().ResizeImageAndroid(originalBytes, 180f, 180f);
                                if (resizeBytes != null)
                                {
                                    stream.Read(resizeBytes, 0, resizeBytes.Length);
                                    newProfileImageBase64 = Convert.ToBase64String(resizeBytes);
                                }
                                else
                                {
                                    ToastHelper.SendToast(TextResources.ImageUploadError);
                                }

                                stream.Dispose();
                                previewBytes = resizeBytes ?? new byte[0];
                                return previewBytes.Length > 0 ? new MemoryStream(previewBytes) : null;
                            });

                            EnableSaveButton = true;
                        }
                    }
                    else if (result.Equals(TextResources.Remove))
                    {
                        // Remove resets the preview to the placeholder and drops any pending
                        // photo, which is the state SaveAction reads as a removal request.
                        ProfilePicture = (ImageSource)"ic_default_photo";
                        newProfileImageBase64 = string.Empty;
                        EnableSaveButton = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user gets no message from this path.
                DebugHelper.ShowConsole(ex.Message);
            }
            finally
            {
                OnProgress = false;
            }
        }

        /// <summary>
        /// Saves a pending photo if there is one, otherwise saves a removal if one was requested;
        /// success disables Save and shows a popup, and anything else leaves Save enabled for a
        /// retry.
        /// </summary>
        private async void SaveAction(object obj)
        {
            MessageHelper.Console("Save profile image");
            if (OnProgress) return;
            bool saved = false;
            try
            {
                OnProgress = true;

                // Save is disabled while the request runs; the finally block sets it again from
                // the result.
                EnableSaveButton = false;

                if (StringHelpers.IsEmpty(newProfileImageBase64) == false)
                {
                    // Null is treated as a failed request, the same as a false status.
                    var res = await AccountService.UploadImage(newProfileImageBase64);
                    if (res != null)
                    {
                        if (res.status)
                        {
                            // The identity keeps both the server's new picture value and the local
                            // Base64.
                            App.Identity.Update(res.profilePicture, TypeUpdateString.ProfilePicture, newProfileImageBase64);
                            saved = true;
                            await NavigationService.PushPopup(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyAddedYourProfilePhoto, newProfileImageBase64));
                        }
                        else
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.RequrestFailed);
                    }
                }
                else
                {
                    // A removal is sent only if the stored picture is not already
                    // "ic_default_photo" and the preview is. Example: removing when the stored
                    // value is already the placeholder sends nothing, saved stays false and Save
                    // is enabled again.
                    if (!App.Identity.ProfilePicture.Equals("ic_default_photo") && (ProfilePicture as FileImageSource)?.File == "ic_default_photo")
                    {
                        var res = await AccountService.RemoveProfilePicture();
                        if (res != null)
                        {
                            if (res.Status)
                            {
                                // The stored picture is set to an empty string;
                                // newProfileImageBase64 is empty on this path too.
                                App.Identity.Update("", TypeUpdateString.ProfilePicture, newProfileImageBase64);
                                saved = true;
                                await NavigationService.PushPopup(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyRemoveYourProfilePhoto, newProfileImageBase64));
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.RequrestFailed);
                            }
                        }
                        else
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
            finally
            {
                OnProgress = false;
                // Save stays enabled after any failure, exception or no-op, so the user can try
                // again.
                EnableSaveButton = !saved;
            }
        }

        /// <summary>
        /// Handles back navigation: if there are unsaved changes it shows the save-or-discard
        /// popup, otherwise it leaves the page.
        /// </summary>
        internal void BackAction()
        {
            if (EnableSaveButton)
            {
                // Unlike the success popups, this popup is given true as its third argument; the
                // push is not awaited.
                NavigationService.PushPopup(new UploadSuccessPopUp(TextResources.SaveYourChangesOrDiscard, newProfileImageBase64, true));
            }
            else
            {
                NavigationService.PopPage();
            }
        }
    }
}
