/*
 * Code-behind for the account screen. The constructor binds a MainAccountPageViewModel for the
 * requested tab, calls LoadProfile and picks the starting tab. The header refresh and ReloadPage
 * both remap ViewModel.RedirectTo the same way, then call LoadProfile again. Handler failures are
 * logged through MessageHelper.Console and not rethrown.
 */
using System;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using BelreNo.Pages.BasePages;
using BelreNo.ViewModels.Pages.Accounts;
using FFImageLoading.Forms;
using BelreNo.Utils;
using BelreNo.Controls;
using BelreNo.ViewModels;
using BelreNo.Utils.Helpers;
using BelreNo.Pages.MenuPage;
using BelreNo.Utils.Enums;
using Xamarin.Essentials;
using System.Linq;

namespace BelreNo.Pages.Accounts
{
    public partial class MainAccountPage : NewBasePage
    {
        #region Binddings

        /// <summary>
        /// Null if BindingContext is ever set to another type, so every handler depends on the
        /// constructor's assignment.
        /// </summary>
        MainAccountPageViewModel ViewModel => BindingContext as MainAccountPageViewModel;

        #endregion

        #region Constructor

        public MainAccountPage(RedirectTo tab = RedirectTo.Card) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();

            // Must come before LoadProfile, because ViewModel reads BindingContext back through
            // the cast above.
            BindingContext = new MainAccountPageViewModel(this, tab);
            ViewModel.LoadProfile();

            // Positions follow the XAML ItemsView order: 0 SIM info, 1 package, 2 profile. Card,
            // the default argument, therefore opens position 2.
            switch (tab)
            {
                case RedirectTo.Paket:
                    tabView.SelecteByPosition(1);
                    break;
                case RedirectTo.Card:
                case RedirectTo.Package:
                case RedirectTo.Profile:
                    tabView.SelecteByPosition(2);
                    break;
                default:
                    tabView.SelecteByPosition(0);
                    break;
            }
        }

        #endregion

        #region Events

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                GoogleAnalyticService.TrackPage(this);

                // A missing identity or notification list gives null, which becomes a badge of 0.
                // Unread means IsRead equals the string "0".
                int? countBadge = App.Identity?.Notifications?.Count(x => x.IsRead.Equals("0"));
                BaseNavigation.SetBadge(countBadge.GetValueOrDefault());
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        /// <summary>
        /// Wired to SubMenuClicked, the header refresh icon.
        /// </summary>
        public void RefreshClicked(object sender, EventArgs e)
        {
            try
            {
                // Paket stays Paket. Card, Package or Profile become Profile, and any other value
                // becomes Card.
                if (ViewModel.RedirectTo == RedirectTo.Paket)
                {
                    ViewModel.RedirectTo = RedirectTo.Paket;
                }
                else if (ViewModel.RedirectTo == RedirectTo.Card ||
                    ViewModel.RedirectTo == RedirectTo.Package ||
                    ViewModel.RedirectTo == RedirectTo.Profile)
                {
                    ViewModel.RedirectTo = RedirectTo.Profile;
                }
                else
                {
                    ViewModel.RedirectTo = RedirectTo.Card;
                }

                ViewModel.LoadProfile();
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        /// <summary>
        /// Same remapping and reload as RefreshClicked, without event arguments.
        /// </summary>
        internal void ReloadPage()
        {
            try
            {
                switch (ViewModel.RedirectTo)
                {
                    case RedirectTo.Paket:
                        ViewModel.RedirectTo = RedirectTo.Paket;
                        break;
                    case RedirectTo.Card:
                    case RedirectTo.Package:
                    case RedirectTo.Profile:
                        ViewModel.RedirectTo = RedirectTo.Profile;
                        break;
                    default:
                        ViewModel.RedirectTo = RedirectTo.Card;
                        break;
                }

                ViewModel.LoadProfile();
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }
       
        #endregion
    }
}
