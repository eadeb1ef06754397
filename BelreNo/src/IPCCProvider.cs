/*
 * Talks to the IPCC chat service over HTTP. Each public method builds an anonymous parameter
 * object, and the private POST sends it as JSON through one cached HttpClient and deserializes the
 * reply into IPCCResponse. Connect opens a chat. Disconnect, SendMessage, LeaveMessage,
 * ReceiveMessage and Satisfy send the shared static SESSION_ID as uuisk, so it has to hold the
 * session before they run. Failures don't throw to callers: an offline device or any exception
 * yields a null response. IPCCResponse maps the result code text to IPCCResultCode and can decrypt
 * the session id.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net;

namespace BelreNo
{
    public class IPCCProvider
    {

        /// <summary>
        /// Process-wide value shared by all callers; every request except Connect sends it as
        /// uuisk, and a null value goes out as JSON null.
        /// </summary>
        public static string SESSION_ID;
        public static DateTime Expired = DateTime.Now;
        private static HttpClient _client;
        /// <summary>
        /// Built lazily on first use and then cached in _client, so all requests share one client
        /// with the IPCC_ENDPOINT base address, a 60-second timeout and a JSON Accept header.
        /// </summary>
        private static HttpClient Client
        {
            get
            {
                if (_client != null)
                    return _client;
                var client = new HttpClient() { BaseAddress = new Uri(Constant.IPCC_ENDPOINT), Timeout = TimeSpan.FromSeconds(60) };
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _client = client;
                return client;
            }
        }

        /// <summary>
        /// Returns default(TModel), which is null for IPCCResponse, when the device is offline or
        /// when any step throws (network, timeout, bad JSON). The error message is logged and
        /// swallowed, so callers must check for null. The HTTP status isn't inspected: whatever
        /// body comes back is deserialized.
        /// </summary>
        private static async Task<TModel> POST<TModel>(object param)
        {

            TModel result = default(TModel);

            if (App.Connectivity.IsConnected) {

                // A null argument becomes an empty object, which serializes to {}.
                if (param == null)
                {
                    param = new object();
                }

                var request = JsonConvert.SerializeObject(param);
                DebugHelper.WriteLine("Request : " + request);

                var data = new StringContent(request);
                data.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                try
                {
                    // The same JSON goes out twice: URL-encoded in the inputParam query string,
                    // and as the request body.
                    var urlEncoded = WebUtility.UrlEncode(request);

                    var response = await Client.PostAsync(
                        "?inputParam=" + urlEncoded,
                        data
                    );
                    var json = await response.Content.ReadAsStringAsync();
                    DebugHelper.WriteLine("Response : " + json);
                    result = JsonConvert.DeserializeObject<TModel>(json);

                }
                catch (Exception error)
                {
                    App.Log.WriteLine(error.Message);
                }
            }

            return result;
        }

        public static Task<IPCCResponse> Connect(string name, string number, string serviceType)
        {
            // Numbers longer than 18 characters are cut, so a 20-digit number keeps its first 18
            // digits; shorter ones pass unchanged.
            var truncatedNumber = number;
            if (truncatedNumber.Length > 18)
                truncatedNumber = number.Substring(0, 18);
            // Only the exact string "Inquiry" selects the first service code; any other service
            // type, null included, gets the second.
            return POST<IPCCResponse>(new
            {
                cpn = truncatedNumber, //number
                extfield = name, //name,
                calequpidno = App.DeviceIdentifier.GetIpAddress(),
                noautosrid = "1",
                doman = "011",
                ectservicecode = serviceType == "Inquiry" ? "10217" : "10220",
                phonename = name,
            });
        }

        public static Task<IPCCResponse> Disconnect(string name, string number)
        {
            return POST<IPCCResponse>(new
            {
                cpn = number, //number
                extfield = name, //name,
                calequpidno = App.DeviceIdentifier.GetIpAddress(),
                iscalled = "4",
                uuisk = SESSION_ID                
            });
        }

        public static Task<IPCCResponse> SendMessage(string message, string name, string number)
        {
            return POST<IPCCResponse>(new
            {
                cpn = number, //number
                doman = "011",
                extfield = name, //name,
                iscalled = "2",
                msg = message,
                uuisk = SESSION_ID
            });
        }

        public static Task<IPCCResponse> LeaveMessage(string title, string message, string name, string email, int prupose, int reply)
        {
            // The analytics event is recorded before the request, so it is logged even when the
            // POST fails or the device is offline. The email is sent only when reply is 1 and is
            // blank otherwise; purpose and reply are sent as their decimal strings.
            GoogleAnalyticService.TrackEvent(App.GoogleAdWord, "3Care Chat", "Leave message", App.Identity?.Msisdn);
            return POST<IPCCResponse>(new
            {
                cpn = App.Identity?.Msisdn, //number
                calistpye = "6",
                phonename = name, //name,
                email = reply == 1 ? email : "",
                eptype = prupose.ToString(),
                doman = "015",
                isfeedback = reply.ToString(),
                title = title,
                mailcontent = message,
                uuisk = SESSION_ID,
                mailname = name
            });
        }

        public static Task<IPCCResponse> ReceiveMessage(string name, string number)
        {
            // The analytics event is recorded before sending, and recmsg is always a single dash.
            GoogleAnalyticService.TrackEvent(App.GoogleAdWord, "3Care Chat", "Submit survey", number);
            return POST<IPCCResponse>(new
            {
                cpn = number, //number
                extfield = name, //name,
                doman = "011",
                iscalled = "3",
                recmsg = "-",
                uuisk = SESSION_ID
            });
        }

        public static Task<IPCCResponse> Satisfy(string name, int satisfaction, string remark)
        {
            // Unlike the string codes the other calls send, mykpi goes out as a JSON number.
            return POST<IPCCResponse>(new
            {
                cpn = App.Identity.Msisdn, //number
                extfield = name, //name,
                iscalled = "5",
                uuisk = SESSION_ID,
                mykpi = satisfaction,
                myremark = remark,                
            });
        }
    }

    public class IPCCResponse
    {
        [JsonProperty("resultCode")]
        public string ResultCode { get; set; }

        /// <summary>
        /// Trims the code before matching: "0" gives Success and " 2 " gives Terminate, while "1",
        /// null and anything unrecognised all give Failure.
        /// </summary>
        public IPCCResultCode ResultCodeEnum
        {
            get
            {
                switch (ResultCode?.Trim())
                {
                    case "0":
                        return IPCCResultCode.Success;
                    case "1":
                        return IPCCResultCode.Failure;
                    case "2":
                        return IPCCResultCode.Terminate;
                    default:
                        return IPCCResultCode.Failure;
                }
            }
        }
        public string ResultDesc { get; set; }

        [JsonProperty("sessionId")]
        public string SessionId { get; set; }

        /// <summary>
        /// Bound to a JSON key with a trailing space, separate from "sessionId", so a reply using
        /// that spelling fills this property instead of SessionId.
        /// </summary>
        [JsonProperty("sessionId ")]
        public string SessionIdn { get; set; }

        [JsonProperty("workno")]
        public string Workno { get; set; }

        [JsonProperty("receiveMessage")]
        public string ReceiveMessage { get; set; }

        /// <summary>
        /// If decryption throws, the error is logged and the raw SessionId is returned, so the
        /// result may be either the decrypted value or the original text.
        /// </summary>
        public string DecryptedSessionId
        {
            get
            {
                try
                {
                    return App.Cryptography.Decrypt(SessionId);
                }
                catch (Exception error)
                {
                    DebugHelper.WriteLineError(error);
                    return SessionId;
                }
            }
        }

    }
}
