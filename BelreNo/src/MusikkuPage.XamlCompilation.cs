using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MusikkuPage : ContentPage
    {
        
    }
}
