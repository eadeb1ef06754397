/*
 * Label that can be tapped: a tap raises Clicked and runs Command with CommandParameter. The tap
 * recognizer is added only once something listens (a Clicked handler or a Command), so plain text
 * labels stay untappable. The Android renderer reports the drawn line count through SetLineCount.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseLabel : Label
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BaseLabel), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BaseLabel)bindable).AddTapGesture());

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BaseLabel), null);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        EventHandler clicked;
        public event EventHandler Clicked
        {
            add { clicked += value; AddTapGesture(); }
            remove { clicked -= value; }
        }

        public int LineCount { get; private set; }

        public void SetLineCount(int lineCount)
        {
            LineCount = lineCount;
        }

        TapGestureRecognizer tapGesture;

        void AddTapGesture()
        {
            if (tapGesture != null) return;
            tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                clicked?.Invoke(this, EventArgs.Empty);
                if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
            };
            GestureRecognizers.Add(tapGesture);
        }
    }
}
