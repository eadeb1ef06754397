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
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BelreNo.Pages.LoanPages.CashLoanKYCPartialPage));
            activityLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<ActivityLayout>(this, "activityLayout");
            mainScroll = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "mainScroll");
            labelMiveNia = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "labelMiveNia");
            ButtonBalance = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.ImageButton>(this, "ButtonBalance");
            ButtonCash = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.ImageButton>(this, "ButtonCash");
            ImageStep = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "ImageStep");
            LabelCashLoanHead = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "LabelCashLoanHead");
            kpLogo = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "kpLogo");
            imageKtp = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Forms.CachedImage>(this, "imageKtp");
            imageKtpPemilik = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Forms.CachedImage>(this, "imageKtpPemilik");
            txtEmail = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtEmail");
            pickerBirthplace = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerBirthplace");
            txtMotherChildName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtMotherChildName");
            pickerEducation = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerEducation");
            pickerMarital = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerMarital");

            txtDependant = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtDependant");

            txtEmergencyContactName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtEmergencyContactName");
            txtEmergencyContactNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtEmergencyContactNumber");
            pickerRelation = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerRelation");
            txtEmergencyContactName2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtEmergencyContactName2");
            txtEmergencyContactNumber2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtEmergencyContactNumber2");
            pickerRelation2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerRelation2");
            
            pickerCitizenStatus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerCitizenStatus");

            txtTeleponeRumah = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtTeleponeRumah");
            pickerProvince = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerProvince");
            pickerKabupaten = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerKabupaten");
            pickerKecamatan = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerKecamatan");
            pickerKelurahan = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerKelurahan");
            txtAlamatLengkap = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EditorNoUnderline>(this, "txtAlamatLengkap");
            pickerResidenceStatus = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerResidenceStatus");

            pickerJobKind = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerJobKind");
            pickerIndustry = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerIndustry");
            txtCompanyName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtCompanyName");
            pickerWorkStartMonth = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerWorkStartMonth");
            pickerWorkStartYear = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerWorkStartYear");
            txtSalary = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtSalary");
            pickerPayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerPayout");
            txtCompanyNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtCompanyNumber");
            txtCompanyAddress = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EditorNoUnderline>(this, "txtCompanyAddress");

            pickerBankName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerBankName");
            txtAccountName = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtAccountName");
            txtAccountNumber1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtAccountNumber1");
            txtAccountNumber2 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.EntryNoUnderline>(this, "txtAccountNumber2");
            pickerPurpose = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::BelreNo.Controls.PickerNoUnderline>(this, "pickerPurpose");

            ButtonBatal = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "ButtonBatal");
            ButtonLanjut = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "ButtonLanjut");
        }
    }

    class TakePictureData
    {
        public ImageSource imageSource { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
    }
}
