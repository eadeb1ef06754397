namespace BelreNo
{
    public class MicResult
    {
        public string micurl { get; set; }
        public string micstatus { get; set; }
    }
}
