/*
 * Holds a bindable list of promotions, each a plain record of description, title, price and date
 * kept as strings with no parsing.
 */
using System.Collections.ObjectModel;
using BelreNo.Enums;
using BelreNo.Services;
using BelreNo.Services.API;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BelreNo.Models
{
    public class DetailPromotionModel : BaseModel
    {
        public class PrormotionListModel
        {
            public string description { get; set; }
            public string title { get; set; }
            public string price { get; set; }
            public string date { get; set; }

        }
        /// <summary>
        /// The list starts empty rather than null, so views bound to it can enumerate it before any
        /// promotions arrive. Replacing the whole collection goes through BaseModel.SetProperty.
        /// </summary>
        private ObservableCollection<PrormotionListModel> _PromotionListCollection = new ObservableCollection<PrormotionListModel>();
        public ObservableCollection<PrormotionListModel> PromotionListCollection
        {
            get { return _PromotionListCollection; }
            set { SetProperty(ref _PromotionListCollection, value); }
        }


    }
}
