/*
 * Defines a Xamarin.Forms page whose layout comes from its XAML markup.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public partial class MyCallPage : ContentPage
    {
        public MyCallPage()
        {
            // Builds the XAML-declared controls; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
