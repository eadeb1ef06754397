/*
 * Chooses a list item template. GroupNotificationViewModel items get the group template; every
 * other item, null included, gets the detail template.
 */
using BelreNo.ViewModels;
using Xamarin.Forms;

namespace BelreNo.Utils.Selectors
{
    public class NotificationDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GroupNotificationTemplate { get; set; }
        public DataTemplate DetailNotificationTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is GroupNotificationViewModel ? GroupNotificationTemplate : DetailNotificationTemplate;
        }
    }
}
