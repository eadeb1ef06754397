// Stands in for Xamarin.CommunityToolkit.Effects: TouchEffect, SafeAreaEffect (with SafeArea) and IconTintColorEffect.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    // A view with a touch Command gets one TapGestureRecognizer that carries Command and CommandParameter,
    // so a tap on the view runs the command. HoveredScale and NativeAnimation are looks only.
    public static class TouchEffect
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEffect), null, propertyChanged: UpdateTap);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEffect), null, propertyChanged: UpdateTap);
        public static readonly BindableProperty HoveredScaleProperty = BindableProperty.CreateAttached("HoveredScale", typeof(double), typeof(TouchEffect), 1d);
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEffect), false);
        static readonly BindableProperty TapProperty = BindableProperty.CreateAttached("Tap", typeof(TapGestureRecognizer), typeof(TouchEffect), null);

        public static ICommand GetCommand(BindableObject bindable) => (ICommand)bindable.GetValue(CommandProperty);
        public static void SetCommand(BindableObject bindable, ICommand value) => bindable.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject bindable) => bindable.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject bindable, object value) => bindable.SetValue(CommandParameterProperty, value);
        public static double GetHoveredScale(BindableObject bindable) => (double)bindable.GetValue(HoveredScaleProperty);
        public static void SetHoveredScale(BindableObject bindable, double value) => bindable.SetValue(HoveredScaleProperty, value);
        public static bool GetNativeAnimation(BindableObject bindable) => (bool)bindable.GetValue(NativeAnimationProperty);
        public static void SetNativeAnimation(BindableObject bindable, bool value) => bindable.SetValue(NativeAnimationProperty, value);

        static void UpdateTap(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;
            var tap = (TapGestureRecognizer)view.GetValue(TapProperty);
            if (tap == null)
            {
                tap = new TapGestureRecognizer();
                view.SetValue(TapProperty, tap);
                view.GestureRecognizers.Add(tap);
            }
            tap.Command = GetCommand(view);
            tap.CommandParameter = GetCommandParameter(view);
        }
    }

    [TypeConverter(typeof(SafeAreaTypeConverter))]
    public struct SafeArea
    {
        public SafeArea(bool left, bool top, bool right, bool bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool Left { get; }
        public bool Top { get; }
        public bool Right { get; }
        public bool Bottom { get; }
    }

    // "left,top,right,bottom", e.g. "False,False,False,True".
    public class SafeAreaTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value?.Split(',');
            if (parts?.Length != 4)
                throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(SafeArea)}");
            return new SafeArea(bool.Parse(parts[0].Trim()), bool.Parse(parts[1].Trim()), bool.Parse(parts[2].Trim()), bool.Parse(parts[3].Trim()));
        }
    }

    // The sides a view keeps clear of the phone's notch and bars (the Android status and navigation bars lie outside the app).
    public static class SafeAreaEffect
    {
        public static readonly BindableProperty SafeAreaProperty = BindableProperty.CreateAttached("SafeArea", typeof(SafeArea), typeof(SafeAreaEffect), default(SafeArea));

        public static SafeArea GetSafeArea(BindableObject element) => (SafeArea)element.GetValue(SafeAreaProperty);
        public static void SetSafeArea(BindableObject element, SafeArea value) => element.SetValue(SafeAreaProperty, value);
    }

    public static class IconTintColorEffect
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.CreateAttached("TintColor", typeof(Color), typeof(IconTintColorEffect), default(Color));

        public static Color GetTintColor(BindableObject element) => (Color)element.GetValue(TintColorProperty);
        public static void SetTintColor(BindableObject element, Color value) => element.SetValue(TintColorProperty, value);
    }
}
