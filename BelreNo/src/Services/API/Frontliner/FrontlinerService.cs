/*
 * Exposes the frontliner endpoints as static calls on the inherited POST and POST_IMAGE helpers,
 * each returning the helper's task without awaiting it. Every POST body starts with the same three
 * fields read from App.Identity at call time. Session() builds just those three, while the
 * register, booking and profile-update methods repeat them in their own anonymous objects and add
 * call-specific fields. Replies are read into the model classes that follow, whose Newtonsoft
 * attributes fix the JSON names. Image upload differs: it hands a file name to POST_IMAGE instead
 * of a session body.
 */
using System.Collections.Generic;
using FFImageLoading;
using System.Threading.Tasks;
using BelreNo.Pages.MenuPage.Frontliners.Models;

namespace BelreNo.Services.API.Frontliner
{
    /// <summary>
    /// The frontliner (sales agent) programme: registration with an identity-card photo, the
    /// agent's profile, bookings of new customers, usage graphs and the FAQ.
    /// </summary>
    public class FrontlinerService : APIService
    {
        /// <summary>
        /// Query and FAQ send the same session-only body to different endpoints and share one
        /// response type, so both are read through FrontlinerResponseData.
        /// </summary>
        public static Task<FrontlinerQueryResponse> FrontlinerQuery() => POST<FrontlinerQueryResponse>("frontliner/query", Session());

        public static Task<FrontlinerQueryResponse> FrontlinerFAQ() => POST<FrontlinerQueryResponse>("frontliner/faq", Session());

        /// <summary>
        /// The one call here that sends no session fields. Its reply is read into
        /// FrontlinerImageUploadResponse, which adds profilePicture to the inherited response
        /// fields.
        /// </summary>
        public static Task<FrontlinerImageUploadResponse> FrontlinerImageUpload(string fileName) => POST_IMAGE<FrontlinerImageUploadResponse>("frontliner/upload-picture", fileName);

        public static Task<FrontlinerQueryResponse> FrontlinerRegister(string phoneNumber, string name, string nik, string address, string city, string email,
            string npwp, string npwpAddress, string npwpName, string picturePath)
        {
            // Anonymous-object members written without explicit names take their parameter names.
            // The serialized keys therefore follow phoneNumber, name, nik and the rest, and
            // renaming a parameter changes the request.
            return POST<FrontlinerQueryResponse>("frontliner/register", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                phoneNumber, name, nik, address, city, email, npwp, npwpAddress, npwpName, picturePath
            });
        }

        /// <summary>
        /// page is sent as given with no range check. search defaults to null when the caller omits
        /// it.
        /// </summary>
        public static Task<APIResponse<List<FrontlinerBookingModel>>> GetBookingList(int page, string search = null)
        {
            return POST<APIResponse<List<FrontlinerBookingModel>>>("frontliner/booking-list", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                page,
                search
            });
        }

        public static Task<APIResponse> AddBookingList(List<string> phoneNumbers, string qrcode)
        {
            // The phoneNumbers list is renamed bookingMsisdn in the body, so it goes out as one
            // array alongside a single qrcode; an empty list is passed through unchanged.
            return POST<APIResponse>("frontliner/booking-add", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                bookingMsisdn = phoneNumbers,
                qrcode
            });
        }

        /// <summary>
        /// Both graph calls send only the session fields and differ only in endpoint and result
        /// model.
        /// </summary>
        public static Task<APIResponse<FrontlinerGraphPelangganModel>> GetFrontlinerPelangganGraph() => POST<APIResponse<FrontlinerGraphPelangganModel>>("frontliner/graph-pelanggan", Session());

        public static Task<APIResponse<FrontlinerGraphPulsaModel>> GetFrontlinerPulsaGraph() => POST<APIResponse<FrontlinerGraphPulsaModel>>("frontliner/graph-pulsa", Session());

        /// <summary>
        /// profile-editable yields a FrontlinerEditableModel. The profile call below yields the
        /// same FrontlinerResponseData that query replies nest under data, here wrapped in the
        /// generic APIResponse.
        /// </summary>
        public static Task<APIResponse<FrontlinerEditableModel>> GetFrontlinerProfileIsUpdateable() => POST<APIResponse<FrontlinerEditableModel>>("frontliner/profile-editable", Session());

        public static Task<APIResponse<FrontlinerResponseData>> GetFrontlinerDetailProfile() => POST<APIResponse<FrontlinerResponseData>>("frontliner/profile", Session());

        /// <summary>
        /// Only name, nik, address and city go into this body. The email and tax fields taken at
        /// registration are not sent.
        /// </summary>
        public static Task<APIResponse> UpdateFrontlinerDetailProfile(string name, string nik, string address, string city)
        {
            return POST<APIResponse>("frontliner/profile-update", new
            {
                msisdn = App.Identity?.Msisdn,
                secretKey = App.Identity?.SecretKey,
                language = (int)App.Identity?.Language,
                name, nik, address, city
            });
        }

        /// <summary>
        /// App.Identity must be set before any call. If it is null, msisdn and secretKey become
        /// null, but the int cast of language throws before a request is made.
        /// </summary>
        static object Session() => new
        {
            msisdn = App.Identity?.Msisdn,
            secretKey = App.Identity?.SecretKey,
            language = (int)App.Identity?.Language
        };
    }

    public class FrontlinerImageUploadResponse : APIResponse
    {
        public string profilePicture { get; set; }
    }

    /// <summary>
    /// Every field, inApp included, is a string, so any flag it carries has to be compared as text.
    /// </summary>
    public class FrontlinerMetadata
    {
        public string key { get; set; }
        public string value { get; set; }
        public string image { get; set; }
        public string buttonName { get; set; }
        public string url { get; set; }
        public string inApp { get; set; }

    }

    /// <summary>
    /// The payload sits under the JSON key data; a reply without it leaves Data null.
    /// </summary>
    public class FrontlinerQueryResponse : APIResponse
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public FrontlinerResponseData Data { get; set; }
    }

    /// <summary>
    /// Counts and rank values such as booking, pelanggan and pulsa arrive as strings and need
    /// parsing before arithmetic. metadata and city are lists, and info is a nested object.
    /// </summary>
    public class FrontlinerResponseData
    {
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("booking")]
        public string Booking { get; set; }

        [Newtonsoft.Json.JsonProperty("pelanggan")]
        public string Pelanggan { get; set; }

        [Newtonsoft.Json.JsonProperty("pulsa")]
        public string Pulsa { get; set; }

        [Newtonsoft.Json.JsonProperty("rank")]
        public string Rank { get; set; }

        [Newtonsoft.Json.JsonProperty("imageRank")]
        public string ImageRank { get; set; }

        [Newtonsoft.Json.JsonProperty("textRank")]
        public string TextRank { get; set; }

        [Newtonsoft.Json.JsonProperty("topRankConfig")]
        public string TopRankConfig { get; set; }

        [Newtonsoft.Json.JsonProperty("topRankConfigPelanggan")]
        public string TopRankConfigPelanggan { get; set; }

        [Newtonsoft.Json.JsonProperty("statusCode")]
        public string StatusCode { get; set; }

        [Newtonsoft.Json.JsonProperty("statusDescription")]
        public string StatusDescription { get; set; }

        [Newtonsoft.Json.JsonProperty("messageDisplay")]
        public string MessageDisplay { get; set; }

        [Newtonsoft.Json.JsonProperty("lastUpdatedRank")]
        public string LastUpdatedRank { get; set; }

        [Newtonsoft.Json.JsonProperty("domisili")]
        public string Domisili { get; set; }

        [Newtonsoft.Json.JsonProperty("address")]
        public string Address { get; set; }

        [Newtonsoft.Json.JsonProperty("nik")]
        public string NIK { get; set; }

        [Newtonsoft.Json.JsonProperty("metadata")]
        public List<FrontlinerMetadata> Metadata { get; set; }

        [Newtonsoft.Json.JsonProperty("info")]
        public Info Info { get; set; }

        [Newtonsoft.Json.JsonProperty("city")]
        public List<string> City { get; set; }

        /// <summary>
        /// The JSON key carries a leading underscore. Without it in the attribute, Images would not
        /// bind and would stay null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("_images")]
        public List<FAQImage> Images { get; set; }
    }

    public class Info
    {
        [Newtonsoft.Json.JsonProperty("info1")]
        public string Info1 { get; set; }

        [Newtonsoft.Json.JsonProperty("info2")]
        public string Info2 { get; set; }
    }

    public class FAQImage
    {
        [Newtonsoft.Json.JsonProperty("image")]
        public string ImagePath { get; set; }
    }
}
