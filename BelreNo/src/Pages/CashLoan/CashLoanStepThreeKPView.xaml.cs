/*
 * Runs step three of a cash loan form. It creates its view model with the chosen product and asks
 * it to load data, keeps a short per-field history of typed values that appears as a suggestion
 * popup, passes address picker changes down to the view model, and takes two camera photos whose
 * file paths it exposes. The suggestion handlers share the `list` and `view` fields: focus loads
 * the history and adds the popup, text changes filter it, and unfocus records the text, saves the
 * history and removes the popup. Photos go through TakeCameraPicture, which resizes images whose
 * sides fall outside 256 to 4096.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Pages.CashLoan.Controls;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Pages.CashLoan.ViewModels;
using BelreNo.Pages.LoanPages;
using BelreNo.Utils.Helpers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Plugin.Permissions;

namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepThreeKPView : BaseContentView
    {
        /// <summary>
        /// Suggestion popup shared by the focus, text-changed and unfocus handlers. It is created
        /// on focus only when a history exists, and it is removed but never cleared on unfocus.
        /// </summary>
        private RepeateSuggestion view;
        /// <summary>
        /// History of the most recently focused entry. TryLoad reassigns it through its out
        /// parameter on every focus.
        /// </summary>
        private List<string> list;
        /// <summary>
        /// Stays null until a KTP photo is taken. When the photo was resized, it points to the
        /// resized copy rather than the camera file.
        /// </summary>
        public string FileImageKtpPath { get; set; }
        public string FileImagePhotoWithKtpPath { get; set; }

        /// <summary>
        /// Reads BindingContext on every access, so it only works once the constructor has assigned
        /// the view model below.
        /// </summary>
        private CashLoanStepThreeKPViewModel viewModel
        {
            get => BindingContext as CashLoanStepThreeKPViewModel;
        }

        public CashLoanStepThreeKPView(CashLoanProductModel selectedProduct)
        {
            InitializeComponent();
            // Each ClassId is the CacheService key for that entry's suggestion history. This gives
            // each field, including the two emergency contacts, its own separate list.
            entryEmail.ClassId = "KYC_FORM_EMAIL";
            entryMotherName.ClassId = "KYC_FORM_MAIDEN_NAME";
            entryFullNameEmergencyContact1.ClassId = "KYC_FORM_EMERGENCY_NAME";
            entryFullNameEmergencyContact2.ClassId = "KYC_FORM_EMERGENCY_NAME2";
            entryPhoneNumberEmergencyContact1.ClassId = "KYC_FORM_EMERGENCY_NUMBER";
            entryPhoneNumberEmergencyContact2.ClassId = "KYC_FORM_EMERGENCY_NUMBER2";
            entryHomeTelephone.ClassId = "KYC_FORM_RESIDENCE_PHONE_NUMBER";
            entryCompanyName.ClassId = "KYC_FORM_JOB_EMPLOYER_NAME";
            entryIncomeInMonth.ClassId = "KYC_FORM_JOB_MONTHLY_SALARY";
            entryCompanyPhoneNumber.ClassId = "KYC_FORM_JOB_COMPANY_NUMBER";
            entryBankAccountNumber.ClassId = "KYC_FORM_ACCOUNT_NUMBER";
            entryBankOwnerName.ClassId = "KYC_FORM_ACCOUNT_NAME";

            // The view model receives this view. RequestDataToServer is called through the
            // viewModel property, which depends on BindingContext being set on the line before.
            BindingContext = new CashLoanStepThreeKPViewModel(this, selectedProduct);
            viewModel.RequestDataToServer();
        }

        private void CancelClicked(object sender, EventArgs e)
        {
            BackToPreviewPage();
        }

        internal void BackToPreviewPage()
        {
            // Publishes "ChangeStepThree" with the value 1 and this view as sender. Whatever
            // subscribes decides what happens next.
            MessagingCenter.Send(this, "ChangeStepThree", 1);
        }

        private void EntryFirstNameFocused(object sender, FocusEventArgs e)
        {
            try
            {
                var firstNameEntry = sender as Entry;

                // The ClassId of the focused entry picks which cached history to load into the
                // shared list.
                if (CacheService.TryLoad(
                    firstNameEntry.ClassId,
                    out list)
                )
                {
                    // With no saved history no popup is built, and `view` keeps whatever popup it
                    // held before.
                    if (list?.Any() != true)
                    {
                        return;
                    }

                    view = new RepeateSuggestion
                    {
                        BackgroundColor = Color.FromHex("#F1F2F3"),
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };
                    view.ItemSources = new System.Collections.ObjectModel.ObservableCollection<string>(list);

                    // Choosing a suggestion copies its text into the entry the popup was opened
                    // for.
                    view.ItemSelected += (listview, item) =>
                    {
                        {
                            var selectedItem = item.SelectedItem as string;

                            firstNameEntry.Text = selectedItem;
                        }
                    };

                    // Places the popup 2 units right of the entry and 40 units below its top, at
                    // 69% of the parent's width. The null height constraint leaves the height
                    // unconstrained.
                    relativeLayout.Children.Add(
                        view,
                        Constraint.RelativeToView(firstNameEntry, (Parent, sibling) => sibling.X + 2),
                        Constraint.RelativeToView(firstNameEntry, (Parent, sibling) => sibling.Y + 40),
                        Constraint.RelativeToParent(parent => parent.Width * 0.69),
                        null
                    );
                }
            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }

        private void EntryFirstNameUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var firstNameEntry = sender as Entry;

                // Keeps at most five distinct entries, dropping the oldest first. For example,
                // [a,b,c,d,e] plus "f" becomes [b,c,d,e,f]. Text already in the list is skipped,
                // and the list is not reordered.
                if (list?.Any() == true)
                {
                    if (!StringHelpers.IsEmpty(firstNameEntry.Text))
                    {
                        if (!list.Contains(firstNameEntry.Text))
                        {

                            if (list.Count > 4)
                            {
                                list.RemoveAt(0);
                            }

                            list.Add(firstNameEntry.Text);
                        }
                    }
                }
                else
                {
                    // With no history yet, a new list starts from the typed text. Empty text
                    // leaves list as it was.
                    if (!StringHelpers.IsEmpty(firstNameEntry.Text))
                    {
                        list = new List<string>
                        {
                            firstNameEntry.Text
                        };
                    }
                }

                // Saves under the same ClassId key used for loading. A null list is not saved.
                if (list != null)
                {
                    CacheService.Save(list, firstNameEntry.ClassId);
                }

                // Removes the popup from the layout. The field still refers to it afterwards.
                if (view != null)
                {
                    relativeLayout.Children.Remove(view);
                }
            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }

        private void EntryFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With no history there is no popup to filter, so typing does nothing.
                if (list?.Any() != true)
                {
                    return;
                }

                // Case-sensitive substring match. For example, with [Budi, Ani] and the text "ni",
                // only "Ani" remains. Empty text matches every entry.
                var temp = list?.Where(x => x.Contains(e.NewTextValue))?.ToList();

                view.ItemSources = new System.Collections.ObjectModel.ObservableCollection<string>(temp);
            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }

        private async void ProvinceSelectedIndexChanged(object sender, EventArgs e)
        {
            // The picker can report a change with nothing selected; that is ignored.
            if (viewModel.SelectedProvince == null)
            {
                return;
            }

            // A new province clears the two lower levels before the children of this province are
            // fetched. The property name "SelectedProvince" tells GetAreaByPid which level
            // changed.
            viewModel.Subdistricts = null;
            viewModel.UrbanVillages = null;

            await viewModel.GetAreaByPid(
                viewModel.SelectedProvince.Id,
                nameof(viewModel.SelectedProvince)
            );
        }

        private async void DistricSelectedIndexChanged(object sender, EventArgs e)
        {
            if (viewModel.SelectedDistrict == null)
            {
                return;
            }

            // A new district clears only the urban villages below it.
            viewModel.UrbanVillages = null;

            await viewModel.GetAreaByPid(
                viewModel.SelectedDistrict.Id,
                nameof(viewModel.SelectedDistrict)
            );
        }

        private async void SubdistricSelectedIndexChanged(object sender, EventArgs e)
        {
            if (viewModel.SelectedSubdistrict == null)
            {
                return;
            }

            // Subdistrict is the lowest level passed to GetAreaByPid here, so nothing is cleared
            // first.
            await viewModel.GetAreaByPid(
                viewModel.SelectedSubdistrict.Id,
                nameof(viewModel.SelectedSubdistrict)
            );
        }

        private async void ImageKtpTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                // A null result covers a denied permission, no camera, no photo file, or an error.
                // In all of these the previous image and path stay unchanged.
                var result = await TakeCameraPicture();

                if (result != null)
                {
                    imageKtp.Source = result.imageSource;
                    // Stores the final path, which is the resized copy when resizing happened.
                    FileImageKtpPath = result.Path;
                }
            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }

        private async void ImageKtpAndOwnerTapGestureRecognizerTapped(object sender, EventArgs e)
        {
            try
            {
                var result = await TakeCameraPicture();

                if (result != null)
                {
                    imageKtpAndOwner.Source = result.imageSource;
                    FileImagePhotoWithKtpPath = result.Path;
                }
            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }

        private async Task<TakePictureData> TakeCameraPicture()
        {
            try
            {
                // Collects the display source, the requested file name and the final file path for
                // the caller.
                var data = new TakePictureData();
                // Name based on tick count. Besides naming the stored photo, it is the text
                // replaced in the stored path to form the resized file's name.
                var fileName = DateTime.UtcNow.Ticks.ToString() + ".jpg";

                data.FileName = fileName;
                var permissionStatuses = await CrossPermissions.Current.RequestPermissionsAsync(
                    Permission.Camera,
                    Permission.Storage,
                    Permission.MediaLibrary
                );

                // Only an explicit Denied aborts. Other statuses that are not Granted let the
                // capture continue.
                if (permissionStatuses.ContainsValue(PermissionStatus.Denied))
                {
                    ToastHelper.SendToast("Need camera permission");
                    return null;
                }

                // The media plugin must be initialised before its camera availability flags are
                // read.
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    var picture = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        SaveToAlbum = true,
                        Name = fileName,
                        PhotoSize = PhotoSize.Small,
                        RotateImage = true
                    });

                    // A null MediaFile means no photo was stored, so there is nothing to show or
                    // upload.
                    if (picture == null)
                    {
                        ToastHelper.SendToast("Failed to create photo file");
                        return null;
                    }

                    // The factory reopens the camera file's rotated stream each time the image
                    // loads. The preview therefore shows the camera photo even when Path later
                    // points to a resized copy.
                    data.imageSource = ImageSource.FromStream(() =>
                    {
                        return picture.GetStreamWithImageRotatedForExternalStorage();
                    });
                    data.Path = picture.Path;
                    // Measures the stored camera file to decide whether a resized copy is needed.
                    var size = App.ImageHelper.GetImageSize(data.Path);

                    MessageHelper.Console($"IMAGE SIZE First :  Height = {size.Height}\n Width = {size.Width}", false);

                    // Either side under 256 sends the image to ResizeImageAndroid with 256, 256;
                    // either side over 4096 sends it with 4096, 4096. For example, 200x3000 takes
                    // this branch and 5000x3000 takes the next one, while 1024x768 keeps the
                    // camera file.
                    if (size.Width < 256 || size.Height < 256)
                    {
                        var newFileName = DateTime.UtcNow.Ticks.ToString() + ".jpg";
                        // The copy goes in the same folder as the camera file under a new
                        // tick-based name. The camera file itself is left in place.
                        var newPath = picture.Path.Replace(fileName, newFileName);

                        using (var memoryStream = new MemoryStream())
                        {
                            using (var rotatedStream = picture.GetStreamWithImageRotatedForExternalStorage())
                            {
                                // Buffers the rotated image so its bytes can be passed as an array
                                // to the resize helper.
                                rotatedStream.CopyTo(memoryStream);
                            }
                            var bitmapData = App.ImageHelper.ResizeImageAndroid(memoryStream.ToArray(), 256, 256, true);

                            // Writes the resized bytes to the new file. This path is then measured
                            // again and returned instead of the camera file's path.
                            File.WriteAllBytes(newPath, bitmapData);
                            memoryStream.Flush();
                            memoryStream.Close();
                        }

                        var newSize = App.ImageHelper.GetImageSize(newPath);

                        MessageHelper.Console($"IMAGE SIZE Second :  Height = {newSize.Height}\n Width = {newSize.Width}", false);
                        data.Path = newPath;
                    }
                    else if (size.Width > 4096 || size.Height > 4096)
                    {
                        var newFileName = DateTime.UtcNow.Ticks.ToString() + ".jpg";
                        var newPath = picture.Path.Replace(fileName, newFileName);

                        using (var memoryStream = new MemoryStream())
                        {
                            using (var rotatedStream = picture.GetStreamWithImageRotatedForExternalStorage())
                            {
                                rotatedStream.CopyTo(memoryStream);
                            }
                            var bitmapData = App.ImageHelper.ResizeImageAndroid(memoryStream.ToArray(), 4096, 4096, true);

                            File.WriteAllBytes(newPath, bitmapData);
                            memoryStream.Flush();
                            memoryStream.Close();
                        }

                        var newSize = App.ImageHelper.GetImageSize(newPath);

                        MessageHelper.Console($"IMAGE SIZE Second :  Height = {newSize.Height}\n Width = {newSize.Width}", false);
                        data.Path = newPath;
                    }

                    // Returns either the camera path or the resized copy's path, together with the
                    // preview source.
                    return data;
                }
                else
                {
                    ToastHelper.SendToast("No Camera available");
                    return null;
                }
            }
            catch (Exception err)
            {
                // Any exception is logged and ends as null, so callers see the same result as a
                // cancelled capture.
                MessageHelper.Console(err);

                return null;
            }
        }

        /// <summary>
        /// Checks each permission without requesting it, and shows a toast when the platform says a
        /// rationale should be shown. Being async void, it cannot be awaited, so callers continue
        /// before the checks finish.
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
                            ToastHelper.SendToast("Need camera permission");
                        }
                    }
                }

            }
            catch (Exception err)
            {
                MessageHelper.Console(err);
            }
        }
    }
}
