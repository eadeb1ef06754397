/*
 * Builds this page's user interface from its XAML markup and then binds each named element in that
 * markup to the matching field of the partial class. The other parts of the class use these fields
 * for the form: identity-card images, personal details, emergency contacts, address, job, bank
 * account and the cancel and continue buttons. A small data holder, TakePictureData, sits beside
 * the page class and pairs an image source with a path and a file name.
 */
using System.IO;
using FFImageLoading;
using Plugin.GoogleAnalytics;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls;
using BelreNo.Models;
using BelreNo.Utils;
using BelreNo.Utils.Helpers;
using PCLStorage;
using Syncfusion.SfNumericUpDown.XForms;

#pragma warning disable IDE0044, CS4014, CS1998
namespace BelreNo.Pages.LoanPages
{
    public partial class CashLoanKYCPartialPage : BaseProductPage
    {
        /// <summary>
        /// Runs the markup loader and then resolves every named element into a field, so none of
        /// the fields can be used until this method has run. The string passed to each lookup must
        /// match an x:Name in the markup exactly. The generic argument must match that element's
        /// actual type, or the lookup does not yield the intended control.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // This call must come first, because the lookups below search the name scope that
            // loading the XAML creates. Before it runs, none of the names can be found.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CashLoanKYCPartialPage));
            activityLayout = NameScopeExtensions.FindByName<ActivityLayout>(this, "activityLayout");
            mainScroll = NameScopeExtensions.FindByName<ScrollView>(this, "mainScroll");
            labelMiveNia = NameScopeExtensions.FindByName<Label>(this, "labelMiveNia");
            // The ImageButton type is written with its full namespace because both Xamarin.Forms
            // and BelreNo.Controls are imported and each declares a type by that name. The short
            // name would be ambiguous.
            ButtonBalance = NameScopeExtensions.FindByName<BelreNo.Controls.ImageButton>(this, "ButtonBalance");
            ButtonCash = NameScopeExtensions.FindByName<BelreNo.Controls.ImageButton>(this, "ButtonCash");
            ImageStep = NameScopeExtensions.FindByName<Image>(this, "ImageStep");
            LabelCashLoanHead = NameScopeExtensions.FindByName<Label>(this, "LabelCashLoanHead");
            kpLogo = NameScopeExtensions.FindByName<Image>(this, "kpLogo");
            // CachedImage needs the FFImageLoading.Forms prefix because only the FFImageLoading
            // namespace is imported above, not its Forms sub-namespace.
            imageKtp = NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "imageKtp");
            imageKtpPemilik = NameScopeExtensions.FindByName<FFImageLoading.Forms.CachedImage>(this, "imageKtpPemilik");
            txtEmail = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtEmail");
            pickerBirthplace = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerBirthplace");
            txtMotherChildName = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtMotherChildName");
            pickerEducation = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerEducation");
            pickerMarital = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerMarital");

            // The spacing only groups the lookups by form section. The order of the lookups does
            // not matter once the markup has loaded, so lines can be moved or added anywhere after
            // the load call.
            txtDependant = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtDependant");

            txtEmergencyContactName = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtEmergencyContactName");
            txtEmergencyContactNumber = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtEmergencyContactNumber");
            pickerRelation = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerRelation");
            txtEmergencyContactName2 = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtEmergencyContactName2");
            txtEmergencyContactNumber2 = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtEmergencyContactNumber2");
            pickerRelation2 = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerRelation2");
            
            pickerCitizenStatus = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerCitizenStatus");

            txtTeleponeRumah = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtTeleponeRumah");
            // The four region pickers are looked up one after another here. Any link between their
            // selections has to be set up elsewhere, because this method only fetches the
            // controls.
            pickerProvince = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerProvince");
            pickerKabupaten = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerKabupaten");
            pickerKecamatan = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerKecamatan");
            pickerKelurahan = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerKelurahan");
            txtAlamatLengkap = NameScopeExtensions.FindByName<EditorNoUnderline>(this, "txtAlamatLengkap");
            pickerResidenceStatus = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerResidenceStatus");

            pickerJobKind = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerJobKind");
            pickerIndustry = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerIndustry");
            txtCompanyName = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtCompanyName");
            pickerWorkStartMonth = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerWorkStartMonth");
            pickerWorkStartYear = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerWorkStartYear");
            txtSalary = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtSalary");
            pickerPayout = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerPayout");
            txtCompanyNumber = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtCompanyNumber");
            txtCompanyAddress = NameScopeExtensions.FindByName<EditorNoUnderline>(this, "txtCompanyAddress");

            // Payout details follow: a bank picker, the account holder's name, two separate
            // account-number entries and a purpose picker. Each is bound independently of the
            // others.
            pickerBankName = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerBankName");
            txtAccountName = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtAccountName");
            txtAccountNumber1 = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtAccountNumber1");
            txtAccountNumber2 = NameScopeExtensions.FindByName<EntryNoUnderline>(this, "txtAccountNumber2");
            pickerPurpose = NameScopeExtensions.FindByName<PickerNoUnderline>(this, "pickerPurpose");

            // The two buttons are plain Xamarin.Forms buttons, unlike the custom ImageButton
            // controls looked up earlier.
            ButtonBatal = NameScopeExtensions.FindByName<Button>(this, "ButtonBatal");
            ButtonLanjut = NameScopeExtensions.FindByName<Button>(this, "ButtonLanjut");
        }
    }

    /// <summary>
    /// Plain holder with three independently settable properties and no constructor or checks, so
    /// each property starts as null until it is assigned.
    /// </summary>
    class TakePictureData
    {
        /// <summary>
        /// This property is named in lower camel case, unlike Path and FileName. Any binding or
        /// lookup by property name must use this exact casing.
        /// </summary>
        public ImageSource imageSource { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
    }
}
