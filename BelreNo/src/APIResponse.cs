/*
 * Common reply shape with Message and a bool Status, plus a generic subclass that adds typed Data.
 */
namespace BelreNo
{
    public class APIResponse
    {
        public string Message { get; set; }
        public bool Status { get; set; }
    }

    public class APIResponse<T> : APIResponse
    {
        public T Data { get; set; }
    }
}
