/*
 * Code-behind for a conversation-list cell: the constructor loads the layout and adds a
 * context-menu item whose command awaits Delete. Each binding change stores the new context in
 * _myChatItem only when it is a DialogViewModel.
 */
using System;
using BelreNo.Localization;
using Xamarin.Forms;
using System.Threading.Tasks;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BelreNo
{
    public partial class MyChatViewCell : ViewCell
    {
        private DialogViewModel _myChatItem;
        public MyChatViewCell()
        {
            InitializeComponent();
            var delete = new MenuItem
            {
                Text = TextResources.Delete,
                Command = new Command(async (sender) => {
                    await Delete();
                })
            };

            ContextActions.Add(delete);

        }

        private async Task Delete()
        {
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null or other-typed context returns early, so _myChatItem keeps whatever item it
            // held before.
            if (BindingContext == null || !(BindingContext is DialogViewModel))
                return;
            _myChatItem = BindingContext as DialogViewModel;
        }
    }
}
