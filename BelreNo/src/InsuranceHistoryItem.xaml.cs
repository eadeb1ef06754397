/*
 * One row of the insurance history list: the policy of an InsuranceHistoryModel with its
 * download, claim and detail buttons.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceHistoryItem : ContentView
    {
        public InsuranceHistoryItem()
        {
            InitializeComponent();
        }
    }
}
