namespace BelreNo
{
    public class RemoveQuotaResponse
    {
        public string status { get; set; }
        public string message { get; set; }
    }
}
