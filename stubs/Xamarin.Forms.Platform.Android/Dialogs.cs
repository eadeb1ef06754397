// Part of the Forms Android platform stand-in: the dialogs that Forms' DisplayAlert, DisplayActionSheet and
// DisplayPromptAsync ask the platform for. Each one is a small page (title, message, an entry for a prompt, its buttons)
// kept in Dialogs.Open, top last, until a button answers it; the back button cancels it, as an Android dialog does.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Dialogs
    {
        static readonly List<Page> open = new List<Page>();
        static bool subscribed;

        public static IReadOnlyList<Page> Open
        {
            get { lock (open) return open.ToArray(); }
        }

        internal static void Subscribe()
        {
            if (subscribed)
                return;
            subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(open, Page.AlertSignalName, (sender, alert) =>
                Show("Alert", alert.Title, alert.Message, null, () => alert.SetResult(false),
                    Answer(alert.Accept, _ => alert.SetResult(true)), Answer(alert.Cancel, _ => alert.SetResult(false))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(open, Page.ActionSheetSignalName, (sender, sheet) =>
                Show("ActionSheet", sheet.Title, null, null, () => sheet.SetResult(sheet.Cancel),
                    (sheet.Buttons ?? Enumerable.Empty<string>()).Select(b => Answer(b, _ => sheet.SetResult(b)))
                        .Append(Answer(sheet.Destruction, _ => sheet.SetResult(sheet.Destruction)))
                        .Append(Answer(sheet.Cancel, _ => sheet.SetResult(sheet.Cancel))).ToArray()));
            MessagingCenter.Subscribe<Page, PromptArguments>(open, Page.PromptSignalName, (sender, prompt) =>
            {
                var entry = new Entry { Placeholder = prompt.Placeholder, Text = prompt.InitialValue, Keyboard = prompt.Keyboard };
                if (prompt.MaxLength >= 0)
                    entry.MaxLength = prompt.MaxLength;
                Show("Prompt", prompt.Title, prompt.Message, entry, () => prompt.SetResult(null),
                    Answer(prompt.Accept, _ => prompt.SetResult(entry.Text)), Answer(prompt.Cancel, _ => prompt.SetResult(null)));
            });
        }

        static Tuple<string, Action<Page>> Answer(string text, Action<Page> answer)
        {
            return string.IsNullOrEmpty(text) ? null : Tuple.Create(text, answer);
        }

        static void Show(string kind, string title, string message, View entry, Action cancel, params Tuple<string, Action<Page>>[] answers)
        {
            var content = new StackLayout();
            if (!string.IsNullOrEmpty(title))
                content.Children.Add(new Label { Text = title });
            if (!string.IsNullOrEmpty(message))
                content.Children.Add(new Label { Text = message });
            if (entry != null)
                content.Children.Add(entry);
            var dialog = new DialogPage(cancel) { Title = kind, Content = content };
            foreach (var answer in answers.Where(a => a != null))
            {
                var button = new Button { Text = answer.Item1 };
                button.Clicked += (s, e) =>
                {
                    if (Close(dialog))
                        answer.Item2(dialog);
                };
                content.Children.Add(button);
            }
            lock (open)
                open.Add(dialog);
        }

        static bool Close(Page dialog)
        {
            lock (open)
                return open.Remove(dialog);
        }

        class DialogPage : ContentPage
        {
            readonly Action cancel;

            public DialogPage(Action cancel)
            {
                this.cancel = cancel;
            }

            protected override bool OnBackButtonPressed()
            {
                if (Close(this))
                    cancel();
                return true;
            }
        }
    }
}
