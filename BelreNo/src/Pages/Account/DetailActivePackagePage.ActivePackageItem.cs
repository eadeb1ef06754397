/*
 * Builds the view for one active package entry on the page: a three-row grid holding an icon with
 * a title, a remaining-over-allocated quota label, a usage bar and a validity line, then a thin
 * separator below it. Every control binds by property name to the BindingContext it inherits, so
 * the view shows whatever item object is assigned to it. Fonts, colours and converters are looked
 * up through FindResource, which checks the page's resources before the application's.
 */
using System;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Pages.Account.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailActivePackagePage : BaseContentPage
    {
        /// <summary>
        /// Looks in the page dictionary first; if Resources is null or lacks the key, it falls back
        /// to the application dictionary, whose indexer throws KeyNotFoundException when the key is
        /// missing there too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The font resource is cast to string, so a resource of any other type under fontKey
        /// throws InvalidCastException here.
        /// </summary>
        private Span CreateSpan(string fontKey, double fontSize)
        {
            return new Span
            {
                FontSize = fontSize,
                FontFamily = (string)FindResource(fontKey)
            };
        }

        private View CreateActivePackageItem()
        {
            var grid = new Grid
            {
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // The 0.6* and 0.4* star widths split the free width 60/40: ignoring column spacing,
            // 300 units gives 180 for the title and 120 for the quota.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            // Row 0 holds the title and quota, row 1 the usage bar, and row 2 the validity text.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Icon and title
            var icon = new BaseImage
            {
                HeightRequest = 22,
                WidthRequest = 22,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            icon.SetBinding(Image.SourceProperty, "Icon");

            var titleLabel = new BaseLabel
            {
                TextColor = Color.FromHex("#333232"),
                FontFamily = (string)FindResource("FontMedium"),
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { icon, titleLabel }
            };
            Grid.SetColumn(titleLayout, 0);
            Grid.SetRow(titleLayout, 0);
            grid.Children.Add(titleLayout);

            // Remaining / allocated quota
            var remainingSpan = CreateSpan("FontBold", 14);
            // The Remaining and FormattedAllocated spans are joined with nothing between them, so
            // any separator text must come from FormattedAllocated itself.
            remainingSpan.SetBinding(Span.TextProperty, "Remaining");

            var allocatedSpan = CreateSpan("FontMedium", 14);
            allocatedSpan.SetBinding(Span.TextProperty, "FormattedAllocated");

            var quotaLabel = new BaseLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                FormattedText = new FormattedString { Spans = { remainingSpan, allocatedSpan } }
            };
            // The quota label is end-aligned in the narrower right column, so it sits flush
            // against the right edge.
            Grid.SetColumn(quotaLabel, 1);
            Grid.SetRow(quotaLabel, 0);
            grid.Children.Add(quotaLabel);

            // Usage bar
            var usageSlider = new RangeSlider();
            Grid.SetColumn(usageSlider, 0);
            Grid.SetRow(usageSlider, 1);
            // The bar spans both columns so it uses the full row width.
            Grid.SetColumnSpan(usageSlider, 2);
            // The range runs from 1 to 100 and the lower value is pinned at 1, so the highlight
            // covers 1 to RemainingValue. For example, RemainingValue 40 highlights 39 of the 99
            // steps, about 39% of the track.
            usageSlider.SetValue(RangeSlider.MinimumValueProperty, 1d);
            usageSlider.SetValue(RangeSlider.MaximumValueProperty, 100d);
            usageSlider.SetValue(RangeSlider.StepValueProperty, 1d);
            usageSlider.SetValue(RangeSlider.LowerValueProperty, 1d);
            usageSlider.SetBinding(RangeSlider.UpperValueProperty, "RemainingValue");
            usageSlider.SetValue(RangeSlider.TrackSizeProperty, 10d);
            usageSlider.SetValue(RangeSlider.TrackColorProperty, Color.FromHex("#D8D8D8"));
            usageSlider.TrackHighlightColor = (Color)FindResource("ColorPink");
            // A zero thumb size and transparent thumb colours hide both handles, leaving only the
            // grey track and the pink highlight visible.
            usageSlider.SetValue(RangeSlider.ThumbColorProperty, Color.Transparent);
            usageSlider.SetValue(RangeSlider.ThumbSizeProperty, 0d);
            usageSlider.SetValue(RangeSlider.ThumbBorderColorProperty, Color.Transparent);
            usageSlider.SetValue(RangeSlider.IsVisibleValueLabelProperty, false);
            // The inverted converter hides the bar when IsUnlimited is true.
            usageSlider.SetBinding(IsVisibleProperty, new Binding("IsUnlimited", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
            grid.Children.Add(usageSlider);

            // Validity
            var activeUntilSpan = CreateSpan("FontNormal", 12);
            // The "ActiveUntil" text comes from the translation extension, called directly with a
            // null service provider.
            activeUntilSpan.SetBinding(Span.TextProperty, new TranslateExtension { Text = "ActiveUntil" }.ProvideValue(null));

            var spaceSpan = CreateSpan("FontNormal", 12);
            // This literal space keeps the localized label from running into the bold validity
            // value.
            spaceSpan.Text = " ";

            var validitySpan = CreateSpan("FontBold", 12);
            validitySpan.SetBinding(Span.TextProperty, "DataValidity");

            var validityLabel = new BaseLabel
            {
                TextColor = (Color)FindResource("ColorGrey"),
                FontSize = 12,
                FormattedText = new FormattedString { Spans = { activeUntilSpan, spaceSpan, validitySpan } }
            };
            Grid.SetColumn(validityLabel, 0);
            Grid.SetRow(validityLabel, 2);
            grid.Children.Add(validityLabel);

            // Separator, hidden after the last item
            var separator = new BoxView
            {
                Color = Color.FromHex("#EEEEEE"),
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 3)
            };
            // The inverted converter hides the separator when IsLastItem is true, so no line is
            // drawn under the final entry.
            separator.SetBinding(IsVisibleProperty, new Binding("IsLastItem", converter: (IValueConverter)FindResource("InvertedBoolConverter")));

            // The separator sits outside the grid, so it stretches the full width beneath all
            // three rows.
            return new StackLayout
            {
                Children = { grid, separator }
            };
        }
    }
}
