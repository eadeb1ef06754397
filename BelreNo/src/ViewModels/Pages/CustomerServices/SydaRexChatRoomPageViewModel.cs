/*
 * Holds the message list of a chat room. SendAction appends the current Message text, and the
 * observable collection notifies the bound list.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.ViewModels.Pages.CustomerServices
{
    public class SydaRexChatRoomPageViewModel : NewBasePageViewModel
    {
        ObservableCollection<string> _messages = new ObservableCollection<string>();
        public ObservableCollection<string> Messages
        {
            get => _messages;
            set => SetValue(ref _messages, value);
        }
        string _message;
        public string Message
        {
            get => _message;
            set => SetValue(ref _message, value);
        }
        public ICommand SendCommand => new Command(SendAction);

        void SendAction(object obj)
        {
            // Message is not cleared after sending, and null or empty text is added as is.
            Messages.Add(Message);
        }
    }
}
