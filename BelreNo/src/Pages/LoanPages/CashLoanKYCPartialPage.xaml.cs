/*
 * Loads and pre-fills a cash loan KYC form, then hands the collected answers to the agreement
 * page. Initpage replaces the passed-in KYCResponse with a fresh eligibility result, and all later
 * preselection reads saved values from that field's AdvanceForm entries. Residence area pickers
 * cascade: each selection change fetches the next level's list (province, kabupaten, kecamatan,
 * kelurahan), and each load's preselection raises the next handler. Parameter lookups that fail
 * send one toast per failure and request a single pop of the page, tracked by popRequested. The
 * continue button checks that the account numbers match and the form is filled before moving on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelreNo.Controls;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.LoanPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CashLoanKYCPartialPage : BaseProductPage
	{
		private Uri               logoImageUri;
		private string            productIdSelected;
		private long              partnerId;
		private KYCResponse       data;
		private string fileImageKtpPath;
		private string fileImagePhotoWithKtpPath;
		private string fileNameImageKtp;
		private string fileNamePhotoWithKtp;
		private bool moreEmergencyContact;
		private bool popRequested;

		public CashLoanKYCPartialPage(string productIdSelected, Uri logoImageUri, KYCResponse data, long partnerId)
		{
			InitializeComponent();

			try
			{
				activityLayout.LoadingFinish(1000);

				this.data = data;
				this.logoImageUri = logoImageUri;
				this.partnerId = partnerId;

				LoadImageLogo();

				Initpage();

				// Caps the dependant count at 20 and turns non-numeric or empty input into 0, e.g.
				// "25" becomes "20" and "abc" becomes "0". Writing Text raises this handler again,
				// but the written value parses back to itself, so the cycle settles.
				txtDependant.TextChanged += (sender, e) =>
				{
					if (int.TryParse(e.NewTextValue, out int dependants))
					{
						txtDependant.Text = dependants > 20 ? "20" : dependants.ToString();
						return;
					}

					txtDependant.Text = "0";
				};
				
				this.productIdSelected = productIdSelected;
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}

		/// <summary>
		/// Picks the step image by user language and loads the partner logo from its URI. The
		/// ImageSource is created on a worker task and assigned after the await.
		/// </summary>
		private async void LoadImageLogo()
		{
			try
			{
				if(App.Identity?.Language == UserLanguage.Indonesia) {
					this.ImageStep.Source    = "ic_loan_step_three_id";
				} else {
					this.ImageStep.Source    = "ic_loan_step_three_en";
				}
				this.kpLogo.Source = await Task<ImageSource>.Factory.StartNew(() => ImageSource.FromUri(logoImageUri));
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
		
		/// <summary>
		/// Runs without being awaited from the constructor. Every picker fill awaits the previous
		/// one, so lookups run one at a time.
		/// </summary>
		private async void Initpage()
		{
			try
			{
				activityLayout.LoadingStart();

                // Overwrites the KYCResponse given to the constructor. All later preselection uses
                // this fresh result.
                data = await CashLoanService.CheckEligibility(partnerId);

                if (data != null)
                {
                    if (data.Status)
                    {
                        mainScroll.IsEnabled = true;

                        var provinceList = await CashLoanService.GetListProvinceArea_KreditPintar(false);
                        var listProvince = new List<AreaResponse>(provinceList);
						// Attaching the province handler before the province picker is filled lets
						// the preselection load the kabupaten list, which cascades down the area
						// levels.
						AssignDataToPickerAndSetSelected(pickerBirthplace, listProvince, data, "KYC_FORM_BIRTH_PLACE");
						await PopulatePickerAndSetDataParameter("KYC_FORM_EDUCATION", pickerEducation, true, data);
						await PopulatePickerAndSetDataParameter("KYC_FORM_MARITAL_STATUS", pickerMarital, true, data);
						await PopulatePickerAndSetDataParameter("KYC_FORM_EMERGENCY_RELATION", pickerRelation, false, data);
						await PopulatePickerAndSetDataParameter("KYC_FORM_EMERGENCY_RELATION2", pickerRelation2, false, data);
		                await PopulatePickerAndSetDataParameter("KYC_FORM_RESIDENCE_NATIONALITY", pickerCitizenStatus, false, data);
						await PopulatePickerAndSetDataParameter("KYC_FORM_RESIDENCE_STATUS", pickerResidenceStatus, false, data);

						pickerProvince.SelectedIndexChanged += PickerProvinceOnSelectedIndexChanged;
	                    AssignDataToPickerAndSetSelected(pickerProvince, listProvince, data, "KYC_FORM_RESIDENCE_PROVINSI");

		                await PopulatePickerAndSetDataParameter("KYC_FORM_JOB_TYPE", pickerJobKind, true, data);
		               
		                await PopulatePickerAndSetDataParameter("KYC_FORM_JOB_INDUSTRY", pickerIndustry, false, data);

						await PopulatePickerAndSetDataParameter("KYC_FORM_ACCOUNT_BANK", pickerBankName, false, data);
						await PopulatePickerAndSetDataParameter("KYC_FORM_LOAN_PURPOSE", pickerPurpose, false, data);


						// Month choices are zero-padded "01" through "12".
						var months   = new List<string>();
						for (var i = 0; i < 12; i++)
						{
							var month = (i+1).ToString();

							if (month.Length == 1)
								months.Add("0"+month);
							else
								months.Add(month);
						}
						
						pickerWorkStartMonth.ItemsSource = months;
						
						
						var years    = new List<string>();
						
						var now      = DateTime.Now;
						
						// Year choices are the 50 years before the current one, e.g. in year Y the
						// list is Y-50 through Y-1. The current year is excluded.
						for (var i = (now.Year-50); i < now.Year; i++)
						{
							var year = i.ToString();
							
							years.Add(year);
						}
						
						pickerWorkStartYear.ItemsSource = years;

						var datas    = new List<string>();
						// Payout day choices are "01" through "31".
						for (var i = 0; i < 31; i++)
						{
							datas.Add((i+1).ToString().PadLeft(2, '0'));
						}

						pickerPayout.ItemsSource = datas;
					}
                    else if (data.Message.Contains("00006"))
                    {
                        string[] multipleMessage = data.Message.Split('#');
                        var page = new CashLoanNotEligible(true);
                        page.labelInfo.Text = multipleMessage[1];
                        await this.Navigation.PushAsync(page);
                    }
                    else
                    {
                        ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
                        await this.Navigation.PopAsync();
                    }
                }
                else
                {
                    ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
                    await this.Navigation.PopAsync();
                }

                activityLayout.LoadingFinish(1000);
			}
			catch (Exception e)
			{
				// Any failure while loading pops the page before the toast is sent.
				await this.Navigation.PopAsync();
				ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
				MessageHelper.Console(e);
			}
		}
		
		/// <summary>
		/// Loads the kelurahan list for the chosen kecamatan. A negative index is reset to the
		/// first entry, which raises this handler again with a valid selection.
		/// </summary>
		private async void PickerKecamatanOnSelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (pickerKecamatan.SelectedIndex < 0)
				{
					pickerKecamatan.SelectedIndex = 0;
				}

				var resAreaKelurahan = await CashLoanService.GetListAreaBasedOnID_KreditPintar(((AreaResponse)pickerKecamatan.SelectedItem).Id);
				
				if(resAreaKelurahan != null)
				{
					var areaListKelurahan = new List<AreaResponse>(resAreaKelurahan);
					
					AssignDataToPickerAndSetSelected(pickerKelurahan, areaListKelurahan, data, "KYC_FORM_RESIDENCE_KELURAHAN");
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
		
		private async void PickerKabupatenOnSelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Detaching first keeps the clearing of both lists from raising a kelurahan load
				// with no selected kecamatan. The handler is reattached whether or not the fetch
				// returns data.
				pickerKecamatan.SelectedIndexChanged-= PickerKecamatanOnSelectedIndexChanged;
				pickerKecamatan.ItemsSource = new List<AreaResponse>();
				pickerKelurahan.ItemsSource = new List<AreaResponse>();
				
				var resAreaKecamatan = await CashLoanService.GetListAreaBasedOnID_KreditPintar(((AreaResponse)pickerKabupaten.SelectedItem).Id);
				
				if(resAreaKecamatan != null)
				{
					pickerKecamatan.SelectedIndexChanged+= PickerKecamatanOnSelectedIndexChanged;
					
					var areaListKecamatan = new List<AreaResponse>(resAreaKecamatan);
					
					AssignDataToPickerAndSetSelected(pickerKecamatan, areaListKecamatan, data, "KYC_FORM_RESIDENCE_KECAMATAN");
				}
				else
				{
					pickerKecamatan.SelectedIndexChanged+= PickerKecamatanOnSelectedIndexChanged;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
		
		/// <summary>
		/// Loads the kabupaten list for the chosen province. The kabupaten handler is attached
		/// before the list is assigned, so the preselection triggers the kecamatan load.
		/// </summary>
		private async void PickerProvinceOnSelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				var resAreaKabupaten = await CashLoanService.GetListAreaBasedOnID_KreditPintar(((AreaResponse)pickerProvince.SelectedItem).Id);
				
				if(resAreaKabupaten != null)
				{
					var areaListKabupaten = new List<AreaResponse>(resAreaKabupaten);
					
					pickerKabupaten.SelectedIndexChanged += PickerKabupatenOnSelectedIndexChanged;
					
					AssignDataToPickerAndSetSelected(pickerKabupaten, areaListKabupaten, data, "KYC_FORM_RESIDENCE_KOTA");
				}
				else
				{
					pickerKabupaten.SelectedIndexChanged += PickerKabupatenOnSelectedIndexChanged;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
		
		/// <summary>
		/// Fills an area picker and selects the entry whose Id, as a string, equals the saved
		/// AdvanceForm value for typeKYCForm. For example, a saved value of 31 with list Ids [11,
		/// 31] selects index 1. An empty saved value selects the first entry. A saved value with no
		/// match leaves the selection as the ItemsSource assignment set it. Exceptions, including a
		/// missing form key, are only logged.
		/// </summary>
		private void AssignDataToPickerAndSetSelected(Picker picker, List<AreaResponse> dataList, KYCResponse data, string typeKYCForm)
		{
			try
			{
				picker.ItemsSource = dataList;
				
				var selectedDataId = data.AdvanceForm[typeKYCForm].Value == null ? "" : data.AdvanceForm[typeKYCForm].Value.ToString();
				
				if (selectedDataId != "")
				{
					foreach (var areaResponse in dataList)
					{
						if (areaResponse.Id.ToString() == selectedDataId)
						{
							var selectedIndex = dataList.IndexOf(areaResponse);
							
							picker.SelectedIndex = selectedIndex;
							
							break;
						}
					}
				}
				else
				{
					picker.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}

		/// <summary>
		/// Fetches lookup options using the LookupCode of the AdvanceForm entry for typeParameter
		/// and selects the option whose trimmed Id exactly equals the saved value. When
		/// isDisableIfDataExist is true and a match is found, the picker is locked so the stored
		/// answer cannot be changed.
		/// </summary>
		private async Task PopulatePickerAndSetDataParameter(string typeParameter, Picker picker, bool isDisableIfDataExist, KYCResponse data)
		{
			try
			{
				ParameterDataResponse[] relationEmergencyResponseData = await CashLoanService.GetParameterData(data.AdvanceForm[typeParameter].LookupCode, false);

				if (relationEmergencyResponseData != null && relationEmergencyResponseData != null && relationEmergencyResponseData.Length != 0)
				{
					List<ParameterDataResponse> relationEmergencyResponseList = new List<ParameterDataResponse>(relationEmergencyResponseData);

					picker.ItemsSource = relationEmergencyResponseList;

					var selectedDataValue = data.AdvanceForm[typeParameter].Value == null ? "" : data.AdvanceForm[typeParameter].Value.ToString();

					foreach (ParameterDataResponse item in relationEmergencyResponseList)
					{
						if (item.Id.Trim().Equals(selectedDataValue))
						{
							int selectedIndex = relationEmergencyResponseList.IndexOf(item);

							picker.SelectedIndex = selectedIndex;

							if (isDisableIfDataExist)
								picker.IsEnabled = false;
							break;
						}
					}
				}
				else
				{
					ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
					if (!popRequested)
						Navigation.PopAsync();
					popRequested = true;
				}
			}
			catch (Exception e)
			{
				ToastHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
				MessageHelper.Console(e);
				if (!popRequested)
					Navigation.PopAsync();
				popRequested = true;
			}
		}

		private async void ButtonBatal_OnClicked(object sender, EventArgs e)
		{
			await this.Navigation.PopAsync(true);
		}

		/// <summary>
		/// Checks run in this order: matching account numbers, then a non-null result from
		/// GetAllDataFromUI, then both photo paths. The first failing check stops navigation.
		/// </summary>
		private async void ButtonLanjut_OnClicked(object sender, EventArgs e)
		{
			try
			{
				if (txtAccountNumber1.Text != txtAccountNumber2.Text)
				{
					ToastHelper.SendToast("Nomor akun bank tidak sama");
					return;
				}

				Dictionary<string, KYCSubmitData> submitDict = GetAllDataFromUI();

				if (submitDict == null)
				{
					return;
				}

				if (StringHelpers.IsEmpty(fileImageKtpPath) || StringHelpers.IsEmpty(fileImagePhotoWithKtpPath))
	            {
                    ToastHelper.SendToast("Harus melampirkan photo KTP dan berfoto dengan KTP");
		            return;
				}

				// The agreement page receives the selected product id, the collected form data,
				// both photo paths and the logo URI.
				await this.Navigation.PushAsync(new CashLoanCustomerAggreementPartialPage(productIdSelected, submitDict, fileImageKtpPath, fileImagePhotoWithKtpPath, logoImageUri));
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
		}
	}
}
