// Stands in for XamEffects: BorderView, TouchEffect.Color and Commands.Tap.
// A view with a Tap command gets one TapGestureRecognizer that carries it, so a tap on the view runs the command.
using System.Windows.Input;
using Xamarin.Forms;

namespace XamEffects
{
    public class BorderView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(BorderView), 0d);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(BorderView), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(BorderView), 0d);

        public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
    }

    // The colour a view flashes when touched.
    public static class TouchEffect
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.CreateAttached("Color", typeof(Color), typeof(TouchEffect), Color.Default);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
    }

    public static class Commands
    {
        public static readonly BindableProperty TapProperty = BindableProperty.CreateAttached("Tap", typeof(ICommand), typeof(Commands), null, propertyChanged: UpdateTap);
        static readonly BindableProperty TapRecognizerProperty = BindableProperty.CreateAttached("TapRecognizer", typeof(TapGestureRecognizer), typeof(Commands), null);

        public static ICommand GetTap(BindableObject view) => (ICommand)view.GetValue(TapProperty);
        public static void SetTap(BindableObject view, ICommand value) => view.SetValue(TapProperty, value);

        static void UpdateTap(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;
            var tap = (TapGestureRecognizer)view.GetValue(TapRecognizerProperty);
            if (tap == null)
            {
                tap = new TapGestureRecognizer();
                view.SetValue(TapRecognizerProperty, tap);
                view.GestureRecognizers.Add(tap);
            }
            tap.Command = (ICommand)newValue;
        }
    }
}
