/*
 * Holds a single URL string for a deep link.
 */
namespace BelreNo.Models
{
    public class Deeplink
    {
        public string Url
        {
            get;
            set;
        }
    }
}
