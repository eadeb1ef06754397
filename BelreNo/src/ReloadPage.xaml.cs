/*
 * Lets the user top up a phone number, either by typing a 12-character voucher code or by tapping
 * a voucher product, which opens a payment web view. The constructor pre-fills the phone entry
 * from App.Identity and starts a background fetch of voucher products. It then returns to the main
 * thread to build a two-column grid of tappable product frames, or to hide the grid when the fetch
 * fails or returns null. The reload button checks both entries, calls AccountService.Reload and
 * shows a dialog for success, a server message or a connection problem; on success, dismissing the
 * dialog pops the page. The TextChanged handlers cap the voucher at 12 characters and the phone
 * number at 16.
 */
using BelreNo.Localization;
using BelreNo.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable enable
namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReloadPage : ContentPage
    {
        /// <summary>
        /// Compares the name of the Prepaid enum value with the identity's SubscriberType string
        /// using case-sensitive equality, so a null SubscriberType gives false.
        /// </summary>
        public bool IsPrepaid
        {
            get
            {
                return UserSubscriberType.Prepaid.ToString().Equals(App.Identity.SubscriberType);
            }
        }

        bool onProgress = true;
        /// <summary>
        /// Starts as an empty string, not null, so the null checks in the product tap handlers let
        /// navigation go ahead unless something sets this to null.
        /// </summary>
        string responseHTML = string.Empty;
        /// <summary>
        /// Holds one recognizer per product, in the same order as the frames built in
        /// InitializeReloadPayment, which pairs them by index.
        /// </summary>
        List<TapGestureRecognizer> tapGestureList = new List<TapGestureRecognizer>();
        List<TransferModel> listHistoryTransfer = new List<TransferModel>();

        public ReloadPage()
        {
            this.InitializeComponent();

            // Pre-fills only when the identity has a non-empty number; otherwise the entry keeps
            // what the XAML gives it.
            if(App.Identity.Msisdn != null && App.Identity.Msisdn.Length > 0)
            {
                this.PhoneNumberEntry.Text = App.Identity.Msisdn;
            }

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding to the page itself lets the XAML bindings resolve against this page's
                // own properties, such as DetailCommand.
                BindingContext = this;

                // The fetch runs off the UI thread, so the constructor returns before any products
                // arrive. The outer catch only covers starting the task; failures inside it are
                // handled by the inner try.
                Task.Run(async () =>
                {
                    try
                    {
                        List<Product>? products = await ProductService.GetProductVoucher();
                        if (products != null)
                        {
                            // Every fetched product is relabelled with the Voucher category and
                            // subcategory before being wrapped.
                            foreach (var product in products)
                            {
                                // update reload category name here
                                product.CategoryName = "Voucher";
                                product.SubCategoryName = "Voucher";
                            }
                            // Select is lazy, so the view models are only created when ToList runs
                            // inside the main-thread callback.
                            var productVM = products.Select(x => new ProductViewModel(x, ProductCategoryEnum.ZenvezaProduct));
                            // Grid changes must happen on the main thread, since this code runs on
                            // a pool thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                InitializeReloadPayment(productVM.ToList());
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // On a null result, the first child the XAML placed in reloadGrid
                                // is removed and the whole grid is hidden; the exception path does
                                // the same.
                                reloadGrid?.Children?.RemoveAt(0);
                                reloadGrid.IsVisible = false;
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteLine($"ReloadPage ReloadPage() GetProductVoucher ===> {ex.Message}\n{ex.StackTrace}", true);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            reloadGrid?.Children?.RemoveAt(0);
                            reloadGrid.IsVisible = false;
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ReloadPage ReloadPage() ===> {ex.Message}\n{ex.StackTrace}",true);
            }

            TapGestureRecognizer clearPhoneNumberTapGestureRecognizer = new TapGestureRecognizer();
            // Clearing also restores the localized placeholder, so the empty entry still shows its
            // hint.
            clearPhoneNumberTapGestureRecognizer.Tapped += (s, e) =>
            {
                PhoneNumberEntry.Text = string.Empty;
                PhoneNumberEntry.Placeholder = TextResources.PhoneNumber;
            };
            ClearPhoneNumberEntryButton.GestureRecognizers.Add(clearPhoneNumberTapGestureRecognizer);
        }

        /// <summary>
        /// The page view is tracked first, then AccountService.TransferPulsaInfo is awaited; its
        /// result is not used here.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            GoogleAnalyticService.TrackPage(this);

            await AccountService.TransferPulsaInfo();
        }

        /// <summary>
        /// To do Reload request
        /// </summary>
        async Task Reload()
        {
            try
            {
                // An empty phone or voucher entry ends the request silently, without a dialog.
                if (StringHelpers.IsEmpty(PhoneNumberEntry.Text))
                    return;

                if (StringHelpers.IsEmpty(VoucherEntry.Text))
                    return;

                // The voucher must be exactly 12 characters. Shorter input gets a dialog; longer
                // input is normally prevented by VoucherEntry_TextChanged.
                if (VoucherEntry.Text.Length != 12)
                {
                    await ViewHelpers.ShowDialog(this, TextResources.ReloadVoucher16Digits);
                    return;
                }

                // The tracked label is the identity's number, not the number typed into the entry.
                GoogleAnalyticService.TrackEvent(this, "User", "Reload voucher", App.Identity.Msisdn);

                // The button stays disabled while the loading indicator is shown and the request
                // is pending.
                ReloadButton.IsEnabled = false;
                await ViewHelpers.LoadingStartAsync(this, TextResources.PleaseWait);

                // Only the voucher text is sent; the phone entry is checked for non-emptiness but
                // not passed.
                AuthResponse? result = await AccountService.Reload(VoucherEntry.Text);

                await ViewHelpers.LoadingFinishAsync(this);
                ReloadButton.IsEnabled = true;

                // A null result is treated as a connection problem, while a false Status shows the
                // message returned by the server.
                if (result != null)
                {
                    if (result.Status)
                    {
                        // The page is popped only after the user dismisses the success dialog; a
                        // navigation failure is logged instead of thrown.
                        await ViewHelpers.ShowDialog(this, TextResources.YourRequestIsBeingProcessed, async () =>
                        {
                            try
                            {
                                await Navigation.PopAsync();
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteLine($"ReloadPage OnAppearing() Navigation ===> {ex.Message}\n{ex.StackTrace}", true);
                            }
                        });
                    }
                    else
                    {
                        await ViewHelpers.ShowDialog(this, result.Message);
                    }
                }
                else
                {
                    await ViewHelpers.ShowDialog(this, TextResources.Message_ConnectionProblem);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ReloadPage ReloadPage() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        private void VoucherEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // entryLine is the voucher entry's underline: theme colour while focused, dark colour
            // otherwise. entryLine1 does the same for the phone entry.
            entryLine.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }

        private void VoucherEntry_Focused(object sender, FocusEventArgs e)
        {
            entryLine.BackgroundColor = Constant.COLOR_THEME;
        }

        private void PhoneNumberEntry_Unfocused(object sender, FocusEventArgs e)
        {
            entryLine1.BackgroundColor = Constant.COLOR_TEXT_DARK;
        }

        private void PhoneNumberEntry_Focused(object sender, FocusEventArgs e)
        {
            entryLine1.BackgroundColor = Constant.COLOR_THEME;
        }

        /// <summary>
        /// Initialize reload payment product
        /// </summary>
        /// <param name="productViewModel">product ProductViewModel</param>
        public void InitializeReloadPayment(List<ProductViewModel> productViewModel)
        {
            // Builds a header label in row 0, spanning both columns, with product frames below it,
            // two per row; any failure is logged and leaves the grid partly built.
            try
            {
                var labelTransferPulse = new Label()
                {
                    Text = TextResources.SelectAndBuyZenvezaPulse,
                    TextColor = Color.FromHex("#39ACAA"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(-15, 0, -15, 0),
                };

                // Tapping the header opens the payment web view with a fixed amount argument and
                // the current phone entry text; the push is not awaited.
                TapGestureRecognizer tapHistorySubDetail = new TapGestureRecognizer();
                tapHistorySubDetail.Tapped += (s, e) =>
                {
                    if (responseHTML != null)
                    {
                        Navigation.PushAsync(new BelreNo.NapasWebView.Page_NapasWebView(8000, PhoneNumberEntry.Text, "E_TOPUP"));
                    }
                };
                labelTransferPulse.GestureRecognizers.Add(tapHistorySubDetail);

                // Rows round up for an odd count, for example 5 products: 5 / 2 = 2, remainder 1,
                // so 3 product rows.
                int row = productViewModel.Count / 2;

                if (productViewModel.Count % 2 == 1)
                    row++;

                // Removes the first child the XAML placed in the grid, as in the failure path,
                // before the grid is rebuilt.
                reloadGrid.Children.RemoveAt(0);
                reloadGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                reloadGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                //add row for header and body
                reloadGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                for (int r = 0; r < row; r++)
                {
                    reloadGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                }
                // Incremented so the placement loop's bound covers the header offset: with 5
                // products row becomes 4 and the loop fills rows 1 to 3.
                row++;

                reloadGrid.Children.Add(labelTransferPulse, 0, 0);
                Grid.SetColumnSpan(labelTransferPulse, 2);

                var listFrameProduct = new List<Frame>();
                foreach (var item in productViewModel)
                {
                    // The outer frame's theme background and padding of 1 show as a thin border
                    // around the inner frame holding the truncated product name.
                    listFrameProduct.Add(new Frame
                    {
                        BackgroundColor = Constant.COLOR_THEME,
                        Padding = 1,
                        CornerRadius = 0,
                        HasShadow = false,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Content = new Frame
                        {
                            Content = new Label
                            {
                                Text = item.Product.ProductName,
                                FontSize = 12,
                                VerticalTextAlignment = TextAlignment.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                LineBreakMode = LineBreakMode.TailTruncation
                            },
                            HasShadow = false,
                            CornerRadius = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Padding = new Thickness(10, 3, 10, 3)
                        }
                    });

                    // CommandParameter passes the product's view model to the command, which opens
                    // the web view with that product's price as the amount. Navigation errors are
                    // swallowed.
                    tapGestureList.Add(new TapGestureRecognizer
                    {
                        Command = new Command((obj) =>
                        {
                            if (obj is ProductViewModel)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    try
                                    {
                                        if (responseHTML != null)
                                        {
                                            await Navigation.PushAsync(new BelreNo.NapasWebView.Page_NapasWebView(((ProductViewModel)obj).Price.ToAmount(), PhoneNumberEntry.Text, "E_TOPUP"));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                });
                            }
                        }),
                        CommandParameter = item
                    });
                }

                // x walks the products in row-major order, so product x lands at column x % 2 and
                // row x / 2 + 1. With 5 products, x = 5 fills no cell and is skipped by the bounds
                // check.
                int x = 0;

                for (int r = 1; r < row; r++)
                {
                    for (int c = 0; c < 2; c++)
                    {
                        if (x < listFrameProduct.Count)
                        {
                            listFrameProduct[x].GestureRecognizers.Add(tapGestureList[x]);
                            reloadGrid.Children.Add(listFrameProduct[x], c, r);
                        }
                        x = x + 1;
                    }
                }

            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ReloadPage InitializeReloadPayment() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Detail page for product
        /// </summary>
        public Command DetailCommand
        {
            // A new Command is created on every read. It pushes ProductDetailPage onto the current
            // page of the master-detail root's detail navigation, then starts payment step 1. If
            // the main page is not a MasterDetailPage, the cast yields null, and the resulting
            // exception is swallowed.
            get
            {
                return new Command((obj) =>
                {
                    var productViewModel = obj as ProductViewModel;
                    if (productViewModel != null)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                var menuMasterDetailPage = (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage;
                                await menuMasterDetailPage.CurrentPage.Navigation.PushAsync(new ProductDetailPage(productViewModel));
                                await PaymentMatrixHelper.NavigateToStep(productViewModel.Product, 1);
                            }
                            catch (Exception)
                            {

                            }

                        });
                    }
                });
            }
        }

        /// <summary> 
        /// Re-enable the page after a short delay
        /// </summary>
        void ReenableButton()
        {
            // Posts to the main thread and re-enables the whole page one second later, without
            // blocking the caller.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1000);
                IsEnabled = true;
            });
        }

        /// <summary>
        /// Reload catches its own exceptions, so this line always runs after it returns and
        /// re-enables the button even when Reload returned early or failed.
        /// </summary>
        private async void Reload_Clicked(object sender, EventArgs e)
        {
            ReloadButton.IsEnabled = false;

            await Reload();

            ReloadButton.IsEnabled = true;
        }

        private void VoucherEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Only the last character is dropped, but setting Text raises TextChanged again,
                // so a 14-character paste is trimmed to 13 and then to 12. Unfocusing also resets
                // the underline colour.
                if (VoucherEntry.Text.Length > 12)
                {
                    VoucherEntry.Text = VoucherEntry.Text.Remove(VoucherEntry.Text.Length - 1);
                    VoucherEntry.Unfocus();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ReloadPage VoucherEntry_TextChanged() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        private void PhoneNumberEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Truncates to 16 characters in one step; the TextChanged raised by the assignment
                // then sees length 16 and stops.
                if (PhoneNumberEntry.Text.Length > 16)
                {
                    PhoneNumberEntry.Text = PhoneNumberEntry.Text.Substring(0, 16);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"ReloadPage PhoneNumberEntry_TextChanged() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }
    }
}
