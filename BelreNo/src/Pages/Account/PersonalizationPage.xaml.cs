using System;
using System.Linq;
using BelreNo.Controls.Bases;
using BelreNo.Models;
using BelreNo.Pages.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalizationPage : BaseContentPage
    {
        private PersonalizationViewModel ViewModel => BindingContext as PersonalizationViewModel;

        /// <param name="isLogin">true right after a login: saving then opens the home tabs, else it goes back to the profile</param>
        public PersonalizationPage(bool isLogin)
        {
            InitializeComponent();
            ViewModel.IsLogin = isLogin;
            ViewModel.LoadPersonalization();
        }

        void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.IsButtonEnable = listInterest.SelectedItems.Count > 0;
        }

        void OnSaveClicked(object sender, EventArgs e)
        {
            ViewModel.SubmitInterest(listInterest.SelectedItems.Cast<InterestInfo>().Select(x => x.Id).ToList());
        }
    }
}
