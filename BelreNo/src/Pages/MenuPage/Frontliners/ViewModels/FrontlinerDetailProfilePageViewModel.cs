/*
 * Shows the frontliner's profile and lets the user edit the fields the server marks as editable.
 * Construction starts an unawaited load that first fetches the edit configuration (whether editing
 * is shown and which fields are editable) and then the profile itself, which fills the bound
 * fields and ends loading. One edit button toggles between edit mode and saving: the first tap
 * enables the allowed fields and relabels the button, and the next tap disables them and sends the
 * values through UpdateFrontlinerDetailProfile. Server failures show a tap-to-retry message that
 * reruns the load or the save.
 */
using BelreNo.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelreNo.Pages.MenuPage.Frontliners.Models;
using BelreNo.Services.API.Account;
using BelreNo.Services.API.Frontliner;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.MenuPage.Frontliners.ViewModels
{
    public class FrontlinerDetailProfilePageViewModel : FrontlinerBaseViewModel
    {
        /// <summary>
        /// Field names from the configuration response; stays null when that request fails or does
        /// not succeed.
        /// </summary>
        private string [] _listEditable;
        private bool _isEdit;
        private bool _showEdit;
        private ImageSource _profileImage;
        private bool _enableName;
        private string _name;
        private bool _enableNik;
        private string _nik;
        private bool _enableAddress;
        private string _address;
        private List<string> _listCity;
        private bool _enableCity;
        private string _selectedCity;
        /// <summary>
        /// The starting style and label match the non-edit state that SetEditState restores.
        /// </summary>
        private Style _styleEditButton = (Style)Application.Current.Resources["ButtonOrange"];
        private string _textEditButton = TextResources.EditProfile;
        
        /// <summary>
        /// Read straight from the app identity on each get, not stored here.
        /// </summary>
        public string PhoneNumber
        {
            get { return App.Identity.Msisdn; }
        }

        /// <summary>
        /// Read by UpdateProfileImage, which uploads it as the new picture.
        /// </summary>
        public string Base64Image { get; set; }

        public bool IsEdit
        {
            get => _isEdit;
            set => SetProperty(ref _isEdit, value);
        }

        public bool ShowEdit
        {
            get => _showEdit;
            set => SetProperty(ref _showEdit, value);
        }
        
        public ImageSource ProfileImage
        {
            get => _profileImage;
            set => SetProperty(ref _profileImage, value);
        }
        
        public bool EnableName
        {
            get => _enableName;
            set => SetProperty(ref _enableName, value);
        }
        
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        
        public bool EnableNik
        {
            get => _enableNik;
            set => SetProperty(ref _enableNik, value);
        }
        
        public string NIK
        {
            get => _nik;
            set => SetProperty(ref _nik, value);
        }
        
        public bool EnableAddress
        {
            get => _enableAddress;
            set => SetProperty(ref _enableAddress, value);
        }
        
        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }
        
        public List<string> ListCity
        {
            get => _listCity;
            set => SetProperty(ref _listCity, value);
        }
        
        public bool EnableCity
        {
            get => _enableCity;
            set => SetProperty(ref _enableCity, value);
        }
        
        public string SelectedCity
        {
            get => _selectedCity;
            set => SetProperty(ref _selectedCity, value);
        }
        
        public Style StyleEditButton
        {
            get => _styleEditButton;
            set => SetProperty(ref _styleEditButton, value);
        }

        public string TextEditButton
        {
            get => _textEditButton;
            set => SetProperty(ref _textEditButton, value);
        }

        public ICommand BackCommand
        {
            get { return new Command(BackAction); }
        }
        
        public ICommand EditCommand
        {
            get { return new Command(EditAction); }
        }

        public FrontlinerDetailProfilePageViewModel()
        {
            ProfileImage =  App.Identity.ProfilePicture;
            RequestDataToServer();
        }

        async Task RequestDataToServer()
        {
            try
            {
                StartLoading();
                // Order matters: the configuration runs first, and loading is ended only by
                // GetProfile or replaced by its retry message. Both calls catch their own
                // exceptions.
                await GetProfileConfiguration();
                await GetProfile();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    RequestDataToServer();
                }));
            }
        }
        
        async Task GetProfileConfiguration()
        {
            try
            {
                var result = await FrontlinerService.GetFrontlinerProfileIsUpdateable();
                if (result?.Status == true)
                {
                    ShowEdit = result.Data.IsProfileEditable;
                    // The comma-separated list is split as is, so entries must match the names
                    // checked in SetEditState exactly; for example "name,nik" enables only name
                    // and NIK.
                    _listEditable = result.Data.EditableField.Split(',');
                }
            }
            catch (Exception e)
            {
                // A failure here is only logged; ShowEdit keeps its default false and the profile
                // still loads.
                MessageHelper.Console(e);
            }
        }

        async Task GetProfile()
        {
            try
            {
                var result = await FrontlinerService.GetFrontlinerDetailProfile();
                if (result != null)
                {
                    if (result.Status)
                    {
                        var profile = result.Data;
                        Name = profile.Name;
                        NIK = profile.NIK;
                        Address = profile.Address;
                        ListCity = profile.City;
                        // City is matched to Domisili case-insensitively via ToLower; if nothing
                        // matches, or Domisili is null, SelectedCity is null.
                        SelectedCity = ListCity?.FirstOrDefault(x => (x?.ToLower()
                            .Equals(profile.Domisili?.ToLower())).GetValueOrDefault());

                    }
                    else ToastHelper.SendToast(result.Message);
                    // Any non-null result ends loading, whether or not Status succeeded; only a
                    // null result falls through to the retry message.
                    StopLoading();

                    return;
                }
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    RequestDataToServer();
                }));
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    RequestDataToServer();
                }));
            }
        }

        void BackAction(object obj)
        {
            NavigationService.PopPage();
        }

        async void EditAction(object obj)
        {
            // OnProgress drops taps that arrive while a previous edit action is still running.
            if (OnProgress) return;
            try
            {
                OnProgress = true;
                
                SetEditState();
                // Entering edit mode only enables fields; the save happens on the tap that leaves
                // edit mode.
                if (IsEdit) return;
                await UpdateProfile();
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
            finally
            {
                OnProgress = false;
            }
        }
        
        async Task UpdateProfile()
        {
            StartLoading();
            await UpdateProfileInfo();
        }

        async Task UpdateProfileImage() 
        {
            // A null result does nothing; a failed status shows a fixed toast, and success updates
            // the stored identity picture with the server value and the uploaded data.
            var result = await AccountService.UploadImage(Base64Image);
            
            if (result != null)
            {
                if (result.status)
                    App.Identity.Update(result.profilePicture, TypeUpdateString.ProfilePicture, Base64Image);
                else
                    ToastHelper.SendToast("Tidak dapat memperbaharui foto profil");
            }
        }

        async Task UpdateProfileInfo()
        {
            try
            {
                // Sends all four values, even those whose fields were not editable.
                var result = await FrontlinerService.UpdateFrontlinerDetailProfile(Name, NIK, Address, SelectedCity);

                if (result != null)
                {
                    // As in GetProfile, a non-null result ends loading; a failed status also shows
                    // the server message.
                    if (!result.Status) ToastHelper.SendToast(result.Message);
                    StopLoading();

                    return;
                }
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    // Retrying goes through UpdateProfile so loading is started again before the
                    // resend.
                    UpdateProfile();
                }));
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
                ShowMessage(TextResources.SomethingErrorWithOurServerPleaseTryAgainByTappingOnTheScreen, (() =>
                {
                    UpdateProfile();
                }));
            }
        }
        
        void SetEditState()
        {
            // Toggles first, so IsEdit afterward tells which state was entered.
            IsEdit = !IsEdit;
            if (IsEdit)
            {
                foreach (var field in _listEditable)
                {
                    // Exact, case-sensitive matches; any unknown field name is ignored.
                    if (field.Equals("name"))
                        EnableName = true;
                    else if (field.Equals("nik"))
                        EnableNik = true;
                    else if (field.Equals("address"))
                        EnableAddress = true;
                    else if (field.Equals("domicile"))
                        EnableCity = true;
                }

                TextEditButton = TextResources.Save;
                StyleEditButton = (Style)Application.Current.Resources["ButtonOrangeWhite"];
            }
            else
            {
                // Leaving edit mode disables every field, whichever ones were enabled.
                EnableAddress = EnableCity = EnableNik = EnableName = false;
                TextEditButton = TextResources.EditProfile;
                StyleEditButton = (Style)Application.Current.Resources["ButtonOrange"];
            }
        }
    }
}
