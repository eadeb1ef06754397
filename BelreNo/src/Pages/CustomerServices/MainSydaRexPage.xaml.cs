using BelreNo.Pages.BasePages;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CustomerServices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainSydaRexPage : NewBasePage
    {
        public MainSydaRexPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
        }
    }
}
