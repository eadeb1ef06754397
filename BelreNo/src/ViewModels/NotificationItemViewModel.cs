/*
 * Drives one notification row: the constructor copies a NotificationItem into bindable properties,
 * and each setter raises a change notice. ImageCommand opens the item's link through
 * App.ExecuteDeepLink, while OfflineCommand and DownloadCommand both run DownloadFile and differ
 * only in the inApp flag that picks the target folder. DownloadFile shows the loading popup
 * through GetResponse and rejects HTML replies. It names the file after the product fetched by
 * ProductService, then starts a download, reports the running download's progress, or says the
 * file exists. All requests share one lazily built static HttpClient.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interface;
using PCLStorage;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
	public class NotificationItemViewModel : BaseViewModel
	{
		private bool _isOpen;

		/// <summary>
		/// Starts true, as does _isShowTitle, so the row and its title are visible until changed.
		/// </summary>
		private bool _isShow = true;

		private bool _isShowImage;

		private bool _isShowMessageWithoutImage;

		private bool _isShowTitle = true;

		private bool _showMp3Button;
		private bool _isNotRead;

		private string _titleNotification;

		private string _messageNotification;

		private string _dateNotification;

		private string _timeNotification;

		private string _imageUrlNotification;

		private string _urlNotification;

		/// <summary>
		/// One popup per item; GetResponse pushes it and DownloadFile removes this same instance on
		/// each branch.
		/// </summary>
		private LoadingMessagePopup popupLoading = new LoadingMessagePopup(TextResources.PleaseWait);

		private Downloader downloader = new Downloader();

		private int _id;
        private string _productNotification;

        public int IdNotification
		{
			get{ return _id;}
			set
			{
				_id = value;
				OnPropertyChanged();
			}
		}

		public string TitleNotification
		{
			get =>_titleNotification;
            set
			{
				_titleNotification = value;
				OnPropertyChanged();
			}
		}

		public string MessageNotification
		{
			get => _messageNotification;
			set
			{
				_messageNotification = value;
				OnPropertyChanged();
			}
		}

		public string DateNotification
		{
			get => _dateNotification;
			set
			{
				_dateNotification = value;
				OnPropertyChanged();
			}
		}

		public string TimeNotification
		{
			get => _timeNotification;
			set
			{
				_timeNotification = value;
				OnPropertyChanged();
			}
		}

		public string ImageUrlNotification
		{
			get => _imageUrlNotification;
			set
			{
				_imageUrlNotification = value;
				OnPropertyChanged();
			}
		}

		public string UrlNotification
		{
			get => _urlNotification;
			set
			{
				_urlNotification = value;
				OnPropertyChanged();
			}
		}

		public bool IsOpen
		{
			get => _isOpen;
			set
			{
				_isOpen = value;
				OnPropertyChanged();
			}
		}

		public bool IsShow
		{
			get => _isShow;
			set
			{
				_isShow = value;
				OnPropertyChanged();
			}
		}

		public bool IsShowImage
		{
			get => _isShowImage;
			set
			{
				_isShowImage = value;
				OnPropertyChanged();
			}
		}

		public bool IsShowTitle
		{
			get => _isShowTitle;
			set
			{
				_isShowTitle = value;
				OnPropertyChanged();
			}
		}

		public bool IsShowMessageWithoutImage
		{
			get => _isShowMessageWithoutImage;
			set
			{
				_isShowMessageWithoutImage = value;
				OnPropertyChanged();
			}
		}

		public bool IsNotRead
		{
			get => _isNotRead;
			set
			{
				_isNotRead = value;
				OnPropertyChanged();
			}
		}

		public bool ShowMp3Button
		{
			get => _showMp3Button;
			set
			{
				_showMp3Button = value;
				OnPropertyChanged();
			}
		}

		public string ProductNotification
		{
			get => _productNotification;
			set
			{
				_productNotification = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Each read builds a new Command, so bindings get a fresh instance every time the property
		/// is read.
		/// </summary>
		public Command OfflineCommand => new Command(OfflineAction);

		public Command DownloadCommand => new Command(DownloadAction);

		public Command ImageCommand => new Command(ImageAction);


        public NotificationItemViewModel(NotificationItem notificationItem)
		{
			TitleNotification = notificationItem.Title;
			MessageNotification = notificationItem.Message;
			DateNotification = notificationItem.Date;
			TimeNotification = notificationItem.Time;
			UrlNotification = notificationItem.Link;
			ImageUrlNotification = notificationItem.Image;
			// Only an IsRead of 0 counts as unread; any other value marks the item read.
			IsNotRead = notificationItem.IsRead == 0;
			IdNotification = notificationItem.Id;
            ProductNotification = notificationItem.Product;
		}

		private void OfflineAction(object obj)
		{
			DownloadFile(inApp: true);
		}

		private void DownloadAction(object obj)
		{
			DownloadFile(inApp: false);
		}

		private async void ImageAction(object obj)
		{
			// Empty links and links containing Tormero/download are ignored here and not opened as
			// deep links.
			if (StringHelpers.IsEmpty(UrlNotification) || UrlNotification.Contains("Tormero/download"))
			{
				return;
			}
			try
			{
				if (UrlNotification.Contains(":"))
				{
					if (UrlNotification.Contains(Constant.BASE_API))
					{
						UrlNotification.ToString().Replace(Constant.BASE_API, string.Empty).Trim();
					}
                }
                else if (UrlNotification.Contains("http://203.0.113.37:8080")){
                    UrlNotification.ToString().Replace("http://203.0.113.37:8080", string.Empty).Trim();
                }
                else if (UrlNotification.Contains(Constant.DEEPLINK_ENDPOINT2))
                {
                    UrlNotification.ToString().Replace(Constant.DEEPLINK_ENDPOINT2, string.Empty).Trim();
                }
				// The method is async void, so a bad URI or a deep-link failure is logged here
				// instead of escaping to the caller.
				await App.ExecuteDeepLink(new Uri(UrlNotification));
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLineError(ex);
			}
		}

		/// <summary>
		/// The method is async void, so every exception is caught below, logged, and reported as a
		/// failed download.
		/// </summary>
		private async void DownloadFile(bool inApp)
		{
			try
			{
				using HttpResponseMessage response = await GetResponse(UrlNotification);
				if (response != null)
				{
					// A text/html reply is treated as an expired link rather than a file; any
					// other media type proceeds.
					if (!response.Content.Headers.ContentType.MediaType.Equals("text/html"))
					{
						// inApp selects the base path from IFileService; on iOS, files go into a
						// Musikku subfolder, which is created if absent.
						IFolder rootFolder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath(inApp));
						if (Device.RuntimePlatform == Device.iOS)
						{
							rootFolder = await rootFolder.CreateFolderAsync("Musikku", CreationCollisionOption.OpenIfExists);
						}
						ProductIDResponse productIDResponse = await ProductService.GetProductById(ProductNotification);
						if (productIDResponse != null)
						{
							await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
							string fileName = productIDResponse.Product.ProductName;
							// Stripping these seven characters turns the product name into a file
							// name, e.g. "Rock, Vol.1" becomes "Rock Vol1".
							string[] charsToStrip = new string[7]
							{
							"@",
							",",
							".",
							";",
							"'",
							"/",
							"\\"
							};
							foreach (string oldValue in charsToStrip)
							{
								fileName = fileName.Replace(oldValue, string.Empty);
							}
							// Only a missing .mp3 of that name starts a download; an existing one
							// that is the file now downloading gets a progress toast instead.
							if ((await rootFolder.CheckExistsAsync(fileName + ".mp3")) == ExistenceCheckResult.NotFound)
							{
								Downloader.StartDownload(fileName, FileExtension.MP3, UrlNotification, inApp);
							}
							else if (Downloader.CurrentFileDownloaded != null && fileName == Downloader.CurrentFileDownloaded.FileName)
							{
								// Bytes are divided by 1,000,000, so 2,500,000 written of
								// 5,000,000 shows as 2.50/5.00 MB.
								ToastHelper.SendToast("Downloading your file : " + ((float)Downloader.File.TotalBytesWritten / 1000000f).ToString("0.00") + "/" + ((float)Downloader.File.TotalBytesExpected / 1000000f).ToString("0.00") + " MB");
							}
							else
							{
								ToastHelper.SendToast("File already downloaded");
							}
						}
						else
						{
							await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
							ToastHelper.SendToast("Failed to download");
						}
					}
					else
					{
						await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
						ToastHelper.SendToast("Link URL already expired");
					}
				}
				else
				{
					await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
					ToastHelper.SendToast("Failed to download");
				}
			}
			catch (Exception ex)
			{
				DebugHelper.ShowConsole(ex);
				// The popup may already be gone, for example removed at the product check before
				// the exception, so it is removed only if still stacked.
				if (PopupNavigation.Instance.PopupStack.Contains(popupLoading))
					await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);
				ToastHelper.SendToast("Failed to download");
			}
		}

		private async Task<HttpResponseMessage> GetResponse(string link)
		{
			try
			{
				// The popup is pushed before sending; ResponseHeadersRead returns once the headers
				// arrive, so the content type is checked without reading the body.
				await Application.Current.MainPage.Navigation.PushPopupAsync(popupLoading);
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, link);
				return await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
			}
			catch (Exception e)
			{
				// Any failure, including an invalid link, yields null, which DownloadFile reports
				// as a failed download.
				MessageHelper.ShowConsole(e);
				return null;
			}
		}

		/// <summary>
		/// Static, so every item reuses one client built on first use, with a 60-second timeout and
		/// no-cache request headers.
		/// </summary>
		private static HttpClient _client;
		private HttpClient Client
		{
			get
			{
				if (_client != null)
					return _client;
				HttpClient client = new HttpClient
				{
					DefaultRequestHeaders =
					{
						CacheControl = CacheControlHeaderValue.Parse("no-cache, no-store, must-revalidate")
					}
				};
				client.DefaultRequestHeaders.Pragma.Add(NameValueHeaderValue.Parse("no-cache"));
				client.Timeout = TimeSpan.FromSeconds(60.0);
				client.DefaultRequestHeaders.Accept.Clear();
				client.DefaultRequestHeaders.CacheControl.NoCache = true;
				_client = client;
				return client;
			}
		}
	}
}
