/*
 * Defines a help entry view whose layout is built from its XAML by InitializeComponent, and a
 * plain data class for the content that layout shows.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{   
    /// <summary>
    /// Its ProductLogo and Description names match the XAML bindings for the product image and the
    /// bold label.
    /// </summary>
    public class InsuranceHistoryHelpItemData
    {
        public string ProductLogo
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceHistoryHelpItem : ContentView
    {
		public InsuranceHistoryHelpItem ()
		{
			InitializeComponent ();
		}
		public InsuranceHistoryHelpItem (InsuranceHistoryHelpItemData data)
		{
			InitializeComponent ();
		}
	}
}
