/*
 * Fills the promotion list from App.BalanceList, turning each balance into an entry with its type,
 * expiry date, English display name and formatted price; a null list leaves the collection
 * untouched.
 */
using System;
using System.Linq;
using BelreNo.Models;
namespace BelreNo.ViewModels
{
    public class DetailPromotionViewModel : DetailPromotionModel
    {
        public DetailPromotionViewModel()
        {
            if (App.BalanceList != null)
            {
                foreach (var item in App.BalanceList)
                {
                    // n0 groups thousands with no decimals in the current culture; a dot separator
                    // is then swapped for commas, so 1.234.567 VND becomes 1,234,567 VND.
                    string price = string.Format("{0:n0}", item.availableValue) + " VND";
                    if (price.Contains("."))
                    {
                        price = price.Replace(".", ",");
                    }
                    PrormotionListModel detailPromotionListModel = new PrormotionListModel();
                    detailPromotionListModel.description = item.type;
                    detailPromotionListModel.date = item.expiryDateAsString;
                    detailPromotionListModel.title = item.displayNameEN;
                    detailPromotionListModel.price = price;
                    this.PromotionListCollection.Add(detailPromotionListModel);
                } 
            }
        }
    }
}
