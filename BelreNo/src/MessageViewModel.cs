namespace BelreNo
{
    public class MessageViewModel
    {
        public string Text { get; set; }
        public string DisplayDate { get; set; }
        public bool IsMe { get; set; }
    }
}
