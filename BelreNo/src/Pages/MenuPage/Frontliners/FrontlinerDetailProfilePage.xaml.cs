/*
 * Lets the user take, pick or remove a profile photo from a page whose navigation bar is hidden
 * and whose binding context is a FrontlinerDetailProfilePageViewModel. The constructor sets the
 * action-sheet texts once, choosing the title from whether the signed-in profile already has a
 * picture. The click handler shows a sheet, then acts on the chosen option. Taking and picking
 * share the same path: a media file becomes an image source whose factory resizes the bytes,
 * stores them as Base64 on the view model and returns them as a stream. Removing resets the view
 * model to a default image.
 */
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using BelreNo.Utils.Helpers;
using Xamarin.Forms.Xaml;
using BelreNo.Interfaces;
using BelreNo.Localization;
using BelreNo.Pages.MenuPage.Frontliners.ViewModels;

namespace BelreNo.Pages.MenuPage.Frontliners
{
    /// <summary>
    /// Frontliner Detail Profile Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FrontlinerDetailProfilePage : ContentPage
    {
        /// <summary>
        /// Sheet texts cached from TextResources; actionTitle alone changes later, switching
        /// between TakePhoto and EditPhoto as a photo is set or removed.
        /// </summary>
        private string actionTitle;
        private string actionOptionTakePhoto;
        private string actionOptionSelectFromGalery;
        private string actionCancel;
        private string actionRemove;

		#region ViewModel
		/// <summary>
		/// Frontliner Detail Profile Page View Model
		/// </summary>
		private FrontlinerDetailProfilePageViewModel viewModel => BindingContext as FrontlinerDetailProfilePageViewModel;
		#endregion ViewModel

		#region Constructors


		/// <summary>
		/// Init Action Widget Fallback
		/// </summary>
		public FrontlinerDetailProfilePage()
        {
            InitializeComponent();

            //Disable NavBar
            NavigationPage.SetHasNavigationBar(this, false);
            // The viewModel property casts BindingContext, so this assignment must precede any
            // handler that uses viewModel.
            BindingContext = new FrontlinerDetailProfilePageViewModel();

            // Runs after BindingContext is set, so the texts are ready before the first click.
            InitActionSheet();
        }

        /// <summary>
        /// Init Action Sheet String
        /// </summary>
        private void InitActionSheet()
        {
            try
            {
                // The null-conditionals with ?? true treat a missing profile or picture the same
                // as an empty one, so the title is TakePhoto in all three cases.
                if(App.Identity.Profile?.ProfilePicture?.IsEmpty() ?? true)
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
                ex.Console();
            }
        }
		#endregion Constructors

		#region Events

		/// <summary>
		/// Take, pick or remove the profile photo
		/// </summary>   
		private async void ChangeProfileImageClicked(object sender, EventArgs e)
        {
            try
            {
                // Starts as an empty string, which matches no option if the sheet yields nothing
                // else.
                var result = "";

                // Uses the same emptiness test as InitActionSheet; only a profile that already has
                // a picture gets the extra Remove option.
                if (App.Identity.Profile?.ProfilePicture?.IsEmpty() ?? true)
                {
					result = await DisplayActionSheet(actionTitle, actionCancel, null, actionOptionTakePhoto, actionOptionSelectFromGalery);
				}
                else
                {
                    result = await DisplayActionSheet(actionTitle, actionCancel, null, actionOptionTakePhoto, actionOptionSelectFromGalery, actionRemove);
                }

                // Choosing Cancel returns the cancel text, which equals none of the compared
                // options and so leaves the photo unchanged.
                if (result != null)
                {
                    // Options are told apart by their localized text, so these fields must keep
                    // distinct values.
                    if (result.Equals(actionOptionTakePhoto))
                    {
                        // The indicator is hidden again on every exit path below, including the
                        // early returns and the catch.
                        imageLoadingIndicator.IsVisible = true;

                        // The media plugin is initialized before its camera availability flags are
                        // read.
                        await CrossMedia.Current.Initialize();

                        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                        {
                            await DisplayAlert("No Camera", "No camera available", "OK");
                            imageLoadingIndicator.IsVisible = false;
                            return;
                        }

                        try
                        {
                            // The photo is saved under the directory name Image with the name
                            // ProfileImage.jpg, so each capture uses that same name.
                            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                            {
                                Directory = "Image",
                                Name = "ProfileImage.jpg",
                            });

                            // A null file means no photo came back, so the handler stops without
                            // touching the view model.
                            if (file == null)
                            {
                                imageLoadingIndicator.IsVisible = false;
                                return;
                            }

                            // Xamarin.Forms calls this factory when it loads the image, not at
                            // assignment, so Base64Image and actionTitle are updated at that later
                            // point.
                            viewModel.ProfileImage = ImageSource.FromStream(() =>
                            {
                                var stream = file.GetStream();
                                file.Dispose(); // we don't need the file anymore (important line) 
                                byte[] photo;

                                // Copies the whole file stream into a byte array for the resize
                                // call.
                                using (var memoryStream = new MemoryStream())
                                {
                                    stream.CopyTo(memoryStream);
                                    photo = memoryStream.ToArray();
                                }

                                // Sends the bytes with 180 and 180 to the IImageResize
                                // implementation from DependencyService; a null result shows the
                                // upload-error toast instead of storing a new Base64 string.
                                var ms = DependencyService.Get<IImageResize>().ResizeImageAndroid(photo, 180, 180);
                                if (ms != null)
                                {
                                    stream.Read(ms, 0, ms.Length);
                                    viewModel.Base64Image = Convert.ToBase64String(ms);
                                    actionTitle = TextResources.EditPhoto;
                                }
                                else
                                {
                                    ToastHelper.SendToast(TextResources.ImageUploadError);
                                }

                                stream.Dispose();
                                // The image shown is decoded from viewModel.Base64Image, so the
                                // view model's stored string and the displayed picture come from
                                // the same bytes.
                                return new MemoryStream(Convert.FromBase64String(viewModel.Base64Image));                              
                            });
                            // Reached right after the assignment, without waiting for the factory
                            // above to run.
                            imageLoadingIndicator.IsVisible = false;
                        }
                        catch (Exception ex)
                        {
                            ex.Console();
                            imageLoadingIndicator.IsVisible = false;
                            ToastHelper.SendToast(TextResources.ImageUploadError);
                        }
                    }
                    else if (result.Equals(actionOptionSelectFromGalery))
                    {
                        imageLoadingIndicator.IsVisible = true;

                        // Unlike the camera branch, this check runs without first calling
                        // Initialize.
                        if (!CrossMedia.Current.IsPickPhotoSupported)
                        {
                            await DisplayAlert("Photos Not Supported", "Permission not granted to photos", "OK");
                            imageLoadingIndicator.IsVisible = false;
                            return;                          
                        }

                        // Default PickMediaOptions are used, so the picked file is not resized by
                        // the plugin here.
                        var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());

                        if (file == null)
                        {
                            imageLoadingIndicator.IsVisible = false;
                            return;
                        }

                        // Same lazy factory as the camera branch: read, resize to 180 by 180,
                        // store as Base64, and return the decoded bytes.
                        viewModel.ProfileImage = ImageSource.FromStream(() =>
                        {
                            var stream = file.GetStream();
                            file.Dispose();
                            byte[] photo;

                            using (var memoryStream = new MemoryStream())
                            {
                                stream.CopyTo(memoryStream);
                                photo = memoryStream.ToArray();
                            }

                            var ms = DependencyService.Get<IImageResize>().ResizeImageAndroid(photo, 180, 180);
                            if (ms != null)
                            {
                                stream.Read(ms, 0, ms.Length);
                                viewModel.Base64Image = Convert.ToBase64String(ms);
                                actionTitle = TextResources.EditPhoto;
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.ImageUploadError);
                            }

                            stream.Dispose();
                            return new MemoryStream(Convert.FromBase64String(viewModel.Base64Image));
                        });

                        imageLoadingIndicator.IsVisible = false;
                    }
                    else if (result.Equals(actionRemove))
                    {
						// The indicator is shown and hidden within this branch.
						imageLoadingIndicator.IsVisible = true;
						// The string is converted implicitly to a file ImageSource, naming the
						// default photo resource.
						viewModel.ProfileImage = "ic_default_photo";
                        actionTitle = TextResources.TakePhoto;
                        // Setting an empty Base64 string and resetting the title to TakePhoto
                        // leaves the page ready for a new photo.
                        viewModel.Base64Image = "";                       
                        imageLoadingIndicator.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the inner camera try ends here with the indicator hidden and
                // the same error toast.
                ex.Console();
                imageLoadingIndicator.IsVisible = false;
                ToastHelper.SendToast(TextResources.ImageUploadError);
            }
        }
        #endregion Events
    }
}
