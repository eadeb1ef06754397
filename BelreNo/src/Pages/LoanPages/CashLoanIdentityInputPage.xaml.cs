/*
 * Fills a cash loan identity form from a home-data response. FetchData checks the response, then
 * loads each picker's options through CashLoanService, preselects the value stored in the
 * response's BasicFormData, and copies the name and NIK values into the text fields. Each picker
 * helper catches and logs its own exceptions, so one failed lookup leaves that picker unfilled
 * while the rest still load. The province change handler fetches the chosen province's child areas
 * into the second-level area picker. The ...Bind properties hold copies of the lists given to the
 * controls, but the controls are always fed directly through ItemsSource.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Services.API.CashLoan;
using BelreNo.Utils.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelreNo.Pages.LoanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashLoanIdentityInputPage : ContentView
    {
        /// <summary>
        /// When true, FetchData fills the form even if the response says this is not the first
        /// time, instead of navigating away. The constructor sets it and FetchData reads it.
        /// </summary>
        public bool isEdit { get; set; }

        /// <summary>
        /// Chains to the other constructor with false, so a form built without arguments behaves as
        /// a first-time form.
        /// </summary>
        public CashLoanIdentityInputPage() : this(false)
        {
        }
        
        /// <summary>
        /// Creates the identity input form
        /// </summary>
        /// <param name="isEdit">Is this for first time loan or is for editing</param>
        public CashLoanIdentityInputPage(bool isEdit = false)
        {
            // InitializeComponent creates the named controls that FetchData and the helpers write
            // to (ImageStep, the pickers, the text fields), so it must run before any of them.
            InitializeComponent();
            this.isEdit = isEdit;
        }

        /// <summary>
        /// These are plain auto-properties whose setters raise no change notification. The helpers
        /// assign some of them alongside the matching control's ItemsSource, and the controls read
        /// from ItemsSource, not from these properties.
        /// </summary>
        public string ImageStepBind { get; set; }
        public string LabelTempatTinggalBind { get; set; }
        public List<AreaResponse> PickerTempatTinggalBind { get; set; }
        public string LabelTanggalLahirBind { get; set; }
        public List<string> PickerDateBind { get; set; }
        public List<string> PickerMonthBind { get; set; }
        public List<string> PickerYearBind { get; set; }
        public string LabelPekerjaanBind { get; set; }
        public List<ParameterDataResponse> PickerPekerjaanBind { get; set; }
        public string LabelKartuKreditBind { get; set; }
        public List<string> PickerKartuKreditBind { get; set; }
        public string LabelPendidikanBind { get; set; }
        public List<ParameterDataResponse> PickerPendidikanBind { get; set; }
        public string LabelPenghasilanBind { get; set; }
        public List<ParameterDataResponse> PickerPenghasilanBind { get; set; }
        public string LabelPerkawinanBind { get; set; }
        public List<ParameterDataResponse> PickerPerkawinanBind { get; set; }
        public string LabelJenisKelaminBind { get; set; }
        public List<ParameterDataResponse> PickerJenisKelaminBind { get; set; }
        /// <summary>
        /// Lists for the three lower address levels. FetchData resets all three to empty on each
        /// fill. Only PickerKabupatenKotamadya is refilled afterwards, by the province handler.
        /// Resetting them does not change any picker's ItemsSource.
        /// </summary>
        public List<AreaResponse> PickerKabupatenKotamadya{ get; set; }
        public List<AreaResponse> PickerKecamatan{ get; set; }
        public List<AreaResponse> PickerKelurahanDesa{ get; set; }

        public string FirstNameBind { get; set; }
        public string LastNameBind { get; set; }
        
        /// <summary>
        /// FetchData sets this to false on each fill, so edit mode also starts with the agreement
        /// unchecked.
        /// </summary>
        public bool CheckAgreementBind { get; set; }

        /// <summary>
        /// Fills the form from the home data
        /// </summary>
        /// <param name="homeData">Response data of home data api</param>
        public async void FetchData(CashLoanHomeResponse homeData)
        {
            // FetchData is async void, so callers cannot await it or see its failures. Anything
            // thrown here ends in the catch below as a toast. The picker helpers swallow their own
            // errors, so only failures outside them reach that catch.
            try
            {
                // Language is read through a null-conditional, so a null App.Identity makes this
                // comparison false and the English step image is used.
                if (App.Identity?.Language == UserLanguage.Indonesia)
                {
                    ImageStep.Source = "ic_loan_step_one_id";
                }
                else
                {
                    ImageStep.Source = "ic_loan_step_one_en";
                }

                // A null response only shows a toast and leaves the form as it was. A response
                // with Status false shows the server's message and pops the navigation stack to
                // its root.
                if (homeData != null)
                {
                    if (homeData.Status)
                    {
                        // The form is filled for a first-time applicant or in edit mode. Otherwise
                        // the user is sent to CashLoanSelectPartialPage. HomeData is read without
                        // a null check, so a missing HomeData ends in the catch below.
                        if (homeData.HomeData.IsFirstTime || isEdit)
                        {
                            // The pickers are filled one after another, each awaited before the
                            // next, so their service requests run in sequence. Because each helper
                            // catches its own errors, a failure in one does not stop the ones
                            // after it.
                            await PopulateProvincePicker(homeData);
                            
                            PopulateDateOfBirth(homeData);

                            await PopulatePickerWithParameterDataResponse("HOME_BASIC_INFO_OCCUPATION",
                                homeData, PickerPekerjaan);

                            await PopulatePickerWithParameterDataResponse("HOME_BASIC_INFO_INCOME",
                                homeData, PickerPenghasilan);
                        
                            // The credit card picker needs no server call; its options are built
                            // locally from the current language.
                            PopulateCreditCardPicker(homeData);

                            await PopulatePickerWithParameterDataResponse("HOME_BASIC_INFO_EDUCATION",
                                homeData, PickerPendidikan);

                            await PopulatePickerWithParameterDataResponse("HOME_BASIC_INFO_MARITAL_STATUS",
                                homeData, PickerPerkawinan);

                            await PopulatePickerWithParameterDataResponse("HOME_BASIC_INFO_GENDER",
                                homeData, PickerJenisKelamin);

                            PickerKabupatenKotamadya = new List<AreaResponse>();
                            PickerKecamatan = new List<AreaResponse>();
                            PickerKelurahanDesa = new List<AreaResponse>();

                            // Each text field falls back to an empty string when the stored Value
                            // is null.
                            txtFirstName.Text = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_FIRST_NAME"].Value ?? "";
                            txtLastName.Text = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_LAST_NAME"].Value ?? "";
                            txtNIK.Text = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_NIK"].Value ?? "";
                            
                            CheckAgreementBind = false;
                            
                        }
                        else
                        {
                            // PushAsync is not awaited, so FetchData returns before navigation
                            // finishes, and an error inside the returned task is not seen by this
                            // catch.
                            Navigation.PushAsync(new CashLoanSelectPartialPage());
                        }
                    }
                    else
                    {
                        ToastHelper.SendToast(homeData.Message);

                        await Navigation.PopToRootAsync();
                    }
                }
                else
                {
                    ToastHelper.SendToast("Null reply from server");
                }
            }
            catch (Exception e)
            {
                ToastHelper.SendToast("Error IdentityInput:" + e.Message);
            }
        }
        
        private void PickerKecamatanOnSelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #region Generic Load Data From Server Methods

        /// <summary>
        /// Loads the options for one BasicFormData entry into a Xamarin.Forms Picker. It requests
        /// the entry's lookup list from the service, shows it, and restores the entry's stored
        /// Value by matching it against each option's Id.
        /// </summary>
        private async Task PopulatePickerWithParameterDataResponse(string basicFormType,
            CashLoanHomeResponse homeData, Picker picker)
        {
            try
            {
                // A null LookupCode is sent as an empty string. A null result would throw at
                // Length and be logged by the catch.
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData[basicFormType].LookupCode ?? ""
                    );
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    var cashLoanParameterResponseList =
                        new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    picker.ItemsSource = cashLoanParameterResponseList;
                    var previousValue = homeData.HomeData.BasicFormData[basicFormType].Value ?? "";
                    // An empty stored value clears the selection with -1. A non-empty value is
                    // compared with each item's Id as text; for example, a stored "3" against Ids
                    // 1, 2, 3 selects index 2. If nothing matches, SelectedIndex is left
                    // unchanged.
                    if (previousValue != "")
                    {
                        foreach (var item in cashLoanParameterResponseList)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = cashLoanParameterResponseList.IndexOf(item);
                                picker.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        picker.SelectedIndex = -1;
                    }
                        
                }
                else
                {
                    // With no data the picker gets one placeholder entry selected at index 0. This
                    // placeholder text is the same for every form type passed in.
                    var cashLoanParameterResponseList = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Description = "=No GENDER Data="}
                    };
                    picker.ItemsSource = cashLoanParameterResponseList;
                    picker.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                // Errors are logged through MessageHelper.Console and not rethrown, so FetchData
                // goes on with the next picker.
                MessageHelper.Console(e);
            }
        }
        
        /// <summary>
        /// Same steps as the Picker overload, for a Syncfusion SfPicker. The compiler chooses
        /// between the two overloads from the declared type of the control passed in.
        /// </summary>
        private async Task PopulatePickerWithParameterDataResponse(string basicFormType,
            CashLoanHomeResponse homeData, Syncfusion.SfPicker.XForms.SfPicker picker)
        {
            try
            {
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData[basicFormType].LookupCode ?? "");
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    var cashLoanParameterResponseList =
                        new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    picker.ItemsSource = cashLoanParameterResponseList;
                    var previousValue = (homeData.HomeData.BasicFormData[basicFormType].Value ?? "");
                    if (previousValue != "")
                    {
                        foreach (var item in cashLoanParameterResponseList)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = cashLoanParameterResponseList.IndexOf(item);
                                picker.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        picker.SelectedIndex = -1;
                    }
                        
                }
                else
                {
                    var cashLoanParameterResponseList = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Description = "=No GENDER Data="}
                    };
                    picker.ItemsSource = cashLoanParameterResponseList;
                    picker.SelectedIndex = 0;
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        #endregion

        #region Populating Picker Methods

        /// <summary>
        /// Unlike the generic helpers, this also stores the list in PickerJenisKelaminBind and
        /// selects index 0 when no value is stored. When the service returns nothing, it sets only
        /// the Bind property to a placeholder and leaves the picker's ItemsSource unchanged.
        /// </summary>
        private async Task PopulateGenderPicker(CashLoanHomeResponse homeData)
        {
            try
            {
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData["HOME_BASIC_INFO_GENDER"].LookupCode ?? ""
                    );
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    PickerJenisKelaminBind = new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    PickerJenisKelamin.ItemsSource = PickerJenisKelaminBind;
                    var previousValue = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_GENDER"].Value ?? "";
                    if (previousValue != "")
                    {
                        foreach (var item in PickerJenisKelaminBind)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = PickerJenisKelaminBind.IndexOf(item);
                                PickerJenisKelamin.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        PickerJenisKelamin.SelectedIndex = 0;
                    }
                        
                }
                else
                {
                    PickerJenisKelaminBind = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Description = "=No GENDER Data="}
                    };
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Follows the gender helper's pattern. The Bind property is reset to an empty list first,
        /// so if the request throws, PickerPerkawinanBind is left empty instead of keeping an
        /// earlier list.
        /// </summary>
        private async Task PopulateMaritalPicker(CashLoanHomeResponse homeData)
        {
            try
            {
                PickerPerkawinanBind = new List<ParameterDataResponse>();
                
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData["HOME_BASIC_INFO_MARITAL_STATUS"].LookupCode ?? ""
                    );
                
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    PickerPerkawinanBind = new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    PickerPerkawinan.ItemsSource = PickerPerkawinanBind;
                    var previousValue = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_MARITAL_STATUS"].Value ?? "";
                    if (previousValue != "")
                    {
                        foreach (var item in PickerPerkawinanBind)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = PickerPerkawinanBind.IndexOf(item);
                                PickerPerkawinan.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        PickerPerkawinan.SelectedIndex = 0;
                    }
                        
                }
                else
                {
                    PickerPerkawinanBind = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Description = "=No MARITAL STATUS Data="}
                    };
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Same pattern as the marital helper, with an empty list set first. Its placeholder also
        /// carries Code and Id "00".
        /// </summary>
        private async Task PopulateEducationPicker(CashLoanHomeResponse homeData)
        {
            try
            {
                PickerPendidikanBind = new List<ParameterDataResponse>();
                
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData["HOME_BASIC_INFO_EDUCATION"].LookupCode ?? ""
                    );
                
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    PickerPendidikanBind = new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    PickerPendidikan.ItemsSource = PickerPendidikanBind;
                    var previousValue =
                        homeData.HomeData.BasicFormData["HOME_BASIC_INFO_EDUCATION"].Value ?? "";
                    if (previousValue != "")
                    {
                        foreach (var item in PickerPendidikanBind)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = PickerPendidikanBind.IndexOf(item);
                                PickerPendidikan.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        PickerPendidikan.SelectedIndex = 0;
                    }
                        
                }
                else
                {
                    PickerPendidikanBind = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Code = "00", Description = "=No EDUCATION Data=", Id = "00"}
                    };
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Builds a two-option yes/no list in the user's language and selects the option that
        /// matches the stored credit card flag.
        /// </summary>
        private void PopulateCreditCardPicker(CashLoanHomeResponse homeData)
        {
            try
            {
                // A null App.Identity makes this comparison false, so the Indonesian labels are
                // used.
                if (App.Identity?.Language == UserLanguage.English)
                {
                    PickerKartuKreditBind = new List<string> {"Yes", "No"};
                }
                else
                {
                    PickerKartuKreditBind = new List<string> {"Punya", "Tidak Punya"};
                }

                var previousValue = (homeData.HomeData.BasicFormData["HOME_BASIC_INFO_CREDITCARD"].Value ?? "");

                string selected = "";
                // Only a stored "1" maps to the first option. Any other value, including an empty
                // or null one, maps to the second. Since selected is always one of the two labels
                // just built for the same language, the IndexOf below gives 0 or 1.
                if (previousValue == "1")
                {
                    if (App.Identity?.Language == UserLanguage.English)
                    {
                        selected = "Yes";
                    }
                    else
                    {
                        selected = "Punya";
                    }
                }
                else
                {
                    if (App.Identity?.Language == UserLanguage.English)
                    {
                        selected = "No";
                    }
                    else
                    {
                        selected = "Tidak Punya";
                    }
                }

                var pickerKartuKreditIndex = PickerKartuKreditBind.IndexOf(selected);
                // ItemsSource is assigned before SelectedIndex, so the index refers to the items
                // just loaded.
                PickerKartuKredit.ItemsSource = PickerKartuKreditBind;
                PickerKartuKredit.SelectedIndex = pickerKartuKreditIndex;
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Same pattern as the marital helper, for income, with a placeholder carrying Code and Id
        /// "00" when the service returns nothing.
        /// </summary>
        private async Task PopulateIncomePicker(CashLoanHomeResponse homeData)
        {
            try
            {
                PickerPenghasilanBind = new List<ParameterDataResponse>();
                
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData["HOME_BASIC_INFO_INCOME"].LookupCode ?? ""
                    );
                
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    PickerPenghasilanBind = new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    PickerPenghasilan.ItemsSource = PickerPenghasilanBind;
                    var previousValue = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_INCOME"].Value ?? "";
                    if (previousValue != "")
                    {
                        foreach (var item in PickerPenghasilanBind)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = PickerPenghasilanBind.IndexOf(item);
                                PickerPenghasilan.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        PickerPenghasilan.SelectedIndex = 0;
                    }
                        
                }
                else
                {
                    PickerPenghasilanBind = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Code = "00", Description = "=No SALARY Data=", Id = "00"}
                    };
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Same pattern as the marital helper, for occupation, with a placeholder carrying Code and
        /// Id "00" when the service returns nothing.
        /// </summary>
        private async Task PopulateOccupationPicker(CashLoanHomeResponse homeData)
        {
            try
            {
                PickerPekerjaanBind = new List<ParameterDataResponse>();
                
                var cashLoanParameterResponseArray = await CashLoanService.GetParameterData(
                    homeData.HomeData.BasicFormData["HOME_BASIC_INFO_OCCUPATION"].LookupCode ?? ""
                    );
                
                if (cashLoanParameterResponseArray.Length > 0)
                {
                    PickerPekerjaanBind = new List<ParameterDataResponse>(cashLoanParameterResponseArray);

                    PickerPekerjaan.ItemsSource = PickerPekerjaanBind;
                    var previousValue = homeData.HomeData.BasicFormData["HOME_BASIC_INFO_OCCUPATION"].Value ?? "";
                    if (previousValue != "")
                    {
                        foreach (var item in PickerPekerjaanBind)
                        {
                            if (item.Id.ToString() == previousValue)
                            {
                                var index = PickerPekerjaanBind.IndexOf(item);
                                PickerPekerjaan.SelectedIndex = index;
                                break;
                            }
                        }
                    }
                    else
                    {
                        PickerPekerjaan.SelectedIndex = 0;
                    }
                        
                }
                else
                {
                    PickerPekerjaanBind = new List<ParameterDataResponse>
                    {
                        new ParameterDataResponse {Code = "00", Description = "=No OCCUPATION Data=", Id = "00"}
                    };
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }

        /// <summary>
        /// Loads the province list and restores the stored province. Selection is made by
        /// SelectedItem, not by index.
        /// </summary>
        private async Task PopulateProvincePicker(CashLoanHomeResponse homeData)
        {
            try
            {
                var listProvince =
                    await CashLoanService.GetListProvinceArea_KreditPintar();

                // An empty service result becomes one placeholder area with Id 0, so the picker
                // still shows an entry.
                if (listProvince.Length > 0)
                {
                    PickerTempatTinggalBind = new List<AreaResponse>(listProvince);
                }
                else
                {
                    PickerTempatTinggalBind = new List<AreaResponse>
                    {
                        new AreaResponse
                        {
                            Id = 0,
                            Name = "No Address data"
                        }
                    };
                }
                
                PickerTempatTinggal.ItemsSource = PickerTempatTinggalBind;
                
                // The stored province is compared with each area's Id as text; for example, a
                // stored "12" selects the area whose Id is 12. The loop returns at the first
                // match. With no match, including an empty stored value, nothing is selected.
                var previousIdProvince =
                    (homeData.HomeData.BasicFormData["HOME_BASIC_INFO_ADDRESS_PROVINSI"].Value ?? "");

                foreach (var area in PickerTempatTinggalBind)
                {
                    if (area.Id.ToString() == previousIdProvince)
                    {
                        PickerTempatTinggal.SelectedItem = area;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }
        
        /// <summary>
        /// Fills the date pickers and selects the stored date of birth
        /// </summary>
        /// <param name="homeData"></param>
        private void PopulateDateOfBirth(CashLoanHomeResponse homeData)
        {
            try
            {
                // A null stored value defaults to "01/01/1990". The format is fixed to MM/dd/yyyy,
                // and a null provider means the current culture is used. An empty or differently
                // formatted value throws here, before any date list is built, so all three date
                // pickers stay unfilled and the error is only logged.
                var previousDob =
                    DateTime.ParseExact(homeData.HomeData.BasicFormData["HOME_BASIC_INFO_DOB"].Value ?? "01/01/1990", 
                        "MM/dd/yyyy", null);

                // The year, month and day lists are built and assigned as ItemsSource before any
                // index is set, so each SelectedIndex refers to loaded items.
                PickerYearBind = GetListOfYear();
                PickerMonthBind = GetListOfMonth();
                PickerDateBind = GetListOfDate();
            
                PickerYear.ItemsSource = PickerYearBind;
                PickerMonth.ItemsSource = PickerMonthBind;
                PickerDate.ItemsSource = PickerDateBind;
            
                // Each part is matched as unpadded text. For "07/04/1985", the lookups are "1985",
                // "7" and "4". A part not found in its list gives -1 and leaves that picker
                // without a selection.
                PickerYear.SelectedIndex = PickerYearBind.IndexOf(previousDob.Year.ToString());
                PickerMonth.SelectedIndex = PickerMonthBind.IndexOf(previousDob.Month.ToString());
                PickerDate.SelectedIndex = PickerDateBind.IndexOf(previousDob.Day.ToString());
            }
            catch (Exception e)
            {
                MessageHelper.Console(e);
            }
        }
        
        #endregion

        #region Events

        /// <summary>
        /// Loads the second address level for the selected province. It is async void with its own
        /// catch, so errors are only logged.
        /// </summary>
        private async void PickerTempatTinggalOnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is cast to AreaResponse without a check. A null selection throws
                // here, and the exception is caught and logged.
                var listCity =
                    await CashLoanService.GetListAreaBasedOnID_KreditPintar(((AreaResponse)PickerTempatTinggal.SelectedItem)
                        .Id);
                // The child list replaces PickerKabupatenKotamadya and becomes the second-level
                // picker's ItemsSource. PickerKecamatan and PickerKelurahanDesa are not touched
                // here.
                PickerKabupatenKotamadya = new List<AreaResponse>(listCity);
                
                PickerKabupaten.ItemsSource = PickerKabupatenKotamadya;
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        #endregion
    }
}
