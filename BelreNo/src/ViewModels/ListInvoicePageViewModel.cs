/*
 * Loads invoice transactions from InvoiceService, grouped by key, into Invoices, with one
 * InvoiceTransactionViewModel per group. Each group's callback toggles that group's detail state.
 * requestDataToServer drives the page's loading indicator. On a null result or an exception it
 * shows the page's error view, with itself as the retry action.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using BelreNo.Utils.Helpers;
using BelreNo.Localization;
using BelreNo.Utils.Interfaces;

namespace BelreNo.ViewModels
{
	public class ListInvoicePageViewModel : NewBaseViewModel
	{
		bool _isEmptyInvoice;
		ObservableCollection<InvoiceTransactionViewModel> _invoices;

		public bool IsEmptyInvoice { get { return _isEmptyInvoice; } set { SetProperty(ref _isEmptyInvoice, value); } }
		public ObservableCollection<InvoiceTransactionViewModel> Invoices { get { return _invoices; } set { SetProperty(ref _invoices, value); } }

		public ListInvoicePageViewModel(IBasePage page)
		{
			_currentPage = page;
		}

		/// <summary>
		/// This is async void, so callers cannot await it and it catches its own errors.
		/// StopLoading runs only on the non-null path; the error paths hand control to ShowError
		/// instead.
		/// </summary>
		internal async void requestDataToServer()
		{
			try
			{
				await _currentPage.StartLoading();
				var res = await InvoiceService.GetInvoiceTransaction();
				if (res != null)
				{
					// A non-null result whose Data is null or empty sets IsEmptyInvoice and leaves
					// Invoices unchanged.
					if (res?.Data?.Any() ?? false)
					{
						var list = new System.Collections.Generic.List<InvoiceTransactionViewModel>();
						foreach (var item in res.Data)
						{
							var inData = item.Value.Select(x => new InvoiceTransactionDataViewModel(x)).ToList();

							// The callback captures the group's key, so a tap on that group finds
							// it again by Title in UpdateList.
							list.Add(new InvoiceTransactionViewModel(item.Key, inData, () =>
							{
								UpdateList(item.Key);
							}));
						}
						Invoices = new ObservableCollection<InvoiceTransactionViewModel>(list);
					}
					else
					{
						IsEmptyInvoice = true;
					}
					await _currentPage.StopLoading();
				}
				else
				{
					await _currentPage.ShowError(() => requestDataToServer());
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
				await _currentPage.ShowError(() => requestDataToServer());
			}
		}

		/// <summary>
		/// A group with no rows flips IsDetailEmpty; otherwise IsDetailVisible flips. The item is
		/// then removed and reinserted at the same index so the list redraws that row. Exceptions
		/// are logged and swallowed, such as First throwing when no Title matches.
		/// </summary>
		void UpdateList(string name)
		{
			try
			{
				var item = Invoices?.First(x => x.Title.Equals(name));
				var index = Invoices?.IndexOf(item);
				if (item?.Data == null || !item.Data.Any())
				{
					item.IsDetailEmpty = !item.IsDetailEmpty;
				}
				else
				{
					item.IsDetailVisible = !item.IsDetailVisible;
				}
				Invoices.RemoveAt(index ?? 0);
				Invoices.Insert(index ?? 0, item);
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
	}
}
