/*
 * Adds a success flag, a message and a numeric code to APIResponse.
 */
namespace BelreNo.Models
{
    public class SelfPackageModel:APIResponse
    {
        public bool successful { get; set; }
        public string message { get; set; }
        public int code { get; set; }
    }
}
