/*
 * Defines the string keys of the KYC form fields as constants whose values are identical to their
 * own names, so a key can be written as a constant rather than a literal. Because they are const,
 * the values are copied into every compiling caller, so changing one requires rebuilding the code
 * that uses it.
 */
namespace BelreNo.Services.API.CashLoan
{
    /// <summary>
    /// A non-static class with only const members; it holds no state and is never instantiated
    /// here.
    /// </summary>
    public class KYCConstants
    {
        public const string KYC_FORM_BIRTH_PLACE = "KYC_FORM_BIRTH_PLACE";
        public const string KYC_FORM_SELFIE_WITH_KTP = "KYC_FORM_SELFIE_WITH_KTP";
        public const string KYC_FORM_MARITAL_STATUS = "KYC_FORM_MARITAL_STATUS";
        /// <summary>
        /// The NUMBER2, NAME2 and RELATION2 keys mirror NUMBER, NAME and RELATION below as a
        /// separate second set. Each value must match the server's key exactly, including case.
        /// </summary>
        public const string KYC_FORM_EMERGENCY_NUMBER2 = "KYC_FORM_EMERGENCY_NUMBER2";
        public const string KYC_FORM_LOAN_PURPOSE = "KYC_FORM_LOAN_PURPOSE";
        public const string KYC_FORM_EMERGENCY_NAME2 = "KYC_FORM_EMERGENCY_NAME2";
        public const string KYC_FORM_DOMICILE = "KYC_FORM_DOMICILE";
        public const string KYC_FORM_EMERGENCY_RELATION2 = "KYC_FORM_EMERGENCY_RELATION2";
        public const string KYC_FORM_GENDER = "KYC_FORM_GENDER";
        public const string KYC_FORM_CC_OWNERSHIP = "KYC_FORM_CC_OWNERSHIP";
        public const string KYC_FORM_NO_OF_DEPENDENTS = "KYC_FORM_NO_OF_DEPENDENTS";
        public const string KYC_FORM_JOB_MONTHLY_SALARY = "KYC_FORM_JOB_MONTHLY_SALARY";
        public const string KYC_FORM_ACCOUNT_BANK = "KYC_FORM_ACCOUNT_BANK";
        public const string KYC_FORM_RESIDENCE_NATIONALITY = "KYC_FORM_RESIDENCE_NATIONALITY";
        public const string KYC_FORM_EDUCATION = "KYC_FORM_EDUCATION";
        public const string KYC_FORM_JOB_COMPANY_NUMBER = "KYC_FORM_JOB_COMPANY_NUMBER";
        /// <summary>
        /// The residence keys KECAMATAN, PROVINSI, KOTA and KELURAHAN are spread through the list
        /// rather than grouped, so search by prefix before adding one to avoid a duplicate.
        /// </summary>
        public const string KYC_FORM_RESIDENCE_KECAMATAN = "KYC_FORM_RESIDENCE_KECAMATAN";
        public const string KYC_FORM_JOB_EMPLOYER_NAME = "KYC_FORM_JOB_EMPLOYER_NAME";
        public const string KYC_FORM_JOB_PAYROLL_DATE = "KYC_FORM_JOB_PAYROLL_DATE";
        public const string KYC_FORM_RESIDENCE_PROVINSI = "KYC_FORM_RESIDENCE_PROVINSI";
        public const string KYC_FORM_MAIDEN_NAME = "KYC_FORM_MAIDEN_NAME";
        public const string KYC_FORM_RESIDENCE_PHONE_NUMBER = "KYC_FORM_RESIDENCE_PHONE_NUMBER";
        public const string KYC_FORM_EMERGENCY_RELATION = "KYC_FORM_EMERGENCY_RELATION";
        public const string KYC_FORM_FULL_NAME = "KYC_FORM_FULL_NAME";
        public const string KYC_FORM_JOB_WORK_SINCE = "KYC_FORM_JOB_WORK_SINCE";
        public const string KYC_FORM_DOB = "KYC_FORM_DOB";
        public const string KYC_FORM_EMERGENCY_NAME = "KYC_FORM_EMERGENCY_NAME";
        public const string KYC_FORM_EMAIL = "KYC_FORM_EMAIL";
        public const string KYC_FORM_JOB_TYPE = "KYC_FORM_JOB_TYPE";
        public const string KYC_FORM_RESIDENCE_ADDRESS = "KYC_FORM_RESIDENCE_ADDRESS";
        public const string KYC_FORM_RESIDENCE_KELURAHAN = "KYC_FORM_RESIDENCE_KELURAHAN";
        public const string KYC_FORM_ACCOUNT_NUMBER = "KYC_FORM_ACCOUNT_NUMBER";
        public const string KYC_FORM_JOB_COMPANY_ADDRESS = "KYC_FORM_JOB_COMPANY_ADDRESS";
        public const string KYC_FORM_KTP_PHOTO = "KYC_FORM_KTP_PHOTO";
        public const string KYC_FORM_SALARY_RANGE = "KYC_FORM_SALARY_RANGE";
        public const string KYC_FORM_EMERGENCY_NUMBER = "KYC_FORM_EMERGENCY_NUMBER";
        public const string KYC_FORM_RESIDENCE_KOTA = "KYC_FORM_RESIDENCE_KOTA";
        public const string KYC_FORM_RELIGION = "KYC_FORM_RELIGION";
        public const string KYC_FORM_JOB_INDUSTRY = "KYC_FORM_JOB_INDUSTRY";
        public const string KYC_FORM_ACCOUNT_NAME = "KYC_FORM_ACCOUNT_NAME";
        public const string KYC_FORM_RESIDENCE_STATUS = "KYC_FORM_RESIDENCE_STATUS";
        /// <summary>
        /// The value keeps the BUSSINESS spelling as it stands; changing it here alone would change
        /// the key that is sent or matched.
        /// </summary>
        public const string KYC_FORM_BUSSINESS_ADDRESS = "KYC_FORM_BUSSINESS_ADDRESS";

    }
}
