/*
 * Wraps a NotificationModel for display, exposing its fields, a font colour driven by the read
 * flag, and commands that open its link or download the linked file. A download first fetches only
 * the response headers through a shared HttpClient while a loading popup is shown. HTML responses
 * are rejected. The file is named after the product looked up by the notification's Product, and
 * Downloader starts only when no .mp3 of that name exists yet. GroupNotificationViewModel holds a
 * titled list of these and opens the notification page for the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;
using BelreNo.Localization;
using BelreNo.Utils.Helpers;
using BelreNo.Utils.Interface;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace BelreNo.ViewModels
{
	public partial class NotificationViewModel : NewBaseViewModel
	{
		readonly Models.NotificationModel _notification;
		bool _showCheck;
		ImageSource _imageCheck;
		bool _isExpand;
		Color _fontState;
		bool _isMp3;
		/// <summary>
		/// Each view model has one popup instance. GetResponse pushes it, and each outcome branch
		/// of DownloadFile removes it.
		/// </summary>
		LoadingMessagePopup popupLoading;

		public bool ShowCheck { get { return _showCheck; } set { _showCheck = value; OnPropertyChanged(nameof(ShowCheck)); } }
		public ImageSource ImageCheck { get { return _imageCheck; } set { _imageCheck = value; OnPropertyChanged(nameof(ImageCheck)); } }
		public bool IsExpand { get { return _isExpand; } set { _isExpand = value; OnPropertyChanged(nameof(IsExpand)); } }
		public Color FontState { get { return _fontState; } set { _fontState = value; OnPropertyChanged(nameof(FontState)); } }
		public bool IsMp3 { get { return _isMp3; } set { _isMp3 = value; OnPropertyChanged(nameof(IsMp3)); } }

		public long Id
		{
			get { return _notification.Id; }
		}
		public string Title
		{
			get { return _notification.Title; }
		}
		public string Message
		{
			get { return _notification.Message; }
		}
		public string ImageBanner
		{
			// Falls back to the "product_banner_rfu" name when the notification has no image.
			get { return !_notification.Image.IsEmpty() ? _notification.Image : "product_banner_rfu"; }
		}
		public string DateTime
		{
			get { return _notification.Date + ", " + _notification.Time; }
		}
		public string Link
		{
			get { return _notification.Link; }
		}
		public string ExLink
		{
			get { return _notification.ExtUrl; }

		}
		public bool IsRead
		{
			// True when the stored flag is "0"; after UpdateRead writes "1", this returns false.
			get { return _notification.IsRead.Equals("0"); }
		}
		public bool HasBanner
		{
			get { return !_notification.Image.IsEmpty(); }
		}
		public double BannerHeight
		{
			// 36% of the native screen width, e.g. a screen 1080 wide gives 388.8.
			get { return DependencyService.Get<Interfaces.INativeHelper>().GetDisplayScreenWidth * 0.36; }
		}

		/// <summary>
		/// Each get builds a new Command object.
		/// </summary>
		public System.Windows.Input.ICommand BannerCommand
		{
			get { return new Command(BannerAction); }
		}
		public System.Windows.Input.ICommand DownloadCommand
		{
			get { return new Command(DownloadAction); }
		}
		public System.Windows.Input.ICommand DownloadOfflineCommand
		{
			get { return new Command(DownloadOfflineAction); }
		}

		/// <summary>
		/// The font starts grey and switches to black only when IsRead is true at construction.
		/// </summary>
		public NotificationViewModel(Models.NotificationModel notification)
		{
			_fontState = Color.FromHex("#B7B8B8");
			popupLoading = new LoadingMessagePopup(TextResources.PleaseWait);
			_notification = notification;

			if (IsRead)
			{
				FontState = Color.FromHex("#000000");
			}
		}

		/// <summary>
		/// Writes "1" into the model's flag and restores the grey font, so IsRead turns false from
		/// here on.
		/// </summary>
		internal void UpdateRead()
		{
			_notification.IsRead = "1";
			FontState = Color.FromHex("#B7B8B8");
		}

		/// <summary>
		/// An empty link does nothing. Links that Constant.IsDeeplink accepts go to
		/// App.ExecuteDeepLink, and any other URL opens through Device.OpenUri.
		/// </summary>
		void BannerAction(object obj)
		{
			var url = _notification.Link;

			if (url.IsEmpty())
				return;

			if (Constant.IsDeeplink(url))
			{
				App.ExecuteDeepLink(new Uri(url));
			}
			else
			{
				Device.OpenUri(new Uri(url));
			}
		}

		void DownloadAction(object obj)
		{
			DownloadFile(false);
		}

		void DownloadOfflineAction(object obj)
		{
			DownloadFile(true);
		}

		/// <summary>
		/// inApp selects the target folder through IFileService.GetCurrentPath and is passed on to
		/// Downloader. The response is disposed right after its status and media type are read,
		/// because only the headers are needed for the decision.
		/// </summary>
		async void DownloadFile(bool inApp)
		{
			var response = await GetResponse(_notification.Link);
			var isSuccess = response != null && response.IsSuccessStatusCode;
			var mediaType = response?.Content?.Headers.ContentType?.MediaType;
			response?.Dispose();

			if (isSuccess)
			{
				// A text/html body is treated as an expired link rather than a file.
				if (mediaType != "text/html")
				{
					IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(DependencyService.Get<IFileService>().GetCurrentPath(inApp));

					// On iOS the existence check and download folder is a "Musikku" subfolder,
					// created if absent.
					if (Device.RuntimePlatform == Device.iOS)
					{
						folder = await folder.CreateFolderAsync("Musikku", CreationCollisionOption.OpenIfExists);
					}

					var result = await ProductService.GetProductById(_notification.Product);

					if (result != null)
					{
						await Application.Current.MainPage.Navigation.RemovePopupPageAsync(popupLoading);

						var fileName = result.Product.ProductName;
						// Strips these characters from the product name, e.g. "Song, Vol. 1"
						// becomes "Song Vol 1", and the .mp3 check uses the result.
						var toRemove = new[] { "@", ",", ".", ";", "'", "/", "\\" };
						foreach (var to in toRemove)
						{
							fileName = fileName.Replace(to, string.Empty);
						}

						var checkExist = await folder.CheckExistsAsync(fileName + ".mp3");
						if (checkExist == ExistenceCheckResult.NotFound)
						{
							Downloader.StartDownload(fileName, FileExtension.MP3, _notification.Link, inApp);
						}
						else
						{
							// An existing file whose name matches Downloader's current download is
							// reported as in progress. Bytes become MB by dividing by 1,000,000,
							// e.g. 2,500,000 of 5,000,000 shows "2.50/5.00 MB".
							if (Downloader.CurrentFileDownloaded != null && fileName == Downloader.CurrentFileDownloaded.FileName)
							{
								ToastHelper.SendToast("Downloading your file : " + (((float)Downloader.File.TotalBytesWritten / 1000000).ToString("0.00") + "/" + ((float)Downloader.File.TotalBytesExpected / 1000000).ToString("0.00")) + " MB");
							}
							else
							{
								ToastHelper.SendToast("File already downloaded");
							}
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

		/// <summary>
		/// The field is static, so every instance shares one client. It is created lazily on first
		/// use with no-cache headers and a 20-second timeout.
		/// </summary>
		static HttpClient _client;
		HttpClient Client
		{
			get
			{
				if (_client != null)
					return _client;
				var client = new HttpClient()
				{
					DefaultRequestHeaders =
					{
						CacheControl = System.Net.Http.Headers.CacheControlHeaderValue.Parse("no-cache, no-store, must-revalidate"),
						Pragma =
						{
							System.Net.Http.Headers.NameValueHeaderValue.Parse("no-cache")
						}
					},
					Timeout = TimeSpan.FromSeconds(20)
				};

				client.DefaultRequestHeaders.Accept.Clear();
				client.DefaultRequestHeaders.CacheControl.NoCache = true;
				_client = client;

				return client;
			}
		}

		/// <summary>
		/// Pushes the loading popup before sending. ResponseHeadersRead completes once headers
		/// arrive, without buffering the body. Any exception is logged and returns null, which
		/// DownloadFile treats as a failure and closes the popup.
		/// </summary>
		async Task<HttpResponseMessage> GetResponse(string link)
		{
			await Application.Current.MainPage.Navigation.PushPopupAsync(popupLoading);

			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, link);

			try
			{
				var responseResult = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

				return responseResult;
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex);
			}

			return null;
		}
	}

	public class GroupNotificationViewModel : NewBaseViewModel
	{
		public bool InAppBrowser { get; set; }
		public bool HasNewNotification
		{
			get
			{
				// True whenever Count is above zero.
				return Count > 0;
			}
		}
		public int Count
		{
			get
			{
				// Counts the notifications whose IsRead is true; a null list gives 0.
				return Notifications?.Count(x => x.IsRead) ?? 0;
			}
		}
		public string Title { get; set; }
		public List<NotificationViewModel> Notifications { get; set; }

		public System.Windows.Input.ICommand DetailNotificationCommand
		{
			get { return new Command(DetailNotificationAction); }
		}

		void DetailNotificationAction(object obj)
		{
			NavigationService.PushPage(new BelreNo.Pages.MenuPage.NotificationPage(Title, Notifications, InAppBrowser));
		}

		public GroupNotificationViewModel(string title, List<Models.NotificationModel> notification, Dictionary<string, string> groupIds)
		{
			Title = title;
			Notifications = notification?.Select(b => new NotificationViewModel(b)).ToList();

			// True when the first groupIds entry whose value equals the title has the key "1". A
			// missing entry yields a default pair with a null key, and a null dictionary yields
			// null, so both give false.
			InAppBrowser = groupIds?.FirstOrDefault(x => x.Value == title).Key == "1";
		}
	}
}
