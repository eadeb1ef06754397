/*
 * Backs a Grid menu entry built by InitializeComponent; taps route to one handler that opens the
 * transaction history page.
 */
using System;
using BelreNo.Utils;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionHistoryMenuView : Grid
    {
        public TransactionHistoryMenuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to the title label's Clicked and the waiting-for-payment row's tap; the processed
        /// row has no tap handler.
        /// </summary>
        private void TransactionHistoryTapped(object sender, EventArgs e)
        {
            Utils.NavigationService.Push(new TransactionHistoryPage(), true);
        }
    }
}
