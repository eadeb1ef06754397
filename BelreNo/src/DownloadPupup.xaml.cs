using BelreNo.Localization;
using PCLStorage;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Share;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interface;

namespace BelreNo
{
    public class DownloadPupup : Rg.Plugins.Popup.Pages.PopupPage
    {
        StackLayout mainLayout, firstLayout;
        ProductViewModel successPostProduct;
        string DownloadUrl;

        private static HttpClient client;

        private HttpClient Client
        {
            get
            {
                if (client != null) return client;
                client = new HttpClient() { DefaultRequestHeaders = { CacheControl = CacheControlHeaderValue.Parse("no-cache, no-store, must-revalidate") } };
                client.DefaultRequestHeaders.Pragma.Add(NameValueHeaderValue.Parse("no-cache"));
                client.Timeout = TimeSpan.FromSeconds(60);
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.CacheControl.NoCache = true;
                return client;
            }
        }

        ObservableCollection<ProductViewModel> bannerItems = new ObservableCollection<ProductViewModel>();
        ProductCarouselBanner banner;

        public DownloadPupup(ProductViewModel data, string downloadUrl)
        {
            try
            {
                DownloadUrl = downloadUrl;
                this.CloseWhenBackgroundIsClicked = false;
                successPostProduct = data;

                mainLayout = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(Application.Current.MainPage.Width / 10, 0, Application.Current.MainPage.Width / 10, 0),
                };

                firstLayout = new StackLayout { Padding = new Thickness(0, 16) };

                var imgClose = new Image()
                {
                    Source = "ic_exit",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 18,
                    HeightRequest = 18
                };
                imgClose.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () =>
                {
                    GoogleAnalyticService.TrackEvent(this, "Product", "Share", "Close");
                    try
                    {
                        await Navigation.PopAllPopupAsync();
                    }
                    catch (Exception e)
                    {
                        DebugHelper.WriteLine("DownloadPupup DownloadPupup() Navigation ===> " + e.Message + "\n" + e.StackTrace);
                    }
                })
                });

                var thankYouLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        imgClose,
                        new Label(){ Text = TextResources.Thankyou, HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold, FontSize = 24 }},
                    Margin = new Thickness(15, 0, 15, 0),
                };

                var downloadLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 15),
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Constant.COLOR_DARK_PRIMARY
                };
                var imgDownload = new Image()
                {
                    Source = "download",
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                };

                imgDownload.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () =>
                {
                    try
                    {
                        GoogleAnalyticService.TrackEvent(this, "Product", "Download", data.Product.ProductName);
                        GoogleAnalyticService.TrackEvent(this, "Category", "Download", data.Product.CategoryName);
                        GoogleAnalyticService.TrackEvent(this, AnalyticTag.URL.ToString(), "URL Clicked", downloadUrl);

                        if (DownloadUrl.Contains("Tormero/download") && Device.RuntimePlatform == Device.Android)
                        {
                            DownloadMp3();
                            return;
                        }

                        Device.OpenUri(new System.Uri(downloadUrl));
                        GoogleAnalyticService.TrackProductPerformance(data.Product.ProductName, "Download", App.Identity.Msisdn);
                    }
                    catch (Exception e)
                    {
                        App.Toast.SendToast("Invalid download url");
                    }
                })
                });

                downloadLayout.Children.Add(new Label() { Text = string.Format(TextResources.DownloadApp, data.Name), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, FontSize = 14, TextColor = Color.White });
                downloadLayout.Children.Add(imgDownload);

                var yourPurchaseLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0, 0), Spacing = 15,
                    Children = {
                        new Label() { Text = string.Format(TextResources.YourPurchase, data.Name), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center,FontSize = 14, Margin = new Thickness(15, 0) },
                        downloadLayout,
                        new Label() { Text = TextResources.Share, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, FontSize = 14 }
                    },
                    Margin = new Thickness(0, 0, 0, 10)
                };

                var imgFacebook = new Image()
                {
                    Source = "ic_facebook",
                    WidthRequest = 32,
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.End,
                };

                imgFacebook.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(async () =>
                    {
                        try
                        {
                            GoogleAnalyticService.TrackEvent(this, "Product", "Share", "Facebook");
                            await Navigation.RemovePopupPageAsync(this);
                            App.Social.FacebookShare(successPostProduct);
                        }
                        catch (Exception e)
                        {
                            ToastHelper.SendToastError(e);
                        }
                    })
                });


                var imgShare = new Image()
                {
                    Source = "ic_share",
                    WidthRequest = 32,
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.Start,
                };

                imgShare.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(async () =>
                {
                    try
                    {
                        GoogleAnalyticService.TrackEvent(this, "Product", "Share", "Share");
                        await Navigation.RemovePopupPageAsync(this);

                        var link = Constant.PRODUCT_DEEP_LINK;
                        var shareLink = $"{link}?id={data.Product.ProductId}";
                        await CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage { Title = "welratra", Text = data.Product.ProductName, Url = shareLink });
                    }
                    catch (Exception e)
                    {
                        DebugHelper.WriteLine("DownloadPupup DownloadPupup() Command ===> " + e.Message + "\n" + e.StackTrace);
                    }
                })
                });

                var shareGrid = new Grid();
                shareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                shareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
                shareGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                firstLayout.Children.Add(thankYouLayout);
                firstLayout.Children.Add(yourPurchaseLayout);

                shareGrid.Children.Add(imgFacebook, 0,0);
                shareGrid.Children.Add(imgShare, 2, 0);
                firstLayout.Children.Add(shareGrid);

                mainLayout.Children.Add(firstLayout);
            }
            catch (Exception e)
            {
#if DEBUG
                DebugHelper.WriteLine("DownloadPupup DownloadPupup() ===> " + e.Message + "\n" + e.StackTrace);
#endif
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                var otherProduct = await ProductService.GetSuccessfulPost(successPostProduct.Product.ProductId);
                if (otherProduct != null)
                {
                    banner = new ProductCarouselBanner(true)
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                    };

                    var productViewModel = otherProduct.Select(x => new ProductViewModel(x, ProductCategoryEnum.ZenvezaProduct)).ToList();


                    bannerItems = new ObservableCollection<ProductViewModel>(productViewModel);
                    banner.ItemsSource = bannerItems;
                    banner.SuccessItemsSource = bannerItems;
                    mainLayout.Children.Add(banner);
                }
                Content = mainLayout;

                await Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(4000);
                    
                    if (App.Identity.IsAuthenticated)
                    {
                        NotificationResponse responseNotification = await NotificationService.GetAll();
                        if (responseNotification?.Notifications != null)
                        {
                            App.Identity.Update(responseNotification.Notifications);
                        }
                    }
                    
                });
                if (Device.RuntimePlatform == Device.Android)
                {
                    DownloadMp3();
                }
            }
            catch (Exception e)
            {
                Content = mainLayout;
#if DEBUG
                DebugHelper.WriteLine("DownloadPupup DownloadPupup() ===> " + e.Message + "\n" + e.StackTrace);
#endif
            }
        }

        void DownloadMp3()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (DownloadUrl.Contains("Tormero/download"))
                    {
                        var response = await GetResponse(DownloadUrl);
                        var isSuccess = response != null && response.IsSuccessStatusCode;
                        var mediaType = response?.Content?.Headers.ContentType?.MediaType;
                        response?.Dispose();



                        if (isSuccess)
                        {
                            if (mediaType != "text/html")
                            {
                                var folder = await FileSystem.Current.GetFolderFromPathAsync(
                                DependencyService.Get<IFileService>().GetCurrentPath(), System.Threading.CancellationToken.None);


                                if(Device.RuntimePlatform == Device.iOS)
                                {
                                    folder = await folder.CreateFolderAsync("Musikku", CreationCollisionOption.OpenIfExists);
                                }

                                
                                var newFileName = successPostProduct.Product.ProductName;
                                foreach (char c in new char[] { '@', ',', '.', ';', '\'', '/', '\\' })
                                {
                                    newFileName = newFileName.Replace(c.ToString(), string.Empty);
                                }

                                var checkExist = await folder.CheckExistsAsync(newFileName + ".mp3");
                                if (checkExist == ExistenceCheckResult.NotFound)
                                {
                                    Downloader.StartDownload(newFileName, FileExtension.MP3, DownloadUrl, false);
                                    return;
                                }

                                else {


                                    if (Downloader.CurrentFileDownloaded != null && newFileName == Downloader.CurrentFileDownloaded.FileName)  {
                                        ToastHelper.SendToast("Downloading your file : " + (Downloader.File.TotalBytesWritten / 1000000f).ToString("0.00") + "/" + (Downloader.File.TotalBytesExpected / 1000000f).ToString("0.00") + " MB");
                                        return;
                                    }
                                    ToastHelper.SendToast("File already downloaded");

                                }
                                return;
                            }
                            ToastHelper.SendToast("Link URL already expired");
                            return;
                        }

                        ToastHelper.SendToast("Failed to download");
                    }
                }
                catch (Exception e)
                {
                    DebugHelper.ShowConsole(e, false);
                    ToastHelper.SendToast("Failed to download");
                }
            });
        }


        private async Task<HttpResponseMessage> GetResponse(string link)
        {
            var popupLoading = new LoadingMessagePopup(TextResources.PleaseWait);

            await Application.Current.MainPage.Navigation.PushPopupAsync(popupLoading);

            var content = new HttpRequestMessage(HttpMethod.Get, link);

            try
            {
                var response = await Client.SendAsync(content, HttpCompletionOption.ResponseHeadersRead);

                await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);

                return response;
            }
            catch (Exception e)
            {
                MessageHelper.ShowConsole(e, false);
                await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
                return null;
            }
        }
    }
}
