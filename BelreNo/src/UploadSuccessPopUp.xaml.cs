/*
 * A popup page that either confirms a finished action with one OK button or asks yes/no before
 * uploading or removing the profile picture. The constructor called picks the mode: the first two
 * show OK only, while the third sets isConfirmation and stores the image data and remove flag.
 * Ok_Clicked reads those fields later, and OnAppearing uses them to pick the picture. After a
 * successful upload or removal, Ok_Clicked closes this popup and pushes a new OK-only popup with
 * the result message.
 */
using System;
using System.IO;
using BelreNo.Localization;
using BelreNo.Services.API.Account;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadSuccessPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public enum MessageType
        {
            SUCCESS,
            ERROR
        }
        string messageDescription;
        /// <summary>
        /// The setter raises OnPropertyChanged so XAML bindings refresh, since each constructor
        /// sets BindingContext to this page.
        /// </summary>
        public string MessageDescription
        {
            get
            {
                return messageDescription;
            }
            set
            {
                messageDescription = value;
                OnPropertyChanged(nameof(MessageDescription));
            }
        }

        /// <summary>
        /// Exposes Ok_Clicked as a delegate property, reachable through the binding context set to
        /// this page.
        /// </summary>
        public Action OkAction => Ok_Clicked;     
        public UploadSuccessPopUp(string messageDescription)
        {
            InitializeComponent();
            try
            {
                MessageDescription = messageDescription;
                // Tapping outside the popup does nothing, so it can only be closed by its buttons.
                CloseWhenBackgroundIsClicked = false;
                noButton.IsVisible = false;
                TapGestureRecognizer CloseButtonTapGestureRecognizer = new TapGestureRecognizer();
                // Closing removes the popup and also pops the detail page beneath it, so the user
                // leaves the page that opened it.
                CloseButtonTapGestureRecognizer.Tapped += (s, e) =>
                {
                    Navigation.RemovePopupPageAsync(this, true);
                    App.Root.RootDetail.Navigation.PopAsync();
                };
                CloseButton.GestureRecognizers.Add(CloseButtonTapGestureRecognizer);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }

        private string _profileImage;
        /// <summary>
        /// Same as the first constructor, but it stores an image for ShowSavedImage and sets the OK
        /// text from resources.
        /// </summary>
        public UploadSuccessPopUp(string messageDescription,string ProfileImage)
        {
            InitializeComponent();
            try
            {
                _profileImage = ProfileImage;
                okButton.Text = TextResources.OK;
                MessageDescription = messageDescription;
                CloseWhenBackgroundIsClicked = false;
                noButton.IsVisible = false;
                TapGestureRecognizer CloseButtonTapGestureRecognizer = new TapGestureRecognizer();
                CloseButtonTapGestureRecognizer.Tapped += (s, e) =>
                {
                    Navigation.RemovePopupPageAsync(this, true);
                    App.Root.RootDetail.Navigation.PopAsync();
                };
                CloseButton.GestureRecognizers.Add(CloseButtonTapGestureRecognizer);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }

        bool isConfirmation = false;
        bool _isRemove;
        string base64String;
        /// <summary>
        /// Confirmation mode: here profileImage is base64 data, shown as a preview and uploaded on
        /// Yes.
        /// </summary>
        public UploadSuccessPopUp(string messageDescription,string profileImage,bool isRemove)
        {
            InitializeComponent();
            try
            {
                base64String = profileImage;
                isConfirmation = true;
                MessageDescription = messageDescription;
                okButton.Text = TextResources.Yes;
                noButton.Text = TextResources.No;
                // No closes the popup and pops the page beneath, while the close button below only
                // closes the popup.
                noButton.OnClick += () =>
                {
                    Navigation.RemovePopupPageAsync(this, true);
                    App.Root.RootDetail.Navigation.PopAsync();
                };
                CloseWhenBackgroundIsClicked = false;
                TapGestureRecognizer CloseButtonTapGestureRecognizer = new TapGestureRecognizer();
                CloseButtonTapGestureRecognizer.Tapped += (s, e) =>
                {
                    Navigation.RemovePopupPageAsync(this, true);
                };
                CloseButton.GestureRecognizers.Add(CloseButtonTapGestureRecognizer);
                BindingContext = this;
                // Assigned last, so if an earlier step throws, _isRemove stays false.
                _isRemove = isRemove;
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }

        protected override void OnAppearing()
        {
            // The image source is set before the base class shows the page.
            ShowSavedImage();
            base.OnAppearing();
        }

        /// <summary>
        /// Uses the first available source: base64 preview, then _profileImage unless removing,
        /// then the current profile picture, then a bundled default. For example, the third
        /// constructor with an empty profileImage and isRemove true leaves both fields empty and
        /// shows the current profile picture.
        /// </summary>
        void ShowSavedImage()
        {
            try
            {
                if (!StringHelpers.IsEmpty(base64String))
                {
                    // The factory lambda creates a fresh stream each time the image loader asks
                    // for one.
                    UploadPhotoImage.Source = ImageSource.FromStream(() => new MemoryStream(System.Convert.FromBase64String(base64String)));
                }
                else if(!StringHelpers.IsEmpty(_profileImage) && !_isRemove)
                {
                    UploadPhotoImage.Source = _profileImage;
                }
                else if (!StringHelpers.IsEmpty(App.Identity.Profile.ProfilePicture))
                {
                    UploadPhotoImage.Source = App.Identity.Profile.ProfilePicture;
                }
                else
                {
                    UploadPhotoImage.Source = "ic_default_photo";
                }
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so errors are caught by the try
        /// block here.
        /// </summary>
        async void Ok_Clicked()
        {
            try
            {
                // Confirmation mode uploads when base64 data exists, or else removes the picture
                // when _isRemove is set. If neither holds, nothing happens and the popup stays
                // open.
                if (isConfirmation)
                {
                    if(!StringHelpers.IsEmpty(base64String))
                    {
                        UploadPhotoProfileResponse response = await AccountService.UploadImage(base64String);

                        // A null response shows a toast and leaves this popup open.
                        if (response == null)
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                        }
                        else
                        {
                            if (response.status)
                            {
                                // Stores the server's picture value locally so later screens show
                                // the new photo.
                                App.Identity?.Update(response.profilePicture, TypeUpdateString.ProfilePicture);

                                // This popup is removed before the result popup is pushed. The
                                // result popup is OK-only, and its OK later pops the detail page.
                                await Navigation.RemovePopupPageAsync(this, true);

                                await App.Root.Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.YourProfilePictureAlreadyUpdated), true);
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.RequrestFailed);
                                await Navigation.RemovePopupPageAsync(this, true);
                            }
                        }
                    }
                    else if (_isRemove)
                    {
                        var response = await AccountService.RemoveProfilePicture();

                        // A null response counts as failure through the null-conditional check.
                        if (response?.Status == true)
                        {
                            // Clearing the stored picture to an empty string makes ShowSavedImage
                            // fall back to the default image.
                            App.Identity?.Update("", TypeUpdateString.ProfilePicture);

                            await Navigation.RemovePopupPageAsync(this, true);

                            await App.Root.Navigation.PushPopupAsync(new UploadSuccessPopUp(TextResources.YouHaveSuccessfullyRemoveYourProfilePhoto), true);
                        }
                        else
                        {
                            ToastHelper.SendToast(TextResources.RequrestFailed);
                            await Navigation.RemovePopupPageAsync(this, true);
                        }
                    }
                }
                else
                {
                    // Same as the close handler of the OK-only modes, and neither navigation call
                    // is awaited.
                    Navigation?.RemovePopupPageAsync(this, true);
                    App.Root?.RootDetail?.Navigation?.PopAsync();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.ShowConsole(ex, false);
            }
        }
    }
}
