/*
 * Drives the interest selection screen. LoadPersonalization fetches the interest list from
 * PersonalizationtService into Interests, and SubmitInterest sends the chosen interest ids back.
 * After a successful submit, IsLogin decides what comes next: true replaces the root with a new
 * MainPage inside a NavigationPage, and false pops back and reloads the ProfilePage underneath if
 * there is one. Both methods check and set IsLoading, so neither starts while the other is
 * running.
 */
using BelreNo.Models;
using BelreNo.Services.API;
using BelreNo.Utils;
using BelreNo.Localization;
using BelreNo.Utils.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo.Pages.Account.ViewModels
{
    public class PersonalizationViewModel : BaseViewModel
    {
        private List<InterestInfo> interests;
        private bool isLogin;
        private bool isButtonEnable;

        public List<InterestInfo> Interests { get => interests; set => SetProperty(ref interests, value); }
        public bool IsLogin { get => isLogin;  set => SetProperty(ref isLogin, value); }
        public bool IsButtonEnable { get => isButtonEnable; set => SetProperty(ref isButtonEnable, value); }

        public PersonalizationViewModel()
        {
        }

        /// <summary>
        /// A null response or a false status both show the same connection message, not the
        /// server's text, and offer this method as the retry.
        /// </summary>
        internal async void LoadPersonalization()
        {
            if (IsLoading)
                return;
            try
            {
                IsLoading = true;
                var response = await PersonalizationtService.GetListPersonalization();

                if (response != null)
                {
                    if (response.Status)
                    {
                        Interests = response.Data;

                    }
                    else
                        Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, LoadPersonalization);
                }
                else
                    Messenger.SendSnackBar(TextResources.UnableToConnectTryAgain, TextResources.TryAgain, LoadPersonalization);

            }
            catch (Exception ex)
            {
                Logger.SendExecption(ex, "LoadPersonalization");
            }
            finally
            {
                IsLoading = false;
            }
        }

        internal async void SubmitInterest(List<long> list)
        {
            // Does nothing unless the caller has set IsButtonEnable and no load is running.
            if (IsButtonEnable && !IsLoading)
            {
                IsLoading = true;
                try
                {
                    var response = await PersonalizationtService.SubmitPersonalization(list);

                    if (response != null)
                    {
                        if (response.Status)
                        {
                            if (IsLogin)
                                Utils.NavigationService.ChangePage(new NavigationPage(new MainPage()));
                            else
                            {
                                // The pop is awaited first, so CurrentPage is the page underneath
                                // when it is checked.
                                await Utils.NavigationService.Pop(true);
                                if (Utils.NavigationService.CurrentPage is ProfilePage page)
                                    page.ReloadPage();
                            }
                        }
                        else
                            Messenger.SendToast(response.Message);
                    }
                    else
                        Messenger.SendToast(TextResources.UnableToConnectTryAgain);


                }
                catch (Exception ex)
                {
                    Logger.SendExecption(ex, "LoadPersonalization");
                }
                finally
                {
                    IsLoading = false;

                }
            }
            return;
        }
    }
}
