/*
 * Builds the chat page from its XAML, binds a new view model that supplies Messages and
 * SendCommand, and reports each appearance to analytics.
 */
using BelreNo.ViewModels.Pages.CustomerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CustomerServices{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SydaRexChatRoom : BasePages.NewBasePage{
        public SydaRexChatRoom() : base(ProductCategoryEnum.Home){
            InitializeComponent();
            
            BindingContext = new SydaRexChatRoomPageViewModel();
        }

        protected override void OnAppearing(){
            base.OnAppearing();
            // Runs on every appearance, not just the first, so return visits are also tracked.
            GoogleAnalyticService.TrackPage(this);
        }
    }
}
