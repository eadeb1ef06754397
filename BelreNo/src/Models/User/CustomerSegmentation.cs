/*
 * Carries a customer segment's name together with a title and a description, all plain settable
 * strings.
 */
using BelreNo.Services;
using Xamarin.Forms;

namespace BelreNo.Models.User
{
    public class CustomerSegmentation
    {
        public CustomerSegmentation()
        {
        }
        public string SegmentationName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
