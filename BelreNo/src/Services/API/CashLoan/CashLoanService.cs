/*
 * Wraps the cash-loan, area, parameter, banner and image-upload endpoints as static calls on
 * APIService's GET, POST and POST_IMAGE helpers. Each method returns the helper's Task without
 * awaiting it, so callers await it and see its results and failures. A method builds a relative
 * path, often with query values, and for POSTs an anonymous object whose property names become the
 * JSON keys of the body, so renaming a property changes what the server receives. No state is kept
 * here: identity values are read from App.Identity at call time, so it has to be populated before
 * any method that reads it. Where methods in the KreditPintar region name a partner, they fix it
 * at 1 in the path or body.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BelreNo.Pages.CashLoan.Models;
using BelreNo.Services.API;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;

namespace BelreNo.Services.API.CashLoan
{
    /// <summary>
    /// Derives from APIService, yet every member is static and calls the base helpers through the
    /// type name, so no instance is needed.
    /// </summary>
    public class CashLoanService : APIService
    {
        /// <summary>
        /// Reads the form info for one partner; the language goes out as the integer value of
        /// App.Identity's Language, as in most calls here.
        /// </summary>
        public static Task<DocumentInfoModel> GetDocumentInfo(
            long partnerId)
        {
            return APIService.GET<DocumentInfoModel>(
                $"cash-loan/form/info" + $"?partnerId={partnerId}" + $"&language={(int)App.Identity?.Language}");
        }

        /// <summary>
        /// Fetches the terms text wrapped in APIResponse&lt;string&gt;; the caller's msisdn and
        /// secret key travel in the query string rather than in a body.
        /// </summary>
        public static Task<APIResponse<string>> GetToC()
        {
            return APIService.GET<APIResponse<string>>($"cash-loan/toc?msisdn=" + App.Identity.Msisdn +
                                                       "&secret=" + App.Identity.SecretKey +
                                                       $"&language={(int)App.Identity?.Language}");
        }

        /// <summary>
        /// Posts the bank details together with the caller's identity and partnerId; the result is
        /// the plain APIResponse with no payload type.
        /// </summary>
        public static Task<APIResponse> CheckBankAccount(
            long partnerId, string bankCode, string bankCard, string bankName)
        {
            return APIService.POST<APIResponse>("cash-loan/check-bank-account",
                new {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    partnerId,
                    BankCode = bankCode,
                    BankCard = bankCard,
                    BankName = bankName
                }
            );
        }

        /// <summary>
        /// Takes the same Dictionary&lt;string, AdvanceForm&gt; shape that KYCResponse.AdvanceForm
        /// deserializes, along with the chosen product and partner. Language is passed here without
        /// the int cast used elsewhere, so it is serialized from Language's own type.
        /// </summary>
        public static Task<CashLoanSubmitResponse> Submit(Dictionary<string, AdvanceForm> advanceForm, long partnerId, string productIdSelected)
        {
            return APIService.POST<CashLoanSubmitResponse>("cash-loan/submit",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretKey = App.Identity?.SecretKey,
                    language = App.Identity?.Language,
                    subscriberType = App.Identity?.SubscriberType,
                    partnerId,
                    productId = productIdSelected,
                    advanceForm
                }
            );
        }

        /// <summary>
        /// Lists the child areas of the given area id for a partner; partnerId defaults to 1 when
        /// omitted, as in the other area and parameter lookups.
        /// </summary>
        public static Task<List<AreaModel>> GetAreaByPid(long id , long partnerId = 1)
        {
            return APIService.GET<List<AreaModel>>("cash-loan/area" + $"?pid={id}" + $"&partnerId={partnerId}");
        }

        /// <summary>
        /// Level 0 asks the area endpoint for the top level and GetListCity below asks for level 1;
        /// both use the same path as GetAreaByPid, which filters by parent instead of by level.
        /// </summary>
        public static Task<List<AreaModel>> GetListProvices(long partnerId = 1)
        {
            return APIService.GET<List<AreaModel>>("cash-loan/area" + $"?level=0&partnerId={partnerId}");
        }

        public static Task<List<AreaModel>> GetListCity(long partnerId = 1)
        {
            return APIService.GET<List<AreaModel>>("cash-loan/area" + $"?level=1&partnerId={partnerId}");
        }

        /// <summary>
        /// The partner goes in the path, and the parameter type and language go in the query; type
        /// is appended as given, so it must already be a valid query value.
        /// </summary>
        public static Task<List<ParameterDataModel>> GetDataByParameter(string type, long partnerId = 1)
        {
            return APIService.GET<List<ParameterDataModel>>($"cash-loan/parameter/{partnerId}" + "?type=" + type + $"&language={(int)App.Identity?.Language}");
        }

        /// <summary>
        /// Quotes products for a loan amount and tenor. GetLoanProductKreditPintar and
        /// GetLoanProductGarviLor post the same body to the same path and differ only in the type
        /// the response is read into.
        /// </summary>
        public static Task<List<CashLoanProductModel>> GetCashLoanProducts(long amount, long tenor)
        {
            return APIService.POST<List<CashLoanProductModel>>("cash-loan/products",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    tenorLoan = tenor,
                    loanAmount = amount
                }
            );
        }

        /// <summary>
        /// Unlike GetDataByParameter, this POSTs with only a path, to the generic parameter
        /// endpoint, carrying type and language in the query.
        /// </summary>
        public static Task<List<ParameterDataModel>> GetDataByGenericParameter(string type, long partnerId = 1)
        {
            return APIService.POST<List<ParameterDataModel>>($"cash-loan/parameter-generic?type={type}&language={(int)App.Identity?.Language}");
        }

        /// <summary>
        /// Asks whether the caller is eligible with partnerId; the KYCResponse carries the partner
        /// and advance-form fields in the shape that Submit accepts.
        /// </summary>
        public static Task<KYCResponse> CheckEligibility(long partnerId)
        {
            return APIService.POST<KYCResponse>("cash-loan/eligible-check",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    partnerId
                }
            );
        }

        /// <summary>
        /// Loads the cash-loan home data by sending the identity fields as a POST body, with no
        /// partner.
        /// </summary>
        public static Task<CashLoanHomeResponse> GetCashLoanHome()
        {
            return APIService.POST<CashLoanHomeResponse>("cash-loan/home?",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    imei = App.Identity?.Imei
                }
            );
        }

        #region KreditPintar

        /// <summary>
        /// Requests top-level areas with no partner in the query, unlike GetListProvices.
        /// </summary>
        public static Task<AreaResponse[]> GetListProvinceArea_KreditPintar(bool cachePriority = false)
        {
            return APIService.GET<AreaResponse[]>("cash-loan/area?level=0");
        }

        /// <summary>
        /// Returns the children of area id as an array, with no partner in the query.
        /// </summary>
        public static Task<AreaResponse[]> GetListAreaBasedOnID_KreditPintar(int id)
        {
            return APIService.GET<AreaResponse[]>($"cash-loan/area?pid={id}");
        }

        /// <summary>
        /// Partner 1 is fixed in the path, and type is appended as given.
        /// </summary>
        public static Task<ParameterDataResponse[]> GetParameterData(string type, bool includeSelection = false)
        {
            return APIService.GET<ParameterDataResponse[]>($"cash-loan/parameter/1?type={type}&language={(int)App.Identity?.Language}");
        }

        /// <summary>
        /// actionType is 2 when isEdit is true and 1 otherwise; the basic form's entries are sent
        /// under userInputs.
        /// </summary>
        public static Task<BasicSubmitResponse> SubmitBasicForm(Dictionary<string, NameValueData> basicForm, bool isEdit)
        {
            return APIService.POST<BasicSubmitResponse>("cash-loan/submit-basic",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    actionType = isEdit ? 2 : 1,
                    userInputs = basicForm
                }
            );
        }

        /// <summary>
        /// Same request as GetCashLoanProducts; tenorLoan keeps its parameter name as the JSON key,
        /// and ammount is sent as loanAmount.
        /// </summary>
        public static Task<LoanProductKreditPintar[]> GetLoanProductKreditPintar(long ammount, long tenorLoan)
        {
            return APIService.POST<LoanProductKreditPintar[]>("cash-loan/products",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    tenorLoan,
                    loanAmount = ammount
                }
            );
        }

        /// <summary>
        /// Identical body and path to GetLoanProductKreditPintar; only the response type
        /// LoanProductGarviLor[] differs.
        /// </summary>
        public static Task<LoanProductGarviLor[]> GetLoanProductGarviLor(long ammount, long tenorLoan)
        {
            return APIService.POST<LoanProductGarviLor[]>("cash-loan/products",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    tenorLoan,
                    loanAmount = ammount
                }
            );
        }

        /// <summary>
        /// Posts to the same submit path as Submit with partnerId fixed at 1. The form values are
        /// KYCSubmitData, which carry only a value, rather than full AdvanceForm entries.
        /// </summary>
        public static Task<CashLoanSubmitResponse> SubmitCashLoanApplication_KreditPintar(Dictionary<string, KYCSubmitData> data, string productIdSelected)
        {
            return APIService.POST<CashLoanSubmitResponse>("cash-loan/submit",
                new
                {
                    partnerId = 1,
                    productId = productIdSelected,
                    language = App.Identity?.Language,
                    msisdn = App.Identity?.Msisdn,
                    secretKey = App.Identity?.SecretKey,
                    subscriberType = App.Identity?.SubscriberType,
                    advanceForm = data
                }
            );
        }

        /// <summary>
        /// Uploads a picked media file under photoFileName to the partner-1 upload path; the
        /// overload below passes only a file name.
        /// </summary>
        public static Task<UploadImageResponse> SubmitPhoto(string photoFileName, MediaFile mediaFile)
        {
            return APIService.POST_IMAGE<UploadImageResponse>($"cash-loan/requirements/upload/1", photoFileName, mediaFile);
        }

        public static Task<UploadImageResponse> SubmitPhoto(string  fileName)
        {
            return APIService.POST_IMAGE<UploadImageResponse>($"cash-loan/requirements/upload/1", fileName);
        }

        /// <summary>
        /// Fetches the caller's order with no order id; GetOrderStatus posts to the same path with
        /// an orderId query and also sends subscriberType.
        /// </summary>
        public static Task<CashLoanStatusResponse> GetOrders()
        {
            return APIService.POST<CashLoanStatusResponse>("cash-loan/get-order",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                }
            );
        }

        /// <summary>
        /// Sends the sign-agreement response for an order. partnerID is a string here, whereas
        /// other calls send a numeric partnerId, and its key is taken from the partnerID name.
        /// </summary>
        public static Task<APIResponse> SubmitSignAgreement(string orderId, string partnerID , string response)
        {
            return APIService.POST<APIResponse>("cash-loan/sign-agreement",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    orderId,
                    partnerID,
                    response
                }
            );
        }

        public static Task<CashLoanStatusResponse> GetOrderStatus(string OrderId)
        {
            return APIService.POST<CashLoanStatusResponse>($"cash-loan/get-order?orderId={OrderId}",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    language = (int)App.Identity?.Language,
                    subscriberType = App.Identity?.SubscriberType,
                }
            );
        }

        /// <summary>
        /// GETs from the marketplace path rather than cash-loan. Language and subscriberType are
        /// interpolated as text, not cast to int, and the identity values go in the query.
        /// </summary>
        public static Task<FetchBannerData> GetBannerUrl()
        {
            return APIService.GET<FetchBannerData>($"marketplace/dana-zenveza?language={App.Identity?.Language}&subscriberType={App.Identity?.SubscriberType}&callPlan=" + App.Identity.CallPlan + $"&msisdn={App.Identity?.Msisdn}&imei={App.Identity?.Imei}");
        }

        /// <summary>
        /// Posts to the banner path with the page name in featuredPage and returns the banner list
        /// for that page.
        /// </summary>
        public static Task<List<BannerModel>> GetBannerList(string featuredPage)
        {
            return APIService.POST<List<BannerModel>>($"banner",
                new
                {
                    msisdn = App.Identity?.Msisdn,
                    imei = App.Identity?.Imei,
                    secretKey = App.Identity?.SecretKey,
                    subscriberType = App.Identity?.SubscriberType,
                    language = (int)App.Identity?.Language,
                    featuredPage
                }
            );
        }
        #endregion
    }
}
