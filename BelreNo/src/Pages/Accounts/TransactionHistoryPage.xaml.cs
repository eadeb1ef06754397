/*
 * Code-behind that pairs this page's XAML markup, whose root declares no child views, with the
 * shared base page.
 */
using Syncfusion.XForms.Picker;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using BelreNo.Pages.BasePages;

namespace BelreNo.Pages.Accounts
{
    public partial class TransactionHistoryPage : NewBasePage
    {
        /// <summary>
        /// The base constructor gets Home and runs before InitializeComponent loads the XAML.
        /// </summary>
        public TransactionHistoryPage() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
        }
    }
}
