/*
 * Holds campaign product data for a screen: three observable collections of product items, one per
 * item type, plus nested plain classes that describe each item and a root class grouping the three
 * lists. DataList, VoiceList and ComboList declare the same members. Each item carries a Metadata,
 * a VendorList list whose entries own PriceList lists, and a PaymentList list. Assigning a whole
 * collection goes through SetProperty inherited from BaseModel, while adding or removing items
 * changes the existing ObservableCollection in place. CampaignListMOdel and the INavigation
 * property stand apart from this item graph.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BelreNo.Models
{
    public class CampaignModel : BaseModel
    {
        #region Propeerty
        /// <summary>
        /// Starts as an empty collection rather than null, so code or bindings reading
        /// DataListCollection before any assignment get zero items instead of a null reference.
        /// </summary>
        private ObservableCollection<DataList> _DataListCollection = new ObservableCollection<DataList>();

        public ObservableCollection<DataList> DataListCollection
        {
            get
            {
                return _DataListCollection;
            }
            set
            {
                // The property name is passed as a literal string, so renaming DataListCollection
                // without updating this string would report the change under a stale name; the
                // same holds for the two collections below.
                SetProperty(ref _DataListCollection, value, "DataListCollection");
            }
        }

        /// <summary>
        /// Empty on creation like the data collection, so it is non-null until a caller assigns a
        /// different value through the setter.
        /// </summary>
        private ObservableCollection<VoiceList> _VoiceListCollection = new ObservableCollection<VoiceList>();

        public ObservableCollection<VoiceList> VoiceListCollection
        {
            get
            {
                return _VoiceListCollection;
            }
            set
            {
                SetProperty(ref _VoiceListCollection, value, "VoiceListCollection");
            }
        }

        /// <summary>
        /// Follows the same empty-start and literal-name rules as the two collections above.
        /// </summary>
        private ObservableCollection<ComboList> _ComboListCollection = new ObservableCollection<ComboList>();

        public ObservableCollection<ComboList> ComboListCollection
        {
            get
            {
                return _ComboListCollection;
            }
            set
            {
                SetProperty(ref _ComboListCollection, value, "ComboListCollection");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; nothing in this class sets or reads it,
        /// so it stays null until the owner assigns a navigation instance.
        /// </summary>
        public INavigation naigate
        {
            get; set;
        }
        #endregion

        #region Class
        public class ProductDetails
        {
        }

        /// <summary>
        /// Every image and video slot is a plain string with no validation, so an absent value
        /// simply stays null.
        /// </summary>
        public class Metadata
        {
            public string IMG_TYPE { get; set; }
            public string IMG_PRODUCT_SQUARE { get; set; }
            public string IMG_SMALL { get; set; }
            public string IMG_PRODUCT_PORTRAIT { get; set; }
            public string IMG_RFU { get; set; }
            public string IMG_BANNER { get; set; }
            public string VID_BANNER { get; set; }
            public string IMG_BREAKER { get; set; }
            public string Top12 { get; set; }
            public string Rfu6 { get; set; }
            public string Rfu12 { get; set; }
            public string Potrait12 { get; set; }
            public string Breaker12 { get; set; }
        }

        public class PriceList
        {
            public string planName { get; set; }
            public string price { get; set; }
        }

        /// <summary>
        /// Prices here hang off each vendor as planName and price string pairs, separate from the
        /// item's own productPrice.
        /// </summary>
        public class VendorList
        {
            public int vendorId { get; set; }
            public string vendorName { get; set; }
            public List<PriceList> priceList { get; set; }
        }

        public class PaymentList
        {
            public string methodCode { get; set; }
            public string methodName { get; set; }
        }

        /// <summary>
        /// Prices are kept as strings while productRating, Hieght and Witdh are doubles, so any
        /// arithmetic on a price needs parsing first. Flags come in two forms: isRedirectToLink and
        /// isDownloadLink are bool, whereas isInappBrowser, isTransferable and isAutoRenewable are
        /// int.
        /// </summary>
        public class DataList
        {
            public string productId { get; set; }
            public string productName { get; set; }
            public string productPrice { get; set; }
            public string productOriginalPrice { get; set; }
            public string image { get; set; }
            public string productDescription { get; set; }
            public string productOtherInfo { get; set; }
            public string productHowTo { get; set; }
            public string productPricing { get; set; }
            public string productDetailsType { get; set; }
            public ProductDetails productDetails { get; set; }
            public string labelDescription { get; set; }
            public string labelHowTo { get; set; }
            public string labelPricing { get; set; }
            public string labelDetails { get; set; }
            public string labelOtherInfo { get; set; }
            public string buttonBuy { get; set; }
            public double productRating { get; set; }
            public int categoryId { get; set; }
            public List<int> paymentMatrix { get; set; }
            public bool isRedirectToLink { get; set; }
            public string redirectLink { get; set; }
            public bool isDownloadLink { get; set; }
            public string downloadLink { get; set; }
            public Metadata metadata { get; set; }
            public List<VendorList> vendorList { get; set; }
            public List<PaymentList> paymentList { get; set; }
            public int isInappBrowser { get; set; }
            public int isTransferable { get; set; }
            public int isAutoRenewable { get; set; }
            public string deeplink { get; set; }
            public int campaign { get; set; }
            /// <summary>
            /// Hieght and Witdh are set from outside; nothing in this class computes them.
            /// </summary>
            public double Hieght { get; set; }
            public double Witdh { get; set; }

        }

        /// <summary>
        /// Declares the same members as DataList, with only the order of a few changed, so a field
        /// added to one item type has to be added to the other two to keep the three shapes
        /// matching.
        /// </summary>
        public class VoiceList
        {
            public string productId { get; set; }
            public string productName { get; set; }
            public string productPrice { get; set; }
            public string productOriginalPrice { get; set; }
            public string productDescription { get; set; }
            public string productOtherInfo { get; set; }
            public string image { get; set; }
            public string productHowTo { get; set; }
            public string productPricing { get; set; }
            public string productDetailsType { get; set; }
            public ProductDetails productDetails { get; set; }
            public string labelDescription { get; set; }
            public string labelHowTo { get; set; }
            public string labelPricing { get; set; }
            public string labelDetails { get; set; }
            public string labelOtherInfo { get; set; }
            public string buttonBuy { get; set; }
            public double productRating { get; set; }
            public int categoryId { get; set; }
            public List<int> paymentMatrix { get; set; }
            public bool isRedirectToLink { get; set; }
            public string redirectLink { get; set; }
            public bool isDownloadLink { get; set; }
            public string downloadLink { get; set; }
            public Metadata metadata { get; set; }
            public List<VendorList> vendorList { get; set; }
            public List<PaymentList> paymentList { get; set; }
            public int isInappBrowser { get; set; }
            public int isTransferable { get; set; }
            public int isAutoRenewable { get; set; }
            public string deeplink { get; set; }
            public int campaign { get; set; }
            public double Hieght { get; set; }
            public double Witdh { get; set; }
        }

        /// <summary>
        /// Third copy of the item shape; any change to it must be kept in step with DataList and
        /// VoiceList.
        /// </summary>
        public class ComboList
        {
            public string productId { get; set; }
            public string productName { get; set; }
            public string productPrice { get; set; }
            public string productOriginalPrice { get; set; }
            public string productDescription { get; set; }
            public string image { get; set; }
            public string productOtherInfo { get; set; }
            public string productHowTo { get; set; }
            public string productPricing { get; set; }
            public string productDetailsType { get; set; }
            public ProductDetails productDetails { get; set; }
            public string labelDescription { get; set; }
            public string labelHowTo { get; set; }
            public string labelPricing { get; set; }
            public string labelDetails { get; set; }
            public string labelOtherInfo { get; set; }
            public string buttonBuy { get; set; }
            public double productRating { get; set; }
            public int categoryId { get; set; }
            public List<int> paymentMatrix { get; set; }
            public bool isRedirectToLink { get; set; }
            public string redirectLink { get; set; }
            public bool isDownloadLink { get; set; }
            public string downloadLink { get; set; }
            public Metadata metadata { get; set; }
            public List<VendorList> vendorList { get; set; }
            public List<PaymentList> paymentList { get; set; }
            public int isInappBrowser { get; set; }
            public int isTransferable { get; set; }
            public int isAutoRenewable { get; set; }
            public string deeplink { get; set; }
            public int campaign { get; set; }
            public double Hieght { get; set; }
            public double Witdh { get; set; }
        }


        /// <summary>
        /// Groups one List per item type. List raises no change events, unlike the
        /// ObservableCollection properties above that hold the same item types.
        /// </summary>
        public class CampaignRootMopdel
        {
            public List<DataList> dataList { get; set; }
            public List<VoiceList> voiceList { get; set; }
            public List<ComboList> comboList { get; set; }
        }

        /// <summary>
        /// Not linked to the item classes: three free strings with no reference to the root model
        /// or the collections.
        /// </summary>
        public class CampaignListMOdel
        {
            public string description {get;set;}
            public string title { get; set; }
            public string imagestring { get; set; }
        }
        #endregion
    }
}
