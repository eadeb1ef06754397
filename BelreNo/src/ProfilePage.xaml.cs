/*
 * Shows the signed-in subscriber's profile as a set of menu rows (number, balance, validity, due
 * date, packages, email, credit, points) and opens a detail page when certain rows are tapped. The
 * constructor hides the navigation bar, binds the page to itself and attaches the tap commands and
 * the side-menu refresh command. OnAppearing and that refresh command both run InitProfile.
 * InitProfile fetches the profile into App.Identity, copies its fields into the rows, and shows or
 * hides rows by content and subscriber type. It then fetches points into selvirioVal, which the
 * points row's tap needs before it can open its page.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo
{


    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        /// <summary>
        /// Set only by the points fetch in InitProfile; while it is null, tapping the points row
        /// does nothing.
        /// </summary>
        SelvirioResponse selvirioVal;
        /// <summary>
        /// Read by the next InitProfile to set PackageMenu.ShowPKG and then reset to false there,
        /// so a true value affects only one load; raises PropertyChanged so bindings on this page
        /// see each change.
        /// </summary>
        public bool IsFromRevamp
        {
            get { return isFromRevamp; }
            set
            {
                isFromRevamp = value;
                OnPropertyChanged(nameof(IsFromRevamp));
            }
        }

        bool isFromRevamp;


        public ProfilePage()
        {
            InitializeComponent();

            try
            {

                NavigationPage.SetHasNavigationBar(this, false);

                activityLayout.SideMenuHeader.IsVisible = true;

                // The page is its own binding context, so XAML bindings resolve against properties
                // such as IsFromRevamp.
                BindingContext = this;

                activityLayout.BackgroundColor = Color.White;
                activityLayout.SetLoadingMessage(Localization.TextResources.GettingYourProfile);

                SelviRioMenu.IsVisible = true;

                // The manual refresh reloads with the default isOnAppearing of false.
                activityLayout.SideMenuHeader.RefreshCommand = new Command(async () =>
                {
                    await InitProfile();
                });

                RemainingCreditMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            // Each tap handler skips navigation when the detail page is already of
                            // the target type, so repeated taps don't stack duplicates; each
                            // handler catches and logs its own exceptions.
                            if (!(App.Root.RootDetail.CurrentPage is BillPage))
                            {
                                await Navigation.PushAsync(new BillPage());
                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("RemainingCredit==>> " + sz.Message); }
                    })
                });

                BalanceMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            // This push goes through the MasterDetailPage's Detail navigation
                            // stack rather than this page's Navigation, and it is not awaited, so
                            // only exceptions raised before the push returns reach the catch.
                            if (!(App.Root.RootDetail.CurrentPage is ReloadPage))
                            {
                                ((Application.Current.MainPage as MasterDetailPage).Detail as NavigationPage).Navigation.PushAsync(new BelreNo.ZENLARIX_View.TopupSelection_View());


                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("BalanceMenu==>> " + sz.Message); }
                    })
                });

                EmailMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            if (!(App.Root.RootDetail.CurrentPage is EmailPage))
                            {
                                await Navigation.PushAsync(new EmailPage());
                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("EmailMenu==>> " + sz.Message); }
                    })
                });

                BillMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            // The subscriber type is lowercased, so "Hybrid" and "HYBRID" both
                            // choose the hybrid summary; a null SubscriberType throws here and is
                            // logged by the catch.
                            if (App.Identity.SubscriberType.ToLower() != "hybrid")
                            {
                                if (!(App.Root.RootDetail.CurrentPage is BillSummaryPage))
                                {
                                    await Navigation.PushAsync(new BillSummaryPage());
                                }
                            }
                            else
                            {
                                if (!(App.Root.RootDetail.CurrentPage is HybridBillSummaryPage))
                                {
                                    await Navigation.PushAsync(new HybridBillSummaryPage());
                                }
                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("BellMenu==>> " + sz.Message); }
                    })
                });

                SelviRioMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            // Needs a completed points fetch, because SelviRioPage is built from
                            // selvirioVal.
                            if (!(App.Root.RootDetail.CurrentPage is SelviRioPage) && selvirioVal != null)
                            {
                                await Navigation.PushAsync(new SelviRioPage(selvirioVal));
                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("SelviRioMenu==>> " + sz.Message); }
                    })
                });

                YourTransactionMenu.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            if (!(App.Root.RootDetail.CurrentPage is YourTransactionPage))
                            {
                                await Navigation.PushAsync(new YourTransactionPage());
                            }
                        }
                        catch (System.Exception sz) { DebugHelper.WriteLine("YourTransactionMenu==>> " + sz.Message); }
                    })
                });


            }
            catch (Exception ex)
            {
                // All wiring shares this one try, so an exception part way through leaves the
                // later rows without tap handlers.
                DebugHelper.WriteLine("ProfilePage ProfilePage() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }


        /// <summary>
        /// async void, so exceptions cannot reach the caller; the catch below logs them instead.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The badge counts notifications whose IsRead is 0, and falls back to 0 when Identity
            // or its list is null.
            try
            {
                //UNREAD NOTIFICATION COUNT
                activityLayout.Nav.UpdateBadge("BAR", App.Identity?.Notifications?.Count(x => x.IsRead == 0) ?? 0);
                GoogleAnalyticService.TrackPage(this);

                //GET DATA
                await InitProfile(true);
            }
            catch (System.Exception sz) { DebugHelper.WriteLine("ProfilePage OnAppearing() ===> " + sz.Message + "\n" + sz.StackTrace); }
        }

        async Task InitProfile(bool isOnAppearing = false)
        {
            GoogleAnalyticService.TrackEvent(this, "User", "Profile", "Reload Profile");

            activityLayout.LoadingStart();
            // The refresh control stays hidden during the load, which keeps a second refresh from
            // starting on top of this one.
            activityLayout.SideMenuHeader.RefreshVisibility = false;

            try
            {
                // The fetched profile is handed to App.Identity.Update, and every row below reads
                // from App.Identity rather than from the response.
                await TaskHelper.OnSuccess(AccountService.GetProfile(), profile => App.Identity.Update(profile, true));
                if (App.Identity != null)
                {
                    ZenvezaNumberMenu.Value = App.Identity?.Msisdn;
                    BalanceMenu.Value = App.Identity.Profile?.Balance;
                    ValidityMenu.Value = App.Identity.Profile?.Validity;
                    DueDateMenu.Value = App.Identity.Profile?.DueDate;
                    PackageMenu.Value = App.Identity.Profile?.PackageList;
                    // The package row's ShowPKG copies the flag before it is cleared, e.g. true
                    // once after it is set, then false on the next refresh.
                    PackageMenu.ShowPKG = IsFromRevamp;
                    IsFromRevamp = false;
                    EmailMenu.Value = App.Identity.Profile?.Email;
                    RemainingCreditMenu.Value = App.Identity.Profile?.CreditLimit;
                    SelviRioMenu.Value = App.Identity.Profile?.SelviRio;

                    // This match is case-sensitive, unlike the lowercase checks below, so the
                    // title uses the hybrid text only for exactly "Hybrid".
                    if (App.Identity?.SubscriberType == "Hybrid")
                    {
                        RemainingCreditMenu.Title = Localization.TextResources.RemainingCreditHybrid;
                    }
                    else
                    {
                        RemainingCreditMenu.Title = Localization.TextResources.RemainingCredit;
                    }

                }

                // Enable / Disable Fields based on content
                BalanceMenu.IsVisible = !BalanceMenu.Value.IsLabelEmpty();
                // Rows whose text is empty are hidden, so a profile without a due date shows no
                // due-date row.
                ValidityMenu.IsVisible = !ValidityMenu.Value.IsLabelEmpty();
                DueDateMenu.IsVisible = !DueDateMenu.Value.IsLabelEmpty();
                // A null package list gives a null comparison, which is false, so the row is
                // hidden.
                PackageMenu.IsVisible = PackageMenu.Value?.Count > 0;
                EmailMenu.IsVisible = !EmailMenu.Value.IsLabelEmpty() && App.Identity.SubscriberType?.ToLower() != "prepaid";
                // Prepaid subscribers see neither the bill nor the credit row; a null
                // SubscriberType is not equal to "prepaid", so both rows stay visible.
                BillMenu.IsVisible = App.Identity.SubscriberType?.ToLower() != "prepaid";
                RemainingCreditMenu.IsVisible = App.Identity.SubscriberType?.ToLower() != "prepaid";

                // For hybrid subscribers the credit row shows CreditLimitHybrid and is disabled.
                // Its tap recognizers are cleared, and since the constructor adds them only once,
                // the row stays untappable for the life of the page. The email row shows
                // EmailHybrid and is forced visible even when that value is empty.
                if (App.Identity?.SubscriberType?.ToLower() == "hybrid")
                {
                    RemainingCreditMenu.Value = App.Identity.Profile?.CreditLimitHybrid;
                    RemainingCreditMenu.IsEnabled = false;
                    RemainingCreditMenu.HasLink = false;
                    RemainingCreditMenu.GestureRecognizers.Clear();
                    EmailMenu.Value = App.Identity.Profile?.EmailHybrid;
                    EmailMenu.IsVisible = true;
                }


                // Points are fetched after the profile. An empty StotalPoin displays as "0
                // points", while "120" displays as "120 points".
                await TaskHelper.OnSuccess(AccountService.GetPoin(), objselviRio =>
                {
                    selvirioVal = objselviRio;
                    SelviRioMenu.Value = (selvirioVal.StotalPoin.IsEmpty() ? "0" : selvirioVal.StotalPoin) + " points";
                });

                activityLayout.LoadingFinish();
                // The refresh control reappears 600 ms after loading ends, not at the same moment.
                await Task.Delay(600);
                activityLayout.SideMenuHeader.RefreshVisibility = true;
            }
            catch (Exception ex)
            {
                // On failure the loader is stopped and refresh is shown again, so the user can
                // retry instead of facing a stuck spinner.
                activityLayout.LoadingFinish();
                activityLayout.SideMenuHeader.RefreshVisibility = true;
                DebugHelper.WriteLine("ProfilePage InitProfile() ===> " + ex.Message + "\n" + ex.StackTrace);
            }
        }


    }
}
