/*
 * Lets the user take, pick or remove a profile photo and then save that change. A tap on the photo
 * opens an action sheet. The chosen image is resized to 180 by 180 and shown at once. It is also
 * kept as a Base64 string until the save button uploads it through AccountService, or asks the
 * server to remove the current picture. After any change, the navigation back action is replaced
 * so that leaving the page shows a save-or-discard popup. That popup reads the pending image.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using System;
using Plugin.Media;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using BelreNo.Interfaces;
using BelreNo.Controls.Popups;
using BelreNo.Localization;

namespace BelreNo.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadPhotoPage : ContentPage
    {
        /// <summary>
        /// Pending change, in three states. Null means nothing was chosen since the page opened. An
        /// empty string means the photo was removed. Any other value is the Base64 of a new resized
        /// image that still needs uploading. saveButton_Clicked branches on exactly these three
        /// states.
        /// </summary>
        private string base64Image;
        private readonly CachedImage profileImages;
        /// <summary>
        /// Localized labels for the action sheet. OnTappedPickImage compares the chosen button text
        /// against these same strings, so each option label must be distinct.
        /// </summary>
        private string actionTitle, actionOptionTakePhoto, actionOptionSelectFromGalery, actionCancel, actionRemove;
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// When true, the action sheet opens automatically the next time the page appears.
        /// </summary>
        bool _isEdit = false;

        /// <summary>
        /// The displayed photo always comes from App.Identity, in showSavedImage, not from the
        /// passed image. isEdit is stored last, after the UI is initialised. Any exception is
        /// logged and the page stays half set up rather than throwing.
        /// </summary>
        public UploadPhotoPage(ref FFImageLoading.Forms.CachedImage profileImage,bool isEdit)
        {
            InitializeComponent();
            try
            {
                BindingContext = this;

                NavigationPage.SetHasNavigationBar(this, false);
                activityLayout.SideMenuHeader.IsVisible = true;                
                profileImages = profileImage;
                showSavedImage();
                InitActionSheet();

                _isEdit = isEdit;
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }
        /// <summary>
        /// This constructor skips InitActionSheet, so the labels stay null until OnAppearing fills
        /// them.
        /// </summary>
        public UploadPhotoPage()
        {
            InitializeComponent();
            showSavedImage();
        }

        /// <summary>
        /// Shows the stored profile picture if one exists. Otherwise it shows the bundled default
        /// icon. It then ends the loading state of the page layout.
        /// </summary>
        private void showSavedImage()
        {
            try
            {
                if (StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                {
                    PickPhotoImage.Source = "ic_default_photo";
                }
                else
                {
                    PickPhotoImage.Source = App.Identity.Profile.ProfilePicture;
                }
                activityLayout.LoadingFinish();
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        /// <summary>
        /// The sheet title reads "take photo" when there is no stored picture and "edit photo" when
        /// there is one. The title is recomputed here and on each appearance, and it is also set
        /// directly after a pick or a remove.
        /// </summary>
        private void InitActionSheet()
        {
            try
            {
                if (StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                {
                    actionTitle = TextResources.TakePhoto;
                }
                else
                {
                    actionTitle = TextResources.EditPhoto;
                }
                actionOptionTakePhoto = TextResources.TakePhoto;
                actionOptionSelectFromGalery = TextResources.Galery;
                actionCancel = TextResources.Cancel;
                actionRemove = TextResources.Remove;
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex);
            }
        }

        /// <summary>
        /// Handles a tap on the photo. It is also called from OnAppearing with null arguments,
        /// which it never reads.
        /// </summary>
        private async void OnTappedPickImage(object sender, EventArgs e)
        {
            try
            {
                string action;
                // The Remove option is offered only when the saved profile already has a picture.
                // A freshly picked but unsaved image is not enough to show it.
                if (!StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                {
                    action = await DisplayActionSheet(
                    actionTitle,
                    actionCancel,
                    null,
                    actionOptionTakePhoto, actionOptionSelectFromGalery, actionRemove
                );
                }
                else
                {
                    action = await DisplayActionSheet(
                    actionTitle,
                    actionCancel,
                    null,
                    actionOptionTakePhoto, actionOptionSelectFromGalery
                );
                }

                // A null result means the sheet closed without a choice. The Cancel text matches
                // none of the three options, so nothing happens.
                if (action != null)
                {
                    if (action.Equals(actionOptionTakePhoto))
                    {
                        imageLoadingIndicator.IsVisible = true;
                        await CrossMedia.Current.Initialize();
                        // If the device has no camera, or the camera cannot take photos, an alert
                        // is shown. The method returns early and the spinner is hidden.
                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await DisplayAlert("No Camera", "No camera available", "OK");
                            imageLoadingIndicator.IsVisible = false;
                            return;
                        }

                        try
                        {
                            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                            {
                                Directory = "Image",
                                Name = "ProfileImage.jpg"
                            });

                            // A null file means the user left the camera without taking a photo.
                            // The spinner is hidden and the state stays as it was.
                            if (file == null)
                            {
                                imageLoadingIndicator.IsVisible = false;
                                return;
                            }

                            byte[] resizedImageSource;
                            using (var stream = file.GetStream())
                            {
                                byte[] ByteImage;
                                using (var memoryStream = new System.IO.MemoryStream())
                                {
                                    stream.CopyTo(memoryStream);
                                    ByteImage = memoryStream.ToArray();
                                }

                                // The full image bytes and the values 180 and 180 go to the
                                // platform IImageResize service. Its returned bytes are what is
                                // encoded, shown and uploaded.
                                resizedImageSource = DependencyService.Get<IImageResize>().ResizeImageAndroid(ByteImage, 180, 180);
                                stream.Read(resizedImageSource, 0, resizedImageSource.Length);
                            }
                            file.Dispose();
                            // Storing a non-empty string moves the pending state into the upload
                            // branch of saveButton_Clicked.
                            base64Image = Convert.ToBase64String(resizedImageSource);
                            actionTitle = TextResources.EditPhoto;

                            // The factory lambda creates a new MemoryStream over the same array
                            // each time the image source asks for a stream.
                            PickPhotoImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(resizedImageSource));

                            // From now on, the back action shows the save-or-discard popup.
                            SetPopupConfirmation();

                            imageLoadingIndicator.IsVisible = false;
                            // The save button is enabled here because there is now something to
                            // save.
                            saveButton.IsEnabled = true;
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine(ex.Message);
                            imageLoadingIndicator.IsVisible = false;
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }
                    }
                    else if (action.Equals(actionOptionSelectFromGalery))
                    {
                        imageLoadingIndicator.IsVisible = true;
                        // Gallery picking mirrors the camera path. It has no Initialize call and
                        // no inner try, so a failure here is caught by the outer handler.
                        if (!CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await DisplayAlert("Photos Not Supported", "Permission not granted to photos", "OK");
                            imageLoadingIndicator.IsVisible = false;
                            return;
                        }
                        // A null file means the picker was dismissed, and the method returns with
                        // nothing changed.
                        var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions());

                        if (file == null)
                        {
                            imageLoadingIndicator.IsVisible = false;
                            return;
                        }

                        byte[] resizedImageSource;
                        using (var stream = file.GetStream())
                        {
                            byte[] ByteImage;
                            using (var memoryStream = new System.IO.MemoryStream())
                            {
                                stream.CopyTo(memoryStream);
                                ByteImage = memoryStream.ToArray();
                            }
                            resizedImageSource = DependencyService.Get<IImageResize>().ResizeImageAndroid(ByteImage, 180, 180);
                            stream.Read(resizedImageSource, 0, resizedImageSource.Length);
                        }
                        file.Dispose();
                        base64Image = Convert.ToBase64String(resizedImageSource);
                        actionTitle = TextResources.EditPhoto;

                        PickPhotoImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(resizedImageSource));

                        SetPopupConfirmation();

                        imageLoadingIndicator.IsVisible = false;
                        saveButton.IsEnabled = true;
                    }
                    else if (action.Equals(actionRemove))
                    {
                        // Removing only changes the preview to the default icon. The server is not
                        // called until Save is pressed.
                        imageLoadingIndicator.IsVisible = true;
                        PickPhotoImage.Source = "ic_default_photo";
                        actionTitle = TextResources.TakePhoto;

                        // The back confirmation is set only when base64Image already holds a
                        // non-empty value. When base64Image is still null or already empty, the
                        // back action stays as it was.
                        if (!StringHelpers.IsEmpty(base64Image))
                        {
                            SetPopupConfirmation(isRemove: true);
                        }

                        // The empty string marks the removal, and saveButton_Clicked turns it into
                        // a RemoveProfilePicture request.
                        base64Image = "";
                        imageLoadingIndicator.IsVisible = false;
                        saveButton.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex.Message);
                imageLoadingIndicator.IsVisible = false;
                ToastHelper.SendToast(TextResources.RequrestFailed);
            }
        }

        /// <summary>
        /// The image and the sheet labels are refreshed on every appearance, so changes to
        /// App.Identity made elsewhere show up here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            showSavedImage();
            InitActionSheet();

            if (_isEdit)
            {
                // The flag is cleared before the call, so the sheet opens automatically only once
                // and not on later appearances.
                _isEdit = false;
                OnTappedPickImage(null, null);
            }

        }

        /// <summary>
        /// Commits the pending change held in base64Image.
        /// </summary>
        private async void saveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A null value means nothing was chosen. The save still shows the success popup
                // with the current stored picture, and no request is sent.
                if (base64Image != null)
                {
                    if (StringHelpers.IsEmpty(base64Image))
                    {
                        // An empty string combined with no stored picture means there is nothing
                        // to remove, so the user is asked to pick a photo instead.
                        if (StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                        {
                            await App.Root.Navigation.PushPopupAsync(new MessagePopup("Please Select Or Take A Photo!", "No Photo Selected"));
                        }
                        else
                        {
                            imageLoadingIndicator.IsVisible = true;
                            // The disabled button works as a re-entry guard while a request is
                            // still running.
                            if (!saveButton.IsEnabled)
                            {
                                return;
                            }

                            saveButton.IsEnabled = false;
                            var response = await AccountService.RemoveProfilePicture();

                            if (response == null)
                            {
                                ToastHelper.SendToast(TextResources.RequrestFailed);
                            }
                            else if (response.Status)
                            {
                                // The local identity is cleared only after the server reports
                                // success.
                                App.Identity.Update("", TypeUpdateString.ProfilePicture);
                                await App.Root.Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyRemoveYourProfilePhoto, base64Image));
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.RequrestFailed);
                            }

                            imageLoadingIndicator.IsVisible = false;
                            saveButton.IsEnabled = true;
                        }
                    }
                    else
                    {
                        imageLoadingIndicator.IsVisible = true;
                        // The same re-entry guard as in the remove branch.
                        if (!saveButton.IsEnabled)
                        {
                            return;
                        }
                        saveButton.IsEnabled = false;

                        var data = await AccountService.UploadImage(base64Image);

                        if (data == null)
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }
                        else if (data.status)
                        {
                            // The identity stores the picture value returned by the server, not
                            // the local Base64 string.
                            App.Identity.Update(data.profilePicture, TypeUpdateString.ProfilePicture);
                            await App.Root.Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyAddedYourProfilePhoto, data.profilePicture));
                        }
                        else
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }

                        imageLoadingIndicator.IsVisible = false;
                        saveButton.IsEnabled = true;
                    }
                }
                else
                {
                    // Nothing was chosen, so the popup reports the already stored picture.
                    await App.Root.Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyAddedYourProfilePhoto, App.Identity.Profile.ProfilePicture));
                }
            }
            catch (Exception ex)
            {
                // On an exception, the button and spinner are reset so the user can try again.
                imageLoadingIndicator.IsVisible = false;
                saveButton.IsEnabled = true;
                DebugHelper.ShowConsole(ex);
            }
        }
        /// <summary>
        /// Sets the back action to the save-or-discard popup.
        /// </summary>
        private void SetPopupConfirmation(bool isRemove = false)
        {
            // Assigning null first drops any earlier handler, so repeated picks leave only one
            // popup on back.
            activityLayout.Nav.AdditionalBackAction = null;
            activityLayout.Nav.AdditionalBackAction += () =>
            {
                // The lambda reads the base64Image field when back is pressed, not when it is set.
                // isRemove is the value passed in this call.
                Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.SaveYourChangesOrDiscard, base64Image, isRemove));
            };
        }
    }
}
