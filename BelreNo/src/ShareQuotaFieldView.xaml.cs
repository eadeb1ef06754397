/*
 * Code-behind for a XAML content view; its constructor only loads the compiled markup through
 * InitializeComponent.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareQuotaFieldView : ContentView
    {
        public ShareQuotaFieldView()
        {
            InitializeComponent();
        }
    }
}
