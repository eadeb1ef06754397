using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelreNo.Controls.Bases;
using BelreNo.Models;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;

namespace BelreNo.Pages.Product
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : BaseContentPage
    {
    }
}
