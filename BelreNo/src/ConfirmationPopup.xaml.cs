/*
 * Shows a confirmation popup that is its own binding source: the constructor fills in the title,
 * message and button texts, and the XAML buttons call the CancelAction and OkAction wrappers. Both
 * wrappers check and then set the shared OnProgress flag. The XAML negates that flag to disable
 * both buttons, so only the first tap on either button does anything.
 */
using System;
using BelreNo.Localization;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmationPopup : PopupPage
	{
		#region Variables
		private bool onProgress;
		private string confirmation;
		private string description;
		private string next;
		private string cancel;

		public bool OnProgress
		{
			set
			{
				onProgress = value;
				OnPropertyChanged("OnProgress");
			}
			get { return onProgress; }
		}

		public string Description
		{
			set
			{
				description = value;
				OnPropertyChanged("Description");
			}
			get { return description; }
		}

		public string Confirmation
		{
			set
			{
				confirmation = value;
				OnPropertyChanged("Confirmation");
			}
			get { return confirmation; }
		}

		public string Next
		{
			set
			{
				next = value;
				OnPropertyChanged("Next");
			}
			get { return next; }
		}
		public string Cancel
		{
			set
			{
				cancel = value;
				OnPropertyChanged("Cancel");
			}
			get { return cancel; }
		}
		/// <summary>
		/// Set by the caller; the XAML binds to OkAction rather than this. Confirming never pops
		/// the popup here, so nothing closes it unless this action does.
		/// </summary>
		public Action OKAction { get; set; }

		/// <summary>
		/// Each read returns a new delegate that wraps OK_Clicked.
		/// </summary>
		public Action OkAction
		{
			get { return new Action(OK_Clicked); }
		}

		public Action CancelAction
		{
			get { return new Action(Cancel_Clicked); }
		}
		#endregion

		#region Constructors
		public ConfirmationPopup(string messageDescription)
		{
			InitializeComponent();

			try
			{
				BindingContext = this;
				CloseWhenBackgroundIsClicked = false;
				Description = messageDescription;
				Next = TextResources.Next;
				Cancel = TextResources.Cancel;
				Confirmation = TextResources.lblConfirmation;
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ConfirmationPopup ConfirmationPopup() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		public ConfirmationPopup(string title, string messageDescription, string next, string cancel, Action okAction)
			: this(messageDescription)
		{
			Confirmation = title;
			Next = next;
			Cancel = cancel;
			OKAction = okAction;
		}
		#endregion

		#region Functions
		void Cancel_Clicked()
		{
			try
			{
				if (!OnProgress)
				{
					// The pop is not awaited, so the flag is set straight away.
					Navigation?.PopPopupAsync();
					OnProgress = true;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ConfirmationPopup Cancel_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		void OK_Clicked()
		{
			try
			{
				if (!OnProgress)
				{
					// If the action throws, the flag stays false and confirm remains usable.
					OKAction?.Invoke();
					OnProgress = true;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("ConfirmationPopup OK_Clicked() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// Returns false and closes nothing itself.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return false;
		}
		#endregion

	}
}
