/*
 * Builds the item template for a list of campaign products. Each item is a shadowed frame holding
 * a three-row grid: a product image, a bold product title and a buy button. Image size, title,
 * button text and the command parameter come from bindings to each item's properties. The button's
 * command comes from the page's element named "campaign", so taps reach the page-level view model
 * rather than the item.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using VisualElement = Xamarin.Forms.VisualElement;
using Xamarin.Forms.Xaml;
using Plugin.Vibrate;
using System.IO;
using System.Runtime.CompilerServices;
using BelreNo.Services;

namespace BelreNo.VNM_View
{
    public partial class CampaignView : ContentPage
    {
        public DataTemplate LoadDataTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own frame, grid and
            // controls, and the unqualified bindings resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                ExtendedFrame frame = new ExtendedFrame
                {
                    Margin = new Thickness(5, 5),
                    Padding = new Thickness(0, 0, 0, 0),

                    ShadowRadius = 0.1,
                    ShadowOpacity = 0.1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                   
                };
                // The frame width follows the item's "Witdh" value, the same value that sizes and
                // downsamples the image below.
                frame.SetBinding(VisualElement.WidthRequestProperty, "Witdh");
                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand,  };
                // The three Auto rows size to their content: row 0 for the image, row 1 for the
                // title and row 2 for the button.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                // This local image starts hidden, so it takes no space while sharing row 0 with
                // the cached image added next.
                var forgetIcon_cached = new Image { IsVisible = false, Aspect = Aspect.AspectFit };
                Grid.SetRow(forgetIcon_cached, 0);
                forgetIcon_cached.SetBinding(Image.HeightRequestProperty, "Hieght");
                forgetIcon_cached.SetBinding(Image.WidthRequestProperty, "Witdh");
                forgetIcon_cached.Source = "product_banner_rfu";
                forgetIcon_cached.HorizontalOptions = LayoutOptions.Center;
                forgetIcon_cached.VerticalOptions = LayoutOptions.Center;
                grid.Children.Add(forgetIcon_cached);

                // With RetryCount at 0, a failed download is not retried and goes straight to the
                // ErrorPlaceholder set below.
                var forgetIcon = new FFImageLoading.Forms.CachedImage
                {
                    Aspect = Aspect.AspectFit,
                    RetryCount = 0,
                    RetryDelay = 200,
                    TransparencyEnabled = false
                };
                Grid.SetRow(forgetIcon, 0);

                forgetIcon.SetBinding(FFImageLoading.Forms.CachedImage.HeightRequestProperty, "Hieght");
                forgetIcon.SetBinding(FFImageLoading.Forms.CachedImage.WidthRequestProperty, "Witdh");
                forgetIcon.SetBinding(FFImageLoading.Forms.CachedImage.DownsampleWidthProperty, "Witdh");

                #region Emb Local images
                forgetIcon.LoadingPlaceholder = "product_banner_rfu";
                forgetIcon.ErrorPlaceholder = "product_banner_rfu";

                #endregion
                // Together with DownsampleWidth bound to "Witdh", this decodes the image at
                // roughly the displayed size rather than at its full resolution.
                forgetIcon.DownsampleToViewSize = true;


                forgetIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "image");

                grid.Children.Add(forgetIcon);

                // TailTruncation ends a long product name with an ellipsis instead of wrapping it.
                // The margin is 5 horizontally and 10 vertically.
                Label banner_title = new Label { FontSize=14, Style = (Style)Application.Current.Resources["LightGrayLabel"], FontAttributes = FontAttributes.Bold, LineBreakMode = LineBreakMode.TailTruncation, Margin = new Thickness(5, 10)
                };
                Grid.SetRow(banner_title, 1);
                banner_title.SetBinding(Label.TextProperty, "productName");
                grid.Children.Add(banner_title);

                var button_expand = new Button { HeightRequest = 30, BackgroundColor= Color.White, TextColor=Color.Teal,BorderColor=Color.Teal,BorderWidth=1 };
                Grid.SetRow(button_expand, 2);
                // The item's productId becomes the parameter passed to the DetailCommand bound
                // below.
                button_expand.SetBinding(Button.CommandParameterProperty, "productId");
                button_expand.Clicked += Handle_Clicked;
                // The Source is the element named "campaign", looked up when the factory runs, and
                // not the item. The path therefore reads DetailCommand from that element's
                // BindingContext.
                button_expand.SetBinding(Button.CommandProperty, new Binding { Source = this.FindByName<object>("campaign"), Path = "BindingContext.DetailCommand" });
                button_expand.SetBinding(Button.TextProperty, "buttonBuy");
                button_expand.HorizontalOptions = LayoutOptions.FillAndExpand;
                button_expand.Margin = new Thickness(5, 5);
                button_expand.HeightRequest = 30;
                grid.Children.Add(button_expand);

                // The grid is the frame's only content, and the frame is the root view returned
                // for each item.
                frame.Content = grid;
                return frame;
            });
        }
    }
}
