/*
 * Builds, in code, a collapsible card for one package group, used by DetailActivePackagePage. The
 * card is an Expander whose header shows the group's name, its total bonus and an arrow that turns
 * with the expanded state. Its body lists content items and active packages and holds a bonus row.
 * Every data binding is a relative path under "Value", so the card's inherited binding context
 * must expose a Value with Name, TotalBonus, Content and Packages. Fonts and colors come from
 * GetStaticResource, which checks the page's resources before the application's.
 */
using BelreNo.Pages.Account.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using Xamanimation;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;

namespace BelreNo.Pages.Account
{
    public partial class DetailActivePackagePage : Controls.Bases.BaseContentPage
    {
        /// <summary>
        /// Returns a white frame with corners of radius 15 that wraps the Expander. No
        /// BindingContext is set here, so all "Value.*" paths resolve against whatever context the
        /// returned view inherits from its parent.
        /// </summary>
        private View CreatePackageGroupView()
        {
            // The card starts open, so the arrow trigger below begins in its entered state and the
            // arrow shows at -90 degrees.
            var expanderView = new Expander
            {
                IsExpanded = true
            };

            var nameLabel = new BaseLabel
            {
                FontFamily = (string)GetStaticResource("FontBold"),
                LineHeight = 1.4,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Two lines at most, with the tail cut off, so a long group name cannot push the total
            // and the arrow out of the header row.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Value.Name"));

            var totalBonusLabel = new BaseLabel
            {
                FontFamily = (string)GetStaticResource("FontBold"),
                LineHeight = 1.4,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // EndAndExpand takes up the spare width in the horizontal row, which pushes the total
            // and the arrow to the right edge.
            totalBonusLabel.SetBinding(Label.TextProperty, new Binding("Value.TotalBonus"));

            // A rotation of 180 is the closed pose; the trigger below overrides it in both
            // directions.
            var arrowImage = new BaseImage
            {
                Source = "ic_arrow",
                Rotation = 180,
                HeightRequest = 10,
                WidthRequest = 10,
                Margin = new Thickness(5, 0, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(arrowImage, 1);

            // The binding source is the expander itself, not the binding context, so the arrow
            // follows the expander's own IsExpanded state rather than any model value.
            var expandedTrigger = new DataTrigger(typeof(BaseImage))
            {
                Binding = new Binding("IsExpanded", source: expanderView),
                Value = "True"
            };
            // A Duration of 0 makes the turn instant. On expand the arrow rotates to -90, and on
            // collapse the exit action sets it back to 180.
            expandedTrigger.EnterActions.Add(new AnimateDouble
            {
                TargetProperty = VisualElement.RotationProperty,
                To = -90,
                Duration = 0
            });
            expandedTrigger.ExitActions.Add(new AnimateDouble
            {
                TargetProperty = VisualElement.RotationProperty,
                To = 180,
                Duration = 0
            });
            arrowImage.Triggers.Add(expandedTrigger);

            // InputTransparent stops the labels and the image from taking taps, so a touch
            // anywhere on the header reaches the Expander.
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                InputTransparent = true
            };
            headerLayout.Children.Add(nameLabel);
            headerLayout.Children.Add(totalBonusLabel);
            headerLayout.Children.Add(arrowImage);

            var headerFrame = new Frame
            {
                CornerRadius = 10,
                HasShadow = false,
                BackgroundColor = Color.FromHex("#80EEEEEE"),
                Padding = new Thickness(10, 15, 5, 15),
                Margin = new Thickness(0, 0, 0, 0),
                Content = headerLayout
            };
            expanderView.Header = headerFrame;

            var contentLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };

            var contentItemsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            // Each element of Value.Content is rendered with a DataTemplate built from the
            // CreateActivePackageItem factory.
            contentItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Value.Content"));
            BindableLayout.SetItemTemplate(contentItemsLayout, new DataTemplate(CreateActivePackageItem));
            contentLayout.Children.Add(contentItemsLayout);

            var activePackagesLabel = new BaseLabel
            {
                FontFamily = (string)GetStaticResource("FontBold"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = (Color)GetStaticResource("ColorOrange"),
                Margin = new Thickness(0, 10, 0, 0)
            };
            // ProvideValue is given a null service provider and the result is used as a binding,
            // so the label text comes from the "ActivePackages" translation entry.
            activePackagesLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "ActivePackages" }).ProvideValue(null));
            // The heading and the list below use the same converter on Value.Packages, so both are
            // hidden together when that list is null or empty.
            activePackagesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Value.Packages",
                converter: (IValueConverter)GetStaticResource("ListIsNotNullOrEmptyConverter")));
            contentLayout.Children.Add(activePackagesLabel);

            var packagesLayout = new StackLayout();
            packagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Value.Packages"));
            packagesLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Value.Packages",
                converter: (IValueConverter)GetStaticResource("ListIsNotNullOrEmptyConverter")));
            BindableLayout.SetItemTemplate(packagesLayout, CreateActivePackageTemplate());
            contentLayout.Children.Add(packagesLayout);

            // Auto, Star, Auto: the icon and the arrow keep their natural widths and the label
            // fills the width left between them.
            var bonusGrid = new Grid
            {
                IsClippedToBounds = true
            };
            bonusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bonusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bonusGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var bonusIcon = new BaseImage
            {
                Source = "ic_selvirio",
                IconColor = (Color)GetStaticResource("ColorPink"),
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            // CornerRadius takes top-left, top-right, bottom-left and bottom-right in that order,
            // so only the right-hand corners of this 40×40 badge are rounded. Its alpha byte 0x1A
            // makes the tint faint.
            var bonusIconView = new Xamarin.Forms.PancakeView.PancakeView
            {
                BackgroundColor = Color.FromHex("#1AFF007A"),
                CornerRadius = new CornerRadius(0, 20, 0, 20),
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                Content = bonusIcon
            };
            Grid.SetColumn(bonusIconView, 0);
            bonusGrid.Children.Add(bonusIconView);

            var bonusLabel = new BaseLabel
            {
                TextColor = (Color)GetStaticResource("ColorGrey"),
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(bonusLabel, 1);
            // Uses the same translation-binding pattern as the heading, with the
            // "HaveSelviRioBonus" key.
            bonusLabel.SetBinding(Label.TextProperty,
                ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "HaveSelviRioBonus" }).ProvideValue(null));
            bonusGrid.Children.Add(bonusLabel);

            var bonusArrowImage = new BaseImage
            {
                Source = "ic_arrow",
                Rotation = 180,
                HeightRequest = 10,
                WidthRequest = 10,
                Margin = new Thickness(10, 0, 15, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(bonusArrowImage, 2);
            bonusGrid.Children.Add(bonusArrowImage);

            var bonusFrame = new BaseFrame
            {
                BackgroundColor = Color.White,
                CornerRadius = 10,
                Padding = new Thickness(0),
                HeightRequest = 40,
                IsVisible = false,
                Content = bonusGrid
            };
            contentLayout.Children.Add(bonusFrame);

            expanderView.Content = contentLayout;

            // The padding of 20 sets the expander in from the card's rounded edge.
            var cardLayout = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(20)
            };
            cardLayout.Children.Add(expanderView);

            return new BaseFrame
            {
                BackgroundColor = Color.White,
                CornerRadius = 15,
                Padding = new Thickness(0),
                Content = cardLayout
            };
        }

        /// <summary>
        /// Page-level entries win over application entries with the same key. If neither dictionary
        /// has the key, the application dictionary's indexer throws instead of returning null, and
        /// the casts in the callers would then never run.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
