/*
 * Square card of one balance voucher: its Value and Point, framed in orange while IsSelected. A
 * tap raises Clicked with CommandParameter.
 */
using System;
using BelreNo.Controls;
using Xamarin.Forms;

namespace BelreNo.Pages.Product.Views
{
    public class BalanceInfoSquareView : BaseFrame
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(BalanceInfoSquareView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BalanceInfoSquareView)bindable).labelValue.Text = (string)newValue);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly BindableProperty PointProperty = BindableProperty.Create(nameof(Point), typeof(string), typeof(BalanceInfoSquareView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((BalanceInfoSquareView)bindable).labelPoint.Text = (string)newValue);

        public string Point
        {
            get => (string)GetValue(PointProperty);
            set => SetValue(PointProperty, value);
        }

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(BalanceInfoSquareView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((BalanceInfoSquareView)bindable).BorderColor = (bool)newValue ? Color.FromHex("#FF6400") : Color.LightGray);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(BalanceInfoSquareView), null);

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public event EventHandler<ClickedEventArgs> Clicked;

        readonly Label labelValue;
        readonly Label labelPoint;

        public BalanceInfoSquareView()
        {
            HasShadow = false;
            BorderColor = Color.LightGray;
            labelValue = new Label { FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            labelPoint = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { labelValue, labelPoint } };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) => Clicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, CommandParameter));
            GestureRecognizers.Add(tapGesture);
        }
    }
}
