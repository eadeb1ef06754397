/*
 * Chooses the item template for a templated list; every item gets ProductTemplate, whatever the
 * item or its container.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class HomeDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ProductTemplate { get; set; }
        public DataTemplate HomeFlashTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return ProductTemplate;
        }
    }
}
