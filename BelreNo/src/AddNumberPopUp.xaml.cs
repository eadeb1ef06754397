/*
 * Validates the number typed into the entry. When it passes, the number is stored on the product
 * given to the constructor and saved to the cache, and a confirmation popup opens for that
 * product. Otherwise a toast appears. Text changes cap the entry's length, and focus changes
 * recolor the underline beneath it.
 */
using System;
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class AddNumberPopUp : Rg.Plugins.Popup.Pages.PopupPage {
        /// <summary>
        /// Only the OK handler reads this later, writing the entered number onto it before passing
        /// it on.
        /// </summary>
        private Product Product;
        public AddNumberPopUp (Product product) {
            InitializeComponent ();
            try {
                this.Product = product;
                lblHeader.Text = product.ProductName;
            } catch (Exception ex) {
                DebugHelper.WriteLine ("AddNumberPopUp AddNumberPopUp() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void ConfirmNumberClicked (object sender, EventArgs e) {
            try {


                // Matches only when the whole prefix slice cut below is exactly one of these forms.
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex ((@"^((\+62|62)89|089|89)$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                bool dontProceed = true;
                // Text of ten characters or fewer skips the prefix check and ends in the toast.
                if (!string.IsNullOrWhiteSpace (txtZenvezaNumber.Text) && txtZenvezaNumber.Text.Length>9) {
                    var firstChar = txtZenvezaNumber.Text.ToCharArray ()[0];
                    // The slice length depends on the first character so each form is cut whole:
                    // '0' gives 3 as in "089", '8' gives 2 as in "89", '+' gives 5 as in "+6289",
                    // and anything else, such as "6289", keeps 4.
                    int prefixLength = 4;
                    switch (firstChar) {
                        case '0':
                            prefixLength = 3;
                            break;
                        case '8':
                            prefixLength = 2;
                            break;
                        case '+':
                            prefixLength = 5;
                            break;
                    }

                    var prefix = txtZenvezaNumber.Text.Substring (0, prefixLength);
                    if(rx.Matches (prefix).Count>0) {
                        dontProceed = false;
                        Product.ToTransferNumber = txtZenvezaNumber.Text;
                        CacheService.Save (txtZenvezaNumber.Text, CacheKey.PreviousTransferredNumber.ToString ());

                        Navigation.PushPopupAsync (new TransferConfirmationPopUp (Product));
                    }
                }
                // This is still true when the text is short or its slice has no match.
                if (dontProceed)
                    ToastHelper.SendToast (TextResources.PleaseInputZenvezaNumber);
            } catch (Exception ex) {
                DebugHelper.WriteLine ("AddNumberPopUp ConfirmNumberClicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        async void Close_Tapped (object sender, EventArgs e) {
            try {
                await Navigation.PopPopupAsync ();
            } catch (Exception ex) {
                DebugHelper.WriteLine ("AddNumberPopUp Close_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        private void CheckLength_TextChanged (object sender, TextChangedEventArgs e) {
            try {
                // This means more than 15 characters, so a 16-character paste is cut to 15.
                // Setting Text raises this handler again, and that length passes.
                if (e.NewTextValue.Length - 1 > 14) {
                    (sender as Xamarin.Forms.Entry).Text = e.NewTextValue.Substring (0, 15);
                }
            } catch (Exception ex) {
                DebugHelper.WriteLine ("AddNumberPopUp CheckLength_TextChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        void Handle_Focused (object sender, FocusEventArgs e) {
            try {
                // The underline is highlighted while focused, and Handle_Unfocused restores the
                // dark color the XAML starts with.
                entryLine.BackgroundColor = Constant.COLOR_THEME;
            } catch (Exception ex) {
                DebugHelper.WriteLine ("Transfer PackageHandle_Focused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        void Handle_Unfocused (object sender, FocusEventArgs e) {
            try {
                entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
            } catch (Exception ex) {
                DebugHelper.WriteLine ("Transfer Package Handle_Unfocused() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

    }
}
