namespace BelreNo
{
    public class ChatResponse
    {
        public int Code { get; set; }
        public string chatURL { get; set; }
        public string profilePictureUrl { get; set; }
    }
}
