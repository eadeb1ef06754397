/*
 * Each tap handler runs the caller's action and then removes the sheet through CloseCommand, the
 * same command the background tap in the XAML binds to.
 */
using Microsoft.AppCenter.Analytics;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using FFImageLoading.Forms;
using BelreNo.Controls.Bases;
using BelreNo.Utils;

namespace BelreNo.Pages.Account.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationMenuPopup : PopupPage
	{
		/// <summary>
		/// Each read of this property builds a new Command.
		/// </summary>
		public ICommand CloseCommand => new Command(() => Utils.NavigationService.RemovePopup(this));
		private Action readAllAction;
        private Action deleteAllAction;

		public NotificationMenuPopup(Action readAllAction, Action deleteAllAction)
        {
			InitializeComponent();
			this.readAllAction = readAllAction;
			this.deleteAllAction = deleteAllAction;

			// Binding the page to itself is what lets the XAML's background tap find CloseCommand.
			this.BindingContext = this;
        }

        void OnMarkAllReadTapped(object sender, EventArgs e)
        {
			// A null action is skipped, and the sheet still closes.
			readAllAction?.Invoke();
			this.CloseCommand?.Execute(null);
		}

        void OnDeleteAllTapped(object sender, EventArgs e)
        {
			deleteAllAction?.Invoke();
			this.CloseCommand?.Execute(null);
		}
    }
}
