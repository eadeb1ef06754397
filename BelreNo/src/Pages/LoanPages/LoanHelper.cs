/*
 * Reads the values the loan forms send: a parameter picker gives the chosen item's id, an area
 * picker the chosen area's id, a month/year/day picker the chosen text, and an entry or editor its
 * text ("" when empty). IsValidDate tells whether the day exists in that month and year.
 */
using System;
using BelreNo.Services.API.CashLoan;
using Xamarin.Forms;

namespace BelreNo.Pages.LoanPages
{
    public static class LoanHelper
    {
        public static string GetPickerValueParameter(Picker picker)
        {
            return (picker?.SelectedItem as ParameterDataResponse)?.Id.ToString() ?? string.Empty;
        }

        public static object GetPickerValueArea(Picker picker)
        {
            return (picker?.SelectedItem as AreaResponse)?.Id.ToString() ?? string.Empty;
        }

        public static string GetPickerMonthOrYear(Picker picker)
        {
            return picker?.SelectedItem?.ToString() ?? string.Empty;
        }

        public static string GetEntryValue(Entry entry)
        {
            return entry?.Text ?? string.Empty;
        }

        public static string GetEditorValue(Editor editor)
        {
            return editor?.Text ?? string.Empty;
        }

        public static bool IsValidDate(int year, int month, int day)
        {
            return year >= 1 && year <= 9999 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month);
        }
    }
}
