/*
 * Code-behind that loads the layout, binds a new view model and routes the base navigation's back
 * action to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



using BelreNo.ViewModels.Pages.Accounts;
using BelreNo.Pages.BasePages;

namespace BelreNo.Pages.Accounts
{
    public partial class ProfileImagePage : NewBasePage
    {
        private ProfileImagePageViewModel ViewModel => BindingContext as ProfileImagePageViewModel;


        public ProfileImagePage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            BindingContext = new ProfileImagePageViewModel(this);

            // ViewModel reads BindingContext, so this subscription must come after the assignment
            // above; before it, ViewModel would be null and this line would throw.
            BaseNavigation.BackAction += ViewModel.BackAction;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);
        }

    }
}
