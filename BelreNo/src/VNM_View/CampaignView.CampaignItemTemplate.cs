/*
 * Builds in code the view for one campaign product card: a frame around a three-row grid holding
 * an image, a name label and a buy button, each bound to properties of the item's binding context.
 * Each call to LoadDataTemplate creates new elements and returns the frame as an object, so every
 * card gets its own view tree. The placeholder and the cached product image share row 0, and the
 * cached image is added later, so it draws over the placeholder. The label style, the click
 * handler and the command source all come from root.
 */
namespace BelreNo.VNM_View
{
    using Xamarin.Forms;

    public partial class CampaignView : ContentPage
    {
        private sealed partial class CampaignItemTemplate
        {
            internal object LoadDataTemplate()
            {
                RowDefinition imageRow = new RowDefinition();
                RowDefinition nameRow = new RowDefinition();
                RowDefinition buttonRow = new RowDefinition();
                Image placeholderImage = new Image();
                FFImageLoading.Forms.CachedImage productImage = new FFImageLoading.Forms.CachedImage();
                Label nameLabel = new Label();
                Button buyButton = new Button();
                Grid grid = new Grid();
                ExtendedFrame frame = new ExtendedFrame();

                frame.Margin = new Thickness(5.0);
                frame.Padding = new Thickness(0.0);
                // The frame width, both image widths and the downsample width all bind to the same
                // "Witdh" property, so the card and its picture stay the same width.
                frame.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                frame.ShadowRadius = 0.10;
                frame.ShadowOpacity = 0.10;
                frame.HorizontalOptions = LayoutOptions.FillAndExpand;
                frame.VerticalOptions = LayoutOptions.FillAndExpand;

                grid.RowSpacing = 0.0;
                grid.ColumnSpacing = 0.0;
                grid.Padding = new Thickness(0.0);
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.VerticalOptions = LayoutOptions.FillAndExpand;
                // All three rows use Auto height, so the card's height is the bound "Hieght" of
                // the images plus the label and the 30-unit button, with no spacing between rows.
                imageRow.Height = GridLength.Auto;
                grid.RowDefinitions.Add(imageRow);
                nameRow.Height = GridLength.Auto;
                grid.RowDefinitions.Add(nameRow);
                buttonRow.Height = GridLength.Auto;
                grid.RowDefinitions.Add(buttonRow);

                Grid.SetRow(placeholderImage, 0);
                placeholderImage.Aspect = Aspect.AspectFit;
                placeholderImage.SetBinding(VisualElement.HeightRequestProperty, "Hieght");
                placeholderImage.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                // This static image shows the same resource that the cached image uses as its
                // loading and error placeholder.
                placeholderImage.SetValue(Image.SourceProperty, new ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                placeholderImage.HorizontalOptions = LayoutOptions.Center;
                placeholderImage.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(placeholderImage);

                Grid.SetRow(productImage, 0);
                productImage.Aspect = Aspect.AspectFit;
                // With RetryCount 0, a failed download is not retried and goes straight to the
                // error placeholder.
                productImage.RetryCount = 0;
                productImage.RetryDelay = 200;
                productImage.TransparencyEnabled = false;
                productImage.SetBinding(VisualElement.HeightRequestProperty, "Hieght");
                productImage.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                productImage.SetValue(FFImageLoading.Forms.CachedImage.LoadingPlaceholderProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                productImage.SetValue(FFImageLoading.Forms.CachedImage.ErrorPlaceholderProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                // DownsampleToViewSize, together with a width bound to "Witdh", decodes the
                // picture at about the cell's width rather than at full size.
                productImage.SetBinding(FFImageLoading.Forms.CachedImage.DownsampleWidthProperty, "Witdh");
                productImage.DownsampleToViewSize = true;
                productImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "image");
                grid.Children.Add(productImage);

                Grid.SetRow(nameLabel, 1);
                nameLabel.FontSize = 14.0;
                nameLabel.FontAttributes = FontAttributes.Bold;
                object style = null;
                // The style is looked up first in root's resources and then at application level;
                // if neither has it, style stays null and the label keeps the default look.
                if (!root.Resources.TryGetValue("LightGrayLabel", out style))
                    Application.Current?.Resources?.TryGetValue("LightGrayLabel", out style);
                nameLabel.Style = (Style)style;
                nameLabel.SetBinding(Label.TextProperty, "productName");
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.Margin = new Thickness(5.0, 10.0);
                grid.Children.Add(nameLabel);

                Grid.SetRow(buyButton, 2);
                buyButton.BackgroundColor = Color.White;
                buyButton.TextColor = Color.Teal;
                buyButton.BorderColor = Color.Teal;
                buyButton.BorderWidth = 1.0;
                // A tap fires root.Handle_Clicked and also the bound command.
                buyButton.Clicked += new System.EventHandler(root.Handle_Clicked);
                buyButton.SetBinding(Button.CommandParameterProperty, "productId");
                // The command is taken from the binding context of the element named "campaign",
                // not from the item, while CommandParameter still carries the item's productId.
                buyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DetailCommand", source: root.FindByName<object>("campaign")));
                buyButton.SetBinding(Button.TextProperty, "buttonBuy");
                buyButton.HorizontalOptions = LayoutOptions.FillAndExpand;
                buyButton.Margin = new Thickness(5.0);
                buyButton.HeightRequest = 30.0;
                grid.Children.Add(buyButton);

                frame.Content = grid;
                return frame;
            }
        }
    }
}
