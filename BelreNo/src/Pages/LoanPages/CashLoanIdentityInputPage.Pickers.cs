/*
 * Backs the pickers and the continue button of the cash loan identity form. Changing
 * PickerKabupaten loads the matching areas into pickerKecamatan, and three helpers build the year,
 * month and day choices for the birth date pickers. ButtonLanjut_OnClicked reads every picker and
 * entry into one keyed parameter dictionary, checks the date and the agreement box, submits the
 * form and moves to the next page on success. Failures are shown as toasts or logged to the
 * console, never rethrown.
 */
using System;
using System.Collections.Generic;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;

namespace BelreNo.Pages.LoanPages
{
    public partial class CashLoanIdentityInputPage : ContentView
    {
        private async void PickerKabupatenOnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // If nothing is selected, the cast gives null and reading Id throws; that is only
                // logged, and pickerKecamatan keeps its old items.
                AreaResponse[] result = await CashLoanService.GetListAreaBasedOnID_KreditPintar(((AreaResponse)PickerKabupaten.SelectedItem).Id);
                // The fetched areas are stored in the PickerKecamatan list and then bound to the
                // pickerKecamatan control, replacing any earlier choices.
                PickerKecamatan = new List<AreaResponse>(result);
                pickerKecamatan.ItemsSource = PickerKecamatan;
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
            }
        }

        private List<string> GetListOfYear()
        {
            try
            {
                List<string> result = new List<string>();
                int tahunSekarang = DateTime.Now.Year;
                int tigaEnamPuluhTahunLalu = tahunSekarang - 60;
                int tujuhBelasTahunLalu = tahunSekarang - 17;
                // With current year Y the list runs from Y-60 up to Y-18 inclusive, 43 entries,
                // because the upper bound is exclusive.
                for (int i = tigaEnamPuluhTahunLalu; i < tujuhBelasTahunLalu; i++)
                {
                    result.Add(i.ToString());
                }

                return result;
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
                return new List<string>();
            }
        }

        private List<string> GetListOfDate()
        {
            try
            {
                List<string> result = new List<string>();
                // Days 1 to 31 are offered for every month, so impossible days such as 31 with
                // month 2 are only rejected later, by IsValidDate in ButtonLanjut_OnClicked.
                for (int i = 1; i <= 31; i++)
                {
                    result.Add(i.ToString());
                }

                return result;
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
                return new List<string>();
            }
        }

        private List<string> GetListOfMonth()
        {
            try
            {
                List<string> result = new List<string>();
                // The months are plain unpadded strings "1" to "12", which Convert.ToInt32 turns
                // back into numbers when the form is submitted.
                for (int i = 1; i <= 12; i++)
                {
                    result.Add(i.ToString());
                }

                return result;
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception, false);
                return new List<string>();
            }
        }

        private async void ButtonLanjut_OnClicked(object sender, EventArgs e)
        {
            // The dictionary is declared outside the first try so that the second try can submit
            // it after every field has been read.
            Dictionary<string, NameValueData> parameters = new Dictionary<string, NameValueData>();
            try
            {
                parameters.Add("HOME_BASIC_INFO_ADDRESS_PROVINSI", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueArea(PickerTempatTinggal).ToString()
                });
                parameters.Add("HOME_BASIC_INFO_MARITAL_STATUS", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueParameter(PickerPerkawinan)
                });

                // The value becomes "1" only when the selected text is exactly "Yes" or "Punya";
                // any other text sends "0". A null selection throws and ends in the
                // incomplete-data toast.
                string creditCardValue = "0";
                if (PickerKartuKredit.SelectedItem.ToString() == "Yes" || PickerKartuKredit.SelectedItem.ToString() == "Punya")
                    creditCardValue = "1";
                parameters.Add("HOME_BASIC_INFO_CREDITCARD", new NameValueData
                {
                    Value = creditCardValue
                });

                // A value that cannot be parsed throws here and is caught below as incomplete
                // data.
                int tahun = Convert.ToInt32(LoanHelper.GetPickerMonthOrYear(PickerYear));
                int bulan = Convert.ToInt32(LoanHelper.GetPickerMonthOrYear(PickerMonth));
                int tanggal = Convert.ToInt32(LoanHelper.GetPickerMonthOrYear(PickerDate));

                if (LoanHelper.IsValidDate(tahun, bulan, tanggal))
                {
                    // For example, day 5 and month 3 produce "03" then "05" then the four-digit
                    // year, joined by the current culture's date separator.
                    DateTime varTgl = new DateTime(tahun, bulan, tanggal);

                    parameters.Add("HOME_BASIC_INFO_DOB", new NameValueData
                    {
                        Value = varTgl.ToString("MM/dd/yyyy")
                    });
                }
                else
                {
                    ToastHelper.SendToast(TextResources.MessageWrongDate);
                    return;
                }

                parameters.Add("HOME_BASIC_INFO_EDUCATION", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueParameter(PickerPendidikan)
                });
                parameters.Add("HOME_BASIC_INFO_GENDER", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueParameter(PickerJenisKelamin)
                });
                parameters.Add("HOME_BASIC_INFO_INCOME", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueParameter(PickerPenghasilan)
                });
                parameters.Add("HOME_BASIC_INFO_NIK", new NameValueData
                {
                    Value = txtNIK.Text
                });
                parameters.Add("HOME_BASIC_INFO_OCCUPATION", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueParameter(PickerPekerjaan)
                });
                parameters.Add("HOME_BASIC_INFO_FIRST_NAME", new NameValueData
                {
                    Value = LoanHelper.GetEntryValue(txtFirstName)
                });
                parameters.Add("HOME_BASIC_INFO_LAST_NAME", new NameValueData
                {
                    Value = LoanHelper.GetEntryValue(txtLastName)
                });

                parameters.Add("HOME_BASIC_INFO_ADDRESS_KECAMATAN", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueArea(pickerKecamatan).ToString()
                });
                // This key is sent with a NameValueData whose Value is never set.
                parameters.Add("HOME_BASIC_INFO_ADDRESS_KELURAHAN", new NameValueData());
                parameters.Add("HOME_BASIC_INFO_ADDRESS_KOTA", new NameValueData
                {
                    Value = LoanHelper.GetPickerValueArea(PickerKabupaten).ToString()
                });
            }
            catch
            {
                // Any exception while the fields are read lands here, so nothing is submitted and
                // the user only sees the complete-all-data message.
                ToastHelper.SendToast(TextResources.MessagePleaseCompleteAllData);
                return;
            }

            try
            {
                // The agreement is checked only after all fields are read, so a missing field is
                // reported before a missing agreement.
                if (CheckAgreement.IsChecked == false)
                {
                    ToastHelper.SendToast(TextResources.MessageYouMustAgree);
                    return;
                }

                var result = await CashLoanService.SubmitBasicForm(parameters, true);

                // A null response and a false Status are both treated as a failed submission.
                if (result?.Status ?? false)
                {
                    await Navigation.PushAsync(new CashLoanSelectPartialPage());
                }
                else
                {
                    ToastHelper.SendToast(TextResources.MessageFailedSubmitBasicForm);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the submit call or from navigation are only logged, so the user
                // gets no toast for them.
                MessageHelper.Console(exception, false);
            }
        }
    }
}
