/*
 * Runs a live chat session through IPCCProvider. The constructor opens the session with Connect.
 * While the page is visible, a four-second timer polls for agent messages, and the tap handler
 * sends what the user typed. Four pieces of state tie this together. IsInit gates polling,
 * _messageServiceIsRunning decides whether the timer repeats, isTerminate stops failure handling
 * from running twice, and IPCCProvider.Expired is a five-minute idle deadline pushed forward by
 * traffic. An expired deadline or a failed receive leads to Disconnect and the survey page.
 */
using System;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls.Popups;
using BelreNo.Localization;
using System.Linq;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Collections.Generic;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using System.Threading.Tasks;
using ZXing.Mobile;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SydaRexChatPage : ContentPage
	{
		/// <summary>
		/// Returned from the timer callback, so setting it false stops polling after the current
		/// tick.
		/// </summary>
		bool _messageServiceIsRunning;
		/// <summary>
		/// Holds the messages shown in ChatListView; ReceiveMessage also checks it to skip texts
		/// already present.
		/// </summary>
		ObservableRangeCollection<ZenvezaChatViewModel> _chats = new ObservableRangeCollection<ZenvezaChatViewModel>();

		public string Name;
		private string Number = string.Empty;
		public string ServiceType;
		/// <summary>
		/// True only after Connect succeeds; until then, timer ticks do nothing.
		/// </summary>
		public bool IsInit;
		/// <summary>
		/// Set when a failure or busy result is handled, so later ticks don't tear down again; Try
		/// Again resets it.
		/// </summary>
		public bool isTerminate;
		/// <summary>
		/// Each get builds a new delegate. The popup-stack check keeps repeated back taps from
		/// stacking confirmation dialogs. Choosing Yes clears IsInit to stop polling, then
		/// disconnects without awaiting and opens the survey page.
		/// </summary>
		public Action BackButtonAction
		{
			get
			{
				return new Action(async () =>
				{
					try
					{
						if (!PopupNavigation.PopupStack.Any(c => c is AlertPopup))
						{
							await Navigation.PushPopupAsync(new AlertPopup(TextResources.AreYouSureWantToEndSession, "", TextResources.Yes, new Action(() =>
							{
								IsInit = false;
								IPCCProvider.Disconnect(Name, Number);
								Device.BeginInvokeOnMainThread(async () =>
								{
									try
									{
										string name = Name;
										await Navigation.PushAsync(new SydaRexSurveyPage(name));
									}
									catch (Exception)
									{
									}
								});
							}), TextResources.No, new Action(() =>
							{
							})
							));
						}
					}
					catch (Exception ex)
					{
						DebugHelper.WriteLine("SydaRexChatPage BackButtonAction() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
					}
				}
				);
			}
		}
		public SydaRexChatPage(string name, string serviceType, string number)
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);
				nav.AdditionalBackAction = BackButtonAction;
				Name = name;
				Number = number;
				ServiceType = serviceType;
				// Gives the session an idle deadline before Connect replies; Connect sets it again
				// once it finishes.
				IPCCProvider.Expired = DateTime.Now.AddMinutes(5);
				// The welcome text uses the false flag, like received messages; SendMessage uses
				// true for the user's own messages.
				_chats.Add(new ZenvezaChatViewModel(TextResources.WelcomeTo3Chat, false));

				ChatListView.ItemsSource = _chats;
				// Clears each selection so tapped rows don't stay highlighted.
				ChatListView.ItemSelected += (sender, e) => ChatListView.SelectedItem = null;
				MessageEditor.Keyboard = Keyboard.Chat;
				SendIcon.GestureRecognizers.Add(new TapGestureRecognizer
				{
					Command = new Command(async () =>
						{
							await SendMessage();
						})
				});

				// Connect is async void, so the constructor returns before the session exists and
				// IsInit stays false until it replies.
				Connect();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage SydaRexChatPage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}


		protected override void OnAppearing()
		{
			GoogleAnalyticService.TrackPage(this);
			// Called on every appearance, each time starting a new timer.
			StartService();
			base.OnAppearing();
		}




		protected override void OnDisappearing()
		{
			try
			{
				_messageServiceIsRunning = false;
				IsInit = false;
				IPCCProvider.SESSION_ID = string.Empty;
				// The disconnect runs in the background and is not awaited, so leaving the page
				// doesn't wait for it.
				Task.Factory.StartNew(async () =>
				{
					return await IPCCProvider.Disconnect(Name, Number);
				});
				base.OnDisappearing();
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage OnAppearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		private void StartService()
		{
			try
			{
				_messageServiceIsRunning = true;
				// Example: if the last activity set Expired to 10:05, the first tick after 10:05
				// calls Disconnect. Disconnect clears _messageServiceIsRunning before its first
				// await, so this tick returns false and the timer stops.
				Device.StartTimer(new TimeSpan(0, 0, 4), () =>
				{
					if (IsInit)
					{
						if (IPCCProvider.Expired <= DateTime.Now)
						{
							Disconnect();
							return _messageServiceIsRunning;
						}
						ReceiveMessage();
					}

					return _messageServiceIsRunning;
				});
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage OnDisappearing() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void ReceiveMessage()
		{
			try
			{
				var result = await IPCCProvider.ReceiveMessage(Name, Number);
				if (result == null)
				{
					return;
				}

				if (result.ResultCodeEnum == IPCCResultCode.Success)
				{
					// A reply whose text matches any message already in the list, including one
					// the user sent, is not shown again.
					if (_chats.FirstOrDefault(x => x.Message == result.ReceiveMessage) == null && !StringHelpers.IsEmpty(result.ReceiveMessage))
					{
						//if receive messge == /ctrl:1/ or /ctrl:2/ | keep receing messsage
						if (result.ReceiveMessage == "/ctrl:1/" || result.ReceiveMessage == "/ctrl:2/" || result.ReceiveMessage == "null")
						{
							ReceiveMessage();
						}
						else
						{
							if (result.ReceiveMessage != ""){
								IPCCProvider.Expired = DateTime.Now.AddMinutes(5);
							}

							// HTML entities are decoded before display, and on iOS bullet
							// characters become hyphens.
							var msg = WebUtility.HtmlDecode(result.ReceiveMessage).Trim();

							if (Device.RuntimePlatform == Device.iOS)
							{
								msg = msg.Replace("•", "-");
							}

							_chats.Add(new ZenvezaChatViewModel(msg, false));
							ChatListView.ScrollTo(_chats[_chats.Count - 1], ScrollToPosition.MakeVisible, true);


						}
					}
				}
				else if (result.ResultCodeEnum == IPCCResultCode.Failure)
				{

					// A Failure result disconnects once and shows the expiry dialog, which leads
					// to the survey.
					if (!isTerminate)
					{
						isTerminate = true;
						Disconnect();
					}
				}
				else
				{
					// Any other result code counts as agent busy. Polling stops and the session is
					// disconnected. The popup then offers the leave-message page, or Try Again,
					// which reconnects and starts a fresh timer.
					if (!isTerminate)
					{
						IsInit = false;
						isTerminate = true;
						_messageServiceIsRunning = false;
						await IPCCProvider.Disconnect(Name, Number);
						await Navigation.PushPopupAsync(new AlertPopup(TextResources.AgentIsBusy, "", TextResources.Yes, new Action(async () =>
						{
							await Navigation.PushAsync(new LeaveMessagePage());
						}), TextResources.TryAgain, new Action(() =>
						{
							isTerminate = false;
							Connect();
							StartService();
						})));
					}
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage ReceiveMessage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async Task SendMessage()
		{
			try
			{
				if (StringHelpers.IsEmpty(MessageEditor.Text))
				{
					return;
				}

				string message = MessageEditor.Text;
				MessageEditor.Text = string.Empty;
				MessageEditor.Focus();

				// The message is shown before the server replies, so the user sees it at once.
				var item = new ZenvezaChatViewModel(message, true);
				_chats.Add(item);
				ChatListView.ScrollTo(_chats[_chats.Count - 1], ScrollToPosition.MakeVisible, true);

				var result = await IPCCProvider.SendMessage(message, Name, Number);
				if (result == null)
				{
					return;
				}

				if (result.ResultCodeEnum == IPCCResultCode.Success)
				{
					// A successful send pushes the idle deadline five minutes ahead.
					IPCCProvider.Expired = DateTime.Now.AddMinutes(5);

					// If the server echoes the exact sent text, the agent is treated as busy and
					// the bubble is removed.
					if (message == result.ReceiveMessage)
					{
						await ViewHelpers.ShowDialog(this, TextResources.AgentIsBusy);
						_chats.Remove(item);
					}
				}
				else
				{
					// On a non-success result the bubble stays; the server description is shown
					// only if it is non-empty.
					if (!StringHelpers.IsEmpty(result.ResultDesc))
					{
						await ViewHelpers.ShowDialog(this, result.ResultDesc);
					}
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage SendMessage() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		/// <summary>
		/// On success, stores the session id and sets IsInit so polling begins. A null or failed
		/// result stops the timer, shows the busy dialog and pops the page. Every path that doesn't
		/// throw resets the idle deadline.
		/// </summary>
		async void Connect()
		{
			try
			{
				var result = await IPCCProvider.Connect(Name, Number, ServiceType);
				if (result != null)
				{
					if (result.ResultCodeEnum == IPCCResultCode.Success)
					{
						GoogleAnalyticService.TrackEvent(this, "3Care Chat", "Conversation", result.SessionId);
						DebugHelper.WriteLine("3Care Chat Conversation");
						IPCCProvider.SESSION_ID = result.SessionId;
						IsInit = true;
					}
					else
					{
						_messageServiceIsRunning = false;
						DebugHelper.WriteLine("3Care Chat Failed  Agen busy");
						await ViewHelpers.ShowDialog(this, TextResources.AgentBusy, async () =>
						{
							try
							{
								await Navigation.PopAsync();
							}
							catch (Exception ex)
							{
								DebugHelper.WriteLine("SydaRexChatPage Connect() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true);
							}
						}, false);
					}
				}
				else
				{
					_messageServiceIsRunning = false;
					DebugHelper.WriteLine("3Care Chat Failed Agent busy ");
					await ViewHelpers.ShowDialog(this, TextResources.AgentBusy, async () =>
					{
						try
						{
							await Navigation.PopAsync();
						}
						catch (Exception)
						{
						}
					}, false);
				}

				IPCCProvider.Expired = DateTime.Now.AddMinutes(5);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage Connect() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		async void Disconnect()
		{
			try
			{
				// Both flags are cleared before the first await, so a timer tick that called this
				// returns false.
				IsInit = _messageServiceIsRunning = false;
				await IPCCProvider.Disconnect(Name, Number);
				await ViewHelpers.ShowDialog(this, TextResources.YourSessionHasBeenExpired, async () =>
				{
					string name = Name;
					await Navigation.PushAsync(new SydaRexSurveyPage(name));
				}, false);
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage Disconnect() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}

		void CheckTextLength(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Caps input at 180 characters. For example, a paste that makes the text 200 long
				// is reverted to the previous text. A null argument or null text makes the
				// comparison false, so nothing is changed.
				if (e?.NewTextValue?.Length > 180)
				{
					MessageEditor.Text = e.OldTextValue;
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("SydaRexChatPage CheckTextLength() ===> " + ex.Message + "\n" + ex.StackTrace, true);
			}
		}
	}
}
