/*
 * A Xamarin.Forms page whose only behavior is loading its XAML layout.
 */
using Xamarin.Forms;
using BelreNo.Models;

using BelreNo.Services;
using FFImageLoading.Work;
using Newtonsoft.Json;


namespace BelreNo
{
    public partial class MyContactPage : ContentPage
    {
        public MyContactPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
