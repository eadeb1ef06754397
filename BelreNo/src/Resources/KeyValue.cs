namespace BelreNo.Resources
{
    public class KeyValue
    {
        public string Key { get; set; }
    }
}
