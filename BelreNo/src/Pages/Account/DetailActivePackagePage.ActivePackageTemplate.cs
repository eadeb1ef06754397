/*
 * Builds the row template for a list of active packages, with the package name on the left and a
 * red, bold "Stop" label on the right. Text, visibility and command are bound against each row's
 * item, while fonts and colour come from dynamic resources.
 */
using BelreNo.Controls.Bases;
using BelreNo.Utils;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Account
{
    public partial class DetailActivePackagePage : BaseContentPage
    {
        static DataTemplate CreateActivePackageTemplate()
        {
            // The factory runs once for each item, so every row gets its own controls instead of
            // sharing one view between parents.
            return new DataTemplate(() =>
            {
                var container = new StackLayout();

                var grid = new Grid();
                // With a 300-wide row and a 40-wide stop column (including its 10 margin), the
                // star column gives the name the remaining 260.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Long names are cut off with a trailing ellipsis after two lines, which keeps row
                // height bounded.
                var nameLabel = new BaseLabel
                {
                    LineHeight = 1.4,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                grid.Children.Add(nameLabel);

                var stopLabel = new BaseLabel
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                Grid.SetColumn(stopLabel, 1);
                // The translate extension's result is applied as a binding rather than as a fixed
                // string.
                stopLabel.SetBinding(Label.TextProperty, new TranslateExtension { Text = "Stop" }.ProvideValue(null));
                stopLabel.SetDynamicResource(Label.TextColorProperty, "ColorRed");
                stopLabel.SetDynamicResource(Label.FontFamilyProperty, "FontBold");
                // The stop label is hidden for items whose IsStoppable is false.
                stopLabel.SetBinding(VisualElement.IsVisibleProperty, "IsStoppable");
                stopLabel.SetBinding(BaseLabel.CommandProperty, "UnsubscribeCommand");
                grid.Children.Add(stopLabel);

                container.Children.Add(grid);
                return container;
            });
        }
    }
}
