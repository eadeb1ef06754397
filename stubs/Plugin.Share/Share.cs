// Stands in for Plugin.Share: the share sheet is Xamarin.Essentials.Share's stand-in (printed and recorded).
using System.Threading.Tasks;
using Plugin.Share.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public interface IShare
    {
        Task<bool> Share(ShareMessage message);
    }
}

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static IShare Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation : IShare
    {
        public async Task<bool> Share(ShareMessage message)
        {
            await Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest { Title = message.Title, Text = message.Text, Uri = message.Url });
            return true;
        }
    }
}
