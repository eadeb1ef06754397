namespace BelreNo.Models.Product
{
    public class DeeplinkInfo
    {
        public string Url { get; set; }
    }
}
