namespace BelreNo.VNM_View
{
    using global::Xamarin.Forms;

    public partial class CampaignView : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class CampaignItemTemplate
        {
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.RowDefinition __RowDefinition_1 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition __RowDefinition_2 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.RowDefinition __RowDefinition_3 = new global::Xamarin.Forms.RowDefinition();
                global::Xamarin.Forms.Image __Image_1 = new global::Xamarin.Forms.Image();
                global::FFImageLoading.Forms.CachedImage __CachedImage_1 = new global::FFImageLoading.Forms.CachedImage();
                global::Xamarin.Forms.Label __Label_1 = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Button __Button_1 = new global::Xamarin.Forms.Button();
                global::Xamarin.Forms.Grid __Grid_1 = new global::Xamarin.Forms.Grid();
                global::BelreNo.ExtendedFrame __ExtendedFrame_1 = new global::BelreNo.ExtendedFrame();

                __ExtendedFrame_1.Margin = new global::Xamarin.Forms.Thickness(5.0);
                __ExtendedFrame_1.Padding = new global::Xamarin.Forms.Thickness(0.0);
                __ExtendedFrame_1.SetBinding(global::Xamarin.Forms.VisualElement.WidthRequestProperty, "Witdh");
                __ExtendedFrame_1.ShadowRadius = 0.10;
                __ExtendedFrame_1.ShadowOpacity = 0.10;
                __ExtendedFrame_1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __ExtendedFrame_1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;

                __Grid_1.RowSpacing = 0.0;
                __Grid_1.ColumnSpacing = 0.0;
                __Grid_1.Padding = new global::Xamarin.Forms.Thickness(0.0);
                __Grid_1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __Grid_1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __RowDefinition_1.Height = global::Xamarin.Forms.GridLength.Auto;
                __Grid_1.RowDefinitions.Add(__RowDefinition_1);
                __RowDefinition_2.Height = global::Xamarin.Forms.GridLength.Auto;
                __Grid_1.RowDefinitions.Add(__RowDefinition_2);
                __RowDefinition_3.Height = global::Xamarin.Forms.GridLength.Auto;
                __Grid_1.RowDefinitions.Add(__RowDefinition_3);

                global::Xamarin.Forms.Grid.SetRow(__Image_1, 0);
                __Image_1.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
                __Image_1.SetBinding(global::Xamarin.Forms.VisualElement.HeightRequestProperty, "Hieght");
                __Image_1.SetBinding(global::Xamarin.Forms.VisualElement.WidthRequestProperty, "Witdh");
                __Image_1.SetValue(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                __Image_1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                __Image_1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                __Grid_1.Children.Add(__Image_1);

                global::Xamarin.Forms.Grid.SetRow(__CachedImage_1, 0);
                __CachedImage_1.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
                __CachedImage_1.RetryCount = 0;
                __CachedImage_1.RetryDelay = 200;
                __CachedImage_1.TransparencyEnabled = false;
                __CachedImage_1.SetBinding(global::Xamarin.Forms.VisualElement.HeightRequestProperty, "Hieght");
                __CachedImage_1.SetBinding(global::Xamarin.Forms.VisualElement.WidthRequestProperty, "Witdh");
                __CachedImage_1.SetValue(global::FFImageLoading.Forms.CachedImage.LoadingPlaceholderProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                __CachedImage_1.SetValue(global::FFImageLoading.Forms.CachedImage.ErrorPlaceholderProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("product_banner_rfu"));
                __CachedImage_1.SetBinding(global::FFImageLoading.Forms.CachedImage.DownsampleWidthProperty, "Witdh");
                __CachedImage_1.DownsampleToViewSize = true;
                __CachedImage_1.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, "image");
                __Grid_1.Children.Add(__CachedImage_1);

                global::Xamarin.Forms.Grid.SetRow(__Label_1, 1);
                __Label_1.FontSize = 14.0;
                __Label_1.FontAttributes = global::Xamarin.Forms.FontAttributes.Bold;
                object __Style_1 = null;
                if (!root.Resources.TryGetValue("LightGrayLabel", out __Style_1))
                    global::Xamarin.Forms.Application.Current?.Resources?.TryGetValue("LightGrayLabel", out __Style_1);
                __Label_1.Style = (global::Xamarin.Forms.Style)__Style_1;
                __Label_1.SetBinding(global::Xamarin.Forms.Label.TextProperty, "productName");
                __Label_1.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                __Label_1.Margin = new global::Xamarin.Forms.Thickness(5.0, 10.0);
                __Grid_1.Children.Add(__Label_1);

                global::Xamarin.Forms.Grid.SetRow(__Button_1, 2);
                __Button_1.BackgroundColor = global::Xamarin.Forms.Color.White;
                __Button_1.TextColor = global::Xamarin.Forms.Color.Teal;
                __Button_1.BorderColor = global::Xamarin.Forms.Color.Teal;
                __Button_1.BorderWidth = 1.0;
                __Button_1.Clicked += new global::System.EventHandler(root.Handle_Clicked);
                __Button_1.SetBinding(global::Xamarin.Forms.Button.CommandParameterProperty, "productId");
                __Button_1.SetBinding(global::Xamarin.Forms.Button.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.DetailCommand", source: root.FindByName<object>("campaign")));
                __Button_1.SetBinding(global::Xamarin.Forms.Button.TextProperty, "buttonBuy");
                __Button_1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                __Button_1.Margin = new global::Xamarin.Forms.Thickness(5.0);
                __Button_1.HeightRequest = 30.0;
                __Grid_1.Children.Add(__Button_1);

                __ExtendedFrame_1.Content = __Grid_1;
                return __ExtendedFrame_1;
            }
        }
    }
}
