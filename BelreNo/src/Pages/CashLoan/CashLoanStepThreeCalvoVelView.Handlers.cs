/*
 * Event handlers for one loan form step. They cover four things: a history-backed suggestion list
 * for a name entry, cascading address pickers for the home, company and KTP address groups, camera
 * capture for three document images, and a border check on a bank account confirmation entry. The
 * focus, text-changed and unfocus handlers share the fields list and view. Focus loads the history
 * and adds the view, typing filters it, and unfocus saves the history and removes the view. The
 * picker handlers clear the lower levels and ask the view model to load the children of the new
 * selection. The image handlers all go through TakeCameraPicture, which keeps the saved file
 * between 256 and 4096 pixels per side.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using BelreNo.Pages.CashLoan.Popups;
using System.Collections.ObjectModel;
using System.Linq;
using BelreNo.Utils.Helpers;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System;
using System.IO;
using BelreNo.Pages.LoanPages;
using BelreNo.Pages.CashLoan.Controls;
using Plugin.Media.Abstractions;
using Plugin.Media;
using BelreNo.Pages.CashLoan.ViewModels;
using BelreNo.Controls;
using BelreNo.Controls.Popups;

namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepThreeCalvoVelView : BaseContentView
    {
        /// <summary>
        /// Loads the history saved under the entry's ClassId into the shared list field. The
        /// suggestion view is only built when that history has at least one item.
        /// </summary>
        void EntryFirstNameFocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;
                if (CacheService.TryLoad(entry.ClassId, out list))
                {
                    if (list?.Any() != true)
                    {
                        return;
                    }

                    // A new view is created on every focus and kept in the field so the unfocus
                    // handler can remove this same instance.
                    view = new RepeateSuggestion()
                    {
                        BackgroundColor = Color.FromHex("#F1F2F3"),
                        VerticalOptions = LayoutOptions.StartAndExpand
                    };
                    view.ItemSources = new ObservableCollection<string>(list);
                    // The lambda captures this entry, so picking a suggestion writes into the
                    // entry that opened the list.
                    view.ItemSelected += (listview, item) =>
                    {
                        var selected = item.SelectedItem as string;
                        entry.Text = selected;
                    };

                    // Places the view 2 units right of the entry and 40 below its top, at 69% of
                    // the parent's width; the null height leaves height to the layout. Example: an
                    // entry at X=16, Y=100 in a 400-wide parent puts the view at (18, 140), 276
                    // wide.
                    relativeLayout.Children.Add(view,

                                      Constraint.RelativeToView(entry, (Parent, sibling) => {
                                          return sibling.X+2;
                                      }),
                                      Constraint.RelativeToView(entry, (Parent, sibling) => {
                                          return sibling.Y + 40;
                                      }),
                                      Constraint.RelativeToParent((parent) => {
                                          return parent.Width * 0.69;
                                      }),
                                      null
                                     );
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Merges the entry's final text into the shared history, saves it under the entry's
        /// ClassId and removes the suggestion view.
        /// </summary>
        void EntryFirstNameUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                var entry = sender as Entry;
                if (list?.Any() == true)
                {
                    // Empty text and text already in the history leave the list unchanged, so each
                    // value appears at most once.
                    if (!StringHelpers.IsEmpty(entry.Text) &&
                      !list.Contains(entry.Text))
                    {
                        // Drops the oldest value before appending once more than four are held.
                        // Example: the history A, B, C, D, E with new text F removes A and becomes
                        // B, C, D, E, F, so a five-item history stays at five.
                        if (list.Count > 4)
                        {
                            list.RemoveAt(0);
                        }

                        list.Add(entry.Text);
                    }
                }
                else
                {
                    // With no history yet, non-empty text starts a new one-item list; empty text
                    // leaves list as it was.
                    if (!StringHelpers.IsEmpty(entry.Text))
                    {
                        list = new List<string> { entry.Text };
                    }
                }

                // Saves whenever a list exists, even when nothing was added this time.
                if (list != null)
                {
                    CacheService.Save(list, entry.ClassId);
                }

                if (view != null)
                {
                    relativeLayout.Children.Remove(view);
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Narrows the suggestions to the history items containing the new text. The guard relies
        /// on list, while view is assumed to have been set by the focus handler.
        /// </summary>
        void EntryFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (list?.Any() != true)
                {
                    return;
                }

                // The string Contains match is case-sensitive and matches anywhere. Example: with
                // Budi and Bunga, "Bu" keeps both and "ud" keeps only Budi; cleared text matches
                // every item.
                var entries = list?.Where(x => x.Contains(e.NewTextValue)).ToList();
                view.ItemSources = new ObservableCollection<string>(entries);
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// The nine picker handlers all call GetAreaByPid with the selected id. The second
        /// argument, the selection's property name, is what tells the calls apart. A null selection
        /// makes the handler return without clearing or loading anything.
        /// </summary>
        async void ProvinceSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedProvince == null)
            {
                return;
            }
            // A province change clears the two levels below district; the district level itself is
            // not cleared here.
            viewModel.Subdistricts = null;
            viewModel.UrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedProvince.Id, nameof(viewModel.SelectedProvince));
        }

        async void DistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedDistrict == null)
            {
                return;
            }
            // A district change clears only urban villages. The subdistrict handler clears nothing
            // before loading.
            viewModel.UrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedDistrict.Id, nameof(viewModel.SelectedDistrict));
        }

        async void SubdistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedSubdistrict == null)
            {
                return;
            }
            await viewModel.GetAreaByPid(viewModel.SelectedSubdistrict.Id, nameof(viewModel.SelectedSubdistrict));
        }

        /// <summary>
        /// Mirrors the home province handler using the Company-prefixed lists and selections.
        /// </summary>
        async void CompanyProvinceSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedCompanyProvince == null)
            {
                return;
            }
            viewModel.CompanySubdistricts = null;
            viewModel.CompanyUrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedCompanyProvince.Id, nameof(viewModel.SelectedCompanyProvince));
        }

        async void CompanyDistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedCompanyDistrict == null)
            {
                return;
            }
            viewModel.CompanyUrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedCompanyDistrict.Id, nameof(viewModel.SelectedCompanyDistrict));
        }

        async void CompanySubdistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedCompanySubdistrict == null)
            {
                return;
            }
            await viewModel.GetAreaByPid(viewModel.SelectedCompanySubdistrict.Id, nameof(viewModel.SelectedCompanySubdistrict));
        }

        /// <summary>
        /// Mirrors the home province handler using the Ktp-prefixed lists and selections.
        /// </summary>
        async void KtpProvinceSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedKtpProvince == null)
            {
                return;
            }
            viewModel.KtpSubdistricts = null;
            viewModel.KtpUrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedKtpProvince.Id, nameof(viewModel.SelectedKtpProvince));
        }

        async void KtpDistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedKtpDistrict == null)
            {
                return;
            }
            viewModel.KtpUrbanVillages = null;
            await viewModel.GetAreaByPid(viewModel.SelectedKtpDistrict.Id, nameof(viewModel.SelectedKtpDistrict));
        }

        async void KtpSubdistricSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (viewModel.SelectedKtpSubdistrict == null)
            {
                return;
            }
            await viewModel.GetAreaByPid(viewModel.SelectedKtpSubdistrict.Id, nameof(viewModel.SelectedKtpSubdistrict));
        }

        /// <summary>
        /// On a null result (permission denied, no camera, no photo, or an exception) the previous
        /// image and stored path stay as they were.
        /// </summary>
        async void ImageKtpTapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            try
            {
                var photo = await TakeCameraPicture();
                if (photo != null)
                {
                    imageKtp.Source = photo.imageSource;
                    FileImageKtpPath = photo.Path;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        async void ImageKtpAndOwnerTapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            try
            {
                var photo = await TakeCameraPicture();
                if (photo != null)
                {
                    imageKtpAndOwner.Source = photo.imageSource;
                    FileImagePhotoWithKtpPath = photo.Path;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        async void ImageDocumentAdditionalTapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            try
            {
                var photo = await TakeCameraPicture();
                if (photo != null)
                {
                    imageDocumentAdditional.Source = photo.imageSource;
                    FileImageDocumentAdditionalPath = photo.Path;
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        async void DocumentInfoTapGestureRecognizerTapped(object sender, System.EventArgs e)
        {
            try
            {
                // Shows the view model's document info text in a TermAndConditionPopup with an
                // empty first argument.
                await NavigationService.PushPopup(new TermAndConditionPopup(string.Empty, viewModel.DocumentInfoText));
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Returns the preview source and the saved path of a new photo, or null after showing a
        /// toast or logging an exception.
        /// </summary>
        async Task<TakePictureData> TakeCameraPicture()
        {
            try
            {
                TakePictureData takePictureData = new TakePictureData();
                // The UTC tick count names the photo, and this same name is later replaced in the
                // picture path to build the resized copy's path.
                var fileName = DateTime.UtcNow.Ticks + ".jpg";

                takePictureData.FileName = fileName;

                var permissionResult = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera,
                    Permission.Storage, Permission.MediaLibrary);
                // Only an explicit Denied for any of the three permissions stops here; other
                // statuses let the capture go on.
                if (permissionResult.ContainsValue(PermissionStatus.Denied))
                {
                    ToastHelper.SendToast("Need camera permission");
                    return null;
                }
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {
                    var picture = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        SaveToAlbum = true,
                        Name = fileName,
                        PhotoSize = PhotoSize.Small,
                        RotateImage = true,
                    });

                    if (picture == null)
                    {
                        ToastHelper.SendToast("Failed to create photo file");
                        return null;
                    }

                    // The factory reopens the rotated stream each time the image source loads, so
                    // the preview always comes from the photo as taken.
                    takePictureData.imageSource = ImageSource.FromStream(() =>
                    {
                        return picture.GetStreamWithImageRotatedForExternalStorage();
                    });

                    takePictureData.Path = picture.Path;

                    Size size = App.ImageHelper.GetImageSize(picture.Path);
                   
                    MessageHelper.Console($"IMAGE SIZE First :  Height = {size.Height}\n Width = {size.Width}");

                    // Example: 200x300 takes this branch because the width is below 256, 5000x3000
                    // takes the next one, and 256x4096 takes neither and keeps the original path.
                    if (size.Width < 256 || size.Height < 256)
                    {
                        var newfileName = DateTime.UtcNow.Ticks + ".jpg";

                        // If the picture path does not contain fileName, Replace returns it
                        // unchanged and the resized bytes are written over the original file.
                        var copy_path = picture.Path.Replace(fileName, newfileName);

                        using (var ms = new MemoryStream())
                        {
                            using (var source = picture.GetStreamWithImageRotatedForExternalStorage())
                                source.CopyTo(ms);

                            var imageToSave = App.ImageHelper.ResizeImageAndroid(ms.ToArray(), 256, 256, true);

                            File.WriteAllBytes(copy_path, imageToSave);

                            ms.Flush();
                            ms.Close();
                        }

                        var newSize = App.ImageHelper.GetImageSize(copy_path);

                        MessageHelper.Console($"IMAGE SIZE Second :  Height = {newSize.Height}\n Width = {newSize.Width}");

                        // Path now points to the resized copy, while imageSource still reads the
                        // photo as taken, so the preview and the stored file can differ in size.
                        takePictureData.Path = copy_path;
                    }
                    else if (size.Width > 4096 || size.Height > 4096)
                    {
                        // Same as the small-image branch, but with 4096 as the limit passed to the
                        // resize.
                        var newfileName = DateTime.UtcNow.Ticks + ".jpg";

                        var copy_path = picture.Path.Replace(fileName, newfileName);

                        using (var ms = new MemoryStream())
                        {
                            using (var source = picture.GetStreamWithImageRotatedForExternalStorage())
                                source.CopyTo(ms);

                            var imageToSave = App.ImageHelper.ResizeImageAndroid(ms.ToArray(), 4096, 4096, true);

                            File.WriteAllBytes(copy_path, imageToSave);

                            ms.Flush();
                            ms.Close();
                        }

                        var newSize = App.ImageHelper.GetImageSize(copy_path);

                        MessageHelper.Console($"IMAGE SIZE Second :  Height = {newSize.Height}\n Width = {newSize.Width}");

                        takePictureData.Path = copy_path;
                    }



                    return takePictureData;

                }
                // Reached when the camera is missing or taking photos is not supported.
                ToastHelper.SendToast("No Camera available");
                return null;
            }
            catch (System.Exception ex)
            {
                MessageHelper.Console(ex);
                return null;
            }
        }

        /// <summary>
        /// Only checks each permission and shows a toast when the platform says a rationale should
        /// be shown; it never requests anything. Being async void, callers cannot await it, and
        /// exceptions are logged here.
        /// </summary>
        async void CheckPermission(Permission[] permission)
        {
            try
            {
                foreach (var itemPermission in permission)
                {
                    var permissionResult = await CrossPermissions.Current.CheckPermissionStatusAsync(itemPermission);
                    if (permissionResult == PermissionStatus.Granted)
                    {
                        continue;
                    }
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(itemPermission))
                    {
                        ToastHelper.SendToast("Need camera permission");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }

        /// <summary>
        /// Turns the border green only when the confirmation text is non-empty and exactly equals
        /// the view model's BankAccountNumber, and red otherwise. A null new text throws inside
        /// Equals; that exception is logged and the border keeps its previous color.
        /// </summary>
        void VerifyTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue.Equals(viewModel.BankAccountNumber) && !StringHelpers.IsEmpty(e.NewTextValue))
                    boxEntryBankAccountNumberVerify.BorderColor = Color.Green;
                else
                    boxEntryBankAccountNumberVerify.BorderColor = Color.Red;
            }
            catch (System.Exception ex)
            {
                MessageHelper.Console(ex);
            }
        }
    }
}
