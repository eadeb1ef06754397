/*
 * Holds a cached image control together with a URL string.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
namespace BelreNo
{
	public class ImageHistory
	{
        public CachedImage ImageProduct { get; set; }
        public string URLHistory { set; get; } 
    }
}
