/*
 * One info row of the account screen (the fields of an InfoModel): Icon, Title and Value, an
 * optional button (UseButton, TextButton, ButtonCommand) and an optional arrow (UseArrow,
 * ArrowIcon). Tapping the row runs InfoCommand; on an expandable row (IsExpandedView) it also
 * flips the row open or closed, turns the arrow and raises Clicked with the new state (true =
 * open) as its parameter.
 */
using System;
using System.Windows.Input;
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class InfoView : ContentView
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).imageIcon.Source = (ImageSource)newValue);

        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).labelTitle.Text = (string)newValue);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).labelValue.Text = (string)newValue);

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly BindableProperty TextButtonProperty = BindableProperty.Create(nameof(TextButton), typeof(string), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).button.Text = (string)newValue);

        public string TextButton
        {
            get => (string)GetValue(TextButtonProperty);
            set => SetValue(TextButtonProperty, value);
        }

        public static readonly BindableProperty UseButtonProperty = BindableProperty.Create(nameof(UseButton), typeof(bool), typeof(InfoView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).button.IsVisible = (bool)newValue);

        public bool UseButton
        {
            get => (bool)GetValue(UseButtonProperty);
            set => SetValue(UseButtonProperty, value);
        }

        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).button.Command = (ICommand)newValue);

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public static readonly BindableProperty UseArrowProperty = BindableProperty.Create(nameof(UseArrow), typeof(bool), typeof(InfoView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).imageArrow.IsVisible = (bool)newValue);

        public bool UseArrow
        {
            get => (bool)GetValue(UseArrowProperty);
            set => SetValue(UseArrowProperty, value);
        }

        public static readonly BindableProperty ArrowIconProperty = BindableProperty.Create(nameof(ArrowIcon), typeof(ImageSource), typeof(InfoView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((InfoView)bindable).imageArrow.Source = (ImageSource)newValue);

        public ImageSource ArrowIcon
        {
            get => (ImageSource)GetValue(ArrowIconProperty);
            set => SetValue(ArrowIconProperty, value);
        }

        public static readonly BindableProperty IsExpandedViewProperty = BindableProperty.Create(nameof(IsExpandedView), typeof(bool), typeof(InfoView), false);

        public bool IsExpandedView
        {
            get => (bool)GetValue(IsExpandedViewProperty);
            set => SetValue(IsExpandedViewProperty, value);
        }

        public static readonly BindableProperty InfoCommandProperty = BindableProperty.Create(nameof(InfoCommand), typeof(ICommand), typeof(InfoView), null);

        public ICommand InfoCommand
        {
            get => (ICommand)GetValue(InfoCommandProperty);
            set => SetValue(InfoCommandProperty, value);
        }

        public event EventHandler<ClickedEventArgs> Clicked;

        readonly Image imageIcon;
        readonly Label labelTitle;
        readonly Label labelValue;
        readonly Button button;
        readonly BaseImage imageArrow;
        bool isExpanded;

        public InfoView()
        {
            imageIcon = new Image { WidthRequest = 25, VerticalOptions = LayoutOptions.Center };
            labelTitle = new Label { FontSize = 12 };
            labelValue = new Label { FontAttributes = FontAttributes.Bold };
            button = new Button { IsVisible = false, VerticalOptions = LayoutOptions.Center };
            imageArrow = new BaseImage { Source = "ic_arrow_down", WidthRequest = 15, IsVisible = false, InputTransparent = true, VerticalOptions = LayoutOptions.Center };
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10),
                Children = { imageIcon, new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { labelTitle, labelValue } }, button, imageArrow }
            };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                if (IsExpandedView)
                {
                    isExpanded = !isExpanded;
                    imageArrow.Rotation = isExpanded ? 180 : 0;
                    Clicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, isExpanded));
                }
                if (InfoCommand?.CanExecute(null) == true) InfoCommand.Execute(null);
            };
            GestureRecognizers.Add(tapGesture);
        }
    }
}
