using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Utils.ViewModels;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        private const string BirthOfDateFormat = "yyyy-MM-dd";

        private bool isEdit;
        private string fullName;
        private DateTime birthOfDate;
        private ImageSource profilePicture;
        private List<InterestInfo> interests;

        public bool IsEdit { get => isEdit; set => SetProperty(ref isEdit, value); }
        public string FullName { get => fullName; set => SetProperty(ref fullName, value); }
        public DateTime BirthOfDate { get => birthOfDate; set => SetProperty(ref birthOfDate, value); }
        public ImageSource ProfilePicture { get => profilePicture; set => SetProperty(ref profilePicture, value); }
        public List<InterestInfo> Interests { get => interests; set => SetProperty(ref interests, value); }

        /// <summary>
        /// A newly picked photo, sent with the next save.
        /// </summary>
        public string ProfilePictureBase64 { get; set; }

        internal async void Load()
        {
            IsLoading = true;
            try
            {
                var response = await Services.API.AccountService.GetProfile();
                if (response?.Status == true)
                {
                    FullName = response.Data.Name;
                    DateTime.TryParseExact(response.Data.BirthOfDate, BirthOfDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out birthOfDate);
                    OnPropertyChanged(nameof(BirthOfDate));
                    if (Uri.TryCreate(response.Data.ProfilePicture, UriKind.Absolute, out var pictureUri))
                        ProfilePicture = ImageSource.FromUri(pictureUri);
                }
                else
                    Messenger.SendToast(response?.Message ?? TextResources.UnableToConnectTryAgain);

                Interests = (await PersonalizationtService.GetProfilePersonalization())?.Data;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(Load));
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void SaveProfile(string name, DateTime date)
        {
            IsLoading = true;
            try
            {
                if (ProfilePictureBase64 != null)
                {
                    await Services.API.AccountService.UploadPhotoProfile(ProfilePictureBase64);
                    ProfilePictureBase64 = null;
                }

                var response = await Services.API.AccountService.UpdateProfile(name, date.ToString(BirthOfDateFormat, CultureInfo.InvariantCulture));
                if (response?.Status == true)
                {
                    FullName = name;
                    BirthOfDate = date;
                    IsEdit = false;
                }
                Messenger.SendToast(response?.Message ?? TextResources.UnableToConnectTryAgain);
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(SaveProfile));
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void RemoveInterestById(long id)
        {
            try
            {
                var rest = Interests?.Where(x => x.Id != id).Select(x => x.Id).ToList() ?? new List<long>();
                var response = await PersonalizationtService.SubmitPersonalization(rest);
                if (response?.Status == true)
                    Interests = response.Data;
            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, nameof(RemoveInterestById));
            }
        }
    }
}
