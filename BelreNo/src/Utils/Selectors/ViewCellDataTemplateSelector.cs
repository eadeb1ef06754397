/*
 * Picks the template a list uses for each item from the item's subcategory layout: card banner,
 * card banner with text and text banner each get their own template, and any other layout gets
 * DefaultTemplate.
 */
using BelreNo.Pages.Dashboard.ViewModels;
using BelreNo.Enums;
using BelreNo.Utils.Enums;
using Xamarin.Forms;

namespace BelreNo.Utils.Selectors
{
    public class ViewCellDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate TextBannerTemplate { get; set; }
        public DataTemplate CardBannerTemplate { get; set; }
        public DataTemplate CardBannerWithTextTemplate { get; set; }
        public DataTemplate WelratraMarketTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The item must be a ViewCellViewModel, since another type throws InvalidCastException
            // and null throws NullReferenceException; a template property left unset returns null.
            if (((ViewCellViewModel)item).SubcategoryLayout == SubcategoryLayout.CardBanner)
                return CardBannerTemplate;
            else if (((ViewCellViewModel)item).SubcategoryLayout == SubcategoryLayout.CardBannerWithText)
                return CardBannerWithTextTemplate;
            else if (((ViewCellViewModel)item).SubcategoryLayout == SubcategoryLayout.TextBanner)
                return TextBannerTemplate;
            else
                return DefaultTemplate;
        }
    }
}
