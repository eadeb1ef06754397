/*
 * Runs a NAPAS payment inside a web view and returns to the root page once a final result is
 * known. On first appearance it asks the account service for an order id: prepaid subscribers send
 * a discounted amount, and others send the outstanding bill. It then shows either an error page or
 * the payment HTML for that order. Two paths feed the same result check, NapasChecker. Each http
 * page the web view navigates to is downloaded again and scanned for a result marker. A timer also
 * polls the payment status every 15 seconds. When a result is found, the page pops to root and the
 * timer is disposed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.API;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Models;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Timer = Plugin.GoogleAnalytics.Timer;


namespace BelreNo.NapasWebView
{
	public class Page_NapasWebView : BasePage
	{
		NapasWebView NapasWebView;
        int napasStatusCode;
        string napasErrorMessage;
		string orderId;
		double amount;
        string phonenumber;
        string trxType;
        double parsedbillAmount;
        int Counter;

		/// <summary>
		/// Both the first delay and the interval of the status-polling timer.
		/// </summary>
		private TimeSpan TIMEOUT_TIME => TimeSpan.FromSeconds(15);
		/// <summary>
		/// A page counts as finished when it has this hidden input; the value slot takes the digits
		/// 0 to 4, each mapped to a result in NapasChecker.
		/// </summary>
		private const string NAPAS_VALUE_CHECKER_FORMAT = "<input type=\"hidden\" id=\"trxResultFlag\" value=\"{0}\">";
		public const string E_TOPUP = "E_TOPUP";
		public const string POSTPAID_DEPOSIT = "POSTPAID_DEPOSIT";
		public const string POSTPAID_BILL_PAYMENT = "POSTPAID_BILL_PAYMENT";
		/// <summary>
		/// Compared with TimedOutTimes, which grows once per timer tick, so the timeout result can
		/// only come from polling.
		/// </summary>
		private const int TIMEOUT_LIMIT_TIMES = 30; // 15s x 30 = 7.5minutes
		Plugin.GoogleAnalytics.Timer TimeoutTimer;
		int TimedOutTimes;
		bool isSuccessful = false;
		string resultString = string.Empty;

		private Page_NapasWebView()
		{
			NapasWebView = new NapasWebView()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};

			NapasWebView.Navigated += NapasWebView_Navigated;
			// Polling starts 15 seconds after construction, whether or not the order id has been
			// obtained yet.
			TimeoutTimer = new Timer(CheckPaymentStatus, null, TIMEOUT_TIME, TIMEOUT_TIME);
			TimedOutTimes = 0;
			Counter = 0;

			Content = NapasWebView;
		}

		public Page_NapasWebView(double amount, string phone, string trxType = E_TOPUP) : this()
		{
			this.amount = amount;
			this.trxType = trxType;
			this.phonenumber = phone;
			Counter = 0;
		}
        protected async override void OnAppearing()
		{
			base.OnAppearing();
            // The page loads only while the web view has no source, so coming back to this page
            // does not request a second order.
            if (this.NapasWebView.Source == null)
			{
                await APIHelper.Execute(LoadNapasWebView);
			}
		}

        async Task LoadNapasWebView()
		{
			// The subscriber type is lower-cased before the comparison, so any casing of "prepaid"
			// matches.
			if (App.Identity?.SubscriberType?.ToLower() == "prepaid")   // prepaid json from api has capital P no matter lower case in Dev or Live env
			{
				double napasAmount;
				if (App.NAPASDiscount == null)
				{
					napasAmount = amount;
				}
				else
				{
					// Example: amount 100000 with NAPASDiscount "5" gives 5000 off, so 95000 is
					// sent as the payable amount and 100000 as the original.
					var discountPercent = Convert.ToDouble(App.NAPASDiscount);
					var discountedAmount = (amount * discountPercent) / 100;
					napasAmount = amount - discountedAmount;
				}
				var result = await AccountService.GetOrderIdDiscount(napasAmount, amount, phonenumber);
				napasStatusCode = result.statusCode;
                napasErrorMessage = result.message;
				orderId = result.orderId;
			}
			else
			{                 
				var billAmount = App.Identity.Profile?.CreditLimit;
				billAmount = App.totaloutstndingbalance; // this api return oustanding amount
				if (billAmount != null)
				{
					// Letters and spaces are removed and then commas. For example, "1,250,000 VND"
					// becomes "1250000" and parses to 1250000. Any text that still holds a '-' is
					// sent as a bill of 0.
					var newString = System.Text.RegularExpressions.Regex.Replace(billAmount, "[A-Za-z ]", "");
					var separtor = "-";
					var parsedbillAmount = newString.Replace(",","");
					if (parsedbillAmount.Contains(separtor))
					{
						this.parsedbillAmount= 0;
					}
					else
					{
						this.parsedbillAmount= double.Parse(parsedbillAmount);
					}

					var result = await AccountService.GetOrderIdNapasPostpaid(POSTPAID_BILL_PAYMENT, amount, this.parsedbillAmount, phonenumber);
					napasStatusCode = result.statusCode;
                    napasErrorMessage = result.message;
					orderId = result.orderId;
				}
				else
				{
					var result = await AccountService.GetOrderIdNapasPostpaid(POSTPAID_BILL_PAYMENT, amount,0, phonenumber);
                    orderId=result.orderId;
                    napasStatusCode = result.statusCode;
                    napasErrorMessage = result.message;
				}
			}

			// A 405 status shows the server's message, HTML-encoded. A 420 status shows the local
			// "number not valid" text. In both cases the closing line is English only when the
			// culture is exactly "en".
			if (napasStatusCode == 405)
			{
				string Html = null;
				if (App.Localize.GetCulture().ToString().Equals("en"))
				{
					Html = "<html><body><div style='text-align: center;'><br /><br /><br /><br /><br /><h1>" + System.Net.WebUtility.HtmlEncode(napasErrorMessage) + "</h1><br /><br /><h2> Go back </h2></div></body></html>";
				}
				else
				{
					Html = "<html><body><div style='text-align: center;'><br /><br /><br /><br /><br /><h1>" +  System.Net.WebUtility.HtmlEncode(napasErrorMessage) + "</h1><br /><br /><h2> Quay lại </h2></div></body></html>";
				}

				Html = Html.ToString().Replace("\\", string.Empty);

				if (!StringHelpers.IsEmpty(Html))
				{
					var finalSource = new HtmlWebViewSource()
					{
						Html = Html
					};
					NapasWebView.Source = finalSource;
				}
			}
			else if (napasStatusCode == 420)
			{
				string Html = null;
				string language = App.Localize.GetCulture().ToString();
				string message = TextResources.NumberNotValid;

				if (language.Equals("en"))
				{
					Html = "<html><body><div style='text-align: center;'><br /><br /><br /><br /><br /><h1>" + message + "</h1><br /><br /><h2> Go back </h2></div></body></html>";
				}
				else
				{
					Html = "<html><body><div style='text-align: center;'><br /><br /><br /><br /><br /><h1>" + message + "</h1><br /><br /><h2> Quay lại </h2></div></body></html>";
				}

				Html = Html.ToString().Replace("\\", string.Empty);

				if (!StringHelpers.IsEmpty(Html))
				{
					var finalSource = new HtmlWebViewSource()
					{
						Html = Html
					};
					NapasWebView.Source = finalSource;
				}
			}
			else if (!StringHelpers.IsEmpty(orderId))
			{				
				 string napasHTML = null; 
				 await APIHelper.Execute(async () =>
							{
								var result = await AccountService.PassPrderIOdForNapasView(orderId);
								// The absolute path of the loading image is replaced with the bare
								// file name, so the page refers to it by name alone.
								const string subString = "/static/assets/image/loading.gif";
								var napasHTML_ = result.ToString().Replace(subString, "loading.gif");
								napasHTML = napasHTML_;

								if (!StringHelpers.IsEmpty(napasHTML))
								{
									var finalSource = new HtmlWebViewSource()
									{
										Html = napasHTML
									};
									NapasWebView.Source = finalSource;
								}
							});
			}
		}
		// Check napas Transaction
		async void CheckPaymentStatus(object state)
		{
			if (!Navigation.NavigationStack.Any(c => c == this))
			{
				TimeoutTimer.Dispose();
				return;
			}

			TimedOutTimes++;
			var pymentStatus = await AccountService.CheckPaymentStatus(orderId);
			if (pymentStatus != null)
			{
				NapasChecker(pymentStatus.status);
			}
		}

		async void NapasWebView_Navigated(object sender, WebNavigatedEventArgs e)
		{
			// Sources without "http", such as the locally built HTML pages, are ignored; only
			// remote pages are downloaded and checked.
			if (!e.Url.Contains("http"))
			{
				return;
			}
			try
			{
				using (var client = new System.Net.Http.HttpClient())
				{
				// The page is fetched again with a separate HttpClient because its content is
				// needed as a string for the marker search. Any failure is swallowed, and polling
				// remains the fallback.
				var sourceTest = await client.GetStringAsync(new Uri(e.Url));
				
				if (!StringHelpers.IsEmpty(sourceTest))
				{
					Counter++;
					NapasChecker(sourceTest, bypassProcessing: false);
				}
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// The first matching branch sets the message. With bypassProcessing true, the default used
		/// by polling, a PROCESSING status is not final, and the check falls through to the later
		/// branches. The timeout branch fires on "TIME_OUT" or after 30 ticks, about 7.5 minutes,
		/// when no earlier status matched.
		/// </summary>
		async void NapasChecker(string text, bool bypassProcessing = true)
		{
			var resultString = string.Empty;

			if ((text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "0")) || text.Contains("PROCESSING")) && bypassProcessing == false)
			{
				isSuccessful = true;
				resultString = TextResources.YourTransactionIsBeingProcessed;
			}
			else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "1")) || text.Contains("SUCCESS"))
			{
				isSuccessful = true;
				resultString = TextResources.YourTransactionIsCompleted;
			}
			else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "2")) || text.Contains("FAIL"))
			{
				isSuccessful = true;
				resultString = TextResources.YourTransactionCouldNotBeProcessed;
			}
			else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "3")) || text.Contains("CANCELED"))
			{
				isSuccessful = true;
				resultString = TextResources.YourTransactionHasBeenCanceled;
			}
			else if (text.Contains(string.Format(NAPAS_VALUE_CHECKER_FORMAT, "4")) || text.Contains("NOT_FOUND"))
			{
				isSuccessful = true;
				resultString = TextResources.TransactionNotFound;
			}
			else if (text.Contains("TIME_OUT") || TimedOutTimes >= TIMEOUT_LIMIT_TIMES)
			{
				isSuccessful = true;
				resultString = TextResources.NapasTimeOut;
			}

			if (!StringHelpers.IsEmpty(resultString))
			{
				// The pop to root runs on the main thread because this method can be reached from
				// the timer callback. The loading overlay is hidden whether or not the pop
				// succeeds.
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
					 await Navigation.PopToRootAsync();
                     await LoadingHelper.HideLoading();
					}
					catch (Exception ex)
					{
                        await LoadingHelper.HideLoading();
					}
				});
				// Disposing the timer stops further polls once a result has been shown.
				TimeoutTimer?.Dispose();
			}
		}

	}
}
