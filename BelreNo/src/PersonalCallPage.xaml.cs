/*
 * Page code-behind that inherits BaseCallPage and adds only XAML loading.
 */
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalCallPage : BaseCallPage
    {
        public PersonalCallPage()
        {
            // Builds the controls declared in this page's compiled XAML markup.
            InitializeComponent();
        }
    }
}
