/*
 * Builds the product filter sheet in code: a white panel with rounded top corners holding a drag
 * handle, a tappable header, a scrolling body and a save button. The body has a sort radio group
 * bound to Position, offer chips drawn from Chips through a chip template, and minimum and maximum
 * price entries. User actions reach the handlers wired here. Fonts, colours and the radio template
 * come from application resources, and most visible text is bound through translation keys.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using BaseButton = BelreNo.Controls.Bases.BaseButton;
using RadioButtonGroup = Xamarin.Forms.RadioButtonGroup;

namespace BelreNo.Pages.Product.Views
{
    public partial class SearchFilterView : PancakeView
    {
        private PancakeView layoutFilter;
        private Grid layoutHeaderFilter;
        private Grid layoutHeaderTitle;

        /// <summary>
        /// Must run before the view is used, because it assigns the three header fields and sets
        /// Content.
        /// </summary>
        private void InitializeComponent()
        {
            layoutFilter = this;
            CornerRadius = new CornerRadius(20, 20, 0, 0);
            BackgroundColor = Color.White;
            VerticalOptions = LayoutOptions.EndAndExpand;
            Margin = new Thickness(0, 20, 0, 0);
            Shadow = new DropShadow { Color = Color.Black, BlurRadius = 4f, Opacity = 0.1f };

            var rootLayout = new StackLayout { Spacing = 25 };
            rootLayout.SetValue(SafeAreaEffect.SafeAreaProperty, new SafeArea(false, false, false, true));

            layoutHeaderFilter = new Grid();
            layoutHeaderFilter.PropertyChanged += OnLayoutFilterPropertyChanged;
            layoutHeaderFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var panContainer = new PanContainer();
            panContainer.PanUpdated += OnPanContainerUpdated;
            var panTap = new TapGestureRecognizer();
            panTap.Tapped += OnPanContainerTapped;
            panContainer.GestureRecognizers.Add(panTap);
            panContainer.Children.Add(new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.FromHex("#EEEEEE"),
                CornerRadius = 3,
                Padding = new Thickness(0),
                HeightRequest = 5,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 5)
            });
            layoutHeaderFilter.Children.Add(panContainer);

            layoutHeaderFilter.Children.Add(new BaseLabel
            {
                Text = "Filter",
                FontSize = 18,
                FontFamily = Resource<string>("FontBold"),
                Margin = new Thickness(20, 40, 20, 0)
            });

            layoutHeaderTitle = new Grid
            {
                ColumnSpacing = 10,
                Padding = new Thickness(10, 15),
                BackgroundColor = Color.White
            };
            layoutHeaderTitle.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.HoveredScaleProperty, 1.2);
            layoutHeaderTitle.SetValue(Xamarin.CommunityToolkit.Effects.TouchEffect.NativeAnimationProperty, true);
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OnFilterTapped;
            layoutHeaderTitle.GestureRecognizers.Add(filterTap);

            var filterIcon = new BaseImage
            {
                Source = "ic_filter",
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            filterIcon.SetValue(BaseImage.IconColorProperty, Color.FromHex("#6A757C"));
            Grid.SetColumn(filterIcon, 0);
            layoutHeaderTitle.Children.Add(filterIcon);

            var filterLabel = new BaseLabel
            {
                Text = "Filter",
                TextColor = Resource<Color>("ColorGrey"),
                FontFamily = Resource<string>("FontMedium"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(filterLabel, 1);
            layoutHeaderTitle.Children.Add(filterLabel);

            layoutHeaderFilter.Children.Add(layoutHeaderTitle);
            rootLayout.Children.Add(layoutHeaderFilter);

            var bodyGrid = new Grid();
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            bodyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var scrollView = new BaseScrollView();
            Grid.SetRow(scrollView, 0);
            var contentLayout = new StackLayout { Spacing = 35, Padding = new Thickness(20, 10, 20, 20) };

            var sortLayout = new StackLayout { Spacing = 15 };
            RadioButtonGroup.SetGroupName(sortLayout, "filter");
            sortLayout.SetBinding(RadioButtonGroup.SelectedValueProperty, new Binding("Position", source: this));
            sortLayout.Children.Add(CreateSectionLabel("Order"));
            sortLayout.Children.Add(CreateSortOption("1", "Popular"));
            sortLayout.Children.Add(CreateSortOption("2", "Latest"));
            sortLayout.Children.Add(CreateSortOption("3", "HighestPrice"));
            sortLayout.Children.Add(CreateSortOption("4", "LowestPrice"));
            sortLayout.Children.Add(CreateSortOption("5", "Alphabetically"));
            sortLayout.Children.Add(CreateSortOption("6", "ReverseAlphabetically"));
            contentLayout.Children.Add(sortLayout);

            var offerLayout = new StackLayout { Spacing = 15 };
            offerLayout.Children.Add(CreateSectionLabel("Offer"));
            var chipsLayout = new FlexLayout { Wrap = FlexWrap.Wrap };
            chipsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Chips", source: this));
            var chipTemplate = CreateChipTemplate();
            BindableLayout.SetItemTemplate(chipsLayout, chipTemplate);
            offerLayout.Children.Add(chipsLayout);
            contentLayout.Children.Add(offerLayout);

            var priceLayout = new StackLayout { Spacing = 15 };
            priceLayout.Children.Add(CreateSectionLabel("Price"));
            var priceGrid = new Grid { ColumnSpacing = 15, HeightRequest = 40 };
            priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            priceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var minimumPriceFrame = CreatePriceFrame("LowestPrice", OnMinimumPriceTextChanged);
            Grid.SetColumn(minimumPriceFrame, 0);
            priceGrid.Children.Add(minimumPriceFrame);

            var priceSeparator = new BoxView
            {
                Color = Color.FromHex("#C4C4C4"),
                HeightRequest = 2,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(priceSeparator, 1);
            priceGrid.Children.Add(priceSeparator);

            var maximumPriceFrame = CreatePriceFrame("HighestPrice", OnMaximumPriceTextChanged);
            Grid.SetColumn(maximumPriceFrame, 2);
            priceGrid.Children.Add(maximumPriceFrame);

            priceLayout.Children.Add(priceGrid);
            contentLayout.Children.Add(priceLayout);

            scrollView.Content = contentLayout;
            bodyGrid.Children.Add(scrollView);

            var saveButton = new BaseButton
            {
                TextColor = Color.White,
                FontSize = 16,
                FontFamily = Resource<string>("FontBold"),
                BackgroundColor = Color.FromHex("#FF4500"),
                CornerRadius = 20,
                HeightRequest = 44,
                Padding = new Thickness(5, 0, 5, 0),
                Margin = new Thickness(20, 10)
            };
            saveButton.SetBinding(Button.TextProperty, Translate("Save"));
            saveButton.Clicked += OnSaveClicked;
            Grid.SetRow(saveButton, 1);
            bodyGrid.Children.Add(saveButton);

            rootLayout.Children.Add(bodyGrid);
            Content = rootLayout;
        }

        private static BaseLabel CreateSectionLabel(string textKey)
        {
            var label = new BaseLabel
            {
                FontSize = 16,
                FontFamily = Resource<string>("FontMedium")
            };
            label.SetBinding(Label.TextProperty, Translate(textKey));
            return label;
        }

        /// <summary>
        /// The value strings "1" to "6" are what the enclosing group writes into Position. The
        /// "filter" group name matches the one set on the sort layout, so the group tracks these
        /// buttons.
        /// </summary>
        private static RadioButton CreateSortOption(string value, string textKey)
        {
            var label = new BaseLabel
            {
                FontFamily = Resource<string>("FontMedium"),
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, Translate(textKey));

            return new RadioButton
            {
                ControlTemplate = Resource<ControlTemplate>("RadioButtonTemplate"),
                Value = value,
                GroupName = "filter",
                Content = label
            };
        }

        /// <summary>
        /// Both price boxes share this layout. Only the placeholder key and the text-changed
        /// handler differ between them.
        /// </summary>
        private static BaseFrame CreatePriceFrame(string placeholderKey, EventHandler<TextChangedEventArgs> textChanged)
        {
            var frame = new BaseFrame
            {
                HasShadow = false,
                BackgroundColor = Color.FromHex("#F4F4F4"),
                CornerRadius = 7,
                Padding = new Thickness(10, 0)
            };

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var currencyLabel = new BaseLabel
            {
                Text = "Rp",
                TextColor = Color.FromHex("#AAAAAA"),
                FontFamily = Resource<string>("FontBold"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(currencyLabel, 0);
            grid.Children.Add(currencyLabel);

            var priceEntry = new BaseEntry
            {
                Keyboard = Keyboard.Numeric,
                PlaceholderColor = Color.FromHex("#AAAAAA"),
                FontFamily = Resource<string>("FontMedium"),
                BackgroundColor = Color.Transparent
            };
            priceEntry.SetBinding(Entry.PlaceholderProperty, Translate(placeholderKey));
            priceEntry.SetValue(BaseEntry.IsBorderlessProperty, true);
            priceEntry.TextChanged += textChanged;
            Grid.SetColumn(priceEntry, 1);
            grid.Children.Add(priceEntry);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// The cast fails if the resource stored under the key is of another type.
        /// </summary>
        private static T Resource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private static BindingBase Translate(string key)
        {
            // No service provider is passed. Callers apply the returned binding to their targets
            // with SetBinding.
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
