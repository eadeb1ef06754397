/*
 * Shows the details of one invoice transaction, using the given view model as the binding context.
 * It builds the footer once from the model's Footer strings. An entry containing semicolons
 * becomes a bullet list, and any other entry becomes a label that is bold when it holds text
 * wrapped in "**". Tapping the button asks mainGrid to draw a bitmap whose name is the invoice
 * number plus ".pdf".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelreNo.Controls;
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Invoices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceTransactionDetailPage : NewBasePage
    {
        /// <summary>
        /// Returns null when BindingContext is not an InvoiceTransactionDataViewModel.
        /// </summary>
        InvoiceTransactionDataViewModel ViewModel => BindingContext as InvoiceTransactionDataViewModel;

        public InvoiceTransactionDetailPage(InvoiceTransactionDataViewModel data) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            BindingContext = data;

            // Footer rows are added only here, so later changes to data.Footer do not show.
            GenerateInfoFooter(data.Footer);
        }

        void GenerateInfoFooter(List<string> footer)
        {
            foreach (var item in footer)
            {
                if (item.Contains(";"))
                {
                    // For example "a;b" gives two bullets, "a" and "b", and a trailing ';' adds an
                    // empty last bullet.
                    var splittedString = item.Split(';');

                    footerLayout.Children.Add(new BulletsView
                    {
                        FontSize = 12,
                        Texts = splittedString.ToList()
                    });
                }
                else
                {
                    var isBold = false;

                    // The pattern is greedy, so in "x **a** y **b**" one match runs from the first
                    // to the last "**". All its markers are removed, and the whole label turns
                    // bold.
                    var text = Regex.Replace(item, @"(\*\*)[\w\W]*(\*\*)", match =>
                    {
                        var result = match.ToString();
                        isBold = true;
                        return result.Replace("**", "");
                    });

                    // Each resource is cast to OnPlatform<string>, which converts to the current
                    // platform's string.
                    var fontFamily = (string)(isBold ? (OnPlatform<string>)Application.Current.Resources["FontFamilyBold"] : (OnPlatform<string>)Application.Current.Resources["FontFamilyRegular"]);

                    footerLayout.Children.Add(new Label
                    {
                        Text = text,
                        FontSize = 12,
                        FontFamily = fontFamily
                    });
                }
            }
        }


        void Button_Clicked(object sender, EventArgs e)
        {
            // With Number 1234 the name is "1234.pdf", and the click arguments are passed on
            // unchanged.
            mainGrid.OnDrawBitmap?.Invoke($"{ViewModel.Number}.pdf", e);
        }
    }
}
