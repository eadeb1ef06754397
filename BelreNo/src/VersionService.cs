/*
 * Runs startup gates and then hands control back through a callback. PermissionCheck requests a
 * fixed set of permissions on Android, asks once more for any that were denied, and then calls the
 * callback whatever the second answer; other platforms call it at once. Check asks the server
 * about updates: no answer or no update continues, a minor update shows an optional prompt only
 * the first time, and any other update type shows a dialog that only offers the update link.
 */
using System;
using System.Linq;
using BelreNo.Controls.Popups;
using BelreNo.Helpers;
using BelreNo.Localization;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace BelreNo
{
    public static class VersionService
    {
        public static void PermissionCheck(Action noUpdateCallBack)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                RequestPermission(noUpdateCallBack, Permission.Phone, Permission.Storage, Permission.Sensors, Permission.Sms, Permission.LocationAlways);
            }
            else
            {
                noUpdateCallBack();
            }
        }

        public static void Check(Action noUpdateCallBack)
        {
            VersionCheck( noUpdateCallBack);
        }

        private static void RequestPermission(Action noUpdateCallBack, params Permission[] permissions)
        {
            CrossPermissions.Current.RequestPermissionsAsync(permissions).OnSuccess(result =>
            {
                if (result.ContainsValue(PermissionStatus.Denied))
                {
                    var deniedResult = result.Where(pair => pair.Value == PermissionStatus.Denied).ToList();

                    var permissionsToRequest = new System.Collections.Generic.List<Permission>();

                    if (deniedResult.Count > 0)
                    {
                        foreach (var permission in deniedResult)
                        {
                            permissionsToRequest.Add(permission.Key);
                        }
                    }

                    // The retry covers only the denied permissions, and the callback runs after it
                    // whether or not they were granted.
                    CrossPermissions.Current.RequestPermissionsAsync(permissionsToRequest.ToArray()).OnSuccess(retryResult => noUpdateCallBack());
                }
                else
                {
                    noUpdateCallBack();
                }
            });
        }

        /// <summary>
        /// As an async void method, Check returns before the server answers, and the callback runs
        /// later.
        /// </summary>
        private static async void VersionCheck( Action noUpdate)
        {
            var version = await AccountService.CheckAutoUpdate();

            var result = version;

            if(result == null)
            {
                noUpdate();
            }
            else if(result.UpdateType == VersionCategory.None)
            {
                noUpdate();
            }
            else if (result.UpdateType == VersionCategory.MinorUpdate)
            {
                // The flag is set before the popup is shown, so a minor update is offered only
                // once; Yes opens the update link and No continues through noUpdate.
                if (Settings.ToVersionFirstTime != "NO")
                {
                    Settings.ToVersionFirstTime = "NO";
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushPopupAsync(new AlertPopup(result.Message,
                    "", BelreNo.Localization.TextResources.Yes, () =>
                    {
                        try
                        {
                            // A missing or malformed link throws here and falls back to a toast.
                            Xamarin.Forms.Device.OpenUri(new Uri( result.Link));
                        }
                        catch (Exception exception)
                        {
                            App.Toast.SendToast("Please update welratra+ from Google Playstore");
                        }

                    }, BelreNo.Localization.TextResources.No, noUpdate), true);
                }
                else
                {
                    noUpdate();
                }
            }
            else
            {
                // Other update types never call noUpdate, so the startup flow stops at this
                // dialog; its action only tries to open the update link.
                await ViewHelpers.ShowDialog(Xamarin.Forms.Application.Current.MainPage, result.Message, () =>
                {
                    try
                    {
                        Xamarin.Forms.Device.OpenUri(new Uri(result.Link));
                    }
                    catch (Exception exception)
                    {
                        App.Toast.SendToast("Please update welratra+ from Google Playstore");
                    }
                }, true);
            }
        }
    }
}
