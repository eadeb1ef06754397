/*
 * Lets the user edit their display name in a popup that is its own binding context. Save runs
 * OKAction, which sends TextName with the current hobby to AccountService. On success it closes
 * the popup, updates App.Identity and shows a message popup whose callback reloads the opening
 * page's profile view. Any other response shows a toast and leaves the popup open.
 */
using System;
using System.Windows.Input;
using BelreNo.Pages.MenuPage;
using BelreNo.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NamePopup : BasePopup
    {
        string _textName;

        public string TextName
        {
            get => _textName;
            set
            {
                _textName = value;
                // Raising the change lets the bound entry show the name assigned in the
                // constructor.
                OnPropertyChanged("TextName");
            }
        }
        public ICommand OKCommand
        {
            get
            {
                return new Command(new Action<object>(OKAction));
            }
        }

        public NamePopup(Page currentPage, string name) : base(currentPage)
        {

            InitializeComponent();
            TextName = name;
            BindingContext = this;
        }

        private async void OKAction(object obj)
        {
            try
            {
                StartLoading();
                // Resends the stored hobby, or an empty string when no profile is loaded,
                // alongside the new name.
                var resp = await AccountService.UpdateNameAndHobby(TextName, App.Identity?.Profile?.ProfileHobby ?? "");
                if (resp != null)
                {
                    if (resp.Status)
                    {
                        await Navigation.RemovePopupPageAsync(this);
                        App.Identity?.Update(TextName, TypeUpdateString.Name);
                        PopupController.ShowPopup(_currentPage, new MessagePopup(BelreNo.Localization.TextResources.NameChangedSuccessfully, "", () => { ReloadProfile(); }));
                    }
                    else
                    {
                        ToastHelper.SendToast(resp.Message);
                    }
                }
                else
                {
                    ToastHelper.SendToast(BelreNo.Localization.TextResources.SorryTryAgain);
                }
                // Every path, including the catch below, stops loading so the indicator is not
                // left running.
                StopLoading();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"NamePopup OKAction() ===> {ex.Message}\n{ex.StackTrace}", true);
                StopLoading();
            }
        }

        public void ReloadProfile()
        {
            // If _currentPage is not a NewProfilePage, or its context is not a ProfileViewModel,
            // the casts yield null and the call throws, which the catch only logs.
            try
            {
                ((_currentPage as NewProfilePage)?.BindingContext as ProfileViewModel).ProfileView.StartLoading("");
                ((_currentPage as NewProfilePage)?.BindingContext as ProfileViewModel).ProfileView.ReloadAction();
            }
            catch (Exception e)
            {
                DebugHelper.WriteLine($"NamePopup ReloadProfile() ===> {e.Message}\n{e.StackTrace}", true);
            }
        }
    }
}
