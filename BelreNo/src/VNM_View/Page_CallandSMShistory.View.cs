using System;
using System.Collections.Generic;
using ActivityStates = BelreNo.ActivityStates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Plugin.Messaging;
using Rg.Plugins.Popup.Services;

namespace BelreNo.VNM_View
{
    /// <summary>
    /// Page 3.11
    /// 
    /// Contains the informations related to the SMS and Call Log 
    /// </summary>
    public partial class Page_CallandSMShistory : ContentPage
    {
        #region Initializations and Declarations
            Command _tryAgainCommand;
            public Command TryAgainCommand
            {
                get { return _tryAgainCommand; }
                set { _tryAgainCommand = value; }
            }

            ActivityLayout activityLayout;
            StackLayout mainStack;
            Button callHistory;
            Button smsHistory;
            Grid labelsStack;
            Label SerialNumLabel;
            Label NumberLabel;
            Label StartTimeLabel;
            Label DurationLabel;
            Grid smsLabelStack;
            Label SerialNumLabelsms;
            Label NumberLabelsms;
            Label StartTimeLabelsms;
            StackLayout callStack;
            Grid callGrid;
            ListView CallHistoryList;
            Frame NoCallFrame;
            Label NoCall;
            StackLayout smsStack;
            Frame SMSHistoryFrame;
            ListView SMSHistoryList;
            Frame NoSMSFrame;
            Label NoSMS;
            Label SMSInstructionLabel;
        #endregion

        #region Constructor
            /// <summary>
            /// Sets up the history upload of <see cref="BelreNo.VNM_View.Page_CallandSMShistory"/>.
            /// Opens the Call History Page by Default
            /// Sets the height of the List View (Call History and SMS History)
            /// </summary>
            void InitHistoryUpload()
            {
                Analytics.TrackPage("Page 3.11 - History Upload");
                activityLayout.IsServiceSpecific = false;
                BackgroundColor = Color.Transparent;

                _tryAgainCommand = new Command(this.Connect);

                App.CallArr.Clear();
                App.SMSArr.Clear();

                double height = ScreenHeight - 270;
                int h = (int)height;
                CallHistoryList.HeightRequest = h;
                SMSHistoryList.HeightRequest = h;

                callHistory_Tapped(this, null);
            }
            #endregion

        #region Layout
            /// <summary>
            /// Builds the tabs, the column labels, the call and SMS lists and the empty-state frames
            /// </summary>
            void InitializeComponent()
            {
                Padding = new Thickness(0);

                Style labelBold = (Style)Application.Current.Resources["LABEL_BOLD"];
                Color headerTextColor = Color.FromHex("#696966");
                Color accentColor = Color.FromHex("#FF6E00");
                Color dividerColor = Color.FromHex("#D3D3D3");

                var rootGrid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    BackgroundColor = Color.FromHex("#EBEBEB")
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                mainStack = new StackLayout();

                // Tabs
                var tabGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0)
                };
                Grid.SetRow(tabGrid, 0);
                tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                callHistory = new Button
                {
                    BorderColor = Color.Teal,
                    BorderWidth = 2,
                    Margin = new Thickness(5, 0, 0, 0),
                    BackgroundColor = Color.Teal,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 50,
                    FontSize = 12
                };
                Grid.SetColumn(callHistory, 0);
                tabGrid.Children.Add(callHistory);

                smsHistory = new Button
                {
                    BorderColor = Color.Teal,
                    BorderWidth = 2,
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    TextColor = Color.Teal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 50,
                    FontSize = 12
                };
                Grid.SetColumn(smsHistory, 1);
                tabGrid.Children.Add(smsHistory);

                mainStack.Children.Add(tabGrid);

                // Call log column labels
                labelsStack = new Grid
                {
                    Padding = new Thickness(0, 10, 0, 10),
                    BackgroundColor = Color.Transparent,
                    IsVisible = true
                };
                Grid.SetRow(labelsStack, 1);
                for (int i = 0; i < 4; i++)
                    labelsStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                SerialNumLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(SerialNumLabel, 0);
                labelsStack.Children.Add(SerialNumLabel);

                NumberLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(NumberLabel, 1);
                labelsStack.Children.Add(NumberLabel);

                StartTimeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(StartTimeLabel, 2);
                labelsStack.Children.Add(StartTimeLabel);

                DurationLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 10, 0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(DurationLabel, 3);
                labelsStack.Children.Add(DurationLabel);

                mainStack.Children.Add(labelsStack);

                // SMS log column labels
                smsLabelStack = new Grid
                {
                    Padding = new Thickness(0, 10, 0, 10),
                    BackgroundColor = Color.Transparent,
                    IsVisible = false
                };
                Grid.SetRow(smsLabelStack, 1);
                for (int i = 0; i < 3; i++)
                    smsLabelStack.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                SerialNumLabelsms = new Label
                {
                    Text = "1",
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10, 0, 0, 0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(SerialNumLabelsms, 0);
                smsLabelStack.Children.Add(SerialNumLabelsms);

                NumberLabelsms = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(NumberLabelsms, 1);
                smsLabelStack.Children.Add(NumberLabelsms);

                StartTimeLabelsms = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, 0, 10, 0),
                    FontSize = 15,
                    Style = labelBold,
                    TextColor = headerTextColor
                };
                Grid.SetColumn(StartTimeLabelsms, 2);
                smsLabelStack.Children.Add(StartTimeLabelsms);

                mainStack.Children.Add(smsLabelStack);

                rootGrid.Children.Add(mainStack);

                // Call history
                callStack = new StackLayout
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    Spacing = 0,
                    BackgroundColor = Color.Transparent,
                    IsVisible = true,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(callStack, 2);

                callGrid = new Grid { RowSpacing = 2 };
                callGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                callGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });

                CallHistoryList = new ListView
                {
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HasUnevenRows = true,
                    IsPullToRefreshEnabled = false,
                    SeparatorVisibility = SeparatorVisibility.Default
                };
                Grid.SetRow(CallHistoryList, 1);

                var callHeader = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 5,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                callHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                for (int i = 0; i < 4; i++)
                    callHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                callHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                callHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

                var numberHeader = new Label
                {
                    Text = "NUMBER",
                    Margin = new Thickness(1, 0, 0, 0),
                    TextColor = Color.Teal,
                    FontSize = 13,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(numberHeader, 0);
                Grid.SetColumnSpan(numberHeader, 2);
                callHeader.Children.Add(numberHeader);

                var startTimeHeader = new Label
                {
                    Text = "START TIME",
                    TextColor = accentColor,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 13,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                Grid.SetColumn(startTimeHeader, 2);
                callHeader.Children.Add(startTimeHeader);

                var durationHeader = new Label
                {
                    Text = "DURATION",
                    TextColor = accentColor,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = 13,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                Grid.SetColumn(durationHeader, 3);
                callHeader.Children.Add(durationHeader);

                var callDivider = new BoxView { BackgroundColor = dividerColor };
                Grid.SetRow(callDivider, 1);
                Grid.SetColumnSpan(callDivider, 5);
                callHeader.Children.Add(callDivider);

                CallHistoryList.Header = callHeader;
                CallHistoryList.ItemTemplate = CreateCallHistoryItemTemplate();

                callGrid.Children.Add(CallHistoryList);
                callStack.Children.Add(callGrid);

                NoCall = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                NoCallFrame = new Frame
                {
                    HasShadow = false,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    IsVisible = false,
                    Content = NoCall
                };
                callStack.Children.Add(NoCallFrame);

                rootGrid.Children.Add(callStack);

                // SMS history
                smsStack = new StackLayout
                {
                    Spacing = 0,
                    BackgroundColor = Color.Transparent,
                    IsVisible = false
                };
                Grid.SetRow(smsStack, 2);

                SMSHistoryList = new ListView
                {
                    HasUnevenRows = true,
                    IsPullToRefreshEnabled = false,
                    SeparatorVisibility = SeparatorVisibility.Default,
                    BackgroundColor = Color.Transparent
                };

                var smsHeader = new Grid
                {
                    ColumnSpacing = 5,
                    RowSpacing = 5,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                smsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                smsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                smsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                smsHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                smsHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });

                var smsDivider = new BoxView { BackgroundColor = dividerColor };
                Grid.SetRow(smsDivider, 1);
                Grid.SetColumnSpan(smsDivider, 3);
                smsHeader.Children.Add(smsDivider);

                SMSHistoryList.Header = smsHeader;
                SMSHistoryList.ItemTemplate = CreateSmsHistoryItemTemplate();

                SMSHistoryFrame = new Frame
                {
                    HasShadow = false,
                    Margin = new Thickness(10, 0, 10, 0),
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(0),
                    IsVisible = false,
                    Content = SMSHistoryList
                };
                smsStack.Children.Add(SMSHistoryFrame);

                NoSMS = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = "No sms found",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                NoSMSFrame = new Frame
                {
                    HasShadow = false,
                    Margin = new Thickness(12),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5),
                    IsVisible = false,
                    Content = NoSMS
                };
                smsStack.Children.Add(NoSMSFrame);

                var instructionText = new FormattedString();
                instructionText.Spans.Add(new Span
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "ForFurtherInformation" }).ProvideValue(null),
                    ForegroundColor = Color.FromHex("#4A4A4A")
                });
                instructionText.Spans.Add(new Span
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Here" }).ProvideValue(null),
                    ForegroundColor = Color.Teal
                });

                SMSInstructionLabel = new Label
                {
                    Margin = new Thickness(15, 10),
                    IsVisible = false,
                    FormattedText = instructionText
                };
                var instructionTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                instructionTap.Tapped += OnSMSTapped;
                SMSInstructionLabel.GestureRecognizers.Add(instructionTap);
                smsStack.Children.Add(SMSInstructionLabel);

                rootGrid.Children.Add(smsStack);

                activityLayout = new ActivityLayout();
                activityLayout.Content.Add(rootGrid);
                Content = activityLayout;
            }
            #endregion

        #region Properties
            public double ScreenWidth
            {
                get { return App.ScreenWidth; }
            }
            public double ScreenHeight
            {
                get { return App.ScreenHeight; }
            }
            #endregion

        #region Methods

            /// <summary>
            /// Used for uploading the selected SMS and Call History on to the server
            /// </summary>
            void Upload()
            {
                if (!App.IS_NativeServices)
                {
                    return;
                }

            var result = VerifyDatesAndNumbers();
            if (result != null)
            {
                switch (result)
                {
                    case Result.NoListHistory:
                        DependencyService.Get<Toast>().Show(App.INVALID_CALL_LOG);
                        break;
                    case Result.MinSixCallHistorySelected:
                        DependencyService.Get<Toast>().Show(App.SIX_CALL_HISTORY_NOT_SELECTED);
                        break;
                    case Result.MinTwelveSmsHistorSelected:
                        DependencyService.Get<Toast>().Show(App.TWELVE_SMS_HISTORY_NOT_SELECTED);
                        break;
                    case Result.InvalidCallHistory:
                        DependencyService.Get<Toast>().Show(App.INVALID_CALL_LOG_DATA); // "Listed calls contains invalid entries. Please retry with valid dates and durations."
                        break;
                    case Result.InvalidSmsHistory:
                        DependencyService.Get<Toast>().Show(App.INVALID_SMS_LOG_DATA);
                        break;
                }
                return;
            }

            if (App.SETITCustomerId == 0)
{
	activityLayout.State = ActivityStates.Loading;
	activityLayout.IsServiceSpecific = false;
}

App.IsActivityRunning = true;
activityLayout.State = ActivityStates.Loading;
PostLog();
}
            /// <summary>
            /// Hit the API for uploading the log data
            /// </summary>
            async Task ExecRequest()
            {
                try
                {
                    activityLayout.State = ActivityStates.Loading;

                    if (App.SETITCustomerId == 0)
                    {
                        activityLayout.State = ActivityStates.Loading;
                        activityLayout.IsServiceSpecific = false;
                    }


                using (ArkHttpClient kloud = new ArkHttpClient())
                {
                    string uri = App.SETIT_API_DOMAIN + "/PostCallAndSmsHistory?customerId=" + App.SETITCustomerId;
                    string Json = JsonConvert.SerializeObject(App.CallArr);

                    if (Json != null)
                    {
                        uri = App.SETIT_API_DOMAIN_CV2 + "/SandboxService/api/2/PostCallHistoryJson?customerId=" + App.SETITCustomerId + "&authenticationToken=" + App.ClientAuthenticationKey;
                    }

                    Json = JsonConvert.SerializeObject(App.SMSArr);
                    if (Json != null)
                    {
                        uri = App.SETIT_API_DOMAIN_CV2 + "/SandboxService/api/2/PostSmsHistoryJson?customerId=" + App.SETITCustomerId + "&authenticationToken=" + App.ClientAuthenticationKey;
                    }
                    

                    string b_Uri = await kloud.PostAsyncStringByJson(uri, Json);
                    JToken json = JObject.Parse(b_Uri);
                    string output = json["status"].ToString();

                    if (output == "Success")
                    {
                        if(App.IsUploadFromSetting == false){
                        if (App.IsActivityRunning)
                        {
                            App.IsActivityRunning = false;
                            activityLayout.State = ActivityStates.Routine;
                            DependencyService.Get<Toast>().Show(App.UploadMsg);
                            Analytics.TrackEvent("Upload History Page on Click of Upload History Button");
                        }
                        await Navigation.PushAsync(new Page_HistoryReady());
                        }
                        else
                        {
                        activityLayout.State = ActivityStates.Routine;
                        DependencyService.Get<Toast>().Show(App.UploadMsg);
                        App.IsUploadFromSetting = false;
                        await Navigation.PopAsync();
                        }


                        
                    }
                    else if(output == "Unauthorized")
                    {
                                                activityLayout.State = ActivityStates.Routine;
                                                DependencyService.Get<Toast>().Show(App.UploadMsgFailed);
                                                Analytics.TrackEvent("Upload History Failed");
                    }
                    else
                    {
                        if (App.IsActivityRunning)
                        {
                            App.IsActivityRunning = false;
                            activityLayout.State = ActivityStates.Routine;
                            DependencyService.Get<Toast>().Show(App.UploadMsgFailed);
                            Analytics.TrackEvent("Upload History Failed");
                        }
                    }
                }
            }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
            }

            void HandleException(Exception ex)
            {
                activityLayout.State = ActivityStates.NoInternet;
                activityLayout.IsServiceSpecific = false;

                activityLayout.SetRetryEvent(TryAgainCommand);
            }

            /// <summary>
            /// Connect to the API
            /// </summary>
            async void Connect()
            {
                if (await Connected())
                {
                    await ExecRequest();
                }
            }


            /// <summary>
            /// Checks the network connectivity
            /// </summary>
            public async Task<bool> Connected()
            {
                try
                {
                    string strUrl = App.SETIT_API_DOMAIN + "/GetServerTime";

                    var response = await ArkHttpClient.Client.GetAsync(strUrl);

                    string strTime = await response.Content.ReadAsStringAsync();

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }

            /// <summary>
            /// To check if the client is a valid user
            /// </summary>
            /// <param name="flag">False for validation failure</param>
            void CVClient(bool flag)
            {
                try
                {
                    if (!flag)
                        DependencyService.Get<Toast>().Show(App.MSG_ONLY_CLIENTS);

                    Navigation.PopToRootAsync();

                    throw new Exception();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            #endregion

        #region Events
            void OnSelectAllClick(object sender, EventArgs e)
            {
                try
                {
                    for (int i = 0; i < App.CallArr.Count; i++)
                    {
                        App.CallArr[i].IsSelected = true;
                    }

                    for (int i = 0; i < App.SMSArr.Count; i++)
                    {
                        App.SMSArr[i].IsSelected = true;
                    }
                    callHistory_Tapped(this, null);

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            void OnUploadClick()
            {
                try
                {
                    if (!App.IS_NativeServices)
                    {
                        return;
                    }

                    if (!NetConnect())
                    {
                        DependencyService.Get<Toast>().Show(App.INTERNET_UNAVAILABLE);
                        return;
                    }

                    Upload();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            /// <summary>
            /// Events that happens after activity change
            /// </summary>
            /// <param name="newstate">Destination State</param>
            void OnActivityChanged(ActivityStates newstate)
            {
                try
                {
                    if (newstate == ActivityStates.Routine)
                    {
                        Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
                    }
                    if (newstate == ActivityStates.NoInternet)
                    {
                        if (!NetConnect())
                        {
                            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            /// <summary>
            /// Go the Call History Page
            /// </summary>
            void callHistory_Tapped(object sender, EventArgs e)
            {
                try
                {

                    NoCallFrame.IsVisible = NoCall.IsVisible = false;
                    NoSMSFrame.IsVisible = NoSMS.IsVisible = false;

                    callHistory.TextColor = Color.White;
                    smsHistory.TextColor = Color.Teal;

                    callHistory.BackgroundColor = Color.Teal;
                    smsHistory.BackgroundColor = Color.White;

                    smsLabelStack.IsVisible = false;
                    smsStack.IsVisible = false;

                    labelsStack.IsVisible = true;
                    callStack.IsVisible = true;

                    double height = ScreenHeight - 290 - callHistory.HeightRequest;
                    int h = (int)height;
                    CallHistoryList.HeightRequest = h;

                    NoCallFrame.IsVisible = false;
                    NoSMSFrame.IsVisible = false;


                    if (App.CallArr.Count == 0)
                    {
                        // The user has no call history
                        callHistory.IsVisible = false;
                        smsHistory.IsVisible = false;
                        NoCallFrame.IsVisible = true;
                    }
                    else
                    {
                        callHistory.IsVisible = true;
                        smsHistory.IsVisible = true;
                        NoCallFrame.IsVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    HLog.Show("Exception 11 " + ex);
                }
            }
            /// <summary>
            /// Go the SMS History Page
            /// </summary>
            void smsHistory_Tapped(object sender, EventArgs e)
            {
                try
                {

                    smsHistory.HeightRequest = callHistory.HeightRequest;
                    smsHistory.Margin = callHistory.Margin;
                    smsHistory.HorizontalOptions = callHistory.HorizontalOptions;
                    smsHistory.VerticalOptions = callHistory.VerticalOptions;
                    smsHistory.WidthRequest = callHistory.WidthRequest;



                    if (callHistory.BackgroundColor == Color.Teal)
                    {
                        callHistory.TextColor = Color.Teal;
                        callHistory.BackgroundColor = Color.White;

                        smsHistory.TextColor = Color.White;
                        smsHistory.BackgroundColor = Color.Teal;
                    }
                    else if (smsHistory.BackgroundColor == Color.Teal)
                    {
                        callHistory.TextColor = Color.White;
                        callHistory.BackgroundColor = Color.Teal;

                        smsHistory.TextColor = Color.Teal;
                        smsHistory.BackgroundColor = Color.White;
                    }

                    smsLabelStack.IsVisible = true;
                    smsStack.IsVisible = true;
                    callStack.IsVisible = false;
                    labelsStack.IsVisible = false;

                    double height = ScreenHeight - 290 - smsHistory.HeightRequest;
                    int h = (int)height;
                    SMSHistoryList.HeightRequest = h;


                    NoCallFrame.IsVisible = callHistory.IsVisible = false;
                    SMSInstructionLabel.IsVisible = false;

                    NoSMSFrame.IsVisible = false;
                    NoCallFrame.IsVisible = false;

                    if (App.SMSArr.Count == 0)
                    {
                        smsHistory.IsVisible = false;
                        callHistory.IsVisible = false;

                        NoSMSFrame.IsVisible = true;

                        NoCallFrame.IsVisible = false;


                    }
                    else
                    {
                        smsHistory.IsVisible = true;
                        callHistory.IsVisible = true;
                        NoSMSFrame.IsVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    HLog.Show("Exception 12 " + ex);
                }
            }

            /// <summary>
            /// Events occuring after clicking on upload option
            /// </summary>
            void OnUploadClick(object sender, EventArgs e)
            {
                try
                {
                    if (!App.IS_NativeServices)
                    {
                        return;
                    }

                    if (!NetConnect())
                    {
                        DependencyService.Get<Toast>().Show(App.INTERNET_UNAVAILABLE);
                        return;
                    }

                    Upload();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            async void OnSMSTapped(object sender, EventArgs e)
            {
                try
                {
                    string b_questions = SettingsCVM.SMSHelpLink;
                    if (LocalizationResourceManager.CurrentCulture.TwoLetterISOLanguageName.Equals("vi"))
                    {
                        b_questions = SettingsCVM.SMSHelpLinkVietnamese;
                    }
                    Uri myUri = new Uri(b_questions);
                    Xamarin.Forms.Device.OpenUri(myUri);




                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            void OnTitleSwipped(HeaderLayout.headerType type)
            {
                try
                {
                    switch (type)
                    {
                        case HeaderLayout.headerType.number:
                            UpdateArray<Message>(App.SMSArr, x => x.Number);
                            UpdateArray<CallLogTrans>(App.CallArr, x => x.Number);
                            UpdateColor(type);
                            break;

                        case HeaderLayout.headerType.startDateTime:
                            UpdateArray<Message>(App.SMSArr, x => x.SMStime);
                            UpdateArray<CallLogTrans>(App.CallArr, x => x.Time);
                            UpdateColor(type);
                            break;

                        case HeaderLayout.headerType.duration:
                            App.CallArr.Sort((a, b) =>
                            {
                                return a.Duration.CompareTo(b.Duration);
                            });
                            UpdateColor(type);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            void OnCheckBoxTapped(Header header, ViewType type, bool state)
            {
                try
                {
                    switch (type)
                    {
                        case ViewType.Call:
                            if (state)
                                CallHistoryList.HeaderTemplate = header as DataTemplate;
                            if (!CallHistoryList.ItemsSource.Equals(App.CallArr))
                                CallHistoryList.ItemsSource = App.CallArr;
                            CallHistoryList.RowHeight = ListViewHelper.callListRowHeight;
                            break;

                        case ViewType.SMS:
                            if (state)
                                SMSHistoryList.HeaderTemplate = header as DataTemplate;
                            if (!SMSHistoryList.ItemsSource.Equals(App.SMSArr))
                                SMSHistoryList.ItemsSource = App.SMSArr;

                            SMSHistoryList.RowHeight = ListViewHelper.smsListRowHeight;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            #endregion

        #region Upload helpers
            /// <summary>
            /// Why the selected history cannot be uploaded.
            /// </summary>
            enum Result
            {
                NoListHistory,
                MinSixCallHistorySelected,
                MinTwelveSmsHistorSelected,
                InvalidCallHistory,
                InvalidSmsHistory
            }

            bool NetConnect()
            {
                return CrossConnectivity.Current.IsConnected;
            }

            /// <summary>
            /// At least six calls and twelve SMS must be selected, with a number and a past time each.
            /// </summary>
            Result? VerifyDatesAndNumbers()
            {
                var calls = App.CallArr.FindAll(x => x.IsSelected);
                var messages = App.SMSArr.FindAll(x => x.IsSelected);
                if (calls.Count == 0 && messages.Count == 0)
                    return Result.NoListHistory;
                if (calls.Count < 6)
                    return Result.MinSixCallHistorySelected;
                if (messages.Count < 12)
                    return Result.MinTwelveSmsHistorSelected;
                if (calls.Exists(x => StringHelpers.IsEmpty(x.Number) || x.Duration < 0 || x.Time > DateTime.Now))
                    return Result.InvalidCallHistory;
                if (messages.Exists(x => StringHelpers.IsEmpty(x.Number) || x.SMStime > DateTime.Now))
                    return Result.InvalidSmsHistory;
                return null;
            }

            void PostLog()
            {
                Connect();
            }

            void UpdateArray<T>(List<T> list, Func<T, IComparable> key)
            {
                list.Sort((a, b) => Comparer<IComparable>.Default.Compare(key(a), key(b)));
            }

            /// <summary>
            /// Marks the column header the lists are sorted by.
            /// </summary>
            void UpdateColor(HeaderLayout.headerType type)
            {
                if (CallHistoryList.Header is Grid header)
                {
                    for (int i = 0; i < header.Children.Count; i++)
                    {
                        if (header.Children[i] is Label label)
                            label.TextColor = i == (int)type ? Color.FromHex("#FF6E00") : Color.FromHex("#696966");
                    }
                }
            }
        #endregion
        }
    }
