/*
 * Picks a data template from an item's SubcategoryPageLayout. The default, three-column and
 * vertical layouts map to their own templates, and any other value maps to the default template.
 */
using BelreNo.Utils.Enums;
using Xamarin.Forms;

namespace BelreNo.Utils.Selectors
{
    public class SubcategoryPageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate VerticalTemplate { get; set; }
        public DataTemplate ThreeColumnTemplate { get; set; }
        public DataTemplate SubcategoryDefaultTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be BaseModel instances. Any other item makes model null, and reading
            // SubcategoryPageLayout on it throws before a template is returned.
            var model = item as BaseModel;
            switch (model.SubcategoryPageLayout)
            {
                case SubcategoryPageLayout.SUBCATEGORY_DEFAULT:
                    return SubcategoryDefaultTemplate;
                case SubcategoryPageLayout.SUBCATEGORY_THREE_COLUMN:
                    return ThreeColumnTemplate;
                case SubcategoryPageLayout.SUBCATEGORY_VERTICAL:
                    return VerticalTemplate;
                default:
                    return SubcategoryDefaultTemplate;
            }
        }
    }
}
