/*
 * Reads the submit result: a message and a boolean status from the response JSON.
 */
namespace BelreNo.Services.API.CashLoan
{
    public class CashLoanSubmitResponse
    {
        [Newtonsoft.Json.JsonProperty("message")]
        public string Message { get; set; }
        [Newtonsoft.Json.JsonProperty("status")]
        public bool Status { get; set; }

    }
}
