// Stands in for TouchView's TouchColorView (assembly TouchEffect): a content view that runs its Command when tapped,
// through a TapGestureRecognizer bound to that Command.
using System.Windows.Input;
using Xamarin.Forms;

namespace TouchEffect
{
    // SurveySubcategoryView imports this namespace without naming anything from it.
    static class NamespaceKeeper { }
}

namespace TouchEffect.Controls
{
    public class TouchColorView : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchColorView));
        public static readonly BindableProperty RegularColorProperty = BindableProperty.Create(nameof(RegularColor), typeof(Color), typeof(TouchColorView), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((TouchColorView)bindable).BackgroundColor = (Color)newValue);
        public static readonly BindableProperty PressedColorProperty = BindableProperty.Create(nameof(PressedColor), typeof(Color), typeof(TouchColorView), Color.Default);

        public TouchColorView()
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            GestureRecognizers.Add(tap);
        }

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public Color RegularColor { get => (Color)GetValue(RegularColorProperty); set => SetValue(RegularColorProperty, value); }
        public Color PressedColor { get => (Color)GetValue(PressedColorProperty); set => SetValue(PressedColorProperty, value); }
    }
}
