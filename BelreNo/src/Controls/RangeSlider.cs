/*
 * Bar between MinimumValue and MaximumValue with a LowerValue and an UpperValue, both kept inside
 * that range and on StepValue steps; the part between them is the highlighted track. The track,
 * thumb and label look is drawn by the platform.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty = BindableProperty.Create(nameof(MinimumValue), typeof(double), typeof(RangeSlider), 0d);
        public static readonly BindableProperty MaximumValueProperty = BindableProperty.Create(nameof(MaximumValue), typeof(double), typeof(RangeSlider), 1d);
        public static readonly BindableProperty StepValueProperty = BindableProperty.Create(nameof(StepValue), typeof(double), typeof(RangeSlider), 0d);
        public static readonly BindableProperty LowerValueProperty = BindableProperty.Create(nameof(LowerValue), typeof(double), typeof(RangeSlider), 0d, coerceValue: CoerceValue);
        public static readonly BindableProperty UpperValueProperty = BindableProperty.Create(nameof(UpperValue), typeof(double), typeof(RangeSlider), 1d, coerceValue: CoerceValue);
        public static readonly BindableProperty TrackSizeProperty = BindableProperty.Create(nameof(TrackSize), typeof(double), typeof(RangeSlider), 4d);
        public static readonly BindableProperty TrackColorProperty = BindableProperty.Create(nameof(TrackColor), typeof(Color), typeof(RangeSlider), Color.Default);
        public static readonly BindableProperty TrackHighlightColorProperty = BindableProperty.Create(nameof(TrackHighlightColor), typeof(Color), typeof(RangeSlider), Color.Default);
        public static readonly BindableProperty ThumbSizeProperty = BindableProperty.Create(nameof(ThumbSize), typeof(double), typeof(RangeSlider), 20d);
        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create(nameof(ThumbColor), typeof(Color), typeof(RangeSlider), Color.Default);
        public static readonly BindableProperty ThumbBorderColorProperty = BindableProperty.Create(nameof(ThumbBorderColor), typeof(Color), typeof(RangeSlider), Color.Default);
        public static readonly BindableProperty IsVisibleValueLabelProperty = BindableProperty.Create(nameof(IsVisibleValueLabel), typeof(bool), typeof(RangeSlider), true);

        public double MinimumValue { get => (double)GetValue(MinimumValueProperty); set => SetValue(MinimumValueProperty, value); }
        public double MaximumValue { get => (double)GetValue(MaximumValueProperty); set => SetValue(MaximumValueProperty, value); }
        public double StepValue { get => (double)GetValue(StepValueProperty); set => SetValue(StepValueProperty, value); }
        public double LowerValue { get => (double)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public double UpperValue { get => (double)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }
        public double TrackSize { get => (double)GetValue(TrackSizeProperty); set => SetValue(TrackSizeProperty, value); }
        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
        public Color TrackHighlightColor { get => (Color)GetValue(TrackHighlightColorProperty); set => SetValue(TrackHighlightColorProperty, value); }
        public double ThumbSize { get => (double)GetValue(ThumbSizeProperty); set => SetValue(ThumbSizeProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public Color ThumbBorderColor { get => (Color)GetValue(ThumbBorderColorProperty); set => SetValue(ThumbBorderColorProperty, value); }
        public bool IsVisibleValueLabel { get => (bool)GetValue(IsVisibleValueLabelProperty); set => SetValue(IsVisibleValueLabelProperty, value); }

        static object CoerceValue(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            var number = Math.Min(Math.Max((double)value, slider.MinimumValue), slider.MaximumValue);
            if (slider.StepValue > 0)
            {
                number = slider.MinimumValue + Math.Round((number - slider.MinimumValue) / slider.StepValue) * slider.StepValue;
            }
            return number;
        }
    }
}
