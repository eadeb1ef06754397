/*
 * Fills a profile card from App.Identity (balance, validity, call plan, subscriber type and
 * segmentation) and wires its taps to top-up, bill summary, transaction, call history and popup
 * screens. The constructor runs InitializeComponent first, because every later step touches
 * controls declared in XAML, then InitProfile, InitButtonColor and InitCommand, and finally sets
 * itself as BindingContext so the XAML can read Details. Which rows show depends on the lowercased
 * subscriber type: "postpaid", "prepaid" or "hybrid". Exceptions in the set-up methods and the tap
 * handlers are caught and logged through DebugHelper.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using BelreNo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage.ProfilePage.ProfileContentView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardInfoContentView : ContentView
    {
        /// <summary>
        /// Balance rows for the detail list, rebuilt by InitProfile; the setter raises no change
        /// notification, so bindings see the list that exists when BindingContext is assigned.
        /// </summary>
        public List<DetailModel> Details { get; set; }

        public CardInfoContentView()
        {
            InitializeComponent();
            InitProfile();
            InitButtonColor();
            InitCommand();

            // Assigned last so that bindings are evaluated only after InitProfile has filled
            // Details and the controls.
            BindingContext = this;
        }

        /// <summary>
        /// Reads App.Identity and its Profile, filling values and toggling visibility; everything
        /// runs inside one try, so a throw partway leaves the rows set so far and skips the rest.
        /// </summary>
        public void InitProfile()
        {
            GoogleAnalyticService.TrackEvent(this, "User", "Profile", "Reload Profile");
            try
            {
                if (App.Identity != null)
                {
                    MainBalanceMenu.Value = App.Identity.Profile?.Balance;
                    ValidityMenu.Value = App.Identity.Profile?.Validity;
                    simName.Value = App.Identity.Profile?.CallPlan;
                    // Subscriber types other than the three cases leave SimTypeMenu.Value
                    // unchanged, and the visibility check further down then decides whether the
                    // row shows.
                    switch (StringHelpers.CheckNullOrNot(App.Identity?.SubscriberType).ToLower())
                    {
                        case "postpaid":
                            {
                                SimTypeMenu.Value = TextResources.Postpaid;
                                break;
                            }
                        case "prepaid":
                            {
                                SimTypeMenu.Value = TextResources.Prepaid;
                                // Prepaid hides OutBalance; the postpaid branch further down makes
                                // it visible again.
                                OutBalance.IsVisible = false;

                                break;
                            }
                        case "hybrid":
                            {
                                SimTypeMenu.Value = "Hybrid";
                                break;
                            }
                    }

                    // The category row is shown only when a segmentation exists and its title is
                    // not the placeholder "-".
                    if (App.Identity.Profile?.Segmentation != null && !App.Identity.Profile.Segmentation.Title.Equals("-"))
                    {
                        SubscriberCategoryMenu.IsVisible = true;
                        SubscriberCategoryMenu.Value = App.Identity.Profile?.Segmentation?.Title;
                    }




                }
                // Check null api
                if(App.Identity?.Profile!=null)
                {
                    // Missing balances default to "0" on the shared profile object; this runs
                    // after MainBalanceMenu.Value was assigned, so it affects Details and later
                    // readers of the profile.
                    if (App.Identity.Profile.BalanceOnAndOffNet == null)
                    {
                        App.Identity.Profile.BalanceOnAndOffNet = "0";
                    }
                    if (App.Identity.Profile.Balance == null)
                    {
                        App.Identity.Profile.Balance = "0";
                    }
                }
                Details = new List<DetailModel>{
                    new DetailModel(TextResources.MainBalance1, App.Identity?.Profile?.Balance),
                    new DetailModel(TextResources.promotionalbalancetext,App.Identity?.Profile?.BalanceOnAndOffNet),
                };
                // Prepaid keeps only the main balance row, and the count and title checks make
                // sure only the promotional entry is removed. Example: prepaid with Balance "10"
                // and promo "5" leaves one row, ("main balance", "10").
                if (App.Identity?.SubscriberType?.ToLower() == "prepaid" && Details.Count == 2&&Details[1].DetailTitle== TextResources.promotionalbalancetext)
                {
                    Details.RemoveAt(1);
                }

                // Visibility by type: postpaid hides main balance and shows credit and bill info;
                // prepaid shows main balance and hides the other two; hybrid or a null type shows
                // all three, because a null type is unequal to both strings.
                MainBalanceMenu.IsVisible = App.Identity?.SubscriberType?.ToLower() != "postpaid";
                RemainingCreditMenu.IsVisible = App.Identity?.SubscriberType?.ToLower() != "prepaid";
                BillInfoMenu.IsVisible = App.Identity?.SubscriberType?.ToLower() != "prepaid";
                // Hidden when the label value counts as empty to StringHelpers.IsLabelEmpty; the
                // postpaid branch later hides ValidityMenu regardless.
                SimTypeMenu.IsVisible = !StringHelpers.IsLabelEmpty(SimTypeMenu.Value);
                ValidityMenu.IsVisible = !StringHelpers.IsLabelEmpty(ValidityMenu.Value);
                // Hybrid lines relabel the credit row, mark it as a link and show
                // CreditLimitHybrid in place of CreditLimit.
                if (App.Identity?.SubscriberType?.ToLower() == "hybrid")
                {
                    RemainingCreditMenu.Title = TextResources.RemainingCreditHybrid;
                    RemainingCreditMenu.HasLink = true;
                    RemainingCreditMenu.Value = App.Identity.Profile?.CreditLimitHybrid;
                    // Any recognizers on the credit row are removed here, while the new tap
                    // handler is attached to BillInfoMenu, not to this row.
                    RemainingCreditMenu.GestureRecognizers.Clear();
                    TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += (s, e) =>
                    {
                        try
                        {
                            // Navigates with this view's own Navigation, unlike the top-up
                            // buttons, which go through the root MasterDetailPage.
                            Navigation.PushAsync(new HybridBillSummaryPage());

                        }
                        catch (Exception ex)
                        {

                        }
                    };
                    BillInfoMenu.GestureRecognizers.Add(gestureRecognizer);
                }
                else if (App.Identity?.SubscriberType?.ToLower() == "postpaid")
                {
                    // Postpaid shows the due date and the unbilled amount in OutBalance, and hides
                    // validity.
                    PaymentDueDateMenu.IsVisible = true;
                    PaymentDueDateMenu.Value = App.Identity?.Profile?.DueDate;
                    OutBalance.IsVisible = true;
                    OutBalance.Value = App.Identity?.Profile?.unbilledAmount;
                    ValidityMenu.IsVisible = false;
                    RemainingCreditMenu.Title = TextResources.RemainingCredit;
                    RemainingCreditMenu.Value = App.Identity.Profile?.CreditLimit;
                    RemainingCreditMenu.GestureRecognizers.Clear();
                    TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                    gestureRecognizer.Tapped += (s, e) =>
                    {
                        try
                        {
                            Navigation.PushAsync(new BillSummaryPage());
                        }
                        catch (Exception ex)
                        {

                        }
                    };
                    // Tapping bill info for postpaid opens BillSummaryPage, where the hybrid
                    // branch opens HybridBillSummaryPage.
                    BillInfoMenu.GestureRecognizers.Add(gestureRecognizer);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine($"CardInfoContentView InitProfile() ===> {ex.Message}\n{ex.StackTrace}", true);
            }
        }

        /// <summary>
        /// Both action buttons use white text and a DeepPink border; main balance also has a
        /// DeepPink background, and remaining credit a fixed hex background.
        /// </summary>
        public void InitButtonColor()
        {
            MainBalanceMenu.ActionButtonBackground = Color.DeepPink;
            MainBalanceMenu.ActionButtonBorder = Color.DeepPink;
            MainBalanceMenu.ActionButtonTextColor = Color.White;
            RemainingCreditMenu.ActionButtonBackground = Color.FromHex("#ff6400");
            RemainingCreditMenu.ActionButtonBorder = Color.DeepPink;
            RemainingCreditMenu.ActionButtonTextColor = Color.White;
        }

        /// <summary>
        /// Attaches tap and command handlers to the card's rows; each handler has its own try, so a
        /// failing tap is logged without affecting the others.
        /// </summary>
        public void InitCommand()
        {
            try
            {
                TapGestureRecognizer gestureRecognizer = new TapGestureRecognizer();
                gestureRecognizer.Tapped += (s, e) =>
                    {
                        try
                        {
                            // BalanceDetail's visibility acts as the open/closed state: each tap
                            // flips it, together with the divider and the dropdown of the main
                            // balance menu.
                            if (!BalanceDetail.IsVisible)
                            {
                                BalanceDetail.IsVisible = true;
                                DetailDivider.IsVisible = true;
                                MainBalanceMenu.OpenDropDown();
                            }
                            else
                            {
                                BalanceDetail.IsVisible = false;
                                DetailDivider.IsVisible = false;
                                MainBalanceMenu.CloseDropDown();
                            }
                        }
                        catch(Exception ex)
                        {
                            DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                        

                    };
                MainBalanceMenu.GestureRecognizers.Add(gestureRecognizer);
                // Pushes the top-up screen onto the NavigationPage held as Detail of the root
                // MasterDetailPage; if the root is of another type, the as casts yield null, and
                // the resulting exception is logged.
                MainBalanceMenu.ActionButtonCommand = new Command(() =>
                    {
                        try
                        {
                            (((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage)).Navigation.PushAsync(new ZENLARIX_View.TopupSelection_View());
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                    });
                // Opens a popup with the segmentation description and title through the
                // Rg.Plugins.Popup extension on App.Root's navigation; a missing segmentation
                // throws inside the try and is logged.
                SubscriberCategoryMenu.TapCommand = new Command(() =>
                    {
                        try
                        {
                            App.Root.Navigation.PushPopupAsync(new ImagePopUpWithMessage(App.Identity.Profile.Segmentation.Description, App.Identity.Profile.Segmentation.Title));
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                    });
                // Same top-up navigation as the main balance button, so both buttons lead to one
                // screen.
                RemainingCreditMenu.ActionButtonCommand = new Command(() =>
                    {
                        try
                        {
                            (((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage)).Navigation.PushAsync(new ZENLARIX_View.TopupSelection_View());
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true);
                        }
                    });
                // Last five transactions and call/SMS history push their pages through this view's
                // Navigation, each guarded by its own try.
                last5Transaction.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { try { Navigation.PushAsync(new Last5TransactionPage()); } catch (Exception ex) { DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true); } }) });
                CallAndSMSHistory.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() => { try { Navigation.PushAsync(new VNM_View.Page_CallandSMShistory()); } catch (Exception ex) { DebugHelper.WriteLine($"CardInfoContentView InitCommand() ===> {ex.Message}\n{ex.StackTrace}", true); } }) });
            }
            catch(Exception ex)
            {
                // Failures while attaching handlers go to DebugHelper.ShowConsole, not to the
                // WriteLine logging the handlers use.
                DebugHelper.ShowConsole(ex);
            }
        }

        /// <summary>
        /// One title/value row of the balance detail list, with change notification so that later
        /// edits to a row update bound labels.
        /// </summary>
        public class DetailModel : INotifyPropertyChanged
        {
            private string detailTitle;
            private string detailValue;

            public string DetailValue
            {
                get { return detailValue; }
                set
                {
                    detailValue = value;
                    // CallerMemberName fills in "DetailValue", so no property name string is
                    // passed by hand.
                    OnPropertyChanged();
                }
            }
            public string DetailTitle
            {
                get
                {
                    return detailTitle;
                }
                set
                {
                    detailTitle = value;
                    OnPropertyChanged();
                }
            }

            /// <summary>
            /// The setters also raise PropertyChanged, but no handler is attached during
            /// construction.
            /// </summary>
            public DetailModel(string title, string value)
            {
                DetailTitle = title;
                DetailValue = value;
            }

            /// <summary>
            /// Leaves both title and value null until set.
            /// </summary>
            public DetailModel()
            {

            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // The null-conditional call skips raising when nothing has subscribed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
