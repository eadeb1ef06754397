/*
 * Builds the bill detail page in code: back and home menu icons, labelled bill rows, a usage list
 * with odd rows shaded gray, and Email and Pay buttons inside a scroll view.
 */
using System.Collections.ObjectModel;
using BelreNo.Controls.Bases;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    public partial class HybridBillDetailPage : BaseContentPage
    {
        /// <summary>
        /// Resource lookups try the page's own resources first, then the application's.
        /// </summary>
        private void InitializeComponent()
        {
            object FindResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            BoxView CreateSeparator() => new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Gray,
                Opacity = 0.5
            };

            StackLayout CreateRow(View label, View value) => new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 10, 10, 5),
                BackgroundColor = Color.Transparent,
                Spacing = 5,
                Children = { label, value }
            };

            Label CreateHeaderLabel() => new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "FontBold",
                TextColor = (Color)FindResource("ColorOrange"),
                Margin = new Thickness(0, 10, 0, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold
            };

            Label CreateColumnLabel() => new Label
            {
                Style = (Style)FindResource("DarkGrayLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            object CreateUsageCell()
            {
                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dateLabel.SetBinding(Label.TextProperty, "Date");

                var packageLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                packageLabel.SetBinding(Label.TextProperty, "Package");

                var usedLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                usedLabel.SetBinding(Label.TextProperty, "UsedThenCurrencyWithShortForm");

                var usageGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                    }
                };
                usageGrid.Children.Add(new StackLayout { Padding = new Thickness(0, 10), Children = { dateLabel } }, 0, 0);
                usageGrid.Children.Add(new StackLayout { Padding = new Thickness(0, 10), Children = { packageLabel } }, 1, 0);
                usageGrid.Children.Add(new StackLayout { Padding = new Thickness(0, 10), Children = { usedLabel } }, 2, 0);

                var usageRow = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Children = { usageGrid }
                };
                usageRow.Triggers.Add(new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("IsOdd"),
                    Value = true,
                    Setters =
                    {
                        new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#EDEEEE") }
                    }
                });

                return new ViewCell { View = usageRow };
            }

            button = new BaseImage { Source = ImageSource.FromFile("ic_arrow") };
            button.Clicked += OnBackClicked;
            ((Collection<View>)GetValue(LeftMenusProperty)).Add(button);

            buttonHome = new BaseImage
            {
                Source = ImageSource.FromFile("ic_home"),
                HeightRequest = 20,
                WidthRequest = 20
            };
            buttonHome.Clicked += HomeIconClicekd;
            ((Collection<View>)GetValue(RightMenusProperty)).Add(buttonHome);

            HeaderLabel = CreateHeaderLabel();

            MonthLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            MonthValueLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            ThisMonthLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ThisMonthValueLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            OutstandingLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            OutstandingValueLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontSize = 14,
                Text = "0",
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            TotalBillLabel = new Label
            {
                Style = (Style)FindResource("DarkGrayLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            TotalBillValueLabel = new Label
            {
                Style = (Style)FindResource("DarkGrayLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                Text = "0",
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            DueDateLabel = new Label
            {
                Style = (Style)FindResource("DarkGrayLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            DueDateValueLabel = new Label
            {
                Style = (Style)FindResource("GrayLabel"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                Text = "0",
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            UsageDetailLabel = CreateHeaderLabel();

            DateLabel = CreateColumnLabel();
            PackageLabel = CreateColumnLabel();
            NominalLabel = CreateColumnLabel();

            var usageHeaderGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#D9DBDD"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
                }
            };
            usageHeaderGrid.Children.Add(new StackLayout { Padding = new Thickness(5), Children = { DateLabel } }, 0, 0);
            usageHeaderGrid.Children.Add(new StackLayout { Padding = new Thickness(5), Children = { PackageLabel } }, 1, 0);
            usageHeaderGrid.Children.Add(new StackLayout { Padding = new Thickness(5), Children = { NominalLabel } }, 2, 0);

            var usageHeader = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { CreateSeparator(), usageHeaderGrid }
            };

            UsageListView = new ListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateUsageCell)
            };

            var billLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                Children =
                {
                    HeaderLabel,
                    CreateSeparator(),
                    CreateRow(MonthLabel, MonthValueLabel),
                    CreateRow(ThisMonthLabel, ThisMonthValueLabel),
                    CreateRow(OutstandingLabel, OutstandingValueLabel),
                    CreateRow(TotalBillLabel, TotalBillValueLabel),
                    CreateRow(DueDateLabel, DueDateValueLabel),
                    CreateSeparator(),
                    UsageDetailLabel,
                    usageHeader,
                    UsageListView,
                    CreateSeparator()
                }
            };

            EmailButton = new Button { Style = (Style)FindResource("ButtonInverse") };
            EmailButton.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Email" }).ProvideValue(null));
            EmailButton.Opacity = 0.5;
            EmailButton.IsEnabled = false;
            EmailButton.HorizontalOptions = LayoutOptions.Start;
            EmailButton.WidthRequest = 64;
            EmailButton.BorderColor = Color.FromHex("#FF1493");
            EmailButton.BackgroundColor = Color.FromHex("#FF1493");
            EmailButton.TextColor = Color.White;

            PayButton = new Button { Style = (Style)FindResource("ButtonInverse") };
            PayButton.SetBinding(Button.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "Pay" }).ProvideValue(null));
            PayButton.HorizontalOptions = LayoutOptions.End;
            PayButton.WidthRequest = 64;
            PayButton.BorderColor = Color.FromHex("#FF1493");
            PayButton.BackgroundColor = Color.FromHex("#FF1493");
            PayButton.TextColor = Color.White;

            var buttonBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5, 10, 5, 10),
                Children =
                {
                    EmailButton,
                    new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand },
                    PayButton
                }
            };

            var pageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(10),
                Children = { billLayout, buttonBar }
            };

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = pageLayout
            };

            SetValue(ViewProperty, scrollView);
        }
    }
}
