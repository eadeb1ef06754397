/*
 * Builds the quota-sharing page entirely in code and handles the actions on its rows.
 * InitializeComponent lays out a navigation bar and a body holding three identical number rows
 * (checkbox, phone entry, picker, button), a delete button and a notes table, with SetUpEntryRow
 * and AddNoteRow building the repeated parts. Each row's checkbox Value works as a mode flag: "1"
 * sends a row tap to contact selection and any other value sends it to QR scanning, and both
 * results land in that row's entry. The remove-quota handler converts the second or third row's
 * number according to its picker text, calls the endpoint for the configured environment and
 * clears that row on success.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.GoogleAnalytics;
using PCLStorage;
using FFImageLoading.Work;
using FFImageLoading.Forms;
using Plugin.Media.Abstractions;
using CarouselView.FormsPlugin.Abstractions;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShareQuotaPage : ContentPage
	{
		/// <summary>
		/// These fields are only assigned in InitializeComponent, so they stay null until it has
		/// run.
		/// </summary>
		private NavigationRenderer nav;
		private SideMenuHeader sideMenuHeader;
		/// <summary>
		/// For each of the three rows, the checkbox Value chooses what a row tap does, and the
		/// picker text chooses how the number is converted before it is sent.
		/// </summary>
		private CheckBox FirstRowEntry_CheckBox;
		private StackLayout FirstRowEntryContainer;
		private StackLayout FirstRowEntrySubContainer;
		private TransparentEntry FirstRowEntry;
		private CustomIconPicker FirstRowEntryPicker;
		private Button FirstRowEntryButton;
		private CheckBox SecondRowEntry_CheckBox;
		private StackLayout SecondRowEntryContainer;
		private StackLayout SecondRowEntrySubContainer;
		private TransparentEntry SecondRowEntry;
		private CustomIconPicker SecondRowEntryPicker;
		private Button SecondRowEntryButton;
		private CheckBox ThirdRowEntry_CheckBox;
		private StackLayout ThirdRowEntryContainer;
		private StackLayout ThirdRowEntrySubContainer;
		private TransparentEntry ThirdRowEntry;
		private CustomIconPicker ThirdRowEntryPicker;
		private Button ThirdRowEntryButton;
		private Button DeleteRowEntryButton;

		/// <summary>
		/// pageGrid row 0 (Auto) holds the navigation bar and row 1 (Star) gives the body the
		/// remaining height. Each row's controls are created before SetUpEntryRow configures and
		/// places them, and event handlers are attached after placement.
		/// </summary>
		private void InitializeComponent()
		{
			Title = TranslateText("ShareKuota");
			Icon = "ic_sidemenu_profile";

			Grid pageGrid = new Grid { RowSpacing = 0 };
			pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

			nav = new NavigationRenderer();
			pageGrid.Children.Add(nav, 0, 0);

			StackLayout bodyLayout = new StackLayout
			{
				Spacing = 0,
				BackgroundColor = Color.White
			};

			sideMenuHeader = new SideMenuHeader();
			bodyLayout.Children.Add(sideMenuHeader);

			StackLayout contentLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical,
				BackgroundColor = Color.Transparent,
				Spacing = 10,
				Padding = new Thickness(5, 10, 5, 20)
			};

			Grid entryGrid = new Grid();
			entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.75, GridUnitType.Star) });
			entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.75, GridUnitType.Star) });
			entryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
			entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			entryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			FirstRowEntry_CheckBox = new CheckBox();
			FirstRowEntryContainer = new StackLayout();
			FirstRowEntrySubContainer = new StackLayout();
			FirstRowEntry = new TransparentEntry();
			FirstRowEntryPicker = new CustomIconPicker();
			FirstRowEntryButton = new Button();
			SetUpEntryRow(entryGrid, 0, FirstRowEntry_CheckBox, FirstRowEntryContainer, FirstRowEntrySubContainer, FirstRowEntry, FirstRowEntryPicker, FirstRowEntryButton, LayoutOptions.Center);
			FirstRowEntry.Focused += FirstRowEntry_Focused;
			FirstRowEntryButton.Clicked += FirstRowTapGestureRecognizer;

			SecondRowEntry_CheckBox = new CheckBox();
			SecondRowEntryContainer = new StackLayout();
			SecondRowEntrySubContainer = new StackLayout();
			SecondRowEntry = new TransparentEntry();
			SecondRowEntryPicker = new CustomIconPicker();
			SecondRowEntryButton = new Button();
			SetUpEntryRow(entryGrid, 1, SecondRowEntry_CheckBox, SecondRowEntryContainer, SecondRowEntrySubContainer, SecondRowEntry, SecondRowEntryPicker, SecondRowEntryButton, LayoutOptions.FillAndExpand);
			SecondRowEntry.Focused += SecondRowEntry_Focused;
			SecondRowEntryButton.Clicked += SecondRowTapGestureRecognizer;

			ThirdRowEntry_CheckBox = new CheckBox();
			ThirdRowEntryContainer = new StackLayout();
			ThirdRowEntrySubContainer = new StackLayout();
			ThirdRowEntry = new TransparentEntry();
			ThirdRowEntryPicker = new CustomIconPicker();
			ThirdRowEntryButton = new Button();
			SetUpEntryRow(entryGrid, 2, ThirdRowEntry_CheckBox, ThirdRowEntryContainer, ThirdRowEntrySubContainer, ThirdRowEntry, ThirdRowEntryPicker, ThirdRowEntryButton, LayoutOptions.FillAndExpand);
			ThirdRowEntry.Focused += ThirdRowEntry_Focused;
			ThirdRowEntryButton.Clicked += ThirdRowTapGestureRecognizer;

			contentLayout.Children.Add(entryGrid);

			DeleteRowEntryButton = new Button
			{
				Margin = new Thickness(0, 15),
				Style = GetResourceStyle("ButtonThemeIosDefault"),
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 12
			};
			DeleteRowEntryButton.Clicked += DeleteRowTapGestureRecognizer;
			contentLayout.Children.Add(DeleteRowEntryButton);

			contentLayout.Children.Add(new Divider { BackgroundColor = Constant.DARK_LINE_COLOR });

			contentLayout.Children.Add(new Label
			{
				Style = GetResourceStyle("DarkGrayLabel"),
				Text = TranslateText("Notes"),
				FontSize = 14
			});

			Grid notesGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
			notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
			notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
			notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			AddNoteRow(notesGrid, 0, "HowToShare", "HowToShareDescription");
			AddNoteRow(notesGrid, 1, "HowToRemove", "HowToRemoveDescription");
			AddNoteRow(notesGrid, 2, "HowToRetry", "HowToRetryDescription");
			contentLayout.Children.Add(notesGrid);

			bodyLayout.Children.Add(contentLayout);
			pageGrid.Children.Add(bodyLayout, 0, 1);

			Content = pageGrid;
		}

		/// <summary>
		/// Places one number row into grid row row: checkbox in column 0, the padded entry
		/// container in column 1, picker in column 2 and button in column 3. With star widths 1 :
		/// 3.75 : 2.75 : 2.5 (total 10), the entry column gets 37.5% of the width and the button
		/// column 25%.
		/// </summary>
		void SetUpEntryRow(Grid grid, int row, CheckBox checkBox, StackLayout container, StackLayout subContainer, TransparentEntry entry, CustomIconPicker picker, Button button, LayoutOptions entryVerticalOptions)
		{
			// Starting at "1" puts every row in contact-selection mode until a contact or scan
			// result changes it.
			checkBox.Value = "1";
			grid.Children.Add(checkBox, 0, row);

			container.Padding = new Thickness(1);
			container.HorizontalOptions = LayoutOptions.FillAndExpand;
			container.VerticalOptions = LayoutOptions.Center;

			subContainer.BackgroundColor = Constant.DARK_SUB_PROFILE_COLOR;
			subContainer.Padding = new Thickness(0, 7, 0, 7);

			// The telephone keyboard and the two validator behaviors constrain what can be typed.
			// Only entryVerticalOptions differs between rows: Center for the first row and
			// FillAndExpand for the others.
			entry.Keyboard = Keyboard.Telephone;
			entry.Style = GetResourceStyle("DefaultEntry");
			entry.FontSize = 12;
			entry.HorizontalOptions = LayoutOptions.FillAndExpand;
			entry.VerticalOptions = entryVerticalOptions;
			entry.Behaviors.Add(new NumberValidatorBehavior());
			entry.Behaviors.Add(new MaxLengthValidator());

			subContainer.Children.Add(entry);
			container.Children.Add(subContainer);
			grid.Children.Add(container, 1, row);

			picker.HorizontalOptions = LayoutOptions.FillAndExpand;
			picker.VerticalOptions = LayoutOptions.Center;
			picker.SetValue(CustomIconPicker.ImageProperty, "ic_dropdown");
			grid.Children.Add(picker, 2, row);

			button.Style = GetResourceStyle("ButtonThemeIosDefault");
			button.FontSize = 12;
			button.Text = TranslateText("Default");
			grid.Children.Add(button, 3, row);
		}

		/// <summary>
		/// Adds one notes line as three labels: the translated title in the 100-unit column, a
		/// colon in the 10-unit column and the translated description in the remaining star column.
		/// </summary>
		void AddNoteRow(Grid grid, int row, string titleKey, string descriptionKey)
		{
			grid.Children.Add(new Label
			{
				Style = GetResourceStyle("GrayLabel"),
				FontSize = 12,
				WidthRequest = 100,
				Text = TranslateText(titleKey)
			}, 0, row);

			grid.Children.Add(new Label
			{
				Style = GetResourceStyle("GrayLabel"),
				FontSize = 12,
				Text = ":"
			}, 1, row);

			grid.Children.Add(new Label
			{
				Style = GetResourceStyle("GrayLabel"),
				FontSize = 12,
				Text = TranslateText(descriptionKey)
			}, 2, row);
		}

		/// <summary>
		/// Evaluates the localization markup extension directly, as XAML would, passing null for
		/// the service provider and casting the result to string.
		/// </summary>
		static string TranslateText(string key)
		{
			return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
		}

		// A number typed or picked in any of the row's types goes to the server in the international
		// form without a plus (62...).
		static string ConvertVillageToIndonesiaNumber(string number) => number.NormalizePhoneNumber();

		static string ConvertZenvezaToIndonesiaNumber(string number) => number.NormalizePhoneNumber();

		static string ConvertIndonesiaNumberToPlusMinus(string number) => number.NormalizePhoneNumber();

		/// <summary>
		/// Looks the style up in the application-wide resource dictionary, so the key must be
		/// defined there and Application.Current must be set before the page is built.
		/// </summary>
		static Style GetResourceStyle(string key)
		{
			return (Style)Application.Current.Resources[key];
		}

		/// <summary>
		/// Routes a tap on the first row by its checkbox flag. "1" opens contact selection for this
		/// row's entry and picker. Any other value starts a QR scan tagged with the row name that
		/// NextStepSubmitQR later matches.
		/// </summary>
		private void FirstRowContactTapGestureRecognizer(object sender, EventArgs e)
		{
			string action = FirstRowEntry_CheckBox.Value;
			if (action == "1")
			{
				HandleSelectContact(FirstRowEntry, FirstRowEntryPicker);
			}
			else
			{
				HandleScanQR("FirstRowEntry");
			}
		}

		/// <summary>
		/// Same routing as the first row, applied to the second row's controls and tag.
		/// </summary>
		private void SecondRowContactTapGestureRecognizer(object sender, EventArgs e)
		{
			string action = SecondRowEntry_CheckBox.Value;
			if (action == "1")
			{
				HandleSelectContact(SecondRowEntry, SecondRowEntryPicker);
			}
			else
			{
				HandleScanQR("SecondRowEntry");
			}
		}

		/// <summary>
		/// Same routing as the first row, applied to the third row's controls and tag.
		/// </summary>
		private void ThirdRowContactTapGestureRecognizer(object sender, EventArgs e)
		{
			string action = ThirdRowEntry_CheckBox.Value;
			if (action == "1")
			{
				HandleSelectContact(ThirdRowEntry, ThirdRowEntryPicker);
			}
			else
			{
				HandleScanQR("ThirdRowEntry");
			}
		}

		/// <summary>
		/// Removes the shared quota for one number. The second row is used when its text is
		/// non-empty; otherwise the third row is used, even if it is empty too. For example, with
		/// the second row blank and the third picker showing INDONESIAN, the third row's text goes
		/// through ConvertIndonesiaNumberToPlusMinus.
		/// </summary>
		private void DeleteRowRemoveQuotaTapGestureRecognizer(object sender, EventArgs e)
		{
			string numberShare;
			TransparentEntry numberEntry;
			string popUpPickerText;

			if (SecondRowEntry.Text == string.Empty || SecondRowEntry.Text == null)
			{
				numberEntry = ThirdRowEntry;
				popUpPickerText = ThirdRowEntryPicker.ImageWithText.Text;
			}
			else
			{
				numberEntry = SecondRowEntry;
				popUpPickerText = SecondRowEntryPicker.ImageWithText.Text;
			}

			numberShare = numberEntry.Text;
			// A picker text that matches none of the three constants leaves the entry text
			// unconverted.
			if (popUpPickerText == Constant.VILLAGE)
			{
				numberShare = ConvertVillageToIndonesiaNumber(numberEntry.Text);
			}
			else if (popUpPickerText == Constant.ZENVEZA)
			{
				numberShare = ConvertZenvezaToIndonesiaNumber(numberEntry.Text);
			}
			else if (popUpPickerText == Constant.INDONESIAN)
			{
				numberShare = ConvertIndonesiaNumberToPlusMinus(numberEntry.Text);
			}


			// The progress bar is shown before the request is queued on the main thread and is
			// hidden only after the response has been parsed.
			DependencyService.Get<IAlert>().showProgressBar();
			Device.BeginInvokeOnMainThread(async () =>
			{
				GoogleAnalyticsHelper.logEvent(Constant.CATEGORY_QUOTA, "Remove Quota");

                string quotaResponse;
                // Each known environment uses its own URL template with numberShare formatted in;
                // any other value falls back to the live template.
                if (Constant.APP_ENVIRONMENT == "live")
                {
                    quotaResponse = await HttpClientHelper.getDataFromServer(string.Format(Constant.SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA, numberShare));
                }
                else if (Constant.APP_ENVIRONMENT == "uat")
                {
                    quotaResponse = await HttpClientHelper.getDataFromServer(string.Format(Constant.SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_UAT, numberShare));
                }
                else if (Constant.APP_ENVIRONMENT == "staging")
                {
                    quotaResponse = await HttpClientHelper.getDataFromServer(string.Format(Constant.SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_STAGING, numberShare));
                }
                else if (Constant.APP_ENVIRONMENT == "live2")
                {
                    quotaResponse = await HttpClientHelper.getDataFromServer(string.Format(Constant.SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA_LIVE2, numberShare));
                }
                else
                {
                    quotaResponse = await HttpClientHelper.getDataFromServer(string.Format(Constant.SERVER_URL_REGISTRATION_POSTPAID_REMOVE_QUOTA, numberShare));
                }
                RemoveQuotaResponse resp = JsonConvert.DeserializeObject<RemoveQuotaResponse>(quotaResponse);
				// Status is compared as a string. On "200" the used row is cleared and its picker
				// is reset to VILLAGE; any other status leaves the row unchanged.
				if (resp.status == "200")
				{
					numberEntry.Text = string.Empty;
					(numberEntry == SecondRowEntry ? SecondRowEntryPicker : ThirdRowEntryPicker).ImageWithText.Text = Constant.VILLAGE;
				}

				DependencyService.Get<IAlert>().hideProgressBar();
				// The server message is shown whatever the status, and choosing OK opens the sms
				// URI scheme.
				bool addToContactBook = await DisplayAlert("", resp.message, Constant.OK, Constant.CANCEL);
				if (addToContactBook)
					Device.OpenUri(new Uri("sms://"));
			});
		}

		/// <summary>
		/// Asks the platform contact service for a contact and uses only its first number record. A
		/// selected contact switches all three checkboxes to "2", so later row taps go to QR
		/// scanning. MOBILE/PREFERRED fill the raw number under VILLAGE,
		/// MOBILE_CAPITALIZED/PREFERRED_CAPITALIZED fill a converted number under INDONESIAN, and
		/// any other type leaves the entry unchanged.
		/// </summary>
		void HandleSelectContact(TransparentEntry entry, CustomIconPicker pickerText)
		{
			IPhoneContactService IPCS = DependencyService.Get<IPhoneContactService>();
			ContactModel contactSelected = IPCS.SelectContact();

			if (contactSelected != null)
			{
				FirstRowEntry_CheckBox.Value = SecondRowEntry_CheckBox.Value = ThirdRowEntry_CheckBox.Value = "2";
				string ntype = contactSelected.ContactNumberInformationRecord[0].NumberType;
				if (ntype == Constant.MOBILE || ntype == Constant.PREFERRED)
				{
					pickerText.ImageWithText.Text = Constant.VILLAGE;
					entry.Text = contactSelected.ContactNumberInformationRecord[0].ContactNumber;
				}
				else if (ntype == Constant.MOBILE_CAPITALIZED || ntype == Constant.PREFERRED_CAPITALIZED)
				{
					pickerText.ImageWithText.Text = Constant.INDONESIAN;
					entry.Text = ConvertIndonesiaNumberToPlusMinus(contactSelected.ContactNumberInformationRecord[0].ContactNumber);
				}
			}
		}
		/// <summary>
		/// Opens a ZXing scanner page when the device has a camera that can take photos; otherwise
		/// it shows an alert without awaiting it. The try covers only the check and the push,
		/// because the scan callback runs later and its exceptions are not caught here.
		/// </summary>
		async void HandleScanQR(string tag)
		{
			try
			{
				if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
				{
					_ =DisplayAlert("Attention", "No Camera available.", Constant.OK);
				}
				else
				{
					ZXing.Net.Mobile.Forms.ZXingScannerPage scanPage = new ZXing.Net.Mobile.Forms.ZXingScannerPage();
					
					scanPage.OnScanResult += (result) =>
					{

						// Stop analysis until we navigate away so we don't keep reading barcodes
						scanPage.IsScanning = false;

						{
							DependencyService.Get<IAlert>().showProgressBar();
							// On the main thread, all checkboxes become "2" and the scanner page
							// is popped. Only after that does NextStepSubmitQR fill the tagged row
							// and restore that row's flag to "1".
							Device.BeginInvokeOnMainThread(async () =>
							{
								FirstRowEntry_CheckBox.Value = SecondRowEntry_CheckBox.Value = ThirdRowEntry_CheckBox.Value = "2";
								LogMessage("info", "Scan Result: " + result.Text);
								DependencyService.Get<IAlert>().hideProgressBar();
								await Navigation.PopAsync();
								NextStepSubmitQR(result.Text, tag);
							});
						}
					};
					await Navigation.PushAsync(scanPage);
				}
			}
			catch (System.Exception ex)
			{
				LogMessage("error", "C# side caughts: " + ex);
			}
		}

		/// <summary>
		/// Writes the scanned text unconverted into the row named by tag and sets only that row's
		/// checkbox back to "1"; an unknown tag changes nothing.
		/// </summary>
		void NextStepSubmitQR(string r, string tag)
		{
			if (tag == "FirstRowEntry")
			{
				FirstRowEntry.Text = r;
				FirstRowEntry_CheckBox.Value = "1";
			}
			else if (tag == "SecondRowEntry")
			{
				SecondRowEntry.Text = r;
				SecondRowEntry_CheckBox.Value = "1";
			}
			else if (tag == "ThirdRowEntry")
			{
				ThirdRowEntry.Text = r;
				ThirdRowEntry_CheckBox.Value = "1";
			}
		}
		/// <summary>
		/// Writes "type - message" through Debug.WriteLine, whose calls are compiled only into
		/// builds that define DEBUG.
		/// </summary>
		void LogMessage(string type, string message)
		{
			System.Diagnostics.Debug.WriteLine(type + " - " + message);
		}
	}
}
