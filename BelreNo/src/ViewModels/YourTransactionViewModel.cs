/*
 * Drives a three-tab transaction screen for package purchases, voucher reloads and pulsa
 * transfers, each with its own list, tab colors and empty message. Setting one of
 * TransactionVisible, VoucherVisible or PulsaVisible to true marks that tab selected, clears the
 * other two flags and repaints the tabs through the color setters, which keep the Default*Color
 * values in the opposite scheme. RefreshClicked reads the selected tab and reloadClicked to pick a
 * loader, then replaces the contents of the matching list. The loaders set the empty-message flags
 * and text, and the two history loaders go through a per-day cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Enums;
using BelreNo.Localization;
using BelreNo.Utils;
using Xamarin.Forms;

namespace BelreNo.ViewModels
{
	/// <summary>
	/// Starts on the transaction tab: the field initializers below make TransactionVisible true,
	/// TransactionColor the theme color, its default color White and the load button visible,
	/// without running any setter.
	/// </summary>
	public class YourTransactionViewModel : BaseVModel
	{
		public YourTransactionViewModel()
		{	
		}

		public Color DefaultTransactionColor
		{
			get { return _defaultTransactionColor; }
			set
			{
				_defaultTransactionColor = value;
				OnPropertyChanged("DefaultTransactionColor");
			}
		}
		public Color DefaultVoucherColor
		{
			get => _defaultVoucherColor;
			set
			{
				_defaultVoucherColor = value;
				OnPropertyChanged("DefaultVoucherColor");
			}
		}
		public Color DefaultPulsaColor
		{
			get { return _defaultPulsaColor; }
			set
			{
				_defaultPulsaColor = value;
				OnPropertyChanged("DefaultPulsaColor");
			}
		}

		/// <summary>
		/// Assigning the theme color here marks this tab selected: the other two tabs turn White
		/// and the Default*Color values invert, White for this tab and theme for the others.
		/// VoucherColor and PulsaColor follow the same pattern for their own tabs.
		/// </summary>
		public Color TransactionColor
		{
			get
			{
				return _transactionColor;
			}
			set
			{
				_transactionColor = value;
				if (value == Constant.COLOR_THEME)
				{
					VoucherColor = Color.White;
					PulsaColor = Color.White;
					DefaultTransactionColor = Color.White;
					DefaultPulsaColor = Constant.COLOR_THEME;
					DefaultVoucherColor = Constant.COLOR_THEME;
				}
				OnPropertyChanged("TransactionColor");
			}
		}

		public Color VoucherColor
		{
			get
			{
				return _voucherColor;
			}
			set
			{
				_voucherColor = value;
				if (value == Constant.COLOR_THEME)
				{
					PulsaColor = Color.White;
					TransactionColor = Color.White;
					DefaultTransactionColor = Constant.COLOR_THEME;
					DefaultPulsaColor = Constant.COLOR_THEME;
					DefaultVoucherColor = Color.White;
				}
				OnPropertyChanged("VoucherColor");
			}
		}

		public Color PulsaColor
		{
			get
			{
				return _pulsaColor;
			}
			set
			{
				_pulsaColor = value;
				if (value == Constant.COLOR_THEME)
				{
					VoucherColor = Color.White;
					TransactionColor = Color.White;
					DefaultTransactionColor = Constant.COLOR_THEME;
					DefaultPulsaColor = Color.White;
					DefaultVoucherColor = Constant.COLOR_THEME;
				}
				OnPropertyChanged("PulsaColor");
			}
		}

		/// <summary>
		/// Unlike the other two flags, this setter also acts when cleared, so selecting the voucher
		/// or pulsa tab sets IsButtonVisible to false and EmptyTransactionMsg to the voucher
		/// message as a side effect.
		/// </summary>
		public bool TransactionVisible
		{
			get            
			{
				return _transactionVisible;
			}
			set
			{
				_transactionVisible = value;
				if (value == true)
				{
					TransactionColor = Constant.COLOR_THEME;
					VoucherColor = Color.White;
					PulsaColor = Color.White;
					// Today's view shows the load-history button and the plain empty message; the
					// history view leaves the button state as it is and uses the history empty
					// message.
					if (!reloadClicked)
					{
						IsButtonVisible = true;
						EmptyTransactionMsg = TextResources.EmptyTransactionMsg;
					}
					else
					{
						EmptyTransactionMsg = TextResources.EmptyTransactionHistoryMsg;
					}
					VoucherVisible = false;
					PulsaVisible = false;
				}
				else
				{
					IsButtonVisible = false;
					EmptyTransactionMsg = TextResources.EmptyVoucherMsg;
				}

				OnPropertyChanged("TransactionVisible");
			}
		}
		private bool _voucherVisible { get; set; }
		/// <summary>
		/// Setting false only stores the flag and raises the change; the colors are left to the
		/// newly selected tab's setter, which runs its color assignments before clearing the other
		/// flags.
		/// </summary>
		public bool VoucherVisible
		{
			get
			{
				return _voucherVisible;
			}
			set
			{
				_voucherVisible = value;
				if (value == true)
				{
					VoucherColor = Constant.COLOR_THEME;
					TransactionColor = Color.White;
					PulsaColor = Color.White;
					PulsaVisible = false;
					TransactionVisible = false;
				}
				OnPropertyChanged("VoucherVisible");
			}
		}
		private bool _pulsaVisible { get; set; }
		public bool PulsaVisible
		{
			get
			{
				return _pulsaVisible;
			}
			set
			{
				_pulsaVisible = value;
				if (value == true)
				{
					PulsaColor = Constant.COLOR_THEME;
					TransactionColor = Color.White;
					VoucherColor = Color.White;
					VoucherVisible = false;
					TransactionVisible = false;
				}
				OnPropertyChanged("PulsaVisible");
			}
		}
		/// <summary>
		/// Compares SubscriberType with "postpaid" ignoring case, so App.Identity and its
		/// SubscriberType must be non-null whenever this or IsPrepaid is read.
		/// </summary>
		public bool IsPostpaid
		{
			get
			{
				if (!App.Identity.SubscriberType.ToLower().Equals("postpaid"))
					return false;
				else
					return true;
			}
		}
		public bool IsPrepaid => !IsPostpaid;

		public string Title
		{
			get
			{
				return TextResources.YourTransaction;
			}
		}
		public string TransactionTitle
		{
			get
			{
				return TextResources.PurchasePackage;
			}
		}
		public string VoucherTitle
		{
			get
			{
				return TextResources.ReloadTransaction;
			}
		}
		public string TransferPulsaTitle
		{
			get
			{
				return TextResources.TransferPulsa;
			}
		}

		public string EmptyTransactionMsg
		{
			get
			{
				return _emptyTransactionMsg;
			}
			set
			{
				_emptyTransactionMsg = value;
				OnPropertyChanged("EmptyTransactionMsg");
			}
		}
		public string LoadHistoryBtn
		{
			get
			{
				return TextResources.LoadTransactionHistoryBtn;
			}
		}
		public string AmountTitle
		{
			get
			{
				return TextResources.Amount;
			}
		}
		public string EmptyErrorMsgTitle
		{
			get
			{
				return TextResources.EmptyTransactionMsg;
			}
		}
		public string LoadPreviousBtn
		{
			get
			{
				return "< " + TextResources.LoadTodayTransactionBtn;
			}
		}


		public string Icon
		{
			get
			{
				return "ic_transaction_log";
			}
		}
		private bool _transactionVisible { get; set; } = true;
		private string _emptyTransactionMsg { get; set; } = TextResources.EmptyTransactionMsg;

		private Color _defaultTransactionColor { get; set; } = Color.White;
		private Color _defaultVoucherColor { get; set; } = Constant.COLOR_THEME;
		private Color _defaultPulsaColor { get; set; } = Constant.COLOR_THEME;


		private Color _transactionColor { get; set; } = Constant.COLOR_THEME;
		private Color _voucherColor { get; set; } = Color.White;
		private Color _pulsaColor { get; set; } = Color.White;

		ObservableRangeCollection<TransactionModel> _todayTransactionList = new ObservableRangeCollection<TransactionModel>();
		public ObservableRangeCollection<TransactionModel> TodayTransactionList
		{
			get
			{
				return _todayTransactionList;
			}
			set
			{
				_todayTransactionList = value;
				OnPropertyChanged("TodayTransactionList");
			}
		}

		ObservableRangeCollection<TransactionModel> _voucherTransactionList;
		public ObservableRangeCollection<TransactionModel> VoucherTransactionList
		{
			get
			{
				return _voucherTransactionList;
			}
			set
			{
				_voucherTransactionList = value;
				OnPropertyChanged("VoucherTransactionList");
			}
		}

		private ObservableRangeCollection<TransactionModel> _pulsaHistoryList = new ObservableRangeCollection<TransactionModel>();
		public ObservableRangeCollection<TransactionModel> PulsaHisotryList
		{
			get
			{
				return _pulsaHistoryList;
			}
			set
			{
				_pulsaHistoryList = value;
				OnPropertyChanged("PulsaHisotryList");
			}
		}


		private bool _isEmptyMsgVisible { get; set; }
		public bool IsEmptyMsgVisible
		{
			get
			{
				return _isEmptyMsgVisible;
			}
			set
			{
				_isEmptyMsgVisible = value;
				OnPropertyChanged("IsEmptyMsgVisible");
			}
		}
		private bool _isEmptyVoucherMsgVisible { get; set; }
		public bool IsEmptyVoucherMsgVisible
		{
			get
			{
				return _isEmptyVoucherMsgVisible;
			}
			set
			{
				_isEmptyVoucherMsgVisible = value;
				OnPropertyChanged("IsEmptyVoucherMsgVisible");
			}
		}

		private bool _isButtonVisible { get; set; } = true;
		public bool IsButtonVisible
		{
			get
			{
				return _isButtonVisible;
			}
			set
			{
				_isButtonVisible = value;
				OnPropertyChanged("IsButtonVisible");
			}
		}

		/// <summary>
		/// Set from outside; false makes RefreshClicked load today's purchases, true the full
		/// purchase history.
		/// </summary>
		public bool reloadClicked { get; set; }
		/// <summary>
		/// Refreshes only the list of the selected tab. The voucher branch runs only for
		/// non-postpaid subscribers; a postpaid user with the voucher tab selected falls through to
		/// the pulsa branch. Each branch awaits its loader first and only then clears and refills
		/// the list, so the old rows stay shown during the request. Errors are logged and leave the
		/// list in whatever state it reached.
		/// </summary>
		public async Task RefreshClicked()
		{
			try
			{
				if (this.TransactionVisible)
				{
					if (!reloadClicked)
					{
						var data = await TodayTransaction();
						this.TodayTransactionList.Clear();

						this.TodayTransactionList.AddRange(data, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

						IsButtonVisible = true;
					}
					else
					{
						var data = await this.TransactionHistory();
						this.TodayTransactionList.Clear();

						this.TodayTransactionList.AddRange(data, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

						IsButtonVisible = false;
					}
				}
				else if (VoucherVisible && !App.Identity.SubscriberType.ToLower().Equals("postpaid"))
				{
					var data = await this.VoucherHistory();
					this.VoucherTransactionList?.Clear();

					this.VoucherTransactionList.AddRange(data, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
				}
				else
				{
					var data = await this.GetPulsaHistory();
					this.PulsaHisotryList?.Clear();

					this.PulsaHisotryList.AddRange(data, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
				}
			}
			catch (Exception ex)
			{
				DebugHelper.WriteLine("YourTransactionViewModel YourTransactionViewModel() Tapped ===> " + ex.Message + "\n" + ex.StackTrace);
			}
		}

		/// <summary>
		/// Null, empty or failing results all show the empty message and yield an empty list, so
		/// callers never receive null.
		/// </summary>
		private async Task<List<TransactionModel>> TodayTransaction()
		{
			try
			{

				var data = await AccountService.GetTodayTransaction();
				IsEmptyMsgVisible = data == null || data.Count == 0;
				if (IsEmptyMsgVisible)
				{
					EmptyTransactionMsg = TextResources.EmptyTransactionMsg;
				}

				return data == null ? new List<TransactionModel>() : data;

			}
			catch (Exception ex)
			{
				ex.WriteLineError();
				IsEmptyMsgVisible = true;
				EmptyTransactionMsg = TextResources.EmptyTransactionMsg;
				return new List<TransactionModel>();
			}

		}

		/// <summary>
		/// Same contract as TodayTransaction, but reads through the cached history, hides the
		/// load-history button before loading and uses the history empty message.
		/// </summary>
		private async Task<List<TransactionModel>> TransactionHistory()
		{
			IsButtonVisible = false;

			try
			{

				var data = await GetTransactionHistory();
				IsEmptyMsgVisible = data == null || data.Count == 0;
				if (IsEmptyMsgVisible)
				{
					EmptyTransactionMsg = TextResources.EmptyTransactionHistoryMsg;
				}

				return data == null ? new List<TransactionModel>() : data;

			}
			catch (Exception ex)
			{
				ex.WriteLineError();
				IsEmptyMsgVisible = true;
				EmptyTransactionMsg = TextResources.EmptyTransactionHistoryMsg;
				return new List<TransactionModel>();
			}
		}

		/// <summary>
		/// Sets IsEmptyVoucherMsgVisible rather than IsEmptyMsgVisible; on an exception it leaves
		/// both flags and the message untouched and returns an empty list.
		/// </summary>
		private async Task<List<TransactionModel>> VoucherHistory()
		{
			try
			{

				var data = await AccountService.GetVoucherHistory();
				IsEmptyVoucherMsgVisible = data == null || data.Count == 0;
				if (IsEmptyVoucherMsgVisible)
				{
					EmptyTransactionMsg = TextResources.EmptyVoucherMsg;
				}

				return data == null ? new List<TransactionModel>() : data;

			}
			catch (Exception ex)
			{
				ex.WriteLineError();
				return new List<TransactionModel>();
			}
		}

		/// <summary>
		/// Per-day cache under the key "profile/package-purchase-history": a cached entry is reused
		/// only when its Date equals today's short-date string and its Transactions list is
		/// present; otherwise the service is called and the result saved stamped with today. For
		/// example, an entry saved yesterday has a different Date and forces one fetch, after which
		/// later calls today read the cache. The date is text in the current culture's "d" format,
		/// so a culture change makes the entry count as stale.
		/// </summary>
		private async Task<List<TransactionModel>> GetTransactionHistory()
		{
			var url = "profile/package-purchase-history";
			CacheService.TryLoad<TransactionHistory>(url, out TransactionHistory result);
			if (result == null || !DateTime.Now.ToString("d").Equals(result.Date) ||
				result.Transactions == null)
			{
				result = new TransactionHistory
				{
					Transactions = await AccountService.GetTransactionHistory()
				};
				result.Date = DateTime.Now.ToString("d");

				CacheService.Save(result, url);
			}

			return result.Transactions;
		}
		/// <summary>
		/// Uses the same cache key and the same service call as GetTransactionHistory, so whichever
		/// runs first on a given day fills the entry both read.
		/// </summary>
		private async Task<List<TransactionModel>> GetPulsaHistory()
		{
			var url = "profile/package-purchase-history";
			CacheService.TryLoad<TransactionHistory>(url, out TransactionHistory result);
			if (result == null || !DateTime.Now.ToString("d").Equals(result.Date) ||
				result.Transactions == null)
			{
				result = new TransactionHistory
				{
					Transactions = await AccountService.GetTransactionHistory()
				};
				result.Date = DateTime.Now.ToString("d");

				CacheService.Save(result, url);
			}

			return result.Transactions;
		}
	}
}
