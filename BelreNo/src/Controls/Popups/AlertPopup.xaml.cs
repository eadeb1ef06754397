/*
 * Builds a yes/no confirmation popup. The constructor fills the title, message and captions, then
 * binds the page to itself. Both buttons share AlertCommand, and its parameter "0" or "1" picks
 * the no or yes path. AlertAction always requests close before running the stored action.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AlertPopup : BasePopup
	{
		#region Fields

		string _messagePopup;
		string _titleTextPopup;
		Action _yesAction;
		Action _noAction;
		#endregion
		#region Properties

		public ICommand AlertCommand
		{
		// Each read builds a new Command, but every one wraps the same AlertAction.
		get { return new Command(AlertAction); }
		}

		public string MessageTextPopup 
		{ 
			get { return _messagePopup; }
			set 
			{
				_messagePopup = value; 
				OnPropertyChanged(nameof(MessageTextPopup));
			}
		}

		public string TitleTextPopup
		{ 
			get { return _titleTextPopup; }
			set 
			{
				_titleTextPopup = value; 
				OnPropertyChanged(nameof(TitleTextPopup));
			}
		}

		#endregion

		#region Constructors

		public AlertPopup()
		{
		}

		public AlertPopup(string textBody, 
		                  string textTitle = "", 
		                  string yesButton = "", 
		                  Action yesAction = null,
		                  string notButton = "", 
		                  Action noAction = null)
		{
			InitializeComponent();
			try {
				CloseWhenBackgroundIsClicked = false;

				TitleTextPopup = textTitle;
				// An empty title hides the label, so no blank line sits above the message.
				titleText.IsVisible = !StringHelpers.IsEmpty(textTitle);

				MessageTextPopup = textBody;
				// An empty caption falls back to localized text, replacing the XAML's default.
				YesButton.Text = StringHelpers.IsEmpty(yesButton) ? Localization.TextResources.Yes : yesButton;
				_yesAction = yesAction;
				NoButton.Text = StringHelpers.IsEmpty(notButton) ? Localization.TextResources.No : notButton;
				_noAction = noAction;
				BindingContext = this;
			}
			catch (System.Exception e)
			{
				DebugHelper.WriteLine("AlertPopup AlertPopup() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		#endregion

		#region Methods

		void AlertAction(object obj)
		{
			try {
				// The XAML passes "0" or "1" as strings; a non-string parameter makes the cast
				// throw and is logged.
				string message = (string)obj;
				if (message != null)
				{
					switch (message)
					{
						// Any value other than "0" or "1" matches no case and does nothing.
						case "0":
							
							// Close is requested first, so an action that throws still leaves the
							// popup closing.
							CloseCommand?.Execute(null);
							_noAction?.Invoke();
							break;
						case "1":
							CloseCommand?.Execute(null);							
							_yesAction?.Invoke();
							break;
					}
				}
			}
			catch (System.Exception e)
			{
				DebugHelper.WriteLine("AlertPopup AlertPopup() ===> " + e.Message + "\n" + e.StackTrace, true);
			}
		}

		#endregion
	}
};
