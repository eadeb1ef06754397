namespace BelreNo.Services.API.Account
{
    public class MabarBannerResponse : APIResponse
    {
        public string Banner { get; set; }
        public string Description { get; set; }
    }
}
