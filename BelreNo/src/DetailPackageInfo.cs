namespace BelreNo
{
    public class DetailPackageInfo
    {
        public string Title { get; set; }
        public string BonusType { get; set; }
        public string Remaining { get; set; }
        public string RemainingRaw { get; set; }
        public string Allocated { get; set; }
        public string AllocatedRaw { get; set; }
        public string Validity { get; set; }
    }
}
