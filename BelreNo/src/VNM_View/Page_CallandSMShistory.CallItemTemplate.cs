/*
 * Builds the row template for a call-history list: each row is a ViewCell holding one grid of four
 * labels, each bound by name to a property of the row's item. The template's factory lambda runs
 * per row, so every row gets its own controls.
 */
using Xamarin.Forms;

namespace BelreNo.VNM_View
{
    public partial class Page_CallandSMShistory : ContentPage
    {
        /// <summary>
        /// Static, so the template depends on no page instance state, and each call returns a new
        /// template object.
        /// </summary>
        private static DataTemplate CreateCallHistoryItemTemplate()
        {
            // Each time this lambda runs it creates a fresh set of controls, so rows never share a
            // label or grid.
            return new DataTemplate(() =>
            {
                Label serialName = new Label
                {
                    WidthRequest = 20,
                    FontSize = 12,
                    TextColor = Color.Black,
                    HeightRequest = 20,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                // Binding paths are plain strings resolved at runtime against the row's binding
                // context, so renaming the item's property breaks the binding without a compile
                // error.
                serialName.SetBinding(Label.TextProperty, "serialText");
                // The column is set as an attached property before the label is added; the order
                // of Children.Add does not decide placement, and every label stays in row 0.
                Grid.SetColumn(serialName, 0);

                Label callName = new Label
                {
                    TextColor = Color.Teal,
                    FontSize = 13,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                callName.SetBinding(Label.TextProperty, "calledNumber");
                Grid.SetColumn(callName, 1);

                Label stattime = new Label
                {
                    TextColor = new Color(0.43529412150382996, 0.43529412150382996, 0.43529412150382996, 1.0),
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                stattime.SetBinding(Label.TextProperty, "startTimeAsString");
                Grid.SetColumn(stattime, 2);

                Label duration = new Label
                {
                    TextColor = Color.Black,
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Center,
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent
                };
                duration.SetBinding(Label.TextProperty, "duration");
                Grid.SetColumn(duration, 3);

                // The star widths split the width left after padding and spacing in 1:2:2:1
                // shares; at 320 wide, 320 minus 20 of padding minus 3 gaps of 5 leaves 285,
                // giving 47.5, 95, 95 and 47.5.
                Grid grid = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 10,
                    Padding = new Thickness(10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                        {
                            new ColumnDefinition { Width =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                            new ColumnDefinition { Width =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*") },
                            new ColumnDefinition { Width =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*") },
                            new ColumnDefinition { Width =(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }
                        }
                };
                grid.Children.Add(serialName);
                grid.Children.Add(callName);
                grid.Children.Add(stattime);
                grid.Children.Add(duration);

                // IsEnabled is false, so the row is shown as a disabled cell rather than an
                // interactive one.
                ViewCell viewCell = new ViewCell
                {
                    IsEnabled = false,
                    View = grid
                };
                return viewCell;
            });
        }
    }
}
