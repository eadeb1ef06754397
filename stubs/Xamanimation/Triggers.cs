// Stands in for Xamanimation's trigger actions and behaviour: AnimationBaseTrigger<T>, AnimateDouble,
// AnimateColor, AnimateProgressDouble and EasingType. Each moves a bindable property of the element to a value.
using System;
using System.Threading.Tasks;
using Xamanimation.Helpers;
using Xamarin.Forms;

namespace Xamanimation
{
    public enum EasingType
    {
        Linear,
        SinIn,
        SinOut,
        SinInOut,
        CubicIn,
        CubicOut,
        CubicInOut,
        BounceIn,
        BounceOut,
        SpringIn,
        SpringOut
    }

    public abstract class AnimationBaseTrigger<T> : TriggerAction<VisualElement>
    {
        T from;
        bool fromSet;

        public BindableProperty TargetProperty { get; set; }
        public T From { get => from; set { from = value; fromSet = true; } }
        public T To { get; set; }
        public uint Duration { get; set; } = 1000;
        public int Delay { get; set; }
        public EasingType Easing { get; set; }

        // Starts from the element's present value unless From was given.
        protected void SetDefaultFrom(T property)
        {
            if (!fromSet)
                from = property;
        }

        // Runs the animation; a Duration of 0 sets the value at once.
        protected async void Animate(VisualElement sender, Func<T, T, double, T> between)
        {
            if (TargetProperty == null)
                throw new NullReferenceException("Null Target property.");
            if (Delay > 0)
                await Task.Delay(Delay);

            SetDefaultFrom((T)sender.GetValue(TargetProperty));
            if (Duration == 0)
            {
                sender.SetValue(TargetProperty, To);
                return;
            }
            sender.Animate(GetType().Name + TargetProperty.PropertyName,
                new Animation(progress => sender.SetValue(TargetProperty, between(From, To, progress))),
                length: Duration, easing: EasingHelper.GetEasing(Easing),
                finished: (value, cancelled) => sender.SetValue(TargetProperty, To));
        }
    }

    public class AnimateDouble : AnimationBaseTrigger<double>
    {
        protected override void Invoke(VisualElement sender) =>
            Animate(sender, (from, to, progress) => from + (to - from) * progress);
    }

    public class AnimateColor : AnimationBaseTrigger<Color>
    {
        protected override void Invoke(VisualElement sender) =>
            Animate(sender, AnimationHelper.GetColorValue);
    }

    // Sets the property from Progress: Minimum gives From, Maximum gives To, between them in proportion.
    public class AnimateProgressDouble : Behavior<VisualElement>
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(AnimateProgressDouble), 0d,
            propertyChanged: (bindable, oldValue, newValue) => ((AnimateProgressDouble)bindable).Apply());

        VisualElement element;

        public BindableProperty TargetProperty { get; set; }
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 1;
        public double From { get; set; }
        public double To { get; set; }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            element = bindable;
            Apply();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            element = null;
            base.OnDetachingFrom(bindable);
        }

        void Apply()
        {
            if (element == null || TargetProperty == null || Maximum == Minimum)
                return;
            var share = Math.Min(1, Math.Max(0, (Progress - Minimum) / (Maximum - Minimum)));
            element.SetValue(TargetProperty, From + (To - From) * share);
        }
    }
}

namespace Xamanimation.Helpers
{
    public static class AnimationHelper
    {
        public static Thickness GetThicknessValue(Thickness from, Thickness to, double progress) =>
            new Thickness(
                from.Left + (to.Left - from.Left) * progress,
                from.Top + (to.Top - from.Top) * progress,
                from.Right + (to.Right - from.Right) * progress,
                from.Bottom + (to.Bottom - from.Bottom) * progress);

        public static Color GetColorValue(Color from, Color to, double progress) =>
            new Color(
                from.R + (to.R - from.R) * progress,
                from.G + (to.G - from.G) * progress,
                from.B + (to.B - from.B) * progress,
                from.A + (to.A - from.A) * progress);
    }

    public static class EasingHelper
    {
        public static Easing GetEasing(EasingType type)
        {
            switch (type)
            {
                case EasingType.SinIn: return Easing.SinIn;
                case EasingType.SinOut: return Easing.SinOut;
                case EasingType.SinInOut: return Easing.SinInOut;
                case EasingType.CubicIn: return Easing.CubicIn;
                case EasingType.CubicOut: return Easing.CubicOut;
                case EasingType.CubicInOut: return Easing.CubicInOut;
                case EasingType.BounceIn: return Easing.BounceIn;
                case EasingType.BounceOut: return Easing.BounceOut;
                case EasingType.SpringIn: return Easing.SpringIn;
                case EasingType.SpringOut: return Easing.SpringOut;
                default: return Easing.Linear;
            }
        }
    }
}
