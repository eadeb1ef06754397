/*
 * Header row of a menu section: MenuImage, TitleMenu and, on the right, MenuAdditionalImage, whose
 * tap runs MenuAdditionalImageCommand.
 */
using System.Windows.Input;
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class MenuHeader : StackLayout
    {
        public static readonly BindableProperty MenuImageProperty = BindableProperty.Create(nameof(MenuImage), typeof(string), typeof(MenuHeader), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuHeader)bindable).imageMenu.Source = (string)newValue);

        public string MenuImage
        {
            get => (string)GetValue(MenuImageProperty);
            set => SetValue(MenuImageProperty, value);
        }

        public static readonly BindableProperty TitleMenuProperty = BindableProperty.Create(nameof(TitleMenu), typeof(string), typeof(MenuHeader), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuHeader)bindable).labelTitle.Text = (string)newValue);

        public string TitleMenu
        {
            get => (string)GetValue(TitleMenuProperty);
            set => SetValue(TitleMenuProperty, value);
        }

        public static readonly BindableProperty MenuAdditionalImageProperty = BindableProperty.Create(nameof(MenuAdditionalImage), typeof(string), typeof(MenuHeader), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuHeader)bindable).imageAdditional.Source = (string)newValue);

        public string MenuAdditionalImage
        {
            get => (string)GetValue(MenuAdditionalImageProperty);
            set => SetValue(MenuAdditionalImageProperty, value);
        }

        public static readonly BindableProperty MenuAdditionalImageCommandProperty = BindableProperty.Create(nameof(MenuAdditionalImageCommand), typeof(ICommand), typeof(MenuHeader), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MenuHeader)bindable).imageAdditional.Command = (ICommand)newValue);

        public ICommand MenuAdditionalImageCommand
        {
            get => (ICommand)GetValue(MenuAdditionalImageCommandProperty);
            set => SetValue(MenuAdditionalImageCommandProperty, value);
        }

        readonly Image imageMenu;
        readonly Label labelTitle;
        protected readonly BaseImage imageAdditional;

        public MenuHeader()
        {
            Orientation = StackOrientation.Horizontal;
            Padding = new Thickness(15, 10);
            imageMenu = new Image { WidthRequest = 25, HeightRequest = 25 };
            labelTitle = new Label { FontAttributes = FontAttributes.Bold, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            imageAdditional = new BaseImage { WidthRequest = 20, HeightRequest = 20, VerticalOptions = LayoutOptions.Center };
            Children.Add(imageMenu);
            Children.Add(labelTitle);
            Children.Add(imageAdditional);
        }
    }
}
